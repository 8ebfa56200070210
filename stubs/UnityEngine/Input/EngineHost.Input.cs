// Part of the headless stand-in of the Unity engine: the host-facing input and screen calls of EngineHost.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Press (down = true) or release a key; seen by the scripts from the next frame.
		public static void SetKey(KeyCode key, bool down) { Input.HostKey(key, down); }

		// Mouse position in pixels and the left button (the "Fire1" button).
		public static void SetMouse(Vector3 position, bool leftButtonDown) { Input.HostMouse(position, leftButtonDown); }

		// The touches of the next frame; afterwards they go on as Stationary until replaced, ended ones drop.
		public static void SetTouches(params Touch[] touches) { Input.HostTouches(touches); }

		public static void SetAcceleration(Vector3 a) { Input.HostAcceleration(a); }

		public static void SetScreen(int width, int height, float dpi) { Screen.Set(width, height, dpi); }
	}
}
