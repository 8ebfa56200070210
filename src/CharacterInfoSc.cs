/*
 * Component carrying one string naming a character's morph form.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class CharacterInfoSc : MonoBehaviour
{
	public string MorfForm;

	public void Main()
	{
	}
}
