/*
 * Serializable level reward descriptors. A base class holds an ObjectType tag, and each subclass
 * sets its own tag in its constructor, so code holding a LevelRewardObject can switch on Type to
 * learn which reward it has.
 */
using UnityEngine;

[System.Serializable]
public class LevelRewardObject
{
	[System.Serializable]
	public enum ObjectType
	{
		None,
		BoostLevel,
		PickUp,
		Multiplier,
		CollectedSoulValue,
		Gems
	}
	public ObjectType type = ObjectType.None;

	public LevelRewardObject()
	{
	}
	public ObjectType Type { get { return type; } }
}// child of reward obj
[System.Serializable]
public class LevelRewardMultiplier : LevelRewardObject
{
	public LevelRewardMultiplier()
	{	
		type = ObjectType.Multiplier;
	}
	/// <summary>
	/// Hides the base property. Through a base reference, the base getter reads the field the
	/// constructor set, so both report the same tag.
	/// </summary>
	public new ObjectType Type { get { return ObjectType.Multiplier; } }
}// child of reward obj
[System.Serializable]
public class LevelRewardCollectedSoulValue : LevelRewardObject
{
	public LevelRewardCollectedSoulValue()
	{
		type = ObjectType.CollectedSoulValue;
	}
	public new ObjectType Type { get { return ObjectType.CollectedSoulValue; } }
}
[System.Serializable]
public class LevelRewardBoost : LevelRewardObject
{
	public LevelRewardBoost ()
	{
		type = ObjectType.BoostLevel;
	}
	public new ObjectType Type { get { return ObjectType.BoostLevel; } }
}
[System.Serializable]
public class LevelRewardGems : LevelRewardObject
{
	private int mValue;
	public LevelRewardGems (int iTargetValue)
	{
		mValue = iTargetValue;
		type = ObjectType.Gems;
	}
	public new ObjectType Type { get { return ObjectType.Gems; } }
	/// <summary>
	/// Logs an error when the stored amount is zero or negative, but still returns it, so callers
	/// get the raw value either way.
	/// </summary>
	public int Value {
		get {
			if (mValue <= 0) {
				Debug.LogError ("Access to LevelRewardGems with 0 or less Value");
			}
			return mValue;
		}
	}
}
