using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// "in {0} beast form": value is the index of the character whose beast form is meant; the names
/// and the message are those of SubTaskCharacter.
/// </summary>
public class SubTaskAnimal : SubTaskCharacter
{
	public SubTaskAnimal( List<SubTask> subTasks, string tname, string message, Type type, float difficulty, bool isMultiple = false, int value = 0 )
		: base( subTasks, tname, message, type, difficulty, isMultiple, value ){

		}
}
