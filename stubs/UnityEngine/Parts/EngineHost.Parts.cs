// Part of the headless stand-in of the Unity engine: the host-facing setters for part state that Unity
// keeps in assets or the inspector (camera projection, clip lengths).
namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static void SetOrthographic(Camera cam, bool ortho) { cam.orthographic = ortho; }

		// An animation clip of the given length; a looping clip never stops by itself.
		public static AnimationClip MakeClip(float length, bool loop = false)
		{
			return new AnimationClip { clipLength = length, loop = loop };
		}

		public static AudioClip MakeAudioClip(float length)
		{
			return new AudioClip { clipLength = length };
		}
	}
}
