// Part of the headless stand-in of the Unity engine: Input (keys, the Fire1 button, axes, mouse, touches, tilt),
// fed by the host through EngineHost and latched once a frame by the core.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// Host state, and the edges the host made since the last frame.
		static readonly HashSet<KeyCode> hostHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
		// What the scripts see this frame.
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Touch[] hostTouches;
		static Touch[] touches = new Touch[0];
		static Vector3 mouse;
		static Vector3 accel;

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		internal static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		internal static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetButtonDown(string buttonName) { return down.Contains(Button(buttonName)); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(Button(buttonName)); }

		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Dir(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Dir(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
				case "LookHorizontal":
				case "LookVertical": return 0f;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
		}

		static float Dir(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
		{
			return (GetKey(plus) || GetKey(plus2) ? 1f : 0f) - (GetKey(minus) || GetKey(minus2) ? 1f : 0f);
		}

		static KeyCode Button(string name)
		{
			if (name == "Fire1") return KeyCode.Mouse0;
			throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
		}

		internal static void HostKey(KeyCode key, bool isDown)
		{
			if (isDown) { if (hostHeld.Add(key)) pendingDown.Add(key); }
			else if (hostHeld.Remove(key)) pendingUp.Add(key);
		}

		internal static void HostMouse(Vector3 position, bool leftDown)
		{
			mouse = position;
			HostKey(KeyCode.Mouse0, leftDown);
		}

		internal static void HostTouches(Touch[] t) { hostTouches = (Touch[])(t ?? new Touch[0]).Clone(); }
		internal static void HostAcceleration(Vector3 a) { accel = a; }

		// Start of a frame: a key pressed since the last frame is down (and held) for this frame even if the
		// host already released it. New touches from the host replace the old ones; otherwise the old ones go
		// on as Stationary and ended ones are dropped.
		internal static void BeginFrame()
		{
			down.Clear(); down.UnionWith(pendingDown);
			up.Clear(); up.UnionWith(pendingUp);
			held.Clear(); held.UnionWith(hostHeld); held.UnionWith(pendingDown);
			pendingDown.Clear(); pendingUp.Clear();
			if (hostTouches != null) { touches = hostTouches; hostTouches = null; return; }
			List<Touch> next = new List<Touch>();
			foreach (Touch t in touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch s = t;
				s.phase = TouchPhase.Stationary;
				next.Add(s);
			}
			touches = next.ToArray();
		}

		internal static void ResetState()
		{
			hostHeld.Clear(); pendingDown.Clear(); pendingUp.Clear(); held.Clear(); down.Clear(); up.Clear();
			hostTouches = null;
			touches = new Touch[0];
			mouse = Vector3.zero;
			accel = Vector3.zero;
			Screen.ResetDefaults();
		}
	}
}
