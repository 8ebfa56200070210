// Part of the headless stand-in of the Unity engine: legacy Animation with its AnimationStates and
// AnimationClips, and Animator. No pose is computed; states keep time, speed, length and playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal float clipLength = 1f;
		internal AnimationClip() { }
		public float length { get { return clipLength; } }
	}

	public class AnimationState : TrackedReference
	{
		internal AnimationClip clip;
		internal float weight;
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

		public string name { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public float time { get; set; }

		internal void Stop() { enabled = false; time = 0f; }
	}

	public class Animation : Behaviour
	{
		// The clips are the serialized data; the states belong to this instance and are made from them
		// on first use, so a copy made by Instantiate gets fresh states of its own.
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[NonSerialized] List<AnimationState> stateList;
		[NonSerialized] List<AnimationState> queued;
		[NonSerialized] Animation stateOwner;

		List<AnimationState> states
		{
			get
			{
				if (stateList == null || !ReferenceEquals(stateOwner, this))
				{
					stateList = new List<AnimationState>();
					queued = new List<AnimationState>();
					stateOwner = this;
					for (int i = 0; i < clips.Count; i++) stateList.Add(new AnimationState(clips[i], clipNames[i]));
				}
				return stateList;
			}
		}

		// Unity returns null for a missing clip.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> st = states;
			int i = clipNames.IndexOf(newName);
			if (i >= 0) { clips.RemoveAt(i); clipNames.RemoveAt(i); st.RemoveAt(i); }
			clips.Add(clip);
			clipNames.Add(newName);
			st.Add(new AnimationState(clip, newName));
		}

		// The default clip is the first one added.
		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(PlayMode mode) { return Play(); }

		// Stops the others; a state that is already playing keeps its time.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s) o.Stop();
			queued.Clear();
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		// PlayNow starts the clip from its beginning at once; otherwise it starts when the others end.
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !AnyPlaying())
			{
				s.enabled = false;
				Play(animation);
			}
			else queued.Add(s);
			return s;
		}

		public bool IsPlaying(string animation)
		{
			AnimationState s = this[animation];
			return s != null && s.enabled;
		}

		public void Blend(string animation) { Blend(animation, 1f); }

		public void Blend(string animation, float targetWeight)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			s.enabled = true;
			s.weight = targetWeight;
		}

		public void Sample() { }

		bool AnyPlaying()
		{
			foreach (AnimationState s in states) if (s.enabled) return true;
			return false;
		}

		// Advances playing states; a non-looping state stops and rewinds at its end.
		internal override void EngineTick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time >= s.length || s.time < 0f) s.Stop();
			}
			if (queued.Count > 0 && !AnyPlaying())
			{
				AnimationState next = queued[0];
				queued.RemoveAt(0);
				next.time = 0f;
				next.enabled = true;
			}
		}
	}

	public class Animator : Behaviour
	{
		internal List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}
}
