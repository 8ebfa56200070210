/*
 * Serializable pairing of a level number with its reward objects, both set by the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class PredefinedLevelData
{
    public int Level;
    public LevelRewardObject[] LevelReward;
    public PredefinedLevelData(int iLevel, LevelRewardObject[] iLevelReward)
    {
        Level = iLevel;
        LevelReward = iLevelReward;
    }
}
