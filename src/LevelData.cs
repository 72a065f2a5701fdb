/*
 * Holds one level's saved progress: stars, best result (lower is better, 0 means none yet), unlock
 * state and special-earned flag.
 */
using System.Xml.Serialization; 
using JsonFx.Json;

[XmlRoot("LevelData")]
public class LevelData  {

	public int star;
	public int best;
	public bool unlocked;
	public bool earned;

	public LevelData()
	{
	}

	public LevelData(int _star, int _best, bool _unlocked, bool _earned)
	{
		star = _star;
		best = _best;
		unlocked = _unlocked;
		earned = _earned;
	}
}
