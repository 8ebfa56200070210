using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// "with character {0}": value is a character index in manifest order.
/// </summary>
public class SubTaskCharacter : SubTask
{
	public SubTaskCharacter( List<SubTask> subTasks, string tname, string message, Type type, float difficulty, bool isMultiple = false, int value = 0 )
		: base( subTasks, tname, message, type, difficulty, isMultiple, value ){

		}

	// Filled with the character names by Core_CharacteReaderSc.LoadCharacterDatabase.
	public static string[] valueToStr = new string[0];

	public override void MakeRandomValue(int level)
	{
		this.value = UnityEngine.Random.Range(0, valueToStr.Length);
	}

	public override string GetMessage()
	{
		int val = Mathf.Clamp(this.value, 0, valueToStr.Length-1);
		return string.Format(this.message, Singleton<LocalizationController>.Instance.GetStr( valueToStr[val]));
	}
}
