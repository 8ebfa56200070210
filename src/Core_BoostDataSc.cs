/*
 * Holds the boost and pickup tables and answers lookups against them. The pickup getters rely on a
 * fixed slot order in PickUpData (Magnet, Shield, SuperRun, BoostBonus, CoinLevel, Multiplier,
 * GemReward), so that array needs at least seven entries. Pickup power sums per-level effects up
 * to a level, and boost availability filters on each entry's Level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Core_BoostDataSc : MonoBehaviour
{
	public float UniversalBoostLength;

	public float DimondBoostLengthBonus;

	public BoostData[] BoostData;

	public PickUpData[] PickUpData;

	public Core_BoostDataSc()
	{
	}

	public int SearchBoostData(BoostPower Type)
	{
		int i;
		for (i = 0; i < this.BoostData.Length; i++)
		{
			if (this.BoostData[i].BoostPower == Type)
			{
				return i;
			}
		}
		// No match also returns 0, the same result as a match at the first entry.
		return 0;
	}

	public int GetPickUpPowerNext(PickUpData index)
	{
		int power = 0;
		// Same sum as GetPickUpPower, but one level ahead and read from the passed data instead of
		// a slot.
		int lastLevel = Mathf.Min(index.CurrentLevel + 1, index.LevelEffect.Length - 1);
		for (int i = 0; i <= lastLevel; i++)
		{
			power = (int)(power + index.LevelEffect[i]);
		}
		for (int j = lastLevel + 1; j <= index.CurrentLevel + 1; j++)
		{
			power++;
		}
		return power;
	}

	public int GetPickUpPower(int index)
	{
		int power = 0;
		// Levels past the end of LevelEffect each add 1. With LevelEffect {3, 2, 2} and
		// CurrentLevel 4, slots 0 to 2 sum to 7, then levels 3 and 4 add 2, giving 9. The running
		// total is cut to an int after each addition.
		int lastLevel = Mathf.Min(this.PickUpData[index].CurrentLevel, this.PickUpData[index].LevelEffect.Length - 1);
		for (int i = 0; i <= lastLevel; i++)
		{
			power = (int)(power + this.PickUpData[index].LevelEffect[i]);
		}
		for (int j = lastLevel + 1; j <= this.PickUpData[index].CurrentLevel; j++)
		{
			power++;
		}
		return power;
	}

	public PickUpData GetPickUpData(LRevard TrgType)
	{
		PickUpData result;
		switch (TrgType)
		{
		case LRevard.Magnet:
			result = this.PickUpData[0];
			break;
		case LRevard.Shield:
			result = this.PickUpData[1];
			break;
		case LRevard.SuperRun:
			result = this.PickUpData[2];
			break;
		case LRevard.BoostBonus:
			result = this.PickUpData[3];
			break;
		case LRevard.CoinLevel:
			result = this.PickUpData[4];
			break;
		case LRevard.Multiplier:
			result = this.PickUpData[5];
			break;
		case LRevard.GemReward:
			result = this.PickUpData[6];
			break;
		default:
			result = null;
			break;
		}
		return result;
	}

	public PickUpData GetPickUpData(PickUpType TrgType)
	{
		PickUpData result;
		switch (TrgType)
		{
		case PickUpType.Magnet:
			result = this.PickUpData[0];
			break;
		case PickUpType.Shield:
			result = this.PickUpData[1];
			break;
		case PickUpType.SuperRun:
			result = this.PickUpData[2];
			break;
		case PickUpType.BoostBonus:
			result = this.PickUpData[3];
			break;
		default:
			result = null;
			break;
		}
		return result;
	}

	public PickUpData GetMultiplierData()
	{
		return this.PickUpData[5];
	}

	public PickUpData GetCoinLevelData()
	{
		return this.PickUpData[4];
	}

	public PickUpData GetGemRewardData()
	{
		return this.PickUpData[6];
	}

	public List<BoostData> GetAvailableBoost(int level)
	{
		List<BoostData> list = new List<BoostData>();
		int i = 0;
		// For level 0 or less the outer loop never runs and the list is empty. Otherwise each
		// entry with Level up to level is added once, in BoostData order.
		while (i < level)
		{
			int j = 0;
			while (j < this.BoostData.Length)
			{
				if (this.BoostData[j].Level <= level && !list.Contains(this.BoostData[j]))
				{
					list.Add(this.BoostData[j]);
				}
				j++;
			}
			i++;
		}
		return list;
	}

	public List<BoostData> GetNextLevelBoost(int currentLevel)
	{
		// The difference holds boosts first reached at the next level, for example Level 3 when
		// currentLevel is 2.
		List<BoostData> currentBoosts = GetAvailableBoost(currentLevel);
		List<BoostData> nextBoosts = GetAvailableBoost(currentLevel + 1);
		List<BoostData> list = new List<BoostData>();
		int i = 0;
		while (i < nextBoosts.Count)
		{
			if (!currentBoosts.Contains(nextBoosts[i]))
			{
				list.Add(nextBoosts[i]);
			}
			i++;
		}
		return list;
	}

	public void Main()
	{
	}
}
