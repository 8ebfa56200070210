using System;
using UnityEngine;

[Serializable]
public class Converter : MonoBehaviour
{
	public Converter()
	{
	}

	/// <summary>
	/// Builds a LevelData whose rewards match the challenge rewards one to one and in the same
	/// order.
	/// </summary>
	public static LevelData ChallengeToLevelData(Challenge challenge)
	{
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

	/// <summary>
	/// Unknown reward types fall back to a multiplier reward, so this never returns null for a
	/// non-null rewardInfo.
	/// </summary>
	public static LevelRewardObject RewardToLvlRewardObject(RewardInfo rewardInfo)
	{
		object obj;
		switch (rewardInfo.type)
		{
		case RewardInfo.Type.REWARD_BoostLevel:
			obj = new LevelRewardBoost();
			break;
		case RewardInfo.Type.REWARD_PickUp:
			// For pick-up rewards, value holds the PickUpType; for gem rewards, power holds the
			// amount.
			obj = new LevelRewardPickUp((PickUpType)rewardInfo.value);
			break;
		case RewardInfo.Type.REWARD_Multiplier:
			obj = new LevelRewardMultiplier();
			break;
		case RewardInfo.Type.REWARD_CollectedSoulValue:
			obj = new LevelRewardCollectedSoulValue();
			break;
		case RewardInfo.Type.REWARD_Gems:
			obj = new LevelRewardGems(rewardInfo.power);
			break;
		default:
			obj = new LevelRewardMultiplier();
			break;
		}
		return (LevelRewardObject)obj;
	}

	public static LevelRewardObject[] RewardToLvlRewardObject(RewardInfo[] rewardInfo)
	{
		LevelRewardObject[] array = new LevelRewardObject[rewardInfo.Length];
		for (int i = 0; i < rewardInfo.Length; i++)
		{
			array[i] = RewardToLvlRewardObject(rewardInfo[i]);
		}
		return array;
	}

	public void Main()
	{
	}
}
