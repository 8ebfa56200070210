/*
 * Describes sub-task kinds, each with a message template and a value. Passing a list to the
 * constructor adds the new sub-task to that list. The subclasses pick a random value and put a
 * localized word for it into the message.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubTask
{
	public enum Type
	{
		TYPE_SUB_RUN,
		TYPE_SUB_JUMP,
		TYPE_SUB_SLIDE,
		TYPE_SUB_TURN,
		TYPE_SUB_WHILE_GEM_MAGNET,
		TYPE_SUB_WHILE_GEM_SHILD,
		TYPE_SUB_WHILE_GEM_RUN_NO_LIMIT,
		TYPE_SUB_WHILE_MONSTER,
		TYPE_SUB_ANY_ANIM_FORM,
		TYPE_SUB_WHILE_RUN_BY_SIDE,
		TYPE_SUB_ANIM_FORM,
		TYPE_SUB_WHYLE_LOCATION,
		TYPE_SUB_WHILE_CHARACTER,
		TYPE_END
	}

	public Type type;
	public string tname;
	public string message;
	public bool isMultiple;
	public float difficulty;
	public int index;
	public int value;
	public int minDifficulty = -1;
	public int maxDifficulty = -1;
	
	/// <summary>
	/// When a list is passed, index is the list's count before the add, so it equals the sub-task's
	/// position; with null, index stays 0 and nothing is added.
	/// </summary>
	public SubTask( List<SubTask> subTasks, string tname, string message, Type type, float difficulty, bool isMultiple = false, int value = 0 )
	{
		this.tname = tname;
		this.message = message;
		this.type = type;
		this.value = value;
		this.isMultiple = isMultiple;
		this.difficulty = difficulty;
		if( subTasks != null )
		{
			this.index = subTasks.Count;
			subTasks.Add(this);
		}
	}

	public virtual void MakeRandomValue(int level)
	{
		// The base version ignores level and always resets value to 0.
		value = 0;
	}
	
	public virtual string GetMessage()
	{
		return message;
	}
}


public class SubTaskLand : SubTask
{
	public SubTaskLand( List<SubTask> subTasks, string tname, string message, Type type, float difficulty, bool isMultiple = false, int value = 0 )
		: base( subTasks, tname, message, type, difficulty, isMultiple, value ){

		}

	public static string[] valueToStr = new string[4] { "Wooden", "Mountain", "Lava", "Snow" };
	
	public override void MakeRandomValue(int level)
	{
		// The int Range excludes its upper bound, so value is 2 or 3, which GetMessage turns into
		// "Mountain" or "Lava".
		this.value = UnityEngine.Random.Range(2, valueToStr.Length);
	}
	
	public override string GetMessage()
	{
		// The clamp keeps the index within the array; a value of 0 or 1 both give "Wooden".
		int val = Mathf.Clamp(this.value-1, 0, valueToStr.Length-1);
		// message must hold a {0} placeholder for the localized word.
		return string.Format(this.message, Singleton<LocalizationController>.Instance.GetStr( valueToStr[val]));
	}
}

public class SubTaskWhileSide : SubTask
{
	public SubTaskWhileSide( List<SubTask> subTasks, string tname, string message, Type type, float difficulty, bool isMultiple = false, int value = 0 )
		: base( subTasks, tname, message, type, difficulty, isMultiple, value ){
		
		}
	
	public static string[] valueToStr = new string[3] { "Left", "Center", "Right" };
	
	public override void MakeRandomValue(int level)
	{
		// value becomes 1 or -1; a roll of exactly 0 counts as 1.
		this.value = UnityEngine.Random.Range(-1f, 1f) >= 0f ? 1 : -1;
	}
	
	public override string GetMessage()
	{
		// value -1 gives "Left" and 1 gives "Right"; "Center" is reached only with value 0, such
		// as the constructor default.
		int val = Mathf.Clamp(this.value+1, 0, valueToStr.Length-1);
		return string.Format(this.message, Singleton<LocalizationController>.Instance.GetStr( valueToStr[val]));
	}
}
