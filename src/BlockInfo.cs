/*
 * Deserialises a level layout from a pack's JSON file and builds filler blocks for empty cells.
 */
using JsonFx.Json;
using System;
using UnityEngine;

//Json 數據分析使用的類
[Serializable]//更改Inspector視圖盤顯示的數據
public class BlockInfo
{
    public int shuffleCount;
    public Block[] pieces;
    public int cellSize = -1;

    /// <summary>
    /// Loads the level layout from the bundled pack JSON. A missing file gives null.
    /// </summary>
    public static BlockInfo GetBlock(int level, string pack)
    {
        // The path is built from pack and level, e.g. level 3 of pack p reads
        // Assets/Packages/p/level_3.json.
        TextAsset blockData = PackageManager.Instance.GetTextAsset("Assets/Packages/" + pack + "/level_" + level.ToString() + ".json");
        if (blockData == null)
            return null;
        return JsonReader.Deserialize<BlockInfo>(blockData.text);
    }

    /// <summary>
    /// Reads cell idx in row-major order on a board lvSize wide; e.g. lvSize 4 and idx 6 give x 2,
    /// y 1. The shape defaults to Final, and the final position equals the start.
    /// </summary>
    public static Block GetEmptyBlock(int lvSize, int idx, int opt = (int)OrientationType.Final)
    {
        Block block = new Block();
        block.x = idx % lvSize;
        block.y = idx / lvSize;
        block.xFinal = block.x;
        block.yFinal = block.y;
        block.isHome = false;
        block.isDestination = false;
        block.isLocked = false;
        block.canRotate = false;
        block.orientation = opt;
        block.orientationFinal = opt;
        block.pipeOrientation = opt;
        block.haveStar = false;
        block.isAnswer = false;
        block.originalX = 0;
        block.originalY = 0;

        return block;
    }
}
