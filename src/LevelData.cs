using UnityEngine;
using System;


/// <summary>
/// Data class for level information
/// </summary>
/// 
[System.Serializable]
public class LevelData
{
	/// <summary>
	/// Rewards granted on completing the level.
	/// </summary>
	public LevelRewardObject[] LevelReward;

	//challeng details:
	public Challenge LevelChallange;

}
