/*
 * One board cell: its block, the block's object and a world position.
 */
using UnityEngine;

public class Tile {
    public Block block;
    public BlockGO blockGO;
    public Vector3 pos;
}
