/*
 * Component holding the array of Character entries, filled in the inspector.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class CharacterManifestSc : MonoBehaviour
{
	public Character[] GameCharacters;

	public void Main()
	{
	}
}
