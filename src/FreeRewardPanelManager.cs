/*
 * Shows a panel that offers souls or gems for watching an ad. The first instance becomes the
 * static instance, and Awake sets the panel's starting visibility from initIsActive.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public class FreeRewardPanelManager : MonoBehaviour
{
	public static FreeRewardPanelManager instance;

	public GameObject freeRewardPanel;

	public bool initIsActive;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		showFreeRewardPanel(initIsActive);
	}

	public void showFreeRewardPanel(bool isshow)
	{
		if (isshow)
		{
			freeRewardPanel.SetActive(true);
		}
		else
		{
			freeRewardPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Dispatches on the clicked button's name; a null or unrecognised name does nothing beyond
	/// playing the click sound.
	/// </summary>
	public void ButtonOnClick(string name)
	{
		Sound.PlayBtnClick();
		if (name != null)
		{
			switch (name)
			{
			case "FreeSoulButton":
				// The reward is applied inside the callback handed to AdTool, so it runs only when
				// that callback is invoked. It adds 500 to the stored encoded soul count, saves
				// prefs, refreshes stats and hides the panel.
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06, new Action(() =>
				{
					(IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)500).SerializeStr("Player_Souls");
					TipsPanelManager.instance.ShowTips(0, 500);
					PlayerPrefs.Save();
					AdMangager.Instance.InAppControl.Core_SesStatControlSc.UpdateCurrentStats();
					showFreeRewardPanel(false);
				}), null);
				break;
			case "FreeGemButton":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06, new Action(() =>
				{
					(IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)2).SerializeStr("Player_Gems");
					TipsPanelManager.instance.ShowTips(1, 2);
					PlayerPrefs.Save();
					AdMangager.Instance.InAppControl.Core_SesStatControlSc.UpdateCurrentStats();
					showFreeRewardPanel(false);
				}), null);
				break;
			case "CloseButton":
				showFreeRewardPanel(false);
				break;
			}
		}
	}
}
