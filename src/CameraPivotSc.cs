using UnityEngine;

/// <summary>
/// Camera pivot that follows the character's position and rotation.
/// </summary>
[System.Serializable]
public class CameraPivotSc : MonoBehaviour
{
	private Transform CC;

	private Core_CharacterControllerSc CCs;

	private float YLerp;

	private float YFollowSpeed;

	/// <summary>
	/// In this mode x and z are copied directly and yaw is eased, giving smoothed turns.
	/// </summary>
	public bool TempleRunStyle;

	public AnimationCurve CornerSmooth;

	public void Start()
	{
		CC = GameObject.Find("CharacterController").transform;
		CCs = (Core_CharacterControllerSc)CC.GetComponent(typeof(Core_CharacterControllerSc));
		Vector3 eulerAngles = transform.eulerAngles;
		YLerp = eulerAngles.y;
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
			Vector3 eulerAngles = CC.eulerAngles;
			float x = eulerAngles.x;
			Vector3 eulerAngles2 = transform.eulerAngles;
			eulerAngles2.x = x;
			transform.eulerAngles = eulerAngles2;
			Vector3 eulerAngles3 = CC.eulerAngles;
			float z = eulerAngles3.z;
			Vector3 eulerAngles4 = transform.eulerAngles;
			eulerAngles4.z = z;
			transform.eulerAngles = eulerAngles4;
			if (CCs.RefRails != null && GameInfo.RunPath_Main.Count > 0)
			{
				if (GameInfo.RunPath_Main[0].CurrentRails.Length > 2)
				{
					// Junctions with more than two rails ease the yaw follow rate toward 2.5.
					YFollowSpeed = Mathf.Lerp(YFollowSpeed, 2.5f, Time.deltaTime * 4f);
				}
				else if (!(GameInfo.RunPath_Main[0].CurrentRails_SubL == null) || !(GameInfo.RunPath_Main[0].CurrentRails_SubR == null))
				{
					// On side rails the rate moves toward 60 by a curve of movement position, and
					// it only ever rises here.
					float num = Mathf.Lerp(YFollowSpeed, 60f, Time.deltaTime * CornerSmooth.Evaluate(CCs.Movment_Pos));
					if (!(num <= YFollowSpeed))
					{
						YFollowSpeed = num;
					}
				}
				else
				{
					// On plain track the rate eases back to 15.
					YFollowSpeed = Mathf.Lerp(YFollowSpeed, 15f, Time.deltaTime * 1f);
				}
			}
			float yLerp = YLerp;
			Vector3 eulerAngles6 = CC.eulerAngles;
			// LerpAngle wraps at 360 degrees, so a turn from 350 to 10 goes the short way.
			YLerp = Mathf.LerpAngle(yLerp, eulerAngles6.y, Time.deltaTime * YFollowSpeed);
			float yLerp2 = YLerp;
			Vector3 eulerAngles7 = transform.eulerAngles;
			eulerAngles7.y = yLerp2;
			transform.eulerAngles = eulerAngles7;
		}
	}

	/// <summary>
	/// Snaps the yaw and resyncs YLerp to it so the next LateUpdate does not ease back.
	/// </summary>
	public void FastShift()
	{
		float y = CC.eulerAngles.y;
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.y = y;
		transform.eulerAngles = eulerAngles;
		Vector3 eulerAngles2 = transform.eulerAngles;
		YLerp = eulerAngles2.y;
	}

	public void Main()
	{
	}
}
