// Issue 4: Spline moving a point along a rail path frame by frame, as the runner and the coin dispenser call it.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SplineTests
{
	// a rail with a corner: 2 m ahead, a bend, 2 m to the side
	static readonly Vector3[] Rail = { new Vector3(0, 0, 0), new Vector3(0, 0, 2), new Vector3(1, 0, 3), new Vector3(3, 0, 3) };

	[Fact]
	public void MoveOnPathKeepsAConstantSpeedAndStopsExactlyOnTheLastPoint()
	{
		Harness.Boot();
		const float speed = 2.75f;
		Vector3 pos = Rail[0];
		float pathPos = 0;
		Quaternion rot = Quaternion.identity;
		List<float> steps = new List<float>();
		float lastPathPos = 0;
		for (int frame = 0; frame < 600 && pathPos < 1f; frame++)
		{
			EngineHost.Frame();
			Vector3 next = Spline.MoveOnPath(Rail, pos, ref pathPos, ref rot, speed, 100, EasingType.Sine, true, true);
			Assert.True(pathPos > lastPathPos);
			steps.Add((next - pos).magnitude);
			pos = next;
			lastPathPos = pathPos;
			// heading follows the rail: ahead (+z) at the start, sideways (+x) after the bend
			if (frame == 2) Assert.True(Mathf.Abs(Mathf.DeltaAngle(rot.eulerAngles.y, 0)) < 5);
		}

		Assert.Equal(1f, pathPos);
		Assert.True((pos - Rail[3]).magnitude < 1e-4f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(rot.eulerAngles.y, 90)) < 5);
		float expected = speed * Time.deltaTime;
		for (int i = 0; i < steps.Count - 1; i++)
			Assert.InRange(steps[i], expected * 0.95f, expected * 1.05f);
		Assert.True(steps[steps.Count - 1] <= expected * 1.05f);
		// the whole run took the rail's length at that speed (about 5.5 m, 2 s)
		Assert.InRange(steps.Count, 110, 130);

		// once at the end it stays there
		Vector3 after = Spline.MoveOnPath(Rail, pos, ref pathPos, ref rot, speed, 100, EasingType.Sine, true, true);
		Assert.Equal(1f, pathPos);
		Assert.True((after - Rail[3]).magnitude < 1e-4f);
	}

	[Fact]
	public void InterpConstantSpeedStartsAndEndsOnThePathsEndPointsAndClampsBeyond()
	{
		Assert.True((Spline.InterpConstantSpeed(Rail, 0f, EasingType.Sine, true, true) - Rail[0]).magnitude < 1e-4f);
		Assert.True((Spline.InterpConstantSpeed(Rail, 1f, EasingType.Sine, true, true) - Rail[3]).magnitude < 1e-4f);
		Assert.True((Spline.InterpConstantSpeed(Rail, -0.5f, EasingType.Sine, true, true) - Rail[0]).magnitude < 1e-4f);
		Assert.True((Spline.InterpConstantSpeed(Rail, 1.5f, EasingType.Sine, true, true) - Rail[3]).magnitude < 1e-4f);
		// CRSpline's own form draws between the inner control points: t = 1 ends on the last of them
		Assert.True((CRSpline.InterpConstantSpeed(Rail, 1f) - Rail[2]).magnitude < 1e-4f);

		// on a straight two-point path, eased in and out: a quarter of the time covers less than a quarter of the way
		Vector3[] line = { new Vector3(0, 0, 0), new Vector3(0, 0, 4) };
		Assert.True((Spline.InterpConstantSpeed(line, 0.5f, EasingType.Sine, true, true) - new Vector3(0, 0, 2)).magnitude < 0.02f);
		Assert.InRange(Spline.InterpConstantSpeed(line, 0.25f, EasingType.Sine, true, true).z, 0.5f, 0.7f);
	}
}
