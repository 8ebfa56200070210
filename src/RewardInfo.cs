/// <summary>
/// One reward of a challenge. PickUp: value is a PickUpType. Gems: power is the amount.
/// </summary>
public class RewardInfo
{
	// Saved as an int (ri_type), so the order must stay as it is.
	public enum Type
	{
		REWARD_BoostLevel,
		REWARD_PickUp,
		REWARD_Multiplier,
		REWARD_CollectedSoulValue,
		REWARD_Gems
	}

	public Type type;
	public int value;
	public int power;

	public RewardInfo(Type type, int value, int power)
	{
		this.type = type;
		this.value = value;
		this.power = power;
	}
}
