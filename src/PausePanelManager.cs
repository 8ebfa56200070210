/*
 * Shows the pause panel and handles its buttons, keeping the exit confirmation as a separate
 * panel. Opening the pause panel also closes the confirmation, and enabling the component closes
 * the banner ad.
 */
using UnityEngine;

public class PausePanelManager : MonoBehaviour
{
    private void Awake()
    {
        if (PausePanelManager.instance == null)
        {
            PausePanelManager.instance = this;
        }
        this.showPausePanel(this.initIsActive);
    }

    private void OnEnable()
    {
        Adunion4Unity.Instance.CloseBanner();
    }

    public void showPausePanel(bool isshow)
    {
        if (isshow)
        {
            this.pausePanel.SetActive(true);
            this.SetSureExitPanel(false);
        }
        else
        {
            this.pausePanel.SetActive(false);
        }
    }

    public void ButtonOnClick(string name)
    {
        // Every button, known or not, plays the click and calls settime(false) on GameGui's
        // TempPauseBtn before its name is matched.
        Sound.PlayBtnClick();
        TempPauseBtn tempPauseBtn = (TempPauseBtn)GameObject.Find("GameGui").GetComponent(typeof(TempPauseBtn));
        tempPauseBtn.settime(false);
        if (name == "FreeButton")
        {
            // Two gems are added to Player_Gems only when the video callback runs; the tip, save
            // and stats refresh follow.
            AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd02, delegate
            {
                (IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)2).SerializeStr("Player_Gems");
                TipsPanelManager.instance.ShowTips(1, 2);
                PlayerPrefs.Save();
                AdMangager.Instance.InAppControl.Core_SesStatControlSc.UpdateCurrentStats();
            }, null);
            return;
        }
        if (name == "CloseButton")
        {
            this.SetSureExitPanel(false);
            return;
        }
        // SureButton goes back to the menu through PlayPanelManager, while CloseButton only hides
        // the confirmation.
        if (name == "SureButton")
        {
            PlayPanelManager.instance.BackToMenu();
        }
    }

    public void SetSureExitPanel(bool isshow)
    {
        this.SureExitPanel.SetActive(isshow);
    }

    public static PausePanelManager instance;

    public GameObject pausePanel;

    public bool initIsActive;

    public GameObject SureExitPanel;
}
