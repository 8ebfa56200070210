/*
 * Picks one random entry when the object wakes and applies it to this object's Image and, if set,
 * to the two labels' colours.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ImageRndSellect : MonoBehaviour
{
	[SerializeField]
	private Sprite[] sprites;

	[SerializeField]
	private Color[] textColors;

	[SerializeField]
	private Color[] textShadowColors;

	[SerializeField]
	private UnityEngine.UI.Text text;

	[SerializeField]
	private UnityEngine.UI.Text textShadow;

	public ImageRndSellect()
	{
	}

	private void Awake()
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to Length-1; the
		// same index also reads both colour arrays, so each colour array needs at least as many
		// entries as sprites.
		int index = UnityEngine.Random.Range(0, this.sprites.Length);
		base.GetComponent<Image>().sprite = this.sprites[index];
		if (this.text != null)
		{
			this.text.color = this.textColors[index];
		}
		if (this.textShadow != null)
		{
			this.textShadow.color = this.textShadowColors[index];
		}
	}
}
