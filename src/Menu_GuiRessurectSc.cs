/*
 * Runs the revive prompt shown when a run ends. CallRessurectionGui opens it: it prices a revive
 * at Ressurections + 1 gems, starts a 10-second countdown and builds "almost there" notes for
 * nearly finished objectives. While MenuActive is true, Update polls the button flags every frame,
 * slides the buttons in, fades the panel and counts down. Gem, rewarded-video and free revives all
 * end in Ressurect, which skips the gem check when videoToken is set. A timeout, skip or "no" ends
 * the session and shows a banner instead. Start must run first, because it caches scene
 * controllers found by object name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class Menu_GuiRessurectSc : MonoBehaviour
{
    public Transform pauseGroup;
    public Menu_BtnSc RessBtn;
    public Menu_BtnSc SkipBtn;
    public Menu_BtnSc RVBtn;
    public ScreenShotMenu screenshotMenu;
    public GameObject photo;
    public GameObject skipBtnPref;
    private Transform trRoot;
    public bool MenuActive;
    private Core_SceneControlSc SceneC;
    private Core_SesStatControlSc SSC;
    private Core_InAppControlSc InAppC;
    private Gui_InRunInappSc GuiInApp;
    private Core_ObjectiveTrackerSc OT;
    private Core_CharacterControllerSc CC;
    private Core_LevelControlSc LC;
    public Menu_MainSc MM;
    public TextMesh timerTm;
    /// <summary>
    /// Seconds left on the revive countdown; CallRessurectionGui sets it to 10 and UpdateTimer
    /// lowers it each frame.
    /// </summary>
    private float ressTimer;
    private bool skiplock;
    /// <summary>
    /// Number of ShowInterstitial calls since the last commercial; reset to 0 whenever one is
    /// shown.
    /// </summary>
    public int shows;
    /// <summary>
    /// Starts at -3, so the first ShowInterstitial call always shows a commercial (for example, at
    /// level 3 it needs shows &gt;= 2 + -3 = -1). After that it is 0 or 1.
    /// </summary>
    private int deathMinMax;
    private bool stopTimer;
    public Material backPlateMat;
    public Material SubMat;
    public TextMesh[] AnimatedTextMesh;
    private float MenuTransp;
    public TextMesh[] PriceText;
    /// <summary>
    /// Counts CallRessurectionGui calls; the panel opens only on a call made while it is 0 or
    /// below.
    /// </summary>
    public int fixVar;
    private string note_objectiveIcon;
    public GameObject note_root;
    public TextMesh[] note_headerText;
    private bool notr_animSwitch;
    private float notr_anim;
    public Transform note_Prefab;
    private List<AlmostThereNote> totalNotes;
    public Transform[] btnEl;
    public float btnAnim;
    public bool btnAnimMode;
    public AnimationCurve btnAnim_C;
    public AnimationCurve btnAnim_A;
    public Menu_GuiRessurectSc()
    {
        this.deathMinMax = -3;
        this.note_objectiveIcon = "Test Icon";
        this.totalNotes = new List<AlmostThereNote>();
    }

    /// <summary>
    /// Adds one note for each of objectives 0, 1 and 2 that is unfinished and partly done. It does
    /// not clear totalNotes first, so DeactiveteAlmostThere must run between two calls or old notes
    /// stay in the list.
    /// </summary>
    public void AlmostThere()
    {
        UnityEngine.Debug.Log("ResBug: AlmostThere Call.");
        string text = null;
        if (!this.OT.GetObjectiveStatus(0))
        {
            MainTask currentObjective = this.OT.GetCurrentObjective(0);
            // Progress is clamped to 0..1. Only values strictly between 0.45 and 0.999 make a
            // note, so barely started and effectively complete objectives are skipped.
            float progress = Mathf.Clamp01(currentObjective.counter / currentObjective.limmit);
            if (progress > 0.45f && progress < 0.999f)
            {
                AlmostThereNote note = new AlmostThereNote();
                note.Icon = this.note_objectiveIcon;
                text = currentObjective.GetMessage();
                // Wraps the objective message at 30 visible characters per line; tag markup does
                // not count toward the width.
                text = this.ResolveTextSize(text, 30);
                note.Descr = text;
                this.totalNotes.Add(note);
            }
        }
        if (!this.OT.GetObjectiveStatus(1))
        {
            MainTask currentObjective2 = this.OT.GetCurrentObjective(1);
            float progress = Mathf.Clamp01(currentObjective2.counter / currentObjective2.limmit);
            if (progress > 0.45f && progress < 0.999f)
            {
                AlmostThereNote note = new AlmostThereNote();
                note.Icon = this.note_objectiveIcon;
                text = currentObjective2.GetMessage();
                text = this.ResolveTextSize(text, 30);
                note.Descr = text;
                this.totalNotes.Add(note);
            }
        }
        if (!this.OT.GetObjectiveStatus(2))
        {
            MainTask currentObjective3 = this.OT.GetCurrentObjective(2);
            float progress = Mathf.Clamp01(currentObjective3.counter / currentObjective3.limmit);
            if (progress > 0.45f && progress < 0.999f)
            {
                AlmostThereNote note = new AlmostThereNote();
                note.Icon = this.note_objectiveIcon;
                text = currentObjective3.GetMessage();
                text = this.ResolveTextSize(text, 30);
                note.Descr = text;
                this.totalNotes.Add(note);
            }
        }
        // The header fade starts only when at least one note exists; the revive panel is told the
        // count, or false with 0.
        if (this.totalNotes.Count > 0)
        {
            this.notr_animSwitch = true;
            this.notr_anim = 0.0f;
            this.note_root.SetActive(true);
            RevivePanelManager.instance.SetAlmostCount(true, this.totalNotes.Count);
        }
        else
        {
            RevivePanelManager.instance.SetAlmostCount(false, 0);
        }
        for (int i = 0; i < this.totalNotes.Count; i++)
        {
            this.totalNotes[i].Trans = (Transform)UnityEngine.Object.Instantiate(this.note_Prefab);
            this.totalNotes[i].Trans.parent = this.note_root.transform;
            // Notes stack 0.12 apart along local z: note 0 at 0.13, note 1 at 0.25, note 2 at
            // 0.37.
            this.totalNotes[i].Trans.localPosition = new Vector3(0.22f, 0.0f, 0.13f + (0.12f * i));
            this.totalNotes[i].Trans.localEulerAngles = new Vector3(90.0f, 180.0f, 0.0f);
            this.totalNotes[i].anim_text = (TextMesh)this.totalNotes[i].Trans.GetComponent(typeof(TextMesh));
            // The prefab must have children named "Shadow" (with a TextMesh) and "Icon" (with a
            // renderer), or this lookup fails.
            this.totalNotes[i].anim_shadow = (TextMesh)this.totalNotes[i].Trans.FindChild("Shadow").GetComponent(typeof(TextMesh));
            this.totalNotes[i].anim_icon = this.totalNotes[i].Trans.FindChild("Icon").renderer.material;
            this.totalNotes[i].anim_text.text = this.totalNotes[i].Descr;
            this.totalNotes[i].anim_shadow.text = this.totalNotes[i].Descr;
            RevivePanelManager.instance.SetAlmostThereText(i, this.totalNotes[i].Descr);
        }
        // The root ends inactive whatever the count; the note text also reaches the player through
        // RevivePanelManager.
        this.note_root.SetActive(false);
    }

    public IEnumerator CallRessurectionGui()
    {
        // Read-then-increment means only the first call runs the body; later calls leave the panel
        // as it is.
        int previousCalls = this.fixVar;
        this.fixVar++;
        if (previousCalls <= 0)
        {
            UnityEngine.Debug.Log("ResBug: RessurectionGui Call.");
            this.pauseGroup.gameObject.SetActive(false);
            this.stopTimer = false;
            // Start does not cache SSC or InAppC, so they are looked up here on first use.
            if (this.SSC == null)
            {
                this.SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
            }
            if (this.InAppC == null)
            {
                this.InAppC = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
            }
            if (PlayerPrefs.GetInt("LateGPC", 0) == 0)
            {
                PlayerPrefs.SetInt("LateGPC", 1);
            }
            RevivePanelManager.instance.ShowRevivePanel(true);
            this.MenuActive = true;
            this.backPlateMat.SetFloat("_Blend", 0.0f);
            this.SubMat.SetFloat("_Blend", 0.0f);
            // Matches the price Ressurect charges: after 2 revives the label reads 3.
            this.PriceText[0].text = (this.SSC.Ressurections + 1).ToString();
            this.PriceText[1].text = (this.SSC.Ressurections + 1).ToString();
            this.btnAnimMode = true;
            // The buttons and fade start animating, and the countdown restarts from 10 seconds.
            this.ressTimer = 10.0f;
            this.AlmostThere();
            this.skiplock = false;
            // The rewarded-video button appears only when in-app video is active, a video is
            // loaded and GameInfo.RVRessurect allows it.
            if (this.InAppC.RVActive && Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded && GameInfo.RVRessurect)
            {
                this.RVBtn.gameObject.SetActive(true);
                this.screenshotMenu.MakeScreenShootMenu(true);
            }
            else
            {
                this.RVBtn.gameObject.SetActive(false);
                this.screenshotMenu.MakeScreenShootMenu(false);
            }
        }
        yield break;
    }

    /// <summary>
    /// Clears btnAnimMode before calling updateBtnsPos and UpdateTransparancy once. That resets
    /// btnAnim and MenuTransp to 0 and text alpha to 0, so the next opening animates from the
    /// start.
    /// </summary>
    public void DeactivateGui()
    {
        this.MenuActive = false;
        this.btnAnimMode = false;
        this.trRoot.gameObject.SetActive(false);
        this.MenuTransp = 0.0f;
        this.updateBtnsPos();
        this.UpdateTransparancy();
        this.DeactiveteAlmostThere();
        this.photo.SetActive(false);
        this.pauseGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every instantiated note, empties the list, stops the header fade and makes both
    /// header texts fully transparent.
    /// </summary>
    public void DeactiveteAlmostThere()
    {
        for (int i = 0; i < this.totalNotes.Count; i++)
        {
            UnityEngine.Object.Destroy(this.totalNotes[i].Trans.gameObject);
        }
        this.totalNotes.Clear();
        this.notr_animSwitch = false;
        this.note_root.SetActive(false);
        Color color = this.note_headerText[0].color;
        color.a = 0;
        this.note_headerText[0].color = color;
        Color color2 = this.note_headerText[1].color;
        color2.a = 0;
        this.note_headerText[1].color = color2;
    }

    /// <summary>
    /// Greedy word wrap that only counts lines. The first candidate carries a leading space; for
    /// example "aa bb cc" at length 5 gives " aa", then "bb cc", which is 2 lines.
    /// </summary>
    public int GetLineCount(string input, int lineLength)
    {
        string[] words = input.Split(" "[0]);
        string line = string.Empty;
        int lineCount = 1;
        int i = 0;
        while (i < words.Length)
        {
            string longerLine = line + " " + words[i];
            if (longerLine.Length > lineLength)
            {
                line = words[i];
                lineCount++;
            }
            else
            {
                line = longerLine;
            }
            i++;
        }
        return lineCount;
    }

    /// <summary>
    /// Greedy word wrap like GetLineCount that inserts "\n" between lines and measures width
    /// without markup. Example at 10: "Collect 50 coins now" gives widths 8, then 11 (break), 3, 9,
    /// then 13 (break), which returns "Collect\n50 coins\nnow".
    /// </summary>
    public string ResolveTextSize(string input, int lineLength)
    {
        string[] words = input.Split(" "[0]);
        string result = string.Empty;
        string line = string.Empty;
        int lineWidth = 0;
        int i = 0;
        while (i < words.Length)
        {
            string longerLine = line + " " + words[i];
            int tagChars = 0;
            int tagDepth = 0;
            foreach (char character in words[i])
            {
                string symbol = character.ToString();
                // Every character from '<' through the matching '>' counts as a tag character,
                // because '>' is counted before the depth drops; "<b>hi</b>" has 7 tag characters
                // and a visible width of 2.
                if (symbol == "<")
                {
                    tagDepth++;
                }
                if (tagDepth > 0)
                {
                    tagChars++;
                }
                if (symbol == ">")
                {
                    tagDepth--;
                }
            }
            // Each word adds its visible length plus one for the separating space.
            lineWidth += words[i].Length + 1 - tagChars;
            if (lineWidth > lineLength)
            {
                result = result + line + "\n";
                line = words[i];
                lineWidth = words[i].Length + 1 - tagChars;
            }
            else
            {
                line = longerLine;
            }
            i++;
        }
        result = result + line;
        // Drops the first character, which is the leading space from joining onto the empty start
        // line. If the first word already overflows, that character is the "\n".
        return result.Substring(1, result.Length - 1);
    }

    /// <summary>
    /// Handles every revive path. Without videoToken it returns before changing any state when gems
    /// are short or reading the gem value throws.
    /// </summary>
    public IEnumerator Ressurect()
    {
        if (this.SSC == null)
        {
            this.SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        }
        if (this.InAppC == null)
        {
            this.InAppC = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
        }
        int resPrice = this.SSC.Ressurections + 1;
        if (!Singleton<CommercialController>.Instance.videoToken)
        {
            bool notEnoughGems;
            try
            {
                notEnoughGems = resPrice - this.SSC.Cur_Gems.GetValue() > 0;
            }
            catch (Exception)
            {
                notEnoughGems = true;
            }
            if (notEnoughGems)
            {
                yield break;
            }
        }
        // Clearing RessBtn.Active stops UpdateBtns from starting another Ressurect next frame, and
        // MenuActive false stops Update while this runs.
        this.RessBtn.Active = false;
        this.MenuActive = false;
        if (!Singleton<CommercialController>.Instance.videoToken && this.SSC.Cur_Gems < resPrice && this.InAppC.InAppReady && this.InAppC.connectionEstablished)
        {
            this.note_root.SetActive(false);
            this.GuiInApp.Call_RessInApp(resPrice - this.SSC.Cur_Gems.GetValue(), resPrice);
            while (this.GuiInApp.MenuLock)
            {
                yield return null;
            }
        }
        // The token is consumed, so a video revive costs no gems and does not raise Ressurections;
        // a later revive needs gems or another video.
        if (Singleton<CommercialController>.Instance.videoToken)
        {
            Singleton<CommercialController>.Instance.videoToken = false;
            this.StartCoroutine_Auto(GameInfo.PlayerSc.Resurrect());
            this.DeactivateGui();
        }
        else if (this.SSC.Cur_Gems >= resPrice)
        {
            // A gem revive raises the counter before paying, so the next price is one higher: with
            // 0 revives it pays 1, and the label then shows 2.
            this.SSC.Ressurections++;
            this.SSC.Pay(0, resPrice);
            this.StartCoroutine_Auto(GameInfo.PlayerSc.Resurrect());
            this.DeactivateGui();
        }
        else
        {
            // Puts the panel back into its per-frame loop when neither path could revive.
            this.MenuActive = true;
        }
    }

    /// <summary>
    /// Only shows the ad and freezes the countdown; the revive itself is not started here.
    /// </summary>
    public IEnumerator RessurectWithRewardedVideo()
    {
        if (Singleton<CommercialController>.Instance.isInternetConnectionValid && Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded)
        {
            Singleton<CommercialController>.Instance.ShowRewardedVideoAdvertisement(true);
            this.stopTimer = true;
        }
        yield break;
    }

    public void showOverAd()
    {
    }

    public void ShowCommercialAll()
    {
        Singleton<CommercialController>.Instance.ShowBannerAdvertisement(true);
        ChallengeCheckers.CheckerData checkerData = Singleton<ChallengeController>.Instance.challengeData;
    }

    /// <summary>
    /// Shows a commercial either when any of the first three challenge tasks is missing or below
    /// full progress, or before the first commercial (deathMinMax still negative). In both cases
    /// enough calls must also have passed for the player's level. The tasks array must have at
    /// least three entries.
    /// </summary>
    public void ShowInterstitial(float delay)
    {
        bool taskUnfinished = false;
        MainTask[] tasks = Singleton<ChallengeController>.Instance.challenge.tasks;
        for (int i = 0; i < 3; i++)
        {
            if (tasks[i] == null || tasks[i].GetTaskProgress() < 1f)
            {
                taskUnfinished = true;
                break;
            }
        }
        shows++;
        bool enoughDeaths = false;
        // Below level 5 it needs 2 + deathMinMax calls, at levels 5–6 it needs 1 + deathMinMax,
        // and from level 7 every call qualifies. Example: level 3 with deathMinMax 1 needs 3
        // calls.
        if (LC.PlayerLevel < 5)
        {
            enoughDeaths = shows >= 2 + deathMinMax;
        }
        else if (LC.PlayerLevel < 7)
        {
            enoughDeaths = shows >= 1 + deathMinMax;
        }
        else
        {
            enoughDeaths = true;
        }
        if (taskUnfinished || deathMinMax < 0)
        {
            if (enoughDeaths)
            {
                shows = 0;
                // Integer Random.Range excludes the upper bound, so this picks 0 or 1.
                deathMinMax = UnityEngine.Random.Range(0, 2);
                MM.CallCommercial(delay, 0.0f);
            }
        }
    }

    public void Start()
    {
        // Finds its controllers by the scene object names "Root", "SceneControl", "Gui_RunInApp"
        // and "ObjectivesTracker"; each must exist when the scene starts.
        this.trRoot = base.transform.FindChild("Root");
        SceneC = (Core_SceneControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SceneControlSc));
        GuiInApp = (Gui_InRunInappSc)GameObject.Find("Gui_RunInApp").GetComponent(typeof(Gui_InRunInappSc));
        OT = (Core_ObjectiveTrackerSc)GameObject.Find("ObjectivesTracker").GetComponent(typeof(Core_ObjectiveTrackerSc));
        LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        backPlateMat.SetFloat("_Blend", 0f);
        SubMat.SetFloat("_Blend", 0f);
        for (int i = 0; i < AnimatedTextMesh.Length; i++)
        {
            Color color = AnimatedTextMesh[i].color;
            color.a = 0;
            AnimatedTextMesh[i].color = color;
        }
        // Lower render queues draw first, so SubMat draws just before backPlateMat, and both draw
        // before the default transparent queue of 3000.
        backPlateMat.renderQueue = 2998;
        SubMat.renderQueue = 2997;
    }

    public void StopTimer()
    {
        this.stopTimer = true;
    }

    /// <summary>
    /// All per-frame work is gated by MenuActive. UpdateBtns is started as a coroutine each frame
    /// but never yields before finishing, so it acts as a plain per-frame poll.
    /// </summary>
    public void Update()
    {
        if (MenuActive)
        {
            StartCoroutine_Auto(UpdateBtns());
            updateBtnsPos();
            UpdateTransparancy();
            UpdateAlmostThereNotes();
            UpdateTimer();
        }
    }

    public void UpdateAlmostThereNotes()
    {
        if (notr_animSwitch)
        {
            notr_anim += UnityEngine.Time.deltaTime;
            Color color = note_headerText[0].color;
            color.a = Mathf.Clamp01(notr_anim);
            note_headerText[0].color = color;
            Color color2 = note_headerText[1].color;
            color2.a = Mathf.Clamp01(notr_anim) * 0.75f;
            note_headerText[1].color = color2;
        }
    }

    /// <summary>
    /// Checks the revive button first, then skip, which exits early, then rewarded video. skiplock
    /// keeps skip from running twice.
    /// </summary>
    public IEnumerator UpdateBtns()
    {
        if (this.RessBtn.Active)
        {
            this.StartCoroutine_Auto(this.Ressurect());
        }
        if (this.SkipBtn.Active && !this.skiplock)
        {
            this.SkipBtn.Active = false;
            this.skiplock = true;
            this.photo.SetActive(false);
            this.StartCoroutine_Auto(((BlendControlSc)GameObject.Find("BlendControl").GetComponent(typeof(BlendControlSc))).AnimateSplashIn());
            this.ShowCommercialAll();
            this.DeactivateGui();
            this.SceneC.DeactivateSession();
            this.showOverAd();
            yield break;
        }
        if (Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded && this.RVBtn.Active)
        {
            this.RVBtn.Active = false;
            // The token is set before the ad so that the callback's Ressurect skips the gem check.
            Singleton<CommercialController>.Instance.videoToken = true;
            AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd03, (Action)delegate()
            {
                this.StartCoroutine_Auto(this.Ressurect());
            }, null);
        }
    }

    /// <summary>
    /// Elements 0 and 2 follow elements 1 and 3 at 0.0365 lower z, clamped to [-0.0066, 0.0253],
    /// using the leaders' previous-frame positions. Example: leader z 0.05 puts the follower at
    /// 0.0135, and leader z 0.07 clamps it to 0.0253.
    /// </summary>
    public void updateBtnsPos()
    {
        Vector3 vector = this.btnEl[0].localPosition;
        vector.z = this.btnEl[1].localPosition.z - 0.0365f;
        this.btnEl[0].localPosition = vector;
        vector = this.btnEl[0].localPosition;
        vector.z = Mathf.Clamp(vector.z, -0.0066f, 0.0253f);
        this.btnEl[0].localPosition = vector;
        Vector3 vector2 = this.btnEl[2].localPosition;
        vector2.z = this.btnEl[3].localPosition.z - 0.0365f;
        this.btnEl[2].localPosition = vector2;
        vector2 = this.btnEl[2].localPosition;
        vector2.z = Mathf.Clamp(vector2.z, -0.0066f, 0.0253f);
        this.btnEl[2].localPosition = vector2;
        if (btnAnimMode)
        {
            // The curve time grows 1.3 per second while animating and returns to 0 as soon as the
            // mode is off.
            btnAnim += UnityEngine.Time.deltaTime * 1.3f;
        }
        if (!btnAnimMode && btnAnim > 0.0f)
        {
            btnAnim = 0.0f;
        }
        Vector3 vector3 = btnEl[1].localPosition;
        vector3.z = btnAnim_C.Evaluate(btnAnim);
        btnEl[1].localPosition = vector3;
        Vector3 vector4 = btnEl[3].localPosition;
        vector4.z = btnAnim_A.Evaluate(btnAnim);
        btnEl[3].localPosition = vector4;
    }

    /// <summary>
    /// Counts down only while time is left and the timer is not stopped; the label shows the floor,
    /// so 9.98 reads "9".
    /// </summary>
    public void UpdateTimer()
    {
        if (ressTimer > 0.0f && !stopTimer)
        {
            ressTimer -= UnityEngine.Time.deltaTime;
            timerTm.text = Mathf.FloorToInt(ressTimer).ToString();
            RevivePanelManager.instance.showRemainTime(Mathf.FloorToInt(ressTimer).ToString());
            // Fires in the one frame the timer crosses zero. The next frame fails the ressTimer >
            // 0 check, so the end-of-run sequence runs once.
            if (ressTimer < 0.0f)
            {
                PlayPanelManager.instance.showPlayPanel(false);
                StartCoroutine_Auto(((BlendControlSc)GameObject.Find("BlendControl").GetComponent(typeof(BlendControlSc))).AnimateSplashIn());
                ShowCommercialAll();
                DeactivateGui();
                showOverAd();
                SceneC.DeactivateSession();
                RevivePanelManager.instance.ShowRevivePanel(false);
            }
        }
    }

    /// <summary>
    /// MenuTransp grows 1.5 per second, so the back plate and texts reach full opacity after about
    /// 0.67 s. SubMat snaps to a blend of 1 only once MenuTransp passes 1.
    /// </summary>
    public void UpdateTransparancy()
    {
        if (btnAnimMode)
        {
            MenuTransp += UnityEngine.Time.deltaTime * 1.5f;
        }
        else
        {
            MenuTransp = 0.0f;
        }
        backPlateMat.SetFloat("_Blend", Mathf.Clamp01(MenuTransp));
        if (MenuTransp > 1.0f)
        {
            SubMat.SetFloat("_Blend", 1f);
        }
        for (int i = 0; i < AnimatedTextMesh.Length; i++)
        {
            Color color = AnimatedTextMesh[i].color;
            color.a = Mathf.Clamp01(MenuTransp);
            AnimatedTextMesh[i].color = color;
        }
    }

    /// <summary>
    /// Sets the token and shows the ad; only the ad callback revives, marks FirstFreeResurrect as 0
    /// and hides the panels.
    /// </summary>
    public void freebutton()
    {
        Singleton<CommercialController>.Instance.videoToken = true;
        AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd03, (Action)delegate()
        {
            StartCoroutine_Auto(this.Ressurect());
            PlayerPrefs.SetInt("FirstFreeResurrect", 0);
            RevivePanelManager.instance.ShowRevivePanel(false);
            PlayPanelManager.instance.HideTopMessage((int)playPanelMessage.Gem);
        }, null);
    }

    /// <summary>
    /// Applies the same price test as Ressurect and does nothing when gems are short. SSC is only
    /// filled by CallRessurectionGui or Ressurect, so one of them must have run first.
    /// </summary>
    public void yesbutton()
    {
        if (SSC.Cur_Gems >= SSC.Ressurections + 1)
        {
            StartCoroutine_Auto(Ressurect());
            RevivePanelManager.instance.ShowRevivePanel(false);
            PlayPanelManager.instance.HideTopMessage((int)playPanelMessage.Gem);
        }
    }

    /// <summary>
    /// Runs the same end-of-run sequence as the skip button and also hides the play and revive
    /// panels.
    /// </summary>
    public void nobutton()
    {
        PlayPanelManager.instance.showPlayPanel(false);
        RevivePanelManager.instance.ShowRevivePanel(false);
        this.SkipBtn.Active = false;
        this.skiplock = true;
        this.photo.SetActive(false);
        this.StartCoroutine_Auto(((BlendControlSc)GameObject.Find("BlendControl").GetComponent(typeof(BlendControlSc))).AnimateSplashIn());
        this.ShowCommercialAll();
        this.DeactivateGui();
        this.SceneC.DeactivateSession();
        this.showOverAd();
    }
}
