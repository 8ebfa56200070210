/*
 * Shows the UI panel that lets the player skip the current challenge task, either after a rewarded
 * video or by paying gems. Awake makes the first instance the singleton, caches the scene
 * controllers by object name and applies the initial visibility. Showing the panel recalculates
 * the gem cost. A successful skip completes the chosen task, refreshes the pause menu or the
 * progress panel if either is open, and saves the challenge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkipPanelManager : MonoBehaviour {
    private PopUpControlSc PopC;
    private Core_SesStatControlSc SSC;
    private Menu_MainSc mMenu;
    public static SkipPanelManager instance;
    public GameObject skipPanel;
    public int gemsCost;
    public Text gemsText;
    public bool initIsActive;

    private void Awake() {
        if (instance == null) {
            instance = this;
        }
        this.PopC = (PopUpControlSc) GameObject.Find("PopupControl").GetComponent(typeof (PopUpControlSc));
        this.SSC = (Core_SesStatControlSc) GameObject.Find("SceneControl").GetComponent(typeof (Core_SesStatControlSc));
        this.mMenu = (Menu_MainSc) GameObject.Find("MenuControl").GetComponent(typeof (Menu_MainSc));
        this.showSkipPanel(this.initIsActive);
    }
    
    public void showSkipPanel(bool isshow) {
        if (isshow) {
            this.skipPanel.SetActive(true);
            this.BeforeSkipPanel();
        } else {
            this.skipPanel.SetActive(false);
        }
    }

    public void ButtonOnClick(string name) {
        Sound.PlayBtnClick();
        if (name == "FreeSkipButton") {
            AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, (Action) (() =>
            {
                DefaultRewardCallBack(true);
            }), null);
        } else if (name == "GemSkipButton") {
            // With too few gems the press does nothing, and no purchase flow is offered here.
            if ((long) this.SSC.Cur_Gems >= (long) this.gemsCost) {
                this.SSC.Cur_Gems -= (IntEnc) this.gemsCost;
                this.SSC.SaveCurrentStats();
                this.DefaultRewardCallBack(true);
            }
        } else if (name == "CloseButton") {
            this.showSkipPanel(false);
        }
    }

    public void BeforeSkipPanel() {
        if (ChallengeController.Instance.challenge != null) {
            // Difficulty 120 gives 1 + 3 = 4 gems; with no challenge, the previous cost is kept.
            this.gemsCost = 1 + ChallengeController.Instance.challenge.difficulty / 40;
        }
        this.gemsText.text = "-" + this.gemsCost;
    }

    public void DefaultRewardCallBack(bool isOk) {
        if (isOk) {
            // The panel is hidden first, then the task at the clamped skip ID (0 to 2) is forced
            // complete and marked as skipped.
            this.showSkipPanel(false);
            int taskIndex = Mathf.Clamp(ChallengeController.Instance.currentChallengeSkipID, 0, 2);
            ChallengeController.Instance.challenge.tasks[taskIndex].counter = ChallengeController.Instance.challenge.tasks[taskIndex].limmit;
            ChallengeController.Instance.challenge.tasks[taskIndex].isCompleted = true;
            ChallengeController.Instance.challenge.isSkiped[taskIndex] = 1;
            // Refreshes whichever open view shows task state, so the skip appears at once.
            if (PausePanelManager.instance.pausePanel.activeInHierarchy) {
                ((TempPauseBtn) GameObject.Find("GameGui").GetComponent(typeof (TempPauseBtn))).ApplayMenuData();
            }
            if (MessagePanelManager.instance.progress.activeInHierarchy) {
                MessagePanelManager.instance.UpdateProgressTask();
            }
            ChallengeController.Instance.Serrialize();
        }
    }
}
