using UnityEngine;

/// <summary>
/// Catmull-Rom paths taken at constant speed. The curve runs through every point of a path, the
/// first and the last included: the maths is CRSpline.Interp over the path with one point
/// extrapolated before the first and after the last (so 2- and 3-point paths work as well).
/// Constant speed comes from a table of the curve's length at equal parameter steps.
/// </summary>
public static class Spline
{
	const int DefaultSamples = 100;

	public class Path
	{
		internal readonly Vector3[] controls;

		Path(Vector3[] points)
		{
			int n = points.Length;
			controls = new Vector3[n + 2];
			for (int i = 0; i < n; i++)
				controls[i + 1] = points[i];
			controls[0] = 2f * points[0] - points[n > 1 ? 1 : 0];
			controls[n + 1] = 2f * points[n - 1] - points[n > 1 ? n - 2 : 0];
		}

		public static implicit operator Path(Vector3[] points)
		{
			return new Path(points);
		}
	}

	/// <summary>
	/// The point at the fraction t (0..1, eased) of the path's length.
	/// </summary>
	public static Vector3 InterpConstantSpeed(Path pts, float t, EasingType ease, bool easeIn, bool easeOut)
	{
		Vector3[] c = pts.controls;
		if (c.Length < 4)
			return c[1];

		Vector3[] points = new Vector3[DefaultSamples + 1];
		float[] lengths = new float[DefaultSamples + 1];
		Measure(c, points, lengths);

		float d = Ease(Mathf.Clamp01(t), ease, easeIn, easeOut) * lengths[DefaultSamples];
		return CRSpline.Interp(c, ParamAtDistance(lengths, d));
	}

	/// <summary>
	/// Moves maxSpeed * Time.deltaTime world units on from pathPosition (the 0..1 fraction of the
	/// path's length already covered), stopping exactly on the last point, and returns the new
	/// position; rotation gets the heading of the path there. smoothnessFactor is the number of
	/// steps the length is measured in. The step is always at constant speed, so coin spacing and
	/// run speed stay exact: the easing arguments shape InterpConstantSpeed only, and the position
	/// follows pathPosition rather than currentPosition.
	/// </summary>
	public static Vector3 MoveOnPath(Path pts, Vector3 currentPosition, ref float pathPosition, ref Quaternion rotation, float maxSpeed, float smoothnessFactor, EasingType ease, bool easeIn, bool easeOut)
	{
		Vector3[] c = pts.controls;
		if (c.Length < 4)
		{
			pathPosition = 1f;
			return c[1];
		}

		int samples = smoothnessFactor < 1f ? 1 : (int)smoothnessFactor;
		Vector3[] points = new Vector3[samples + 1];
		float[] lengths = new float[samples + 1];
		Measure(c, points, lengths);

		float total = lengths[samples];
		float d = Mathf.Min(pathPosition * total + maxSpeed * Time.deltaTime, total);
		pathPosition = total > 0f ? d / total : 1f;

		float s = ParamAtDistance(lengths, d);
		int step = Mathf.Min((int)(s * samples), samples - 1);
		rotation = Heading(points[step + 1] - points[step]);
		return CRSpline.Interp(c, s);
	}

	// Points of the curve at equal parameter steps, and the length of the curve up to each.
	static void Measure(Vector3[] controls, Vector3[] points, float[] lengths)
	{
		int samples = points.Length - 1;
		points[0] = CRSpline.Interp(controls, 0f);
		lengths[0] = 0f;
		for (int i = 1; i <= samples; i++)
		{
			points[i] = CRSpline.Interp(controls, (float)i / samples);
			lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
		}
	}

	// The curve parameter (0..1) at distance d along it.
	static float ParamAtDistance(float[] lengths, float d)
	{
		int samples = lengths.Length - 1;
		int i = 1;
		while (i < samples && d > lengths[i])
			i++;
		float seg = lengths[i] - lengths[i - 1];
		float frac = seg > 0f ? Mathf.Clamp01((d - lengths[i - 1]) / seg) : 0f;
		return (i - 1 + frac) / samples;
	}

	// Yaw and pitch of a direction, as a look rotation along it.
	static Quaternion Heading(Vector3 dir)
	{
		float mag = dir.magnitude;
		if (mag <= 0f)
			return Quaternion.identity;
		float yaw = (float)(System.Math.Atan2(dir.x, dir.z) * 180.0 / System.Math.PI);
		float pitch = (float)(-System.Math.Asin(Mathf.Clamp(dir.y / mag, -1f, 1f)) * 180.0 / System.Math.PI);
		return Quaternion.Euler(new Vector3(pitch, yaw, 0f));
	}

	static float Ease(float t, EasingType ease, bool easeIn, bool easeOut)
	{
		if (!easeIn && !easeOut)
			return t;

		switch (ease)
		{
			case EasingType.Step:
				return t < 0.5f ? 0f : 1f;
			case EasingType.Linear:
				return t;
			case EasingType.Sine:
				if (easeIn && easeOut)
					return (float)(0.5 - 0.5 * System.Math.Cos(System.Math.PI * t));
				if (easeIn)
					return (float)(1.0 - System.Math.Cos(System.Math.PI * 0.5 * t));
				return (float)System.Math.Sin(System.Math.PI * 0.5 * t);
		}

		// Quadratic .. Quintic are the powers 2 .. 5.
		double power = (int)ease - (int)EasingType.Quadratic + 2;
		if (easeIn && easeOut)
			return t < 0.5f ? (float)(0.5 * System.Math.Pow(2.0 * t, power)) : (float)(1.0 - 0.5 * System.Math.Pow(2.0 - 2.0 * t, power));
		if (easeIn)
			return (float)System.Math.Pow(t, power);
		return (float)(1.0 - System.Math.Pow(1.0 - t, power));
	}
}
