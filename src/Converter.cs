/*
 * Turns challenge reward descriptions into level reward objects. Each RewardInfo becomes one
 * reward object chosen by its type, and the array and challenge methods apply that mapping element
 * by element, keeping length and order.
 */
using System;
using UnityEngine;

[Serializable]
public class Converter : MonoBehaviour
{
	public Converter()
	{
	}

	public static LevelData ChallengeToLevelData(Challenge challenge)
	{
		// Only LevelReward is filled; every other LevelData field keeps the value new LevelData()
		// gives it.
		LevelData levelData = new LevelData();
		levelData.LevelReward = new LevelRewardObject[challenge.rewards.Length];
		int i = 0;
		while (i < challenge.rewards.Length)
		{
			levelData.LevelReward[i] = RewardToLvlRewardObject(challenge.rewards[i]);
			i++;
		}
		return levelData;
	}

	public static LevelRewardObject RewardToLvlRewardObject(RewardInfo rewardInfo)
	{
		LevelRewardObject reward;
		switch (rewardInfo.type)
		{
		case RewardInfo.Type.REWARD_BoostLevel:
			reward = new LevelRewardBoost();
			break;
		case RewardInfo.Type.REWARD_PickUp:
			// PickUp rewards take their pickup kind from value, while Gems rewards are built from
			// power.
			reward = new LevelRewardPickUp((PickUpType)rewardInfo.value);
			break;
		case RewardInfo.Type.REWARD_Multiplier:
			reward = new LevelRewardMultiplier();
			break;
		case RewardInfo.Type.REWARD_CollectedSoulValue:
			reward = new LevelRewardCollectedSoulValue();
			break;
		case RewardInfo.Type.REWARD_Gems:
			reward = new LevelRewardGems(rewardInfo.power);
			break;
		// Any other type falls back to a multiplier reward.
		default:
			reward = new LevelRewardMultiplier();
			break;
		}
		return reward;
	}

	public static LevelRewardObject[] RewardToLvlRewardObject(RewardInfo[] rewardInfo)
	{
		LevelRewardObject[] rewards = new LevelRewardObject[rewardInfo.Length];
		for (int i = 0; i < rewardInfo.Length; i++)
		{
			rewards[i] = RewardToLvlRewardObject(rewardInfo[i]);
		}
		return rewards;
	}

	public void Main()
	{
	}
}
