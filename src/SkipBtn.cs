/*
 * Runs the popup for skipping a challenge task, with a close button, a skip paid in gems and a
 * skip paid by watching a rewarded video. The gem cost is recomputed in both Start and OnEnable.
 * OnEnable and BtnUpdate show a button by setting its local y to -0.005 or park it out of view at
 * -0.2, depending on the player's gems and whether a rewarded video is loaded. A successful skip
 * completes the current skip task, saves the challenge and closes the windows. Whether
 * tempPauseBtn is set decides if this runs inside the pause menu or as a standalone popup.
 */
using System;
using UnityEngine;

[Serializable]
public class SkipBtn : MonoBehaviour
{
    private PopUpControlSc PopC;
    private Core_SesStatControlSc SSC;
    private Menu_MainSc mMenu;
    public Menu_BtnPopSc[] Btns;
    public int gemsCost;
    public TextMesh gemsCostTextmesh;
    public TempPauseBtn tempPauseBtn;
    public Vector3 tmpLocapos;

    public SkipBtn()
    {
        // The cost stays at 1 when no challenge is active.
        this.gemsCost = 1;
    }

    public void Start()
    {
        this.PopC = (PopUpControlSc) GameObject.Find("PopupControl").GetComponent(typeof (PopUpControlSc));
        this.SSC = (Core_SesStatControlSc) GameObject.Find("SceneControl").GetComponent(typeof (Core_SesStatControlSc));
        this.mMenu = (Menu_MainSc) GameObject.Find("MenuControl").GetComponent(typeof (Menu_MainSc));
        if (ChallengeController.Instance.challenge != null)
        {
            // Integer division: difficulty 85 gives 1 + 2 = 3 gems, and any difficulty below 40
            // costs 1.
            this.gemsCost = 1 + ChallengeController.Instance.challenge.difficulty / 40;
        }
    }

    /// <summary>
    /// The lookups are repeated here because OnEnable runs before Start on first activation.
    /// </summary>
    public void OnEnable()
    {
        if (!this.PopC)
        {
            this.PopC = (PopUpControlSc) GameObject.Find("PopupControl").GetComponent(typeof (PopUpControlSc));
        }

        if (!this.SSC)
        {
            this.SSC = (Core_SesStatControlSc) GameObject.Find("SceneControl").GetComponent(typeof (Core_SesStatControlSc));
        }

        if (!this.mMenu)
        {
            this.mMenu = (Menu_MainSc) GameObject.Find("MenuControl").GetComponent(typeof (Menu_MainSc));
        }

        if (ChallengeController.Instance.challenge != null)
        {
            this.gemsCost = 1 + ChallengeController.Instance.challenge.difficulty / 40;
        }

        if (this.tempPauseBtn != null)
        {
            this.tmpLocapos = this.Btns[1].transform.localPosition;
            // Inside the pause menu the gem button is parked when gems fall short; as a popup it
            // always shows, so a short press can lead to a gem purchase instead.
            this.tmpLocapos.y = (double) this.SSC.Cur_Gems >= (double) this.gemsCost ? -0.005f : -0.2f;
            this.Btns[1].transform.localPosition = this.tmpLocapos;
        }
        else
        {
            this.tmpLocapos = this.Btns[1].transform.localPosition;
            this.tmpLocapos.y = -0.005f;
            this.Btns[1].transform.localPosition = this.tmpLocapos;
        }

        this.tmpLocapos = this.Btns[2].transform.localPosition;
        this.tmpLocapos.y = !CommercialController.Instance.isRewardedVideoAdvertisementLoaded ? -0.2f : -0.005f;
        this.Btns[2].transform.localPosition = this.tmpLocapos;
    }

    public void Update()
    {
        this.BtnUpdate();
    }

    public void BtnUpdate()
    {
        this.tmpLocapos = this.Btns[2].transform.localPosition;
        this.tmpLocapos.y = !CommercialController.Instance.isRewardedVideoAdvertisementLoaded ? -0.2f : -0.005f;
        this.Btns[2].transform.localPosition = this.tmpLocapos;
        this.gemsCostTextmesh.text = string.Empty + this.gemsCost;
        // When the parent has more than one child, its first child is hidden every frame.
        if (this.transform.parent.childCount > 1)
        {
            this.transform.parent.GetChild(0).gameObject.SetActive(false);
        }

        if (this.Btns[0].Active)
        {
            this.Btns[0].Active = false;
            this.MakeCloseCurrentWindow();
        }

        // A gem press with too few gems opens the gem purchase only outside the pause menu and
        // only when in-app purchase is ready and connected; otherwise the press is just cleared.
        if (this.Btns[1].Active && (double) this.SSC.Cur_Gems < (double) this.gemsCost)
        {
            this.Btns[1].Active = false;
            if (((bool) GameInfo.MainMenu.IPC.InAppReady && (bool) GameInfo.MainMenu.IPC.connectionEstablished) & (UnityEngine.Object) this.tempPauseBtn == (UnityEngine.Object) null)
            {
                this.MakeCloseChalangeWindow();
                this.MakeCloseCurrentWindow();
                GameInfo.MainMenu.MiniInApp.Call_BuyGems(1, 1);
            }
        }
        else if (this.Btns[1].Active)
        {
            // The gems are deducted and saved before the reward is applied.
            this.SSC.Cur_Gems -= (IntEnc) this.gemsCost;
            this.SSC.SaveCurrentStats();
            this.MakeCloseChalangeWindow();
            this.Btns[1].Active = false;
            this.DefaultRewardCallBack(true);
        }
        else if (this.Btns[2].Active)
        {
            this.Btns[2].Active = false;
            // The press flag is cleared at once, but closing the window and applying the reward
            // wait for the ad helper's callback.
            AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, (Action) (() =>
            {
                MakeCloseCurrentWindow();
                DefaultRewardCallBack(true);
            }), null);
        }
    }

    public void DefaultRewardCallBack(bool isOk)
    {
        if (isOk)
        {
            // The skip ID is clamped to the range 0 to 2, so 5 becomes 2 and -1 becomes 0.
            int taskIndex = Mathf.Clamp(ChallengeController.Instance.currentChallengeSkipID, 0, 2);
            // Setting counter to its limit and isSkiped to 1 makes the task count as done, and
            // Serrialize then saves the challenge.
            ChallengeController.Instance.challenge.tasks[taskIndex].counter = ChallengeController.Instance.challenge.tasks[taskIndex].limmit;
            ChallengeController.Instance.challenge.tasks[taskIndex].isCompleted = true;
            ChallengeController.Instance.challenge.isSkiped[taskIndex] = 1;
            this.MakeCloseChalangeWindow();
            this.MakeCloseCurrentWindow();
            if (this.tempPauseBtn != null)
            {
                this.tempPauseBtn.IniPauseMenu();
            }

            ChallengeController.Instance.Serrialize();
        }
    }

    public void MakeCloseCurrentWindow()
    {
        // PopC is looked up again on each call rather than reusing the cached reference.
        this.PopC = (PopUpControlSc) GameObject.Find("PopupControl").GetComponent(typeof (PopUpControlSc));
        // As a popup, the window closes through the controller's coroutine; inside the pause menu,
        // or with no controller found, this object is just deactivated.
        if (this.tempPauseBtn == null && this.PopC != null)
        {
            this.StartCoroutine(this.PopC.ClosePopUp());
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void MakeCloseChalangeWindow()
    {
        if (this.tempPauseBtn != null)
        {
            this.tempPauseBtn.ReOpenChallange();
        }
        else
        {
            this.mMenu.ReOpenChallange();
        }
    }
}
