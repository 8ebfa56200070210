/*
 * Shows a frame rate in the attached GUIText with two decimals, averaged over each updateInterval
 * seconds. Without a GUIText the component disables itself.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FpsTemp : MonoBehaviour
{
	public float updateInterval;

	private float accum;

	private int frames;

	private float timeleft;

	public FpsTemp()
	{
		updateInterval = 0.5f;
	}

	public void Start()
	{
		if (!this.GetComponent<GUIText>())
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate scaled by timeScale; for example, 30 frames of 1/60 s sum
		// to 1800 and average to 60.00.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		if (!(timeleft > 0f))
		{
			this.GetComponent<GUIText>().text = string.Empty + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	public void Main()
	{
	}
}
