// Stand-in for the Moga gamepad plug-in's Moga_Input: no pad is connected, so, as the plug-in does without
// a pad, every read goes to UnityEngine.Input; the registered key and axis mappings are only kept.
using System.Collections.Generic;
using UnityEngine;

public class Moga_Input : MonoBehaviour
{
	static readonly Dictionary<KeyCode, int> keyMap = new Dictionary<KeyCode, int>();
	static readonly Dictionary<string, int> axisMap = new Dictionary<string, int>();

	public static void RegisterInputKey(KeyCode keyCode, int mogaKeyCode)
	{
		keyMap[keyCode] = mogaKeyCode;
	}

	public static void RegisterInputAxis(string axisName, int mogaAxis)
	{
		axisMap[axisName] = mogaAxis;
	}

	public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }

	public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }

	public static float GetAxisRaw(string axisName) { return Input.GetAxisRaw(axisName); }

	public static Vector3 acceleration { get { return Input.acceleration; } }

	public static int touchCount { get { return Input.touchCount; } }

	public static Touch GetTouch(int index) { return Input.GetTouch(index); }
}
