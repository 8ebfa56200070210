/*
 * Hides its game object on its first frame update, so the object never stays visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class HashTagScore : MonoBehaviour
{
	public HashTagScore()
	{
	}

	private void Update()
	{
		base.gameObject.SetActive(false);
	}
}
