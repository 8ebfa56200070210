using UnityEngine;
using System.Collections;

/// <summary>
/// The flash on the altar ("Fx_Altar") when the character is changed: its children are shown for
/// Duration seconds. The object itself stays active so that it can be found by name.
/// </summary>
public class AltarFxSc : MonoBehaviour
{
	public float Duration = 0.5f;

	public IEnumerator AnimateCharChange()
	{
		SetChildren(true);
		yield return new WaitForSeconds(Duration);
		SetChildren(false);
	}

	void SetChildren(bool show)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(show);
		}
	}
}
