/*
 * Shows the end panel for the last session and handles its buttons. Opening it starts a delayed
 * table-screen ad, re-enables the triple reward video button and clears isWatchVideo, which
 * OverScore reads to keep counting its totals up. The triple reward grants souls only from the
 * video's completion callback. The next button calls StartBtnKlick on the MenuControl object.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverPanelManager : MonoBehaviour
{
	public static OverPanelManager instance;

	private Core_SesStatControlSc Sc;

	public GameObject overPanel;

	public Button Video_Triple;

	public bool isWatchVideo;

	public bool initIsActive;

	private void Awake()
	{
		if (OverPanelManager.instance == null)
		{
			OverPanelManager.instance = this;
		}
		if (this.Sc == null)
		{
			this.Sc = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		}
		this.showOverPanel(this.initIsActive);
	}

	public void showOverPanel(bool isshow)
	{
		if (isshow)
		{
			this.overPanel.SetActive(true);
			base.StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd03, AdMangager.Instance.overdelaytime, null, null));
			this.Video_Triple.gameObject.SetActive(true);
			// isWatchVideo is reset so the count-up in OverScore runs again on each open.
			this.isWatchVideo = false;
		}
		else
		{
			this.overPanel.SetActive(false);
		}
	}

	public void ButtonOnClick(string buttonname)
	{
		Sound.PlayBtnClick();
		if (buttonname == "triplerewardButton")
		{
			// The callback adds twice lastSession_Souls to the stored Player_Souls while the tip
			// shows three times the amount: with 10 souls the store grows by 20 and the tip reads
			// 30. Setting isWatchVideo then stops OverScore's count-up before SetAfterVideo writes
			// the tripled figure.
			AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd04,delegate
			{
				(IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)(this.Sc.lastSession_Souls * 2)).SerializeStr("Player_Souls");
				TipsPanelManager.instance.ShowTips(0, this.Sc.lastSession_Souls * 3);
				PlayerPrefs.Save();
				AdMangager.Instance.InAppControl.Core_SesStatControlSc.UpdateCurrentStats();
				this.Video_Triple.gameObject.SetActive(false);
				this.isWatchVideo = true;
				GameObject.Find("OverPanel").GetComponent<OverScore>().SetAfterVideo();
			}, null);
		}
		if (buttonname == "Nextbutton")
		{
			Menu_MainSc menu_MainSc = (Menu_MainSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_MainSc));
			menu_MainSc.StartBtnKlick();
		}
	}
}
