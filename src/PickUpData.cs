/*
 * Describes one pickup by its name, texture, level, reward kind, per-level effects and
 * descriptions, and derives its texture name and displayed level. Coin-level pickups pick one of
 * three textures by level, and multiplier pickups take their level from the Core_BoostDataSc on
 * the BoostData object.
 */
using System;
using UnityEngine;

[Serializable]
public class PickUpData
{
	public PickUpData()
	{
		this.LevelEffect = new float[5];
		this.LevelDiscr = new string[6];
	}

	public string GetTexture()
	{
		string result;
		if (this.RewardRef != LRevard.CoinLevel)
		{
			result = this.PickupTexture;
		}
		else
		{
			// Levels 0 and 1 give the first texture and 2 and 3 the second; any other level,
			// negatives included, falls through to the third.
			switch (this.CurrentLevel)
			{
			case 0:
			case 1:
				return "PicjUp_SoulCoin_lv1";
			case 2:
			case 3:
				return "PicjUp_SoulCoin_lv2";
			}
			result = "PicjUp_SoulCoin_lv3";
		}
		return result;
	}

	public int GetLevel()
	{
		return this.GetLevel(false);
	}

	/// <summary>
	/// Only multiplier pickups ask BoostData: with status false the result is one below
	/// GetPickUpPowerNext, and with status true CurrentLevel is lowered by one for the call and
	/// then restored, so level 3 returns the value computed at level 2.
	/// </summary>
	public int GetLevel(bool status)
	{
		int result;
		if (this.RewardRef != LRevard.Multiplier)
		{
			result = this.CurrentLevel;
		}
		else if (!status)
		{
			result = ((Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc))).GetPickUpPowerNext(this) - 1;
		}
		else
		{
			this.CurrentLevel--;
			int pickUpPowerNext = ((Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc))).GetPickUpPowerNext(this);
			this.CurrentLevel++;
			result = pickUpPowerNext;
		}
		return result;
	}

	public string Name;

	public string PickupTexture;

	public int CurrentLevel;

	public LRevard RewardRef;

	public float[] LevelEffect;

	public string[] LevelDiscr;
}
