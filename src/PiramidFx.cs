/*
 * Shows progress toward a souls target on a pyramid. The ratio of current souls to SoulsBalance
 * lights glow lines in equal steps and reveals diamonds at fixed thresholds. The ratio is
 * recomputed every frame, but switches and diamonds change only when it differs from the last
 * value, and nothing here runs while a session is in progress. Each glow line then eases its
 * _Blend toward a pulsing target or fades out, and its renderer is switched off near zero.
 */
using UnityEngine;

[System.Serializable]
public class PiramidFx : MonoBehaviour
{
	public Renderer[] GlowLines;

	public GameObject[] Dimonds;

	bool[] GlowLinesSwitch;
	float[] GlowLinesAnim;

	public int SoulsBalance = 0;

	Core_SesStatControlSc SST;

	public float AnimStatus = 0;
	/// <summary>
	/// Starts at -1 so the first check differs from a ratio of 0 and sets up switches and diamonds.
	/// </summary>
	float LastStatus = -1;

	public void Start()
	{
		GlowLinesSwitch = new bool[GlowLines.Length];
		GlowLinesAnim = new float[GlowLines.Length];

		SST = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
	}

	public void Update()
	{
		if (SST.Cur_Souls != 0 && SoulsBalance != 0)
		{
			AnimStatus = (float)SST.Cur_Souls.GetValue() / SoulsBalance;
		}
		else AnimStatus = 0;

		if (!GameInfo.SessionInProgress)
		{
			if (AnimStatus != LastStatus)
			{
				LastStatus = AnimStatus;

				int i = 0;
				float BaseStep = 1f / GlowLinesSwitch.Length;
				for (int a = 0; a < GlowLinesSwitch.Length; a++)
				{
					if (i * BaseStep + 0.01f > AnimStatus)
					{
						GlowLinesSwitch[a] = false;
					}
					else
					{
						GlowLinesSwitch[a] = true;
					}
					i++;
				}

				// Diamonds appear in pairs above 0.13, 0.52 and 0.89, and the seventh alone above
				// 0.99, so Dimonds needs at least seven entries.
				if (AnimStatus > 0.13f)
				{
					Dimonds[0].SetActive(true);
					Dimonds[1].SetActive(true);
				}
				else
				{
					Dimonds[0].SetActive(false);
					Dimonds[1].SetActive(false);
				}

				if (AnimStatus > 0.52f)
				{
					Dimonds[2].SetActive(true);
					Dimonds[3].SetActive(true);
				}
				else
				{
					Dimonds[2].SetActive(false);
					Dimonds[3].SetActive(false);
				}

				if (AnimStatus > 0.89f)
				{
					Dimonds[4].SetActive(true);
					Dimonds[5].SetActive(true);
				}
				else
				{
					Dimonds[4].SetActive(false);
					Dimonds[5].SetActive(false);
				}

				if (AnimStatus > 0.99f)
				{
					Dimonds[6].SetActive(true);
				}
				else
				{
					Dimonds[6].SetActive(false);
				}
			}

			int in2 = 0;
			foreach (Renderer Gw in GlowLines)
			{
				// PingPong gives 0 to 0.15, so lit lines ease toward a target swinging between
				// 0.45 and 0.6; unlit lines fade four times faster toward 0.
				if (GlowLinesSwitch[in2] == true) GlowLinesAnim[in2] = Mathf.Lerp(GlowLinesAnim[in2], 0.6f - Mathf.PingPong(Time.time * 0.3f, 0.15f), Time.deltaTime);
				else GlowLinesAnim[in2] = Mathf.Lerp(GlowLinesAnim[in2], 0, Time.deltaTime * 4);

				// Below 0.001 the renderer is disabled and the material is left untouched.
				if (!(GlowLinesAnim[in2] <= 0.001f)) if (Gw.enabled == false) Gw.enabled = true;

				if (!(GlowLinesAnim[in2] >= 0.001f)) if (Gw.enabled == true) Gw.enabled = false;

				if (!(GlowLinesAnim[in2] <= 0.001f))
				{
					Gw.material.SetFloat("_Blend", GlowLinesAnim[in2]);
				}

				in2++;
			}
		}
	}

	public void Main()
	{

	}
}
