/*
 * Loads pack names from one asset bundle and the player's progress in Awake, then serves and
 * updates that progress for the rest of the game. Four lists hold each pack type's packs in
 * config-file order. UserData has one PackageData per pack, so a pack's index in both is packId -
 * 1. Queries read the in-memory UserData. Changes rewrite the affected pack's JSON file through
 * PackageData.Save, while star and hint totals go to PlayerPrefs. Some changes also show messages
 * on PlayScene's panels.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PackageManager : MonoBehaviour {

	UserData userData;
	AssetBundle bundle;

	/// <summary>
	/// Awake stores the scene component here, and other classes reach the loaded data through
	/// Instance.
	/// </summary>
	static PackageManager m_Instance;

	/// <summary>
	/// Each list is indexed by packId - 1, in the order of the lines in its config file.
	/// </summary>
	List<Package> classicPacks = new List<Package> ();
	List<Package> starPacks = new List<Package> ();
	List<Package> movingPacks = new List<Package> ();
	List<Package> rotationPacks = new List<Package> ();
	
	public static PackageManager Instance {
		get { 
			if (m_Instance == null)
				m_Instance = new PackageManager ();
			return m_Instance;
		}
	}

	/// <summary>
	/// The order matters: the configs are read from the bundle, and UserData.Load sizes each pack
	/// array from GetPackCount, so the lists must be filled first.
	/// </summary>
	void Awake()
	{
		m_Instance = this;

		LoadAssetBundle ();

		LoadConfig ("packageNamesClassic.txt", classicPacks);
		LoadConfig ("packageNamesStar.txt", starPacks);
		LoadConfig ("packageNamesMoving.txt", movingPacks);
		LoadConfig ("packageNamesRotation.txt", rotationPacks);

		LoadUserData ();
	}

	void LoadAssetBundle()
	{
		// If the file cannot be loaded, bundle stays null and only a log line is written.
		bundle = AssetBundle.LoadFromFile (Path.Combine (Application.streamingAssetsPath, "dataroot"));

		if (bundle == null) {
			DebugLog.Log ("Failed to load AssetBundle!");
			return;
		}

		DebugLog.Log ("AssetBundle Loaded!");
	}

	public TextAsset GetTextAsset(string path)
	{
		// Callers may pass mixed-case paths such as Assets/Packages/packageNamesClassic.txt,
		// because the path is lowercased before lookup.
		path = path.ToLower ();
		return bundle.LoadAsset<TextAsset>(path);

	}

	public void LoadUserData(){
		userData = UserData.Load ();

		DebugLog.Log ("UserData Loaded!");
	}

	/// <summary>
	/// packId and level are 1-based. The PackType's integer value indexes packTypes, matching
	/// UserData.Load's 0 to 3 loop.
	/// </summary>
	public int GetStar(PackType packType, int packId, int level)
	{
		return userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].star;
	}

	public int GetBest(PackType packType, int packId, int level)
	{
		return userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].best;
	}

	/// <summary>
	/// The pack file and the star total are written only when stars rise or best improves, but the
	/// star-alert check runs on every call.
	/// </summary>
	public void SaveLevel(PackType packType, int packId, int level, int _star, int _best)
	{
		int star = GetStar (packType, packId, level);
		int best = GetBest (packType, packId, level);
		bool save = false;
		if (_star > star) {
			userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].star = _star;
			save = true;
		}

		// Lower is better for best; a stored 0 means no record yet, so the first completion
		// records its moves.
		if (best == 0 || _best < best) {
			userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].best = _best;
			save = true;
		}

		if (save) {
			// Only the gain is added to the total, e.g. a level going from 1 to 3 stars adds 2,
			// not 3; a replay with fewer stars adds nothing.
			if (_star > star)
				userData.star += (_star - star);
			PlayerPrefs.SetInt (KeyString.KEY_STAR, userData.star);
			userData.packTypes [(int)packType].packages [packId - 1].Save (packType, packId);
		}

		// The PlayerPrefs flag makes this alert appear only once, the first time the total reaches
		// 30.
		if (userData.star >= 30 && PlayerPrefs.GetInt(KeyString.KEY_ARLERT_10_DAY, 0) == 0) {
			PlayerPrefs.SetInt (KeyString.KEY_ARLERT_10_DAY, 1);
			PlayScene.Instance.panelQuestArlert.Show ("Congrats!\n<color=#00ff00ff>10 days challenge</color> unlocked!");
		}
	}

	/// <summary>
	/// Raises only the overall total, not any level's stars, and stores it in PlayerPrefs.
	/// </summary>
	public void AddStar(int _star)
	{
		userData.star += _star;
		PlayerPrefs.SetInt (KeyString.KEY_STAR, userData.star);
	}

	/// <summary>
	/// A PackType outside the four cases gives 0.
	/// </summary>
	public int GetPackCount(PackType packType)
	{
		int count = 0;

		switch (packType) {
		case PackType.CLASSIC:
			count = classicPacks.Count;
			break;
		case PackType.STAR:
			count = starPacks.Count;
			break;
		case PackType.MOVING:
			count = movingPacks.Count;
			break;
		case PackType.ROTATION:
			count = rotationPacks.Count;
			break;
		}

		return count;
	}

	/// <summary>
	/// packId is 1-based. A PackType outside the four cases returns an empty string.
	/// </summary>
	public string GetPackName(PackType packType, int packId)
	{
		string packName = string.Empty;

		switch (packType) {
		case PackType.CLASSIC:
			packName = classicPacks [packId - 1].name;
			break;
		case PackType.STAR:
			packName = starPacks [packId - 1].name;
			break;
		case PackType.MOVING:
			packName = movingPacks [packId - 1].name;
			break;
		case PackType.ROTATION:
			packName = rotationPacks [packId - 1].name;
			break;
		}

		return packName;
	}

	/// <summary>
	/// MOVING has no daily name and gets an empty string.
	/// </summary>
	public string GetChallengePackName(PackType packType)
	{
		string packName = string.Empty;

		switch (packType) {
		case PackType.CLASSIC:
			packName = "Classic daily";
			break;
		case PackType.STAR:
			packName = "Star daily";
			break;
		case PackType.MOVING:
			packName = string.Empty;
			break;
		case PackType.ROTATION:
			packName = "Rotation daily";
			break;
		}

		return packName;
	}

	public string GetPackDisplayName(PackType packType, int packId)
	{
		string packName = string.Empty;

		switch (packType) {
		case PackType.CLASSIC:
			packName = classicPacks [packId - 1].displayName;
			break;
		case PackType.STAR:
			packName = starPacks [packId - 1].displayName;
			break;
		case PackType.MOVING:
			packName = movingPacks [packId - 1].displayName;
			break;
		case PackType.ROTATION:
			packName = rotationPacks [packId - 1].displayName;
			break;
		}

		return packName;
	}

	/// <summary>
	/// Sums the fixed 60 levels that PackageData.Load creates. For example, 20 levels at 3 stars
	/// and the rest at 0 gives 60.
	/// </summary>
	public int GetPackStar(PackType packType, int packId)
	{
		int star = 0;
		for (int i = 0; i < 60; i++) {
			star += GetStar (packType, packId, i+1);
		}
		return star;
	}

	public bool IsPackUnlocked(PackType packType, int packId)
	{
		return userData.packTypes [(int)packType].packages [packId - 1].unlocked;
	}

	/// <summary>
	/// A packId above the pack count is ignored. The alert shows only when the pack was locked, but
	/// the file is saved either way.
	/// </summary>
	public void UnlockPackage(PackType packType, int packId, bool arlert = true)
	{
		if (packId <= GetPackCount (packType)) {

			if (!userData.packTypes [(int)packType].packages [packId - 1].unlocked) {
				if(arlert) {
					PlayScene.Instance.panelQuestArlert.Show ("Congrats!<color=#00ff00ff>\n" + GetPackDisplayName(packType, packId) + "</color> unlocked!");
				}
			}

			userData.packTypes [(int)packType].packages [packId - 1].unlocked = true;
			userData.packTypes [(int)packType].packages [packId - 1].Save (packType, packId);
		}
	}

	/// <summary>
	/// Unlike UnlockPackage, this shows no alert and writes one file per pack.
	/// </summary>
	public void UnlockAllPackage(PackType packType)
	{
		int count = GetPackCount (packType);
		for (int i = 0; i < count; i++) {
			int packId = i + 1;
			userData.packTypes [(int)packType].packages [packId - 1].unlocked = true;

			userData.packTypes [(int)packType].packages [packId - 1].Save (packType, packId);
		}
	}

	public bool IsLevelUnlocked(PackType packType, int packId, int level)
	{
		return userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].unlocked;
	}

	/// <summary>
	/// Rewrites the whole pack file even for this one flag.
	/// </summary>
	public void UnlockLevel(PackType packType, int packId, int level)
	{
		userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].unlocked = true;
		userData.packTypes [(int)packType].packages [packId - 1].Save (packType, packId);
	}

	public bool IsSpecialEarned(PackType packType, int packId, int level)
	{
		return userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].earned;
	}

	/// <summary>
	/// Like UnlockLevel, this saves the whole pack file right away.
	/// </summary>
	public void SetSpecialEarned(PackType packType, int packId, int level)
	{
		userData.packTypes [(int)packType].packages [packId - 1].levels [level - 1].earned = true;
		userData.packTypes [(int)packType].packages [packId - 1].Save (packType, packId);
	}

	/// <summary>
	/// Also refreshes the in-game hint text, so PlayScene.Instance and its panel must exist.
	/// </summary>
	public void AddHint(int num, bool save = true)
	{
		userData.hint += num;
		PlayerPrefs.SetInt (KeyString.KEY_HINT, userData.hint);

		PlayScene.Instance.panelIngame.SetHintText ();
	}

	/// <summary>
	/// Stores the new count and refreshes the panel the same way AddHint does.
	/// </summary>
	public void ConsumeHint()
	{
		userData.hint--;
		PlayerPrefs.SetInt (KeyString.KEY_HINT, userData.hint);

		PlayScene.Instance.panelIngame.SetHintText ();
	}

	public int GetHint()
	{
		return userData.hint;
	}

	public int GetAllStar()
	{
		return userData.star;
	}

	/// <summary>
	/// Each line is "name_displayName"; trailing empty lines are dropped, and a line without an
	/// underscore makes texts[1] throw.
	/// </summary>
	void LoadConfig(string name, List<Package> list)
	{
		TextAsset ta = GetTextAsset ("Assets/Packages/" + name);
		string allText = ta.text;

		// TrimEnd stops a final newline from making an empty entry. The Trim calls below strip the
		// '\r' left by Windows line endings.
		string[] lines = allText.TrimEnd().Split('\n');

		for (int i = 0; i < lines.Length; i++) {
			string[] texts = lines [i].Split ('_');

			// For example, "forest_Forest Pack" gives name forest and displayName Forest Pack.
			// Text after a second underscore is ignored.
			Package package = new Package(texts[0].Trim(), texts[1].Trim());
			list.Add (package);
		}


	}
}
