// Part of the headless stand-in of the Unity engine: Mathf and the seedable Random.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		/// <summary>
		/// PI, Deg2Rad and Rad2Deg are internal here but public in Unity, so scripts cannot read
		/// them.
		/// </summary>
		internal const float PI = 3.14159274f;
		internal const float Deg2Rad = PI / 180f;
		internal const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float LerpAngle(float a, float b, float t)
		{
			float d = Repeat(b - a, 360f);
			if (d > 180f) d -= 360f;
			return a + d * Clamp01(t);
		}

		public static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			if (d > 180f) d -= 360f;
			return d;
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		/// <summary>
		/// Repeat, Sqrt, Max(int, int) and Approximately are internal here, so compiled scripts
		/// cannot call them, though Unity makes all four public.
		/// </summary>
		internal static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		internal static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		internal static int Max(int a, int b) { return a > b ? a : b; }
		internal static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.17549435E-38f * 8f);
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		internal static void Seed(int seed) { rng = new System.Random(seed); }

		// min inclusive, max exclusive (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)rng.NextInt64(min, max);
			return (int)rng.NextInt64(max + 1L, min + 1L);
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (rng.Next(0x1000001) / 16777216f);
		}
	}
}
