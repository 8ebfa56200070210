/*
 * Keeps a camera pivot on the character's position each LateUpdate. By default it copies the
 * character's rotation outright. In TempleRunStyle it copies pitch and roll but eases yaw toward
 * the character's, at a follow speed that changes with the current rails. FastShift snaps the yaw
 * at once.
 */
using UnityEngine;

[System.Serializable]
public class CameraPivotSc : MonoBehaviour
{
	private Transform CC;

	private Core_CharacterControllerSc CCs;

	private float YLerp;

	private float YFollowSpeed;

	public bool TempleRunStyle;

	public AnimationCurve CornerSmooth;

	public void Start()
	{
		CC = GameObject.Find("CharacterController").transform;
		CCs = (Core_CharacterControllerSc)CC.GetComponent(typeof(Core_CharacterControllerSc));
		// Yaw is seeded from the current rotation so the first frames do not swing from zero.
		YLerp = transform.eulerAngles.y;
	}

	public void LateUpdate()
	{
		transform.position = CC.position;
		if (!TempleRunStyle)
		{
			transform.rotation = CC.rotation;
		}
		else
		{
			float x = CC.eulerAngles.x;
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.x = x;
			transform.eulerAngles = eulerAngles;
			float z = CC.eulerAngles.z;
			eulerAngles = transform.eulerAngles;
			eulerAngles.z = z;
			transform.eulerAngles = eulerAngles;
			// The follow speed adapts only while rails and a run path exist. It starts at 0, so
			// without them the yaw stays where it is.
			if (CCs.RefRails != null && GameInfo.RunPath_Main.Count > 0)
			{
				// On sections with more than two rails the speed eases down toward 2.5, which
				// makes turns follow slowly.
				if (GameInfo.RunPath_Main[0].CurrentRails.Length > 2)
				{
					YFollowSpeed = Mathf.Lerp(YFollowSpeed, 2.5f, Time.deltaTime * 4f);
				}
				else if (!(GameInfo.RunPath_Main[0].CurrentRails_SubL == null) || !(GameInfo.RunPath_Main[0].CurrentRails_SubR == null))
				{
					// When a side rail exists the speed eases toward 60, at a rate scaled by
					// CornerSmooth at the movement position. It is kept only if it is higher, so
					// corners never slow the follow.
					float raisedSpeed = Mathf.Lerp(YFollowSpeed, 60f, Time.deltaTime * CornerSmooth.Evaluate(CCs.Movment_Pos));
					if (!(raisedSpeed <= YFollowSpeed))
					{
						YFollowSpeed = raisedSpeed;
					}
				}
				else
				{
					// Otherwise the speed eases toward 15 at rate 1 per second.
					YFollowSpeed = Mathf.Lerp(YFollowSpeed, 15f, Time.deltaTime * 1f);
				}
			}
			// LerpAngle takes the short way across 0/360. At speed 15 and a 0.016 s frame it
			// closes about a quarter of the gap each frame.
			YLerp = Mathf.LerpAngle(YLerp, CC.eulerAngles.y, Time.deltaTime * YFollowSpeed);
			eulerAngles = transform.eulerAngles;
			eulerAngles.y = YLerp;
			transform.eulerAngles = eulerAngles;
		}
	}

	public void FastShift()
	{
		float y = CC.eulerAngles.y;
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.y = y;
		transform.eulerAngles = eulerAngles;
		// YLerp is reset to the new yaw so the next LateUpdate does not ease back from the old
		// angle.
		YLerp = transform.eulerAngles.y;
	}

	public void Main()
	{
	}
}
