using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// "Boost your beast with {0} gems": counts the gems put into the beast boost.
/// </summary>
public class MainTaskGemsUsed : MainTask
{
	public MainTaskGemsUsed(List<MainTask> tasks, string tname, string message, float limmitFactor, AnimationCurve growCurve, float chance, ChallengeCheckers.CompareType compareType, Type type, SubTask.Type[] subTaskTypes = null)
		: base(tasks, tname, message, limmitFactor, growCurve, chance, compareType, type, subTaskTypes)
	{
	}

	public override bool IsGemsTask()
	{
		return true;
	}
}
