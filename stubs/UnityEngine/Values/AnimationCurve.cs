// Part of the headless stand-in of the Unity engine: AnimationCurve (Hermite curve through its keys) and Keyframe.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		// Replaced, never changed in place, so a copied curve may share it.
		Keyframe[] m_Keys = new Keyframe[0];

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			foreach (Keyframe k in keys ?? new Keyframe[0]) AddKey(k);
		}

		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } }
		public int length { get { return m_Keys.Length; } }

		// Inserts the key in time order and returns its index; -1 if a key at that time exists.
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Length && m_Keys[i].time < key.time) i++;
			if (i < m_Keys.Length && m_Keys[i].time == key.time) return -1;
			Keyframe[] k = new Keyframe[m_Keys.Length + 1];
			Array.Copy(m_Keys, 0, k, 0, i);
			k[i] = key;
			Array.Copy(m_Keys, i, k, i + 1, m_Keys.Length - i);
			m_Keys = k;
			return i;
		}

		// Cubic Hermite segment between the keys around time (left key's outTangent, right key's
		// inTangent); the first/last value outside the key range; stepped when a tangent is infinite.
		public float Evaluate(float time)
		{
			Keyframe[] k = m_Keys;
			int n = k.Length;
			if (n == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[n - 1].time) return k[n - 1].value;
			int i = 0;
			while (time >= k[i + 1].time) i++;
			Keyframe a = k[i], b = k[i + 1];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time;
			float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}
}
