/*
 * Moves the camera to follow a pivot transform in each LateUpdate, with smoothed height, optional
 * shake and a slow-motion tilt. PivotSwitchSmooth starts a blend from the old pivot to a new one,
 * which also eases field of view and fog. The other pivot switches take effect at once. Setting
 * trig starts SlowMoFx, which drives field of view, GameInfo.TimeSlowMo and an extra x tilt from
 * curves. Start must run first to set the menu pivot and the character controller.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Core_CameraSc : MonoBehaviour
{
	private Transform MyPivot;

	private Transform StartTrn;

	private Transform TrgTrn;

	private float SmoothSwiTimer;

	private Core_CharacterControllerSc CC;

	private float pivotS;

	public float ShakeFactor;

	public bool trig;

	public AnimationCurve FovAnim;

	public AnimationCurve SloTimeAnim;

	public AnimationCurve SloRotAnim;

	private float slowMoCamerarot;

	public Core_CameraSc()
	{
		// A value of 1 means no blend is running.
		pivotS = 1f;
	}

	public void ForceChange()
	{
		base.transform.position = MyPivot.position;
		base.transform.eulerAngles = MyPivot.eulerAngles;
	}

	public void LateUpdate()
	{
		Vector3 position = default(Vector3);
		Vector3 eulerAngles = default(Vector3);
		if (pivotS > 0.999f)
		{
			position = MyPivot.position;
			eulerAngles = MyPivot.eulerAngles;
		}
		else if (TrgTrn != null && StartTrn != null)
		{
			// pivotS is the number of seconds since SmoothSwiTimer, and the lerps clamp it at 1.
			// Once it passes 0.999, the first branch follows the new pivot directly.
			pivotS = Time.time - SmoothSwiTimer;
			position = Vector3.Lerp(StartTrn.position, TrgTrn.position, pivotS);
			eulerAngles.x = Mathf.LerpAngle(StartTrn.eulerAngles.x, TrgTrn.eulerAngles.x, pivotS);
			eulerAngles.y = Mathf.LerpAngle(StartTrn.eulerAngles.y, TrgTrn.eulerAngles.y, pivotS);
			eulerAngles.z = Mathf.LerpAngle(StartTrn.eulerAngles.z, TrgTrn.eulerAngles.z, pivotS);
			base.camera.fieldOfView = Mathf.Lerp(60f, 44f, pivotS);
			RenderSettings.fogStartDistance = Mathf.Lerp(10f, 5f, pivotS);
			RenderSettings.fogEndDistance = Mathf.Lerp(20f, 8f, pivotS);
		}
		else
		{
			position = MyPivot.position;
			eulerAngles = MyPivot.eulerAngles;
		}
		Vector3 cameraPos = default(Vector3);
		cameraPos.x = position.x;
		cameraPos.z = position.z;
		// Only height is smoothed, while x and z snap to the pivot each frame.
		cameraPos.y = Mathf.Lerp(base.transform.position.y, position.y, Time.deltaTime * 20f);
		if (ShakeFactor > 0f)
		{
			float shake = ShakeFactor * GameInfo.TimeFlow * (1f - GameInfo.TimeSlowMo);
			cameraPos.x += UnityEngine.Random.Range(-0.05f, 0.05f) * shake;
			cameraPos.z += UnityEngine.Random.Range(-0.05f, 0.05f) * shake;
			cameraPos.y += UnityEngine.Random.Range(-0.05f, 0.05f) * shake;
			// Decaying toward -0.1 instead of 0 lets ShakeFactor cross zero in finite time, which
			// ends the shake.
			ShakeFactor = Mathf.Lerp(ShakeFactor, -0.1f, Time.deltaTime * 3f);
		}
		base.transform.position = cameraPos;
		base.transform.eulerAngles = eulerAngles;
		Vector3 tiltedAngles = base.transform.eulerAngles;
		tiltedAngles.x += slowMoCamerarot;
		base.transform.eulerAngles = tiltedAngles;
		// trig is a one-shot request: clearing it here means each set starts SlowMoFx once.
		if (trig)
		{
			trig = false;
			StartCoroutine_Auto(SlowMoFx());
		}
	}

	public void Main()
	{
	}

	public void PivotSwitch(Transform TrgPivot)
	{
		MyPivot = TrgPivot;
	}

	public void PivotSwitch_Menu()
	{
		MyPivot = GameObject.Find("MenuCamPivot").transform;
	}

	public void PivotSwitch_Run()
	{
		MyPivot = GameObject.Find("CamPivot").transform;
	}

	public void PivotSwitchSmooth(Transform TrgPivot, float Timer)
	{
		StartTrn = MyPivot;
		TrgTrn = TrgPivot;
		MyPivot = TrgTrn;
		SmoothSwiTimer = Timer;
		pivotS = 0f;
	}

	public IEnumerator SlowMoFx()
	{
		float sloMAnim = 0f;
		while (sloMAnim < 3f)
		{
			sloMAnim += Time.deltaTime;
			// While the character is dead, the animation time is held at 1, so the loop keeps
			// running with the curves frozen there.
			if (CC.Dead)
			{
				sloMAnim = 1f;
			}
			base.camera.fieldOfView = FovAnim.Evaluate(sloMAnim);
			GameInfo.TimeSlowMo = SloTimeAnim.Evaluate(sloMAnim);
			slowMoCamerarot = SloRotAnim.Evaluate(sloMAnim);
			yield return null;
		}
		GameInfo.TimeSlowMo = 0f;
		slowMoCamerarot = 0f;
		base.camera.fieldOfView = 44f;
	}

	public void Start()
	{
		MyPivot = GameObject.Find("MenuCamPivot").transform;
		CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
	}
}
