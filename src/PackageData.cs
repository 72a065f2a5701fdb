/*
 * Stores one pack's unlock and completion flags and its levels as a JSON file per pack under the
 * persistent data path. Load reads that file, or builds a fresh pack when none exists. Save
 * overwrites the file with the current state, and Load reads it back on the next start.
 */
using UnityEngine;
using System.Xml.Serialization; 
using JsonFx.Json;
using System.IO;

[XmlRoot("PackageData")]
public class PackageData {

	public bool unlocked;
	public bool completed;
	public LevelData[] levels;

	public PackageData()
	{
	}
	public PackageData(bool _unlocked, bool _completed, LevelData[] _levels)
	{
		unlocked = _unlocked;
		completed = _completed;
		levels = _levels;
	}
	
	static PackageData LoadFromJson(string text)
	{
		return JsonReader.Deserialize<PackageData>(text);
	}

	public static PackageData Load(PackType packType, int pack)
	{
		// For example, CLASSIC pack 2 maps to UserDataCLASSIC-2.txt. Save builds the same path, so
		// the two must stay in step.
		string path = Application.persistentDataPath + "/UserData" + packType.ToString () + "-" + pack + ".txt";

		if (File.Exists (path)) {

			string jsonText = File.ReadAllText (path);

			return LoadFromJson (jsonText);
		} else {
			// A fresh pack always has 60 levels, with only the first one unlocked.
			LevelData[] levels = new LevelData[60];
			for (int i = 0; i < 60; i++) {
				bool unlocked = false;
				if (i == 0)
					unlocked = true;
				levels [i] = new LevelData (0, 0, unlocked, false);
			}

			bool packUnlocked = false;
			// Among fresh packs only STAR and CLASSIC pack 1 start unlocked; every other pack must be
			// unlocked through PackageManager.
			if (packType == PackType.CLASSIC || packType == PackType.STAR) {
				if(pack == 1)
					packUnlocked = true;
			}

			return new PackageData (packUnlocked, false, levels);
		}
	}

	public void Save(PackType packType, int pack)
	{
		string path = Application.persistentDataPath + "/UserData" + packType.ToString () + "-" + pack + ".txt";
		string jsonText = JsonWriter.Serialize(this);
		File.WriteAllText (path, jsonText);
	}
}
