using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One task of a challenge. The long constructor registers the task in the given list, with index
/// as its position there, as SubTask does; a null list leaves index at 0 and registers nothing.
/// </summary>
public class MainTask
{
	// Saved as an int (PlayerPrefs prevTask_tt), so the order must stay as it is.
	public enum Type
	{
		TASK_SCORE,
		TASK_DISTANCE,
		TASK_SOUL,
		TASK_PICK_UP,
		TASK_SPEND_SOUL,
		TASK_SHARDS,
		TASK_JUMP,
		TASK_SLIDE,
		TASK_TUTOR1,
		TASK_TUTOR2,
		TASK_TUTOR3,
		TASK_WHILE_TIME,
		TASK_GEMS_USE,
		TASK_SOUL_WHILE_FALL
	}

	public Type type;
	public string message;
	public string shortMessage;
	public int index;
	public int cell;
	public float chance;
	public float counter;
	public float limmit;
	public float limmitFactor;
	public float globTmpCounter;
	public float subTaskFactor = 1f;
	public bool isCompleted;
	public bool isPerSession;
	public bool isAlwaysTotal;
	public bool isGrowByMultiplier;
	public bool isLimmitBuilded;
	public AnimationCurve growCurve;
	public ChallengeCheckers.CompareType compareType;
	public SubTask subTask;
	public List<SubTask.Type> ignoredSubTask;

	public MainTask(MainTask other)
	{
		type = other.type;
		message = other.message;
		shortMessage = other.shortMessage;
		index = other.index;
		cell = other.cell;
		chance = other.chance;
		counter = other.counter;
		limmit = other.limmit;
		limmitFactor = other.limmitFactor;
		globTmpCounter = other.globTmpCounter;
		subTaskFactor = other.subTaskFactor;
		isCompleted = other.isCompleted;
		isPerSession = other.isPerSession;
		isAlwaysTotal = other.isAlwaysTotal;
		isGrowByMultiplier = other.isGrowByMultiplier;
		isLimmitBuilded = other.isLimmitBuilded;
		growCurve = other.growCurve;
		compareType = other.compareType;
		// The sub-task object is shared, as it is between the templates.
		subTask = other.subTask;
		ignoredSubTask = new List<SubTask.Type>(other.ignoredSubTask);
	}

	public MainTask(List<MainTask> tasks, string tname, string message, float limmitFactor, AnimationCurve growCurve, float chance, ChallengeCheckers.CompareType compareType, Type type, SubTask.Type[] subTaskTypes = null)
	{
		this.message = message;
		this.limmitFactor = limmitFactor;
		this.growCurve = growCurve;
		this.chance = chance;
		this.compareType = compareType;
		this.type = type;
		ignoredSubTask = subTaskTypes != null ? new List<SubTask.Type>(subTaskTypes) : new List<SubTask.Type>();
		if (tasks != null)
		{
			index = tasks.Count;
			tasks.Add(this);
		}
	}

	/// <summary>
	/// Starts the task afresh: no progress, nothing carried over from earlier sessions.
	/// </summary>
	public void ClearTmpData()
	{
		counter = 0;
		globTmpCounter = 0;
		isCompleted = false;
	}

	/// <summary>
	/// Called at the end of a run, before the running totals are cleared: a cumulative task keeps
	/// what it counted so far (counter already holds globTmpCounter plus this session).
	/// </summary>
	public void UpdateTmpData()
	{
		if (!isPerSession)
			globTmpCounter = counter;
	}

	/// <summary>
	/// Reads the running totals of ChallengeController (or the sub-task's bucket) for this task's
	/// kind. A completed task stays completed, also when the next session starts again from 0.
	/// </summary>
	public void CheckTask()
	{
		if (isCompleted)
			return;

		ChallengeController controller = Singleton<ChallengeController>.Instance;
		ChallengeCheckers.CheckerData data = controller.challengeData;

		if (subTask != null)
		{
			// Value-bound sub-types have one bucket per task cell; the others share bucket 0.
			int bucket = IsValueBound(subTask.type) ? cell : 0;
			data = controller.subHelper.subData[subTask.type][bucket];
		}

		float value = GetValue(ref data);
		counter = isPerSession ? value : globTmpCounter + value;
		isCompleted = ChallengeCheckers.SimpleCheck(counter, limmit, compareType, isPerSession);
	}

	static bool IsValueBound(SubTask.Type subType)
	{
		return subType == SubTask.Type.TYPE_SUB_ANIM_FORM
			|| subType == SubTask.Type.TYPE_SUB_WHILE_CHARACTER
			|| subType == SubTask.Type.TYPE_SUB_WHYLE_LOCATION
			|| subType == SubTask.Type.TYPE_SUB_WHILE_RUN_BY_SIDE;
	}

	float GetValue(ref ChallengeCheckers.CheckerData data)
	{
		switch (type)
		{
			case Type.TASK_SCORE:			return data.score;
			case Type.TASK_DISTANCE:		return data.distance;
			case Type.TASK_SOUL:			return data.collectSouls;
			case Type.TASK_PICK_UP:			return data.collectPickUps;
			case Type.TASK_SPEND_SOUL:		return data.spendSouls;
			case Type.TASK_SHARDS:			return data.gatherShards;
			case Type.TASK_JUMP:			return data.jumps;
			case Type.TASK_SLIDE:			return data.slides;
			case Type.TASK_TUTOR1:			return data.tutorTask1;
			case Type.TASK_TUTOR2:			return data.tutorTask2;
			case Type.TASK_TUTOR3:			return data.tutorTask3;
			case Type.TASK_WHILE_TIME:		return data.spendTime;
			case Type.TASK_GEMS_USE:		return data.gems;
			case Type.TASK_SOUL_WHILE_FALL:	return data.soulWhileDead;
		}
		return 0;
	}

	/// <summary>
	/// 0..1; a completed task gives exactly 1.
	/// </summary>
	public float GetTaskProgress()
	{
		if (isCompleted)
			return 1f;
		return Mathf.Clamp01(counter / limmit);
	}

	/// <summary>
	/// The land a location sub-task asks for (2 mountain, 3 lava, 4 snow), 0 for any other task.
	/// </summary>
	public int GetLocation()
	{
		if (subTask != null && subTask.type == SubTask.Type.TYPE_SUB_WHYLE_LOCATION)
			return subTask.value;
		return 0;
	}

	public virtual string GetMessage()
	{
		string msg = string.Format(message, (int)limmit);
		if (subTask != null)
		{
			string subMsg = subTask.GetMessage();
			if (!string.IsNullOrEmpty(subMsg))
				msg += " " + subMsg;
		}
		return msg;
	}

	/// <summary>
	/// The main part only, for the short completion banner; the short text is used where a task
	/// has one.
	/// </summary>
	public string GetMainMessageOnly()
	{
		if (!string.IsNullOrEmpty(shortMessage))
			return shortMessage;
		return string.Format(message, (int)limmit);
	}

	/// <summary>
	/// Copies of a MainTaskGemsUsed are plain MainTasks, so the kind is what tells.
	/// </summary>
	public virtual bool IsGemsTask()
	{
		return type == Type.TASK_GEMS_USE;
	}
}
