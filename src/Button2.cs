/*
 * A mouse click on this object spawns effectToPlay at the world position effectPos after a short
 * delay.
 */
using UnityEngine;
using System.Collections;

public class Button2 : MonoBehaviour {
	public Transform effectToPlay;
	public Vector3 effectPos;
	
	private void OnMouseDown () {
		// Each click starts its own coroutine, so rapid clicks spawn one effect apiece.
		StartCoroutine (PlayEffect());
	}


	IEnumerator PlayEffect ()	{
		yield return new WaitForSeconds(0.4f);  // wait briefly before spawning the effect

		Transform effect = Instantiate (effectToPlay, effectPos, Quaternion.identity) as Transform;
	}
}
