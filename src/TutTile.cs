/*
 * Tutorial tile entry: a tile index vector, a start flag and soul counts, with TileSoulsLine
 * defaulting to 4.
 */
using System;
using UnityEngine;

[Serializable]
public class TutTile
{
    public Vector3 TileIndex;
    public bool TileStartFlag;

    public int TileSoulsLine = 4;
    public int TileSouls;

    public TutTile()
    {
    }
}
