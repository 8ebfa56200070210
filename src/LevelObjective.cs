using UnityEngine;

//data for level goals

[System.Serializable]
public class LevelObjective
{
	/// <summary>
	/// The goal kind; TargetValue is the amount to reach for it.
	/// </summary>
	public LevelObjectiveType Type;
	public float TargetValue;
	public string OverDescription = string.Empty;
}
