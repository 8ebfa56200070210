/*
 * Renders one objective line: its description, a value-over-limit count, and a star once the task
 * is complete, optionally waiting while it animates from a start value. Start caches three scene
 * objects by name, and DisplayObjective_2 fetches OT and GuiRess itself if they are still unset,
 * so it can run before Start. Every frame, Update decides whether the skip button shows. A click
 * stores taskIDRef as the challenge to skip and then opens the skip panel.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

public class OverTask : MonoBehaviour
{
	private PopUpControlSc PU;

	private Core_ObjectiveTrackerSc OT;

	private Menu_GuiRessurectSc GuiRess;

	public Text describetext;

	public Text numtext;

	public Text numMax;

	public GameObject star;

	public int taskIDRef;

	public GameObject SkipPopup;

	public GameObject SkipBtn;

	public bool isShowSkip;

	public void setstar(bool isshow)
	{
		this.star.SetActive(isshow);
	}

	public void Start()
	{
		this.PU = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		this.OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
		this.GuiRess = (Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
	}

	public void SkipOnClick()
	{
		Sound.PlayBtnClick();
		TempPauseBtn tempPauseBtn = (TempPauseBtn)GameObject.Find("GameGui").GetComponent(typeof(TempPauseBtn));
		tempPauseBtn.settime(false);
		Singleton<ChallengeController>.Instance.currentChallengeSkipID = this.taskIDRef;
		SkipPanelManager.instance.showSkipPanel(true);
	}

	/// <summary>
	/// Later checks override earlier ones: the button is off when any of the three skip flags is 1,
	/// when this task's progress is exactly 1, or when difficulty is 0; otherwise it follows
	/// isShowSkip.
	/// </summary>
	private void Update()
	{
		if (!RuntimeServices.EqualityOperator(Singleton<ChallengeController>.Instance.challenge, null))
		{
			bool firstSkipped = Singleton<ChallengeController>.Instance.challenge.isSkiped[0] == 1;
			bool secondSkipped = Singleton<ChallengeController>.Instance.challenge.isSkiped[1] == 1;
			bool thirdSkipped = Singleton<ChallengeController>.Instance.challenge.isSkiped[2] == 1;
			if (firstSkipped || secondSkipped || thirdSkipped)
			{
				if (this.SkipBtn != null)
				{
					this.SkipBtn.SetActive(false);
				}
			}
			else if (this.SkipBtn != null)
			{
				this.SkipBtn.SetActive(this.isShowSkip);
			}
			if (Singleton<ChallengeController>.Instance.challenge.tasks[this.taskIDRef].GetTaskProgress() == 1f && this.SkipBtn != null)
			{
				this.SkipBtn.SetActive(false);
			}
			if (Singleton<ChallengeController>.Instance.challenge.difficulty == 0 && this.SkipBtn != null)
			{
				this.SkipBtn.SetActive(false);
			}
		}
	}

	/// <summary>
	/// -1000 means no animation: initialProgress becomes 1, and the coroutine ends before its
	/// waiting loop.
	/// </summary>
	public void DisplayObjective_1(string Description, float Value, float MaxValue, int Index)
	{
		base.StartCoroutine_Auto(this.DisplayObjective_2(Description, Value, MaxValue, Index, -1000f));
	}

	public IEnumerator DisplayObjective_2(string Description, float Value, float MaxValue, int Index, float animateValue)
	{
		float currentProgress = 0f;
		// A zero Value skips the division, so the result is 0 even when MaxValue is 0.
		if (Value != 0f)
		{
			currentProgress = Mathf.Clamp01(Value / MaxValue);
		}
		else
		{
			currentProgress = 0f;
		}
		float initialProgress = 0f;
		// Any animateValue above -1 is a start value, clamped like Value, so 3 of 6 starts at 0.5.
		if (animateValue > -1f)
		{
			if (animateValue != 0f)
			{
				initialProgress = Mathf.Clamp01(animateValue / MaxValue);
			}
			else
			{
				initialProgress = 0f;
			}
		}
		else
		{
			initialProgress = 1f;
		}
		if (this.OT == null)
		{
			this.OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
		}
		if (animateValue > -1f)
		{
			// A finished objective that already started full skips the wait by pushing
			// animateValue below -1.
			if (this.OT.GetObjectiveStatus(Index) && initialProgress > 0.9999f)
			{
				currentProgress = 1f;
				animateValue = -100f;
			}
		}
		else if (this.OT.GetObjectiveStatus(Index))
		{
			currentProgress = 1f;
		}
		if (currentProgress > 0.99999f)
		{
			this.setstar(true);
		}
		else
		{
			this.setstar(false);
		}
		if (this.GuiRess == null)
		{
			this.GuiRess = (Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
		}
		// The count is capped at MaxValue and truncated: Value 7 with MaxValue 5 shows 5 / 5, and
		// the opening color tag depends on whether the count is below the limit.
		int vInt = (Value > MaxValue) ? ((int)MaxValue) : ((int)Value);
		int vMaxInt = (int)MaxValue;
		string strColor = (vInt < vMaxInt) ? "<color=#FE0C00>" : "<color=#FEC500>";
		this.describetext.text = Description;
		// Limits of 1 or less show no count, only the description.
		if (vMaxInt <= 1)
		{
			this.numtext.text = string.Empty;
		}
		else
		{
			this.numtext.text = string.Concat(new object[]
			{
				string.Empty,
				strColor,
				vInt,
				"</color><color=#FEC500> / ",
				vMaxInt,
				"</color>"
			});
		}
		if (animateValue < -1f)
		{
			if (this.OT.GetObjectiveStatus(Index))
			{
				currentProgress = 1f;
			}
			yield break;
		}
		if (this.OT == null)
		{
			this.OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
		}
		// Waits about one second when the start is below the target; otherwise it ends after one
		// frame.
		float anim = 0f;
		while (anim < 1f)
		{
			anim += Time.deltaTime * 1f;
			float animatedProgress;
			if (initialProgress < currentProgress)
			{
				animatedProgress = Mathf.Lerp(initialProgress, currentProgress, anim);
			}
			else
			{
				animatedProgress = currentProgress;
				anim = 1f;
			}
			yield return null;
		}
		if (this.OT.GetObjectiveStatus(Index))
		{
			currentProgress = 1f;
		}
	}
}
