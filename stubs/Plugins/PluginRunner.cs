// Shared helper of the SDK stand-ins in this folder (stands in for the SDKs' own native callback threads):
// runs their answers on a later frame, on a GameObject "PluginRunner" created when first needed.
using System;
using System.Collections;
using UnityEngine;

public class PluginRunner : MonoBehaviour
{
	static PluginRunner runner;

	// Runs action after the given number of frames (a null action is skipped).
	public static void After(int frames, Action action)
	{
		if (action == null)
			return;
		if (runner == null)
			runner = new GameObject("PluginRunner").AddComponent<PluginRunner>();
		runner.StartCoroutine(Wait(frames, action));
	}

	static IEnumerator Wait(int frames, Action action)
	{
		for (int i = 0; i < frames; i++)
			yield return null;
		action();
	}
}
