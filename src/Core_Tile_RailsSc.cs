/*
 * Stores a tile's rail curves in local coordinates: the main CurvePath, left and right corner
 * paths and a coin path. It converts them to world points through the tile transform. UpdateRails
 * refreshes the world arrays and builds a StepInfo from the main path's end point plus a yaw,
 * using the shared GameInfo.LookatHelper to aim from the 0.9 spline point toward that end. Because
 * of ExecuteInEditMode, Update also runs in the editor and draws every path as debug lines while
 * GameInfo.Debug_DisplayRails is set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[ExecuteInEditMode()]
[Serializable]
public class Core_Tile_RailsSc : MonoBehaviour {
	public Vector3[] CurvePath;
	/// <summary>
	/// One StepInfo instance is reused and returned by every call, so a previously returned result
	/// is overwritten by the next call.
	/// </summary>
	StepInfo NextStep;
	public Vector3[] CoinPath;
	public Vector3[] CornerPath_Right;
	public Vector3[] CornerPath_Left;
	public Vector3[] LocalPath;
	public Vector3[] CoinPathLocal;
	public Vector3[] CornerPathLocal_Right;
	public Vector3[] CornerPathLocal_Left;
	public Core_Tile_RailsSc() {
		this.NextStep = new StepInfo();
	}
	public StepInfo UpdateRails() {
		// World arrays are reallocated only when their length differs; otherwise the points are
		// overwritten in place.
		if (this.LocalPath.Length != this.CurvePath.Length) {
			this.LocalPath = new Vector3[this.CurvePath.Length];
		}
		for (int i = 0; i < this.CurvePath.Length; ++i) {
			this.LocalPath[i] = this.transform.TransformPoint(this.CurvePath[i]);
		}
		// A side or coin array is refreshed only when its source has points; an empty source
		// leaves the earlier world points untouched.
		if (this.CornerPath_Right.Length > 0) {
			if (this.CornerPathLocal_Right.Length != this.CornerPath_Right.Length) {
				this.CornerPathLocal_Right = new Vector3[this.CornerPath_Right.Length];
			}
			for (int i = 0; i < this.CornerPathLocal_Right.Length; ++i) {
				this.CornerPathLocal_Right[i] = this.transform.TransformPoint(this.CornerPath_Right[i]);
			}
		}
		if (this.CornerPath_Left.Length > 0) {
			if (this.CornerPathLocal_Left.Length != this.CornerPath_Left.Length) {
				this.CornerPathLocal_Left = new Vector3[this.CornerPath_Left.Length];
			}
			for (int i = 0; i < this.CornerPathLocal_Left.Length; ++i) {
				this.CornerPathLocal_Left[i] = this.transform.TransformPoint(this.CornerPath_Left[i]);
			}
		}
		if (this.CoinPath.Length > 0) {
			if (this.CoinPathLocal.Length != this.CoinPath.Length) {
				this.CoinPathLocal = new Vector3[this.CoinPath.Length];
			}
			for (int i = 0; i < this.CoinPathLocal.Length; ++i) {
				this.CoinPathLocal[i] = this.transform.TransformPoint(this.CoinPath[i]);
			}
		}
		// The parameterless overload always measures the main path, rail 0.
		this.GetStepPoint();
		return this.NextStep;
	}
	public void GetStepPoint() {
		this.GetStepPoint(0);
	}
	/// <summary>
	/// 0 selects the main path, 1 the left corner and 2 the right corner; any other value leaves
	/// rails null, so indexing it throws a NullReferenceException.
	/// </summary>
	public StepInfo GetStepPoint(int Rails) {
		Vector3[] rails = null;
		if (Rails == 0) {
			rails = this.LocalPath;
		}
		if (Rails == 1) {
			rails = this.CornerPathLocal_Left;
		}
		if (Rails == 2) {
			rails = this.CornerPathLocal_Right;
		}
		this.NextStep.position = rails[rails.Length - 1];
		// The helper is placed 90% along the spline and turned toward the end point, and its yaw
		// minus 90 becomes the step rotation. For example, if the end lies along +X from that
		// point, LookAt yields a yaw of 90 and the rotation is 0.
		GameInfo.LookatHelper.position = Spline.InterpConstantSpeed(rails, 0.9f, EasingType.Sine, true, true);
		GameInfo.LookatHelper.LookAt(this.NextStep.position);
		Vector3 angles = GameInfo.LookatHelper.eulerAngles;
		this.NextStep.rotation = angles.y - 90.0f;
		return this.NextStep;
	}
	public void Update() {
		if (GameInfo.Debug_DisplayRails) {
			// Unlike UpdateRails, this path allocates a new main world array every frame.
			this.LocalPath = new Vector3[this.CurvePath.Length];
			for (int i = 0; i < this.CurvePath.Length; ++i) {
				this.LocalPath[i] = this.transform.TransformPoint(this.CurvePath[i]);
			}
			int index = 0;
			if (this.CornerPath_Right.Length > 0) {
				if (this.CornerPathLocal_Right.Length != this.CornerPath_Right.Length) {
					this.CornerPathLocal_Right = new Vector3[this.CornerPath_Right.Length];
				}
				index = 0;
				for (; index < this.CornerPathLocal_Right.Length; ++index) {
					this.CornerPathLocal_Right[index] = this.transform.TransformPoint(this.CornerPath_Right[index]);
				}
			}
			if (this.CornerPath_Left.Length > 0) {
				if (this.CornerPathLocal_Left.Length != this.CornerPath_Left.Length) {
					this.CornerPathLocal_Left = new Vector3[this.CornerPath_Left.Length];
				}
				index = 0;
				for (; index < this.CornerPathLocal_Left.Length; ++index) {
					this.CornerPathLocal_Left[index] = this.transform.TransformPoint(this.CornerPath_Left[index]);
				}
			}
			if (this.CoinPath.Length > 0) {
				if (this.CoinPathLocal.Length != this.CoinPath.Length) {
					this.CoinPathLocal = new Vector3[this.CoinPath.Length];
				}
				index = 0;
				for (; index < this.CoinPathLocal.Length; ++index) {
					this.CoinPathLocal[index] = this.transform.TransformPoint(this.CoinPath[index]);
				}
			}
			// Red segments join the raw main points.
			for (int i = 1; i < this.LocalPath.Length; ++i) {
				Debug.DrawLine(this.LocalPath[i - 1], this.LocalPath[i], Color.red);
			}
			// Each curve is drawn as 60 chords between spline samples at t = (i-1)/60 and i/60:
			// green for the main path, yellow for the right corner, cyan for the left corner and
			// blue for coins.
			float segments = 60.0f;
			float step = 1.0f / segments;
			for (int i = 1; i <= segments; ++i) {
				Debug.DrawLine(Spline.InterpConstantSpeed(this.LocalPath, step * (i - 1), EasingType.Sine, true, true), Spline.InterpConstantSpeed(this.LocalPath, step * i, EasingType.Sine, true, true), Color.green);
			}
			if (this.CornerPathLocal_Right.Length > 0) {
				for (int i = 1; i <= segments; ++i) {
					Debug.DrawLine(Spline.InterpConstantSpeed(this.CornerPathLocal_Right, step * (i - 1), EasingType.Sine, true, true), Spline.InterpConstantSpeed(this.CornerPathLocal_Right, step * i, EasingType.Sine, true, true), Color.yellow);
				}
			}
			if (this.CornerPathLocal_Left.Length > 0) {
				for (int i = 1; i <= segments; ++i) {
					Debug.DrawLine(Spline.InterpConstantSpeed(this.CornerPathLocal_Left, step * (i - 1), EasingType.Sine, true, true), Spline.InterpConstantSpeed(this.CornerPathLocal_Left, step * i, EasingType.Sine, true, true), Color.cyan);
				}
			}
			if (this.CoinPathLocal.Length > 0) {
				for (int i = 1; i <= segments; ++i) {
					Debug.DrawLine(Spline.InterpConstantSpeed(this.CoinPathLocal, step * (i - 1), EasingType.Sine, true, true), Spline.InterpConstantSpeed(this.CoinPathLocal, step * i, EasingType.Sine, true, true), Color.blue);
				}
			}
		}
	}
	public void Main() {
	}
}
