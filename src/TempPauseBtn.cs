/*
 * Runs the in-session pause flow. Update polls the pause, resume, menu, confirmation, video and
 * splash buttons, and eases the global GameInfo.TimeFlow toward 0 while paused or toward 1
 * otherwise. It also counts a timer that shows an interstitial ad once a pause has lasted long
 * enough. Opening the pause menu fills its score, souls, distance, level and objective texts and
 * pins side elements to the GUI camera's screen edges. Leaving for the main menu goes through a
 * yes/no pop-up that ends the session through the scene control, while resuming hides the menu at
 * once but restores time only after a delay.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TempPauseBtn : MonoBehaviour
{
    private bool Switch = false;

    /// <summary>
    /// Copy of GameInfo.TimeFlow, refreshed by every UpdateTime call. EndRewardedCallback reads a
    /// value below 0.1 here as meaning the game is paused.
    /// </summary>
    public float TimeScale = 1f;
    /// <summary>
    /// While true, UpdateTime drives time toward zero; while false, it drives time back toward full
    /// speed.
    /// </summary>
    private bool PouseTimeSwitch = false;

    private Camera Cam;

    public bool DebugSwitch = false;

    private Core_CharacterControllerSc CC;
    private Core_SceneControlSc SC;
    public Menu_BtnSc pauseBtn;
    public Menu_BtnSc resBtn;
    public Menu_BtnSc menuBtn;
    public GameObject TutAnims;
    public Core_TutorialControlSc Tutorial;
    public GameObject ConfPop;
    public Menu_BtnPopSc[] ConfBtns;
    public GameObject skipPopUp;

    /// <summary>
    /// True while the quit pop-up is open, so UpdateBtns handles only the two ConfBtns and ignores
    /// the other buttons.
    /// </summary>
    private bool confirmation = false;
    /// <summary>
    /// Set on the frame a pause opens, so the same Escape press cannot also open the quit pop-up;
    /// cleared at the end of every UpdateBtns call.
    /// </summary>
    private bool clickSwitch = false;
    private bool releaseBlock = false;
    /// <summary>
    /// Set when the pause menu opens and cleared when a release starts. A pause reopened during the
    /// release delay sets it again, which stops the delayed release from restarting time.
    /// </summary>
    public bool PuseReleaseCancel = false;

    public Transform SourceScale;
    public bool IsActive = false;
    public GameObject MorphGO;
    public Menu_BtnPopSc MorphBtn;

    public Menu_BtnPopSc Video_Gems_btn;

    private bool MorphSplashActive = false;

    public GameObject mMenu;

    public Transform Menu_BackPlate;

    private bool MenuActive = false;
    private Core_SesStatControlSc SS;
    private Core_LevelControlSc LC;
    public Transform[] MenuElements;
    public Text[] MenuElements_1;
    public Menu_ObjectiveDisplaySc[] ObjectiveDisplay;
    public OverTask[] ObjectiveDisplay_1;
    public Transform[] sideElements;

    /// <summary>
    /// Counts up while timing is true; when it reaches AdMangager's pausedelaytime,
    /// ShowPauseDelayAd runs and the count resets.
    /// </summary>
    private float AdDelayTime = 0;
    private bool timing = false;

    public TempPauseBtn()
    {
    }

    /// <summary>
    /// Finds SS and LC on SceneControl the first time it is needed. Cam must already have been set
    /// by Start, since the edge placement below uses it.
    /// </summary>
    public void ApplayMenuData()
    {
        if (SS == null)
        {
            SS = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        }

        if (LC == null)
        {
            LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        }
        MenuElements_1[0].text = SS.ScoreSum.ToString();
        MenuElements_1[1].text = SS.Souls.ToString();
        MenuElements_1[2].text = Mathf.FloorToInt(SS.Distance.GetValue()) + " " + Singleton<LocalizationController>.Instance.GetStr("M_ID");
        MenuElements_1[3].text = LC.PlayerLevel.ToString();

        // Objectives come from the next level's challenge, so ObjectiveDisplay_1 needs at least as
        // many entries as that level has tasks.
        for (int i = 0; i < (LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks.Length); i++)
        {
            MainTask task = LC.GetLevelData(LC.PlayerLevel + 1).LevelChallange.tasks[i];
            ObjectiveDisplay_1[i].DisplayObjective_1(task.GetMessage(), task.counter, task.limmit, i);
        }

        ((TextMesh)MenuElements[0].GetComponent(typeof(TextMesh))).text = SS.ScoreSum.ToString();
        ((TextMesh)MenuElements[1].GetComponent(typeof(TextMesh))).text = SS.Souls.ToString();
        ((TextMesh)MenuElements[2].GetComponent(typeof(TextMesh))).text = Mathf.FloorToInt(SS.Distance.GetValue()) + " " + Singleton<LocalizationController>.Instance.GetStr("M_ID");
        string msg1 = Singleton<LocalizationController>.Instance.GetStr("LEVEL_ID") + " ";
        string msg2 = " " + Singleton<LocalizationController>.Instance.GetStr("PROGRESS_ID") + ":";
        ((TextMesh)MenuElements[3].GetComponent(typeof(TextMesh))).text = (msg1 + LC.PlayerLevel + msg2);
        ((TextMesh)MenuElements[4].GetComponent(typeof(TextMesh))).text = (msg1 + LC.PlayerLevel + msg2);

        // Viewport x values of 0 and 1 map to the left and right screen edges in world space. Side
        // elements 2 and 0 and the sound buttons are placed on these edges, with 0 and 1 inset by
        // 0.05.
        Vector3 pos = sideElements[2].position;
        pos.x = Cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
        sideElements[2].position = pos;

        pos = sideElements[0].position;
        pos.x = Cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).x + 0.05f;
        sideElements[0].position = pos;

        pos = sideElements[1].position;
        pos.x = Cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - 0.05f;
        sideElements[1].position = pos;

        pos = Menu_BackPlate.FindChild("SounBtns").position;
        pos.x = Cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
        Menu_BackPlate.FindChild("SounBtns").position = pos;

        // Local x is then clamped so element 0 never sits left of 0.26 and element 1 never sits
        // right of -0.26. For example, an edge result of 0.1 for element 0 becomes 0.26.
        if (sideElements[0].localPosition.x < 0.26f)
        {
            Vector3 localPos = sideElements[0].localPosition;
            localPos.x = 0.26f;
            sideElements[0].localPosition = localPos;
        }

        if (sideElements[1].localPosition.x > -0.26f)
        {
            Vector3 localPos = sideElements[1].localPosition;
            localPos.x = -0.26f;
            sideElements[1].localPosition = localPos;
        }
    }

    /// <summary>
    /// Hides all pause controls and restores the tutorial guide if a tutorial is running. It leaves
    /// PouseTimeSwitch alone; PauseRelease decides when time resumes.
    /// </summary>
    public void DeactivatePauseMenu()
    {

        PausePanelManager.instance.showPausePanel(false);
        IsActive = false;
        Menu_BackPlate.gameObject.SetActive(false);
        resBtn.gameObject.SetActive(false);
        menuBtn.gameObject.SetActive(false);
        pauseBtn.gameObject.SetActive(false);
        if (Tutorial.TutorialActive)
        {
            TutAnims.SetActive(true);
            PlayPanelManager.instance.ShowGuidePanel(true);
        }
    }

    /// <summary>
    /// Closes the splash and clears PouseTimeSwitch, so UpdateTime starts bringing time back.
    /// </summary>
    public void DeactivateTutMorphSplash()
    {
        MorphGO.gameObject.SetActive(false);
        PouseTimeSwitch = false;
        MorphSplashActive = false;
        pauseBtn.gameObject.SetActive(false);
        if (Tutorial.TutorialActive)
        {
        }
    }

    /// <summary>
    /// After a rewarded ad, the challenge is reopened here if the pause menu is up; otherwise a
    /// ReOpenChallange message goes to the MenuControl object. ReOpenChallange releases the pause,
    /// so if time is still nearly stopped, IniPauseMenu reopens the menu and sets PuseReleaseCancel
    /// to keep the game paused.
    /// </summary>
    public void EndRewardedCallback()
    {
        if (mMenu == null)
        {
            mMenu = GameObject.Find("MenuControl");
        }
        if (IsActive)
        {
            ReOpenChallange();
        }
        else if (mMenu != null)
        {
            mMenu.SendMessage("ReOpenChallange");
        }
        if (TimeScale < 0.1f)
        {
            IniPauseMenu();
        }
    }

    /// <summary>
    /// Starts stopping time and sets PuseReleaseCancel so that any pending delayed release leaves
    /// time stopped.
    /// </summary>
    public void IniPauseMenu()
    {

        IsActive = true;
        skipPopUp.SetActive(false);
        PausePanelManager.instance.showPausePanel(true);
        ApplayMenuData();
        PouseTimeSwitch = true;
        resBtn.gameObject.SetActive(false);
        menuBtn.gameObject.SetActive(false);
        pauseBtn.gameObject.SetActive(false);
        PuseReleaseCancel = true;
        ConfPop.SetActive(false);
        if (Tutorial.TutorialActive)
        {
            TutAnims.SetActive(false);
            PlayPanelManager.instance.ShowGuidePanel(false);
        }
    }

    /// <summary>
    /// The tutorial splash also pauses time. MorphSplashActive lets UpdateBtns watch MorphBtn until
    /// the splash is dismissed.
    /// </summary>
    public void IniTutMorphSplash()
    {
        PlayPanelManager.instance.ShowTurPanel(true);
        PouseTimeSwitch = true;
        MorphSplashActive = true;
        pauseBtn.gameObject.SetActive(false);
        if (Tutorial.TutorialActive)
        {
            TutAnims.SetActive(false);
            PlayPanelManager.instance.ShowGuidePanel(false);
        }
    }

    public void Main()
    {
    }

    public void PauseRelease()
    {
        StartCoroutine(PauseRelease(false));
    }

    /// <summary>
    /// The fast path restores TimeFlow to 1 and clears the switch in the same frame, and is used
    /// when leaving for the menu. The normal path waits 1.5 s and resumes only if no new pause came
    /// in meanwhile.
    /// </summary>
    public IEnumerator PauseRelease(bool fast)
    {
        skipPopUp.SetActive(false);
        PuseReleaseCancel = false;
        DeactivatePauseMenu();
        if (fast)
        {
            GameInfo.TimeFlow = 1f;
            PouseTimeSwitch = false;
            yield break;
        }
        yield return StartCoroutine(new WaitForUnscaledTime(1.5f));
        if (!PuseReleaseCancel)
        {
            PouseTimeSwitch = false;
        }
    }

    public void ReOpenChallange()
    {
        PauseRelease();
    }

    public void ScalePauseWindow()
    {
        // The back plate scale and height follow the camera's orthographic size. For example, a
        // source scale of 0.2 with size 5 gives a scale of 1.
        float scale = SourceScale.localScale.x * Cam.orthographicSize;
        Menu_BackPlate.localScale = new Vector3(scale, scale, scale);
        float plateY = (SourceScale.localPosition.y) * Cam.orthographicSize;
        Vector3 localPos = Menu_BackPlate.localPosition;
        localPos.y = plateY;
        Menu_BackPlate.localPosition = localPos;
    }

    /// <summary>
    /// Finds the character, GUI camera and scene control that Update and ApplayMenuData rely on.
    /// </summary>
    public IEnumerator Start()
    {
        CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        Cam = GameObject.Find("GuiCamera").camera;
        SC = (Core_SceneControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SceneControlSc));
        ConfPop.SetActive(false);
        yield break;
    }

    public void Update()
    {
        // Buttons, time easing and the ad timer all run only while a session is in progress.
        if (GameInfo.SessionInProgress)
        {
            UpdateBtns();
            UpdateTime();
            if (timing)
            {
                // Adds a fixed amount per frame based on fixedDeltaTime; with 0.02 that is 0.032
                // each frame, whatever the frame rate or TimeFlow.
                AdDelayTime += Time.fixedDeltaTime * 8f / 5f;
                if (AdDelayTime >= AdMangager.Instance.pausedelaytime)
                {
                    timing = false;
                    AdDelayTime = 0;
                    ShowPauseDelayAd();
                }
            }
        }
    }
    public void settime(bool istiming)
    {
        timing = istiming;
    }
    /// <summary>
    /// Does the same as the confirmation's first button, and also shows the gift pack when the
    /// special in-app offer is available.
    /// </summary>
    public void _BackToMenu()
    {
        PlayPanelManager.instance.Uimain.gameObject.SetActive(true);
        timing = false;
        AdDelayTime = 0;
        ConfPop.SetActive(false);
        StartCoroutine_Auto(PauseRelease(true));
        ((Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc))).DeactivateGui();
        StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01, AdMangager.Instance.mainmdelaytime));
        if (((Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc))).IsSpecialInApp())
        {
            GiftPackPanelManager.instance.showGiftPack(true);
        }
        SC.DeactivateSession(true);
    }

    public void UpdateBtns()
    {
        // ConfBtns[0] ends the session and returns to the menu, and ConfBtns[1] just closes the
        // pop-up. Either one clears GameInfo.BtnBlock, which was set when the pop-up opened.
        if (this.confirmation)
        {
            if (ConfBtns[0].Active)
            {
                timing = false;
                AdDelayTime = 0;
                ConfBtns[0].Active = false;
                this.confirmation = false;
                GameInfo.BtnBlock = false;
                ConfPop.SetActive(false);
                this.StartCoroutine_Auto(PauseRelease(true));
                ((Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc))).DeactivateGui();
                this.StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01, AdMangager.Instance.mainmdelaytime));
                SC.DeactivateSession(true);
            }
            if (ConfBtns[1].Active)
            {
                timing = false;
                AdDelayTime = 0;
                ConfBtns[1].Active = false;
                ConfPop.SetActive(false);
                this.confirmation = false;
                GameInfo.BtnBlock = false;
            }
        }
        if (!this.confirmation)
        {
            if (Video_Gems_btn.Active)
            {
                Video_Gems_btn.Active = false;
                timing = false;
                AdDelayTime = 0;
                // When the video ad succeeds, the callback adds 2 to the encoded Player_Gems
                // value, saves prefs and refreshes the session stats.
                AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd02, () => { IntEnc val = IntEnc.DeSerializeFromStr("Player_Gems", 0) + 2; val.SerializeStr("Player_Gems"); PlayerPrefs.Save(); AdMangager.Instance.InAppControl.Core_SesStatControlSc.UpdateCurrentStats(); });

            }
            if (this.pauseBtn.gameObject.active)
            {
                // Escape or the button pauses only while the pause button is visible and the
                // character is alive.
                if (this.pauseBtn.Active || Input.GetKeyDown(KeyCode.Escape))
                {
                    if (!this.CC.Dead)
                    {
                        timing = true;
                        AdDelayTime = 0;
                        this.pauseBtn.Active = false;
                        this.IniPauseMenu();
                        this.clickSwitch = true;
                    }
                }
            }
            // Escape reaches this check too. clickSwitch stops the press that just paused the game
            // from also opening the quit pop-up; since pausing hides pauseBtn, a second Escape
            // asks to quit.
            if (this.menuBtn.Active || Input.GetKeyDown(KeyCode.Escape))
            {
                if (!this.clickSwitch && !this.CC.Dead)
                {
                    timing = false;
                    AdDelayTime = 0;
                    skipPopUp.SetActive(false);
                    GameInfo.BtnBlock = true;
                    ConfPop.SetActive(true);
                    this.confirmation = true;
                }
            }
            if (resBtn.Active)
            {
                timing = false;
                AdDelayTime = 0;
                resBtn.Active = false;
                this.PauseRelease();
            }
        }
        if (this.MorphSplashActive && this.MorphBtn.Active)
        {
            timing = false;
            AdDelayTime = 0;
            MorphBtn.Active = false;
            this.DeactivateTutMorphSplash();
        }
        // Cleared every call, so the guard covers only the frame in which the pause opened.
        this.clickSwitch = false;
    }
    /// <summary>
    /// External entry point that behaves like pressing the pause button, including starting the ad
    /// delay timer.
    /// </summary>
    public void PauseStart()
    {
        timing = true;
        AdDelayTime = 0;
        this.IniPauseMenu();
        this.clickSwitch = true;
    }
    /// <summary>
    /// External entry point that behaves like the resume button: it stops the ad timer and starts
    /// the delayed release.
    /// </summary>
    public void PauseEnd()
    {
        timing = false;
        AdDelayTime = 0;
        this.PauseRelease();
    }

    public void ShowPauseDelayAd()
    {
        StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd02, 0f));
    }

    /// <summary>
    /// While paused, TimeFlow eases toward 0 at rate 20 and snaps to 0 below 0.1, then stays there.
    /// When not paused, it is first lifted to at least 0.1 and snapped to 1 above 0.9, then eased
    /// toward 1 at rate 2. For example, a value of 0 jumps to 0.1 before climbing.
    /// </summary>
    public void UpdateTime()
    {
        if (this.PouseTimeSwitch && GameInfo.TimeFlow > 1E-05f)
        {
            GameInfo.TimeFlow = Mathf.Lerp(GameInfo.TimeFlow, 0f, Time.deltaTime * 20f);
            if (GameInfo.TimeFlow < 0.1f)
            {
                GameInfo.TimeFlow = 0f;
            }
        }
        else if (!this.PouseTimeSwitch)
        {
            if (GameInfo.TimeFlow < 0.1f)
            {
                GameInfo.TimeFlow = 0.1f;
            }
            if (GameInfo.TimeFlow > 0.9f)
            {
                GameInfo.TimeFlow = 1f;
            }
            GameInfo.TimeFlow = Mathf.Lerp(GameInfo.TimeFlow, 1f, Time.deltaTime * 2f);
        }
        this.TimeScale = GameInfo.TimeFlow;
    }
}
