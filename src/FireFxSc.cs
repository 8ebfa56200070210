/*
 * Cycles a renderer's main texture through TextureSequence from a random start frame, wrapping
 * back to index 0 after the last texture.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FireFxSc : MonoBehaviour
{
	public Texture2D[] TextureSequence;

	private int CurTex;

	public float FrameStep;

	private float timer;

	public FireFxSc()
	{
	}

	public void Start()
	{
		CurTex = UnityEngine.Random.Range(0, TextureSequence.Length - 1);
	}

	public void Update()
	{
		// timer holds the Time.time at which the next frame is due; with FrameStep 0.1 at time 5.0
		// it becomes 5.1.
		if (!(timer >= Time.time))
		{
			timer = FrameStep + Time.time;
			CurTex++;
			if (CurTex > TextureSequence.Length - 1)
			{
				CurTex = 0;
			}
			transform.GetComponent<Renderer>().material.SetTexture("_MainTex", TextureSequence[CurTex]);
		}
	}

	public void Main()
	{
	}
}
