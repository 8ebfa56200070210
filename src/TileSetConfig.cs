/*
 * Serializable settings for a tile set, holding a single length value.
 */
using System;

[Serializable]
public class TileSetConfig
{
    public float Length;

    public TileSetConfig()
    {
    }
}
