/*
 * JSON shapes for a level's stored solution, plus a loader for them.
 */
using JsonFx.Json;
using System;
using UnityEngine;

//Json 數據解析使用的類
[Serializable]
public class SolveLevel
{
    public string key;
    public int sx;
    public int sy;
    public int ex;
    public int ey;
    public string dir;
}

[Serializable]
public class SolvePath
{
    public string key;
    public int x;
    public int y;
}

[Serializable]
public class Solve
{
    public SolveLevel[] level;
    public int levelNumber;
    public SolvePath[] paths;

    public static Solve GetSolve(int level, string pack)
    {
        // Reads solve_<level>.json from the same pack folder as the level layout and deserialises
        // it directly.
        TextAsset blockData = PackageManager.Instance.GetTextAsset("Assets/Packages/" + pack + "/solve_" + level.ToString() + ".json");
        return JsonReader.Deserialize<Solve>(blockData.text);
    }
}
