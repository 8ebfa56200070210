// Part of the headless stand-in of the Unity engine: ParticleSystem (legacy Unity 4 members), AudioSource
// and AudioClip. Nothing is drawn or heard; they keep the state the scripts read back.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle { }

		bool playing;
		internal int particleCount;

		public bool isPlaying { get { return playing; } }
		public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += Math.Max(0, count); }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { particleCount++; }
	}

	public class AudioClip : Object
	{
		internal float clipLength = 1f;
		internal AudioClip() { }
		public float length { get { return clipLength; } }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float playLeft, oneShotLeft;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		bool Alive { get { return enabled && gameObject.activeInHierarchy; } }

		// True after Play until the clip has run out (never, when looping), and while a one-shot sounds.
		public bool isPlaying
		{
			get
			{
				if (!Alive) { playing = false; oneShotLeft = 0f; }
				return playing || oneShotLeft > 0f;
			}
		}

		public void Play()
		{
			if (!Alive || clip == null) return;
			playing = true;
			playLeft = clip.length;
		}

		public void Stop() { playing = false; oneShotLeft = 0f; }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!Alive || clip == null) return;
			oneShotLeft = Math.Max(oneShotLeft, clip.length);
		}

		internal override void EngineTick(float dt)
		{
			float step = dt * Math.Abs(pitch);
			if (playing && !loop)
			{
				playLeft -= step;
				if (playLeft <= 0f) playing = false;
			}
			if (oneShotLeft > 0f) oneShotLeft -= step;
		}
	}
}
