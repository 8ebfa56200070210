/*
 * Serializable data that pairs a frame transform and material with a start time and position and
 * blend curves.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FrameAnimation
{
	public Transform FrameTr;

	public float StartTime;

	public AnimationCurve Xpos;

	public AnimationCurve Blend;

	public Material FrameMat;

	public FrameAnimation()
	{
	}
}
