/*
 * Holds the player's total stars, hint count and progress for the four pack types. Load reads the
 * totals from PlayerPrefs and each pack type's progress from its pack files. packTypes is indexed
 * by the PackType value 0 to 3, so the enum order fixes the slots.
 */
using System.Xml.Serialization; 
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// User data.
/// </summary>
public class UserData {

	//parameter list
	public int star;
	public int hint;

	public PackTypeData[] packTypes = new PackTypeData[4];

	public UserData()
	{
	}

	public UserData(int _star, int _hint, PackTypeData[] _packTypes)
	{
		star = _star;
		hint = _hint;
		packTypes = _packTypes;
	}

	static UserData LoadFromJson(string text)
	{
		return JsonReader.Deserialize<UserData>(text);
	}
		
	//Load
	public static UserData Load()
	{
		UserData userData = new UserData ();
		userData.star = PlayerPrefs.GetInt (KeyString.KEY_STAR, 0);
		userData.hint = PlayerPrefs.GetInt (KeyString.KEY_HINT, 0);

		for (int i = 0; i < 4; i++) 
		{
			userData.packTypes [i] = PackTypeData.Load((PackType)i);
		}

		return userData;
	}
}
