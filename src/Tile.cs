/*
 * Holds one tile: its transform, a step vector and its tile control component.
 */
using System;
using UnityEngine;

[Serializable]
public class Tile
{
    public Transform Trans;
    public Vector3 Step;

    public Core_Tile_ControlSc TileInfo;

    public Tile()
    {
    }
}
