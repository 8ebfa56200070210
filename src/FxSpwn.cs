/*
 * Plays a glow flash. AnimateSpwn shows the glow object, fades its material's _Blend from 1 to 0,
 * then hides it. Meanwhile, Update keeps the glow on anchor 0 of the parent's FxControlSc whenever
 * animated is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FxSpwn : MonoBehaviour
{
	private FxControlSc FX;

	public Transform GlowTr;

	public Material GlowMat;

	public Vector3 vecTEST;

	public bool animated;

	public FxSpwn()
	{
	}

	public IEnumerator AnimateSpwn()
	{
		GlowTr.gameObject.SetActive(true);
		animated = true;
		float changeAnim = 0f;
		while (changeAnim < 1f)
		{
			GlowMat.SetFloat("_Blend", Mathf.Lerp(1f, 0f, changeAnim));
			// At 0.7 per second the fade lasts about 1.43 seconds, which is roughly 86 frames at
			// 60 fps.
			changeAnim += Time.deltaTime * 0.7f;
			animated = false;
			yield return null;
		}
		GlowTr.gameObject.SetActive(false);
		animated = false;
		yield return null;
	}

	public void Main()
	{
	}

	public void Start()
	{
		FX = (FxControlSc)transform.parent.GetComponent(typeof(FxControlSc));
		GlowMat = GlowTr.GetComponent<Renderer>().material;
		GlowMat.renderQueue = 3005;
	}

	public void Update()
	{
		if (animated)
		{
			GlowTr.position = FX.GetAnchorPos(0);
			GlowTr.eulerAngles = FX.GetAnchorRot(0) + new Vector3(50f, 60f, 90f);
		}
	}
}
