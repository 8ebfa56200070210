/*
 * Runs the main menu between runs. Start looks up scene components by GameObject name, moves old
 * plain-text currency into encoded storage, and decides between an interstitial ad and a
 * cross-promotion. While no session is running, each frame polls menu buttons, handles swipes that
 * change the character, and steps the soul and gem counters toward the real balances. The start
 * button branches on MenuStatus: it buys the shown character, starts a run through BuyBoost, or
 * steps from the level-up and score screens back to the menu. UpdateBoostBuild must run after the
 * character or boost slots change, so icons, prices and the start arrow match
 * CC.ActiveBoostPowers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Menu_MainSc : MonoBehaviour
{
    private Core_CharacterSubSc CS;
    private Core_SceneControlSc SC;
    private Core_CameraSc MCam;
    private Core_SesStatControlSc SSC;
    private Core_BoostDataSc BD;
    public Core_CharacterControllerSc CC;
    public Core_CharacteReaderSc CR;
    private Core_LevelControlSc LC;
    private Menu_DimondIndiSc DI;
    private Menu_StartArrowSc Arrow;
    public Gui_InRunInappSc MiniInApp;
    public Core_InAppControlSc IPC;
    private PopUpControlSc Pop;
    private Camera MenuCam;
    private Transform SceneMesh;
    private Animation CamAnim;
    private Menu_SubMenuSc SubM;
    /// <summary>
    /// Blend factor from 0 (hidden offset) to 1 (rest position) that UpdateMenuControlsAnim eases
    /// toward MenuElementsActive.
    /// </summary>
    private float MenuElAnim;
    /// <summary>
    /// Rest positions of MenuRootEl, captured once in Start; it stays null until then, and
    /// UpdateMenuControlsAnim returns early while it is null.
    /// </summary>
    private Vector3[] MenuElRootPos;
    /// <summary>
    /// Copied from the active character in UpdateBoostBuild; boost slots 1 up to this number are
    /// usable and higher slots are cleared.
    /// </summary>
    private int ActiveBoostSlots;
    public AltarFxSc AltarFx;
    private TextMesh LevelText;
    private int CBCounter;
    public Menu_BoostBuildBtn[] BoostBtns;
    public Menu_BtnSc[] MainMenuBtns;
    public Menu_BtnSc WatchVideo;
    public Menu_BtnPopSc video_btn_Gems;
    public Menu_BtnPopSc video_btn_Souls;
    public Menu_BtnPopSc _back;
    public GameObject watch;
    public Menu_BtnSc buygiftbagbtn;
    public GameObject buygiftbag;
    public Menu_BtnPopSc _back_inbuygift;
    /// <summary>
    /// Root transforms moved by UpdateMenuControlsAnim and HideBeforeUi, which use indexes 0 to 6;
    /// Start also reads the LevelText child under index 3.
    /// </summary>
    public Transform[] MenuRootEl;
    public bool MenuElementsActive;
    public bool TempBlock;
    private bool SSloaded;
    /// <summary>
    /// Used as a suffix of the PlayerPrefs key "i" + promobundle; when that key holds 1,
    /// CallCommercial skips the cross-promotion branch and shows an interstitial.
    /// </summary>
    private string promobundle;
    public TempPauseBtn tmpPauseBtn;
    public CountryTest countryTest;
    public string supersonicID;
    /// <summary>
    /// Set on the first pass through Start, so the character-menu warm-up runs once even though
    /// IniMainMenuScene starts Start again.
    /// </summary>
    private bool isFontPreloaded;
    private Menu_GuiRessurectSc GuiRes;
    /// <summary>
    /// 0 is the main menu, 1 the score screen after a run, 2 the level-up screen; StartBtnKlick and
    /// the Escape key branch on it.
    /// </summary>
    public int MenuStatus;
    /// <summary>
    /// Real time at which the score screen appeared; StartBtnKlick ignores status-1 presses until
    /// timeToDelayPlayBtnLock seconds have passed since then.
    /// </summary>
    private float TimeToBlockBtn;
    public int timeToDelayPlayBtnLock;
    /// <summary>
    /// True when the current touch has already triggered a character change or no touch has begun;
    /// it starts true so a Moved phase without a Began does nothing.
    /// </summary>
    private bool TouchConsumed;
    private Vector2 TouchStartPos;
    private Touch ActiveTouch;
    /// <summary>
    /// Horizontal swipe distance scaled down, set while a finger moves and reset to 0 when no
    /// finger is down.
    /// </summary>
    public float SipeStatus;
    public bool UpperMenu;
    public float MenuUpperAnim;
    /// <summary>
    /// Souls shown on screen, stepped toward the real balance by UpdateMenuData; a negative value
    /// makes that method snap to the balance once the steps leave it below zero.
    /// </summary>
    public int lastSouls;
    public int lastGems;
    public TextMesh[] SoulDisplayElements;
    /// <summary>
    /// Frame counters for the coin sound: while a counter moves, the sound plays on every
    /// soulTickTreshold-th (4) or gemsTickTreshold-th (2) frame.
    /// </summary>
    public int soulTick;
    public int gemsTick;
    private int soulTickTreshold;
    private int gemsTickTreshold;
    /// <summary>
    /// One marker per possible slot count; UpdateBoostBuild shows only the entry at index
    /// ActiveBoostSlots.
    /// </summary>
    public GameObject[] BoostBP;
    public GameObject[] BoostLocks;
    /// <summary>
    /// Set while BuyCharacter runs, so repeated start presses do not start overlapping purchases.
    /// </summary>
    private bool BuyCharacterLock;
    /// <summary>
    /// Cached index of the character that CheckCrosSPromo looks for; -1 until that search finds it.
    /// </summary>
    public int chrID;
    /// <summary>
    /// Player level recorded when a run starts; IniMainMenuScene compares it after the run to
    /// choose the level-up screen.
    /// </summary>
    private int LastCharacterLevel;
    /// <summary>
    /// Guards BuyBoost against re-entry; MonitorBtns also sets it for 0.5 seconds after a
    /// character-change button so those presses are throttled.
    /// </summary>
    private bool BuyBoostlock;
    public Transform menuParticles;
    public Transform menuGemsParticles;
    /// <summary>
    /// Found lazily by the particle spawners the first time they run.
    /// </summary>
    private Camera MainCam;
    private AndroidNativeReciverJs ANReciver;

    /// <summary>
    /// Default values; Unity can overwrite the public ones from the values serialized in the scene
    /// after construction.
    /// </summary>
    public Menu_MainSc()
    {
        promobundle = "com.torritix.spiritrunonline";
        supersonicID = "YOUR_SUPERSONIC_APP_KEY";
        timeToDelayPlayBtnLock = 1;
        TouchConsumed = true;
        lastSouls = -1000;
        lastGems = -1000;
        soulTickTreshold = 4;
        gemsTickTreshold = 2;
        chrID = -1;
    }

    /// <summary>
    /// Counts scene loads in SessionCount, marks SessionStart and resets LateGPC, then saves at
    /// once so the values survive a crash.
    /// </summary>
    public void Awake()
    {
        int sessionCount = PlayerPrefs.GetInt("SessionCount", 0);
        PlayerPrefs.SetInt("SessionCount", sessionCount + 1);
        PlayerPrefs.SetInt("SessionStart", 1);
        PlayerPrefs.SetInt("LateGPC", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Coroutine. Every GameObject.Find name must exist in the scene, or the matching GetComponent
    /// call throws before the menu starts. IniMainMenuScene starts it again after each run, so
    /// these references and the displayed counters are refreshed.
    /// </summary>
    public IEnumerator Start()
    {
        SC = (Core_SceneControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SceneControlSc));
        CS = (Core_CharacterSubSc)GameObject.Find("CharacterSubController").GetComponent(typeof(Core_CharacterSubSc));
        MCam = (Core_CameraSc)GameObject.Find("Main Camera").GetComponent(typeof(Core_CameraSc));
        SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        MenuCam = GameObject.Find("Menu Camera").camera;
        SubM = (Menu_SubMenuSc)transform.GetComponent(typeof(Menu_SubMenuSc));
        Arrow = (Menu_StartArrowSc)GameObject.Find("StartBtn").GetComponent(typeof(Menu_StartArrowSc));
        MiniInApp = (Gui_InRunInappSc)GameObject.Find("MainM_RunInApp").GetComponent(typeof(Gui_InRunInappSc));
        BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
        LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        DI = (Menu_DimondIndiSc)GameObject.Find("DinondIndi").GetComponent(typeof(Menu_DimondIndiSc));
        IPC = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
        AltarFx = (AltarFxSc)GameObject.Find("Fx_Altar").GetComponent(typeof(AltarFxSc));
        Pop = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
        ANReciver = (AndroidNativeReciverJs)GameObject.Find("InAppControl").GetComponent(typeof(AndroidNativeReciverJs));
        GuiRes = (Menu_GuiRessurectSc)GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
        LevelText = (TextMesh)MenuRootEl[3].FindChild("LevelText").GetComponent(typeof(TextMesh));
        // Must run before the IntEnc reads further down, so those reads find migrated values on a
        // first launch.
        FirstRun();
        countryTest.StartCountryCheck();
        int SessionCount = PlayerPrefs.GetInt("SessionCount", 1);
        bool isStartSession = PlayerPrefs.GetInt("SessionStart", 0) == 1;
        // Called on every pass through Start, so each menu entry counts toward the ad rotation in
        // CallCommercial.
        CallCommercial(0f, 0.1f);
        if (!isFontPreloaded)
        {
            isFontPreloaded = true;
            yield return null;
            // Opens the character menu twice on separate frames, once only per instance, before
            // the menu is shown.
            SubM.GetCharMenu(MainMenuBtns[3].transform.position);
            yield return null;
            SubM.GetCharMenu(MainMenuBtns[3].transform.position);
        }
        yield return null;
        // Positions are captured only the first time, so later restarts of Start do not record
        // positions that the slide animation has moved.
        if (MenuElRootPos == null)
        {
            MenuElRootPos = new Vector3[MenuRootEl.Length];
            for (int i = 0; i < MenuRootEl.Length; i++)
            {
                MenuElRootPos[i] = MenuRootEl[i].position;
            }
            yield return new WaitForSeconds(0.2f);
            MenuElementsActive = true;
            UpperMenu = true;
        }
        yield return new WaitForSeconds(0.5f);
        bool isCrossAllowed = true;
        if (isCrossAllowed)
        {
            // A player who has finished the intro gets the promotion check after 2 seconds, anyone
            // else after 22.
            Invoke("CheckCrosSPromo", PlayerPrefs.GetInt("IntroSuperDone", 0) == 1 ? 2f : 22f);
        }
        // Start the on-screen counters from the stored balances so UpdateMenuData does not count
        // up from the constructor value.
        lastSouls = IntEnc.DeSerializeFromStr("Player_Souls", 0).GetValue();
        lastGems = IntEnc.DeSerializeFromStr("Player_Gems", 0).GetValue();
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Decides per menu entry between no ad, an interstitial and a scheduled cross-promotion. The
    /// shared lifetime counter is read before it is incremented, so the first call sees 0. t1 is
    /// not read; t2 is the delay before CallCrossPromo.
    /// </summary>
    public void CallCommercial(float t1, float t2)
    {
        int EntershowsCounter = Singleton<CommercialController>.Instance.lifetimeInterstitialsShows;
        Singleton<CommercialController>.Instance.lifetimeInterstitialsShows++;
        // Nothing is shown before the intro is done, but the counter above has already been
        // incremented.
        if (PlayerPrefs.GetInt("InroDone") == 0)
            return;
        // From the fifth call on, only even counter values continue: 4 and 6 go on, 5 and 7 return
        // here; counts 0 to 3 always continue.
        if (EntershowsCounter > 3 && EntershowsCounter % 2 != 0)
            return;
            // The first call of the app's lifetime always shows an interstitial and skips the
            // promotion logic.
            if (EntershowsCounter == 0)
            {
                Singleton<CommercialController>.Instance.ShowInterstitialOrSkippableAdvertisement();
                return;
            }
            if (PlayerPrefs.GetInt("i" + promobundle, 0) != 1 && PlayerPrefs.GetInt("InroDone") == 1)
            {
                // SessionPromo2 is a countdown: 1 on first use shows the promotion and sets -5;
                // each negative value shows an interstitial and counts up by one; at 0 the
                // promotion is shown again and it is reset to -10 through -14.
                int MenuPromoSwitch2 = PlayerPrefs.GetInt("SessionPromo2", 1);
                if (!countryTest.isCountryAwailable)
                    MenuPromoSwitch2 = -1;
                if (MenuPromoSwitch2 == 1)
                {
                    Invoke("CallCrossPromo", t2);
                    PlayerPrefs.SetInt("SessionPromo2", -5);
                }
                else if (MenuPromoSwitch2 >= 0)
                {
                    Invoke("CallCrossPromo", t2);
                    // Random.Range with int arguments excludes the upper bound, so the stored
                    // value becomes one of -10 to -14.
                    PlayerPrefs.SetInt("SessionPromo2", -UnityEngine.Random.Range(10, 15));
                }
                else
                {
                    PlayerPrefs.SetInt("SessionPromo2", PlayerPrefs.GetInt("SessionPromo2", 0) + 1);
                    Singleton<CommercialController>.Instance.ShowInterstitialOrSkippableAdvertisement();
                }
            }
            else
            {
                Singleton<CommercialController>.Instance.ShowInterstitialOrSkippableAdvertisement();
            }
    }

    public void CallCrossPromoWraper() { }
    public void CallCrossPromo() { }
    public void CallCrossPromoGems() { }

    /// <summary>
    /// Reopens the character menu anchored at the character button.
    /// </summary>
    public void ReOpenChallange()
    {
        SubM.GetCharMenu(MainMenuBtns[3].transform.position);
    }

    /// <summary>
    /// One-time migration guarded by the KarnelSd flag: copies the plain PlayerPrefs balances and
    /// level into IntEnc keys. Souls above 1,000,000 and gems above 100,000 are reset to 0, and
    /// keys that are missing read as 0. The level is copied without a limit.
    /// </summary>
    public void FirstRun()
    {
        if (PlayerPrefs.GetInt("KarnelSd", 0) != 1)
        {
            int souls = PlayerPrefs.GetInt("Global Souls");
            if (souls > 1000000) souls = 0;
            ((IntEnc)souls).SerializeStr("Player_Souls");
            int gems = PlayerPrefs.GetInt("Global Gems");
            if (gems > 100000) gems = 0;
            ((IntEnc)gems).SerializeStr("Player_Gems");
            int level = PlayerPrefs.GetInt("lvl");
            ((IntEnc)level).SerializeStr("Player_Level");
            PlayerPrefs.SetInt("KarnelSd", 1);
        }
    }

    public void UpdateSSGems() { }

    /// <summary>
    /// Replaces any existing menu scene with a fresh instance of the MenuMesh resource parented
    /// under this object at the origin. It then resets camera and fog for the menu and moves the
    /// main camera's pivot onto the animated camera bone. Each FindChild name in the chain must
    /// match the prefab hierarchy, or a null reference is thrown.
    /// </summary>
    public void LoadMenuMesh()
    {
        MCam = (Core_CameraSc)GameObject.Find("Main Camera").GetComponent(typeof(Core_CameraSc));
        // Destroy the old instance first so repeated calls do not stack menu scenes.
        if (SceneMesh)
            UnityEngine.Object.Destroy(SceneMesh.gameObject);
        Transform menuMesh = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("MenuMesh", typeof(Transform)));
        menuMesh.name = "MenuMesh";
        menuMesh.parent = this.transform;
        menuMesh.position = Vector3.zero;
        SceneMesh = menuMesh;
        CamAnim = menuMesh.FindChild("CamAnim").animation;
        CamAnim.Play("BasePos");
        MCam.camera.fieldOfView = 60f;
        RenderSettings.fogStartDistance = 10f;
        RenderSettings.fogEndDistance = 20f;
        MCam.PivotSwitch(CamAnim.transform.FindChild("pyramid-camera-bone").FindChild("CamFix").FindChild("MenuCamPivot"));
    }

    /// <summary>
    /// Returns the game to the menu. AfterRun true shows the level-up screen when the level rose
    /// since BuyBoost recorded LastCharacterLevel, and otherwise the score screen. AfterRun false
    /// goes straight to the main menu with controls released.
    /// </summary>
    public IEnumerator IniMainMenuScene(bool AfterRun)
    {
        // Restarts Start so component references, the ad rotation and the stored counters are
        // refreshed for this menu entry.
        StartCoroutine(Start());
        LoadMenuMesh();
        SSC.UpdateCurrentStats();
        LC.UpdateLevel();
        MenuCam.enabled = true;
        MenuElementsActive = false;
        UpperMenu = true;
        DI.UpdateIndi();
        UpdateBoostBuild();
        Sound.StopMusic();
        if (AfterRun)
        {
            StartCoroutine(Sound.SD.AnimteMenuTransition());
            Arrow.ChangeTo(2);
            if (LastCharacterLevel < LC.PlayerLevel)
            {
                PlayPanelManager.instance.showPlayPanel(false);
                SubM.GetLevelUpMenu();
                // Status 2; the next start press moves to the score screen (status 1) and the
                // press after that returns to the menu.
                MenuStatus = 2;
            }
            else
            {
                PlayPanelManager.instance.showPlayPanel(false);
                SubM.GetScoreMenu();
                MenuStatus = 1;
                Singleton<CommercialController>.Instance.ShowBannerAdvertisement(true);
            }
            SetArrowPriceOff();
            // StartBtnKlick compares against this time, so the start button cannot skip the score
            // screen during the first timeToDelayPlayBtnLock seconds.
            TimeToBlockBtn = Time.realtimeSinceStartup;
            // The arrow changes only after the same delay that locks the button, so its look
            // matches when presses are accepted again.
            yield return new WaitForSeconds(timeToDelayPlayBtnLock);
            Arrow.AnimateTo(1);
        }
        else
        {
            UpdateMenuData();
            UpdateBoostBuild();
            Sound.PlayMenuMusic();
            MenuStatus = 0;
            ReleaseMenuControls();
        }
    }

    /// <summary>
    /// Single entry point for the start arrow and for Escape on the result screens; what it does
    /// depends on MenuStatus.
    /// </summary>
    public void StartBtnKlick()
    {
        // While the arrow is animating, presses are accepted only when its target texture is 2 or
        // 3.
        if (Arrow.ActiveAnim && Arrow.GetTrgTex() != 2 && Arrow.GetTrgTex() != 3)
            return;

        if (MenuStatus == 0 && !CR.CharacterData[CR.ActiveChar].Bought)
        {
            Singleton<CommercialController>.Instance.HideBannerAdvertisement();
            StartCoroutine(BuyCharacter());
        }
        else if (MenuStatus == 0)
        {
            Singleton<CommercialController>.Instance.HideBannerAdvertisement();
            bool doBoost = true;
            // Shown at most once: if any of the first three challenge tasks concerns gems, the gem
            // boost menu opens instead of starting the run. This needs the tasks array to hold at
            // least three entries.
            if (PlayerPrefs.GetInt("GemBoosterPOP_after", 0) != 1 && Singleton<ChallengeController>.Instance.challenge != null)
            {
                MainTask[] tasks = Singleton<ChallengeController>.Instance.challenge.tasks;
                if (tasks[0] != null && tasks[1] != null && tasks[2] != null && 
                    (tasks[0].IsGemsTask() || tasks[1].IsGemsTask() || tasks[2].IsGemsTask()))
                {
                    PlayerPrefs.SetInt("GemBoosterPOP_after", 1);
                    DI.OpenGemsBoostMenu();
                    doBoost = false;
                }
            }
            if (doBoost)
                StartCoroutine(BuyBoost());

            Adunion4Unity.Instance.ShowBanner("7");
            // Set on every run start from the main menu.
            PlayerPrefs.SetInt("FirstFreeResurrect", 1);
        }
        else if (MenuStatus == 1)
        {
            // Presses that arrive within timeToDelayPlayBtnLock seconds of the score screen
            // appearing are ignored.
            if (TimeToBlockBtn + timeToDelayPlayBtnLock <= Time.realtimeSinceStartup)
            {
                PlayPanelManager.instance.Uimain.gameObject.SetActive(true);
                StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01, AdMangager.Instance.mainmdelaytime, null, null));
                if (IPC.IsSpecialInApp())
                {
                    GiftPackPanelManager.instance.showGiftPack(true);
                }
                // Back to the main menu: status 0, controls released, counters and the boost build
                // refreshed.
                MenuStatus = 0;
                ReleaseMenuControls();
                UpdateMenuData();
                UpdateBoostBuild();
                GameInfo.RVRessurect = true;
                Singleton<CommercialController>.Instance.HideBannerAdvertisement();
            }
        }
        else if (MenuStatus == 2)
        {
            // The level-up screen always leads to the score screen before the menu.
            SubM.GetScoreMenu();
            MenuStatus = 1;
        }
    }

    /// <summary>
    /// Slides menu elements back in and closes every sub-menu.
    /// </summary>
    public void ReleaseMenuControls()
    {
        MenuElementsActive = true;
        SubM.DeactivateAll();
    }

    /// <summary>
    /// Menu logic runs only outside a session. A new MonitorBtns coroutine starts every frame, and
    /// most of its branches finish within that same frame.
    /// </summary>
    public void Update()
    {
        if (!GameInfo.SessionInProgress)
        {
            StartCoroutine(MonitorBtns());
            UpdateCharStats();
            UpdateMenuData();
            // Swipes are read only when no sub-menu is open, so dragging inside a sub-menu does
            // not change the character.
            if (SubM.ActiveMenu == 0)
                SwipeUpdate();
            updatebtn();
        }
        // Runs every frame, in a session or not, and puts the root elements at fixed positions.
        HideBeforeUi();
    }

    /// <summary>
    /// Treats the Active flags of these buttons as one-shot click signals and clears each one after
    /// reading it; only WatchVideo leads to an action.
    /// </summary>
    public void updatebtn()
    {
        if (WatchVideo.Active)
        {
            WatchVideo.Active = false;
            FreeRewardPanelManager.instance.showFreeRewardPanel(true);
        }
        if (_back.Active) { _back.Active = false; }
        if (buygiftbagbtn.Active) { buygiftbagbtn.Active = false; }
        if (_back_inbuygift.Active) { _back_inbuygift.Active = false; }
    }

    /// <summary>
    /// Shows or hides the watch-video object together with popup 26. The BoxCollider on SlideM is
    /// off while the popup shows and on again when it closes.
    /// </summary>
    public void ShowWatchVideo(bool isshow)
    {
        watch.SetActive(isshow);
        if (isshow)
        {
            Pop.CallPopUp(26);
            GameObject.Find("SlideM").gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            StartCoroutine(Pop.ClosePopUp());
            GameObject.Find("SlideM").gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void ShowBuyGift(bool isshow) { }

    /// <summary>
    /// Reads only the first touch. A horizontal move of more than 50 hundredths of an inch changes
    /// the character once per touch, and the next Began arms it again.
    /// </summary>
    public void SwipeUpdate()
    {
        if (Input.touchCount > 0)
        {
            ActiveTouch = Input.GetTouch(0);
            if (ActiveTouch.phase == TouchPhase.Began)
            {
                TouchStartPos = ActiveTouch.position;
                TouchConsumed = false;
            }
            if (ActiveTouch.phase == TouchPhase.Moved && !TouchConsumed)
            {
                Vector2 swipeDistance = TouchStartPos - ActiveTouch.position;
                // Converts the pixel distance to hundredths of an inch: at 320 dpi a 200-pixel
                // drag gives 100 * 200 / 320 = 62.5, which passes the 50 threshold.
                Vector2 xy = new Vector2(100f * (swipeDistance.x / Screen.dpi),
                                         100f * (swipeDistance.y / Screen.dpi));
                SipeStatus = xy.x * 0.00045f;
                if (!(Mathf.Abs(xy.x) <= 50f))
                {
                    TouchConsumed = true;
                    // The direction test uses the raw pixel distance. Start minus current, so a
                    // positive x means the finger moved left, which selects the next character.
                    if (swipeDistance.x > 50f)
                    {
                        StartCoroutine(CR.ChengeCharacter(true));
                        StartCoroutine(AltarFx.AnimateCharChange());
                        // Clear all three lock overlays and show the play text, then show only the
                        // lock that matches the new character's price type if it is not bought.
                        PlayPanelManager.instance.Uimain.GemsLock.SetActive(false);
                        PlayPanelManager.instance.Uimain.SoulsLock.SetActive(false);
                        PlayPanelManager.instance.Uimain.PurchaseLock.SetActive(false);
                        PlayPanelManager.instance.Uimain.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(true);
                        if (!CR.CharacterData[CR.ActiveChar].Bought)
                        {
                            PlayPanelManager.instance.Uimain.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(false);
                            switch (CR.CharacterData[CR.ActiveChar].PriceType)
                            {
                                case CharacterPriceType.Gems:
                                    PlayPanelManager.instance.Uimain.GemsLock.SetActive(true);
                                    PlayPanelManager.instance.Uimain.GemsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                                    break;
                                case CharacterPriceType.Souls:
                                    PlayPanelManager.instance.Uimain.SoulsLock.SetActive(true);
                                    PlayPanelManager.instance.Uimain.SoulsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                                    break;
                                case CharacterPriceType.Purchase:
                                    PlayPanelManager.instance.Uimain.PurchaseLock.SetActive(true);
                                    // Purchase prices are whole cents: 499 is shown as 4.99.
                                    PlayPanelManager.instance.Uimain.PurchaseLockText.text = (CR.CharacterData[CR.ActiveChar].Price / 100f).ToString("0.00");
                                    break;
                            }
                        }
                    }
                    else if (swipeDistance.x < -50f)
                    {
                        // Rightward swipe: the same overlay update as above after moving to the
                        // previous character.
                        StartCoroutine(CR.ChengeCharacter(false));
                        StartCoroutine(AltarFx.AnimateCharChange());
                        PlayPanelManager.instance.Uimain.GemsLock.SetActive(false);
                        PlayPanelManager.instance.Uimain.SoulsLock.SetActive(false);
                        PlayPanelManager.instance.Uimain.PurchaseLock.SetActive(false);
                        PlayPanelManager.instance.Uimain.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(true);
                        if (!CR.CharacterData[CR.ActiveChar].Bought)
                        {
                            PlayPanelManager.instance.Uimain.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(false);
                            switch (CR.CharacterData[CR.ActiveChar].PriceType)
                            {
                                case CharacterPriceType.Gems:
                                    PlayPanelManager.instance.Uimain.GemsLock.SetActive(true);
                                    PlayPanelManager.instance.Uimain.GemsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                                    break;
                                case CharacterPriceType.Souls:
                                    PlayPanelManager.instance.Uimain.SoulsLock.SetActive(true);
                                    PlayPanelManager.instance.Uimain.SoulsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                                    break;
                                case CharacterPriceType.Purchase:
                                    PlayPanelManager.instance.Uimain.PurchaseLock.SetActive(true);
                                    PlayPanelManager.instance.Uimain.PurchaseLockText.text = (CR.CharacterData[CR.ActiveChar].Price / 100f).ToString("0.00");
                                    break;
                            }
                        }
                    }
                }
            }
            // Once the finger lifts, further Moved events are ignored until a new touch begins.
            if (ActiveTouch.phase == TouchPhase.Ended)
            {
                TouchConsumed = true;
            }
        }
        else
        {
            SipeStatus = 0f;
        }
    }

    /// <summary>
    /// Refreshes the level label each frame with the localized font and the LV_ID prefix.
    /// </summary>
    public void UpdateCharStats()
    {
        LevelText.font = Singleton<LocalizationController>.Instance.GetLocalFont(LevelText.font);
        LevelText.text = Singleton<LocalizationController>.Instance.GetStr("LV_ID") + " " + LC.PlayerLevel.ToString();
    }

    /// <summary>
    /// Eases the menu elements between their rest positions and a hidden offset. Elements come in
    /// at rate 3 and leave at rate 8, so they hide faster than they appear. Positions are written
    /// only while a factor is strictly between 1E-05 and 0.99999, so settled elements are left
    /// alone.
    /// </summary>
    public void UpdateMenuControlsAnim()
    {
        if (MenuElRootPos == null) return;
        if (MenuElementsActive)
            MenuElAnim = Mathf.Lerp(MenuElAnim, 1f, Time.deltaTime * 3f);
        else
            MenuElAnim = Mathf.Lerp(MenuElAnim, 0f, Time.deltaTime * 8f);

        if (UpperMenu)
            MenuUpperAnim = Mathf.Lerp(MenuUpperAnim, 1f, Time.deltaTime * 3f);
        else
            MenuUpperAnim = Mathf.Lerp(MenuUpperAnim, 0f, Time.deltaTime * 3f);

        if (MenuElAnim < 0.99999f && MenuElAnim > 1E-05f)
        {
            // Elements 0 and 2 slide up from 0.5 below, 3 and 4 down from 0.5 above, 5 in from 0.3
            // to the left and 6 from 0.3 to the right.
            Vector3 position = MenuRootEl[0].position;
            position.y = Mathf.Lerp(MenuElRootPos[0].y - 0.5f, MenuElRootPos[0].y, MenuElAnim);
            MenuRootEl[0].position = position;
            position = MenuRootEl[2].position;
            position.y = Mathf.Lerp(MenuElRootPos[2].y - 0.5f, MenuElRootPos[2].y, MenuElAnim);
            MenuRootEl[2].position = position;
            position = MenuRootEl[3].position;
            position.y = Mathf.Lerp(MenuElRootPos[3].y + 0.5f, MenuElRootPos[3].y, MenuElAnim);
            MenuRootEl[3].position = position;
            position = MenuRootEl[4].position;
            position.y = Mathf.Lerp(MenuElRootPos[4].y + 0.5f, MenuElRootPos[4].y, MenuElAnim);
            MenuRootEl[4].position = position;
            position = MenuRootEl[5].position;
            position.x = Mathf.Lerp(MenuElRootPos[5].x - 0.3f, MenuElRootPos[5].x, MenuElAnim);
            MenuRootEl[5].position = position;
            position = MenuRootEl[6].position;
            position.x = Mathf.Lerp(MenuElRootPos[6].x + 0.3f, MenuElRootPos[6].x, MenuElAnim);
            MenuRootEl[6].position = position;
        }
        if (MenuUpperAnim < 0.99999f && MenuUpperAnim > 1E-05f)
        {
            // Element 1 follows UpperMenu on its own factor, so the upper bar can stay while the
            // rest hides.
            Vector3 position = MenuRootEl[1].position;
            position.y = Mathf.Lerp(MenuElRootPos[1].y - 0.5f, MenuElRootPos[1].y, MenuUpperAnim);
            MenuRootEl[1].position = position;
        }
    }

    /// <summary>
    /// Places every root element at a fixed off-screen coordinate; element 0 goes far down to y
    /// -3000, the others just past the view at ±2.
    /// </summary>
    public void HideBeforeUi()
    {
        Vector3 position = MenuRootEl[0].position;
        position.y = -3000f;
        MenuRootEl[0].position = position;
        position = MenuRootEl[2].position;
        position.y = -2f;
        MenuRootEl[2].position = position;
        position = MenuRootEl[3].position;
        position.y = 2f;
        MenuRootEl[3].position = position;
        position = MenuRootEl[4].position;
        position.y = 2f;
        MenuRootEl[4].position = position;
        position = MenuRootEl[5].position;
        position.x = -2f;
        MenuRootEl[5].position = position;
        position = MenuRootEl[6].position;
        position.x = 2f;
        MenuRootEl[6].position = position;
        position = MenuRootEl[1].position;
        position.y = -2f;
        MenuRootEl[1].position = position;
    }

    /// <summary>
    /// Steps the displayed soul and gem counters toward the IntEnc balances in SSC, one step group
    /// per frame, with a coin sound on a fixed share of the frames while either moves.
    /// </summary>
    public void UpdateMenuData()
    {
        if ((IntEnc)lastSouls != SSC.Cur_Souls)
        {
            // For large gaps several of these steps add up in one frame. Example: a gap of 200000
            // adds 10000 + 1000 + 100 = 11100 per frame. Within 300 the step is 10, and within 10
            // the step is 1, so the counter lands on the balance.
            if ((IntEnc)(lastSouls + 100000) < SSC.Cur_Souls)
                lastSouls += 10000;
            if ((IntEnc)(lastSouls + 5000) < SSC.Cur_Souls)
                lastSouls += 1000;
            if ((IntEnc)(lastSouls + 300) < SSC.Cur_Souls)
                lastSouls += 100;
            else if ((IntEnc)(lastSouls + 10) < SSC.Cur_Souls)
                lastSouls += 10;
            else if ((IntEnc)lastSouls < SSC.Cur_Souls)
                lastSouls += 1;
            // Counting down moves at most 100 per frame, with smaller steps near the target.
            if ((IntEnc)(lastSouls - 100) > SSC.Cur_Souls)
                lastSouls -= 100;
            else if ((IntEnc)(lastSouls - 10) > SSC.Cur_Souls)
                lastSouls -= 10;
            else if ((IntEnc)lastSouls > SSC.Cur_Souls)
                lastSouls -= 1;
            // A counter still below zero after stepping jumps straight to the balance, which
            // covers the constructor's -1000.
            if (lastSouls < 0) lastSouls = SSC.Cur_Souls.GetValue();
            if (soulTick++ % soulTickTreshold == 0)
                Sound.PlayCoin();
            // "n0" formats with group separators and no decimals, following the current culture.
            SoulDisplayElements[0].text = lastSouls.ToString("n0");
        }
        if ((IntEnc)lastGems != SSC.Cur_Gems)
        {
            // Gems step by 5 while more than 50 behind, then by 1: a gain of 100 takes 10 frames
            // of 5 and then 50 frames of 1.
            if ((IntEnc)(lastGems + 50) < SSC.Cur_Gems)
                lastGems += 5;
            else if ((IntEnc)lastGems < SSC.Cur_Gems)
                lastGems += 1;
            // Gem decreases always count down one per frame.
            if ((IntEnc)lastGems > SSC.Cur_Gems)
                lastGems -= 1;
            if (lastGems < 0) lastGems = SSC.Cur_Gems.GetValue();
            if (gemsTick++ % gemsTickTreshold == 0)
                Sound.PlayCoin();
            SoulDisplayElements[1].text = lastGems.ToString("n0");
        }
    }

    /// <summary>
    /// Destroys the menu scene two seconds after a run starts, but only if the run is still going
    /// and the character is alive at that moment.
    /// </summary>
    public IEnumerator DeactivateMainMenu()
    {
        yield return new WaitForSeconds(2f);
        if (SceneMesh && !CC.Dead && GameInfo.SessionInProgress)
            UnityEngine.Object.Destroy(SceneMesh.gameObject);
    }

    /// <summary>
    /// Destroys the menu scene without any condition.
    /// </summary>
    public void CleanMenu()
    {
        if (SceneMesh)
            UnityEngine.Object.Destroy(SceneMesh.gameObject);
    }

    /// <summary>
    /// Hides the soul icon and clears the price text on the start arrow.
    /// </summary>
    public void SetArrowPriceOff()
    {
        Transform btnT = GameObject.Find("StartBtn").transform;
        btnT.FindChild("SoulIcon").renderer.enabled = false;
        ((TextMesh)btnT.FindChild("Price").GetComponent(typeof(TextMesh))).text = string.Empty;
    }

    /// <summary>
    /// Rebuilds the boost bar from CC.ActiveBoostPowers and pushes the total price and lock state
    /// to the start arrow. Slot 0 always holds the active character's own boost and is never
    /// priced. Slots 1 to 3 are cleared when they lie beyond the character's slot count.
    /// </summary>
    public void UpdateBoostBuild()
    {
        Transform t = GameObject.Find("MainM_BoostBuild").transform;
        Transform t2 = GameObject.Find("StartBtn").transform;
        int SoulPrice = 0;
        int GemPrice = 0;
        CC.ActiveBoostPowers[0] = CR.CharacterData[CR.ActiveChar].BoostPower;
        ActiveBoostSlots = CR.CharacterData[CR.ActiveChar].BoostSlots;
        for (int i = 0; i < BoostBP.Length; i++)
        {
            BoostBP[i].SetActive(false);
        }
        // Only the marker for the current slot count is shown; a count at or above the array
        // length shows none.
        if (ActiveBoostSlots < BoostBP.Length)
            BoostBP[ActiveBoostSlots].SetActive(true);
        if (UnityEngine.Object.FindObjectOfType<UiMainMenu>() != null)
        {
            UnityEngine.Object.FindObjectOfType<UiMainMenu>().UpdateBoostBuild();
        }
        foreach (GameObject boostLock in BoostLocks)
        {
            boostLock.SetActive(false);
        }
        // At boost level 1, players below level 4 see a lock on each usable slot; BoostLocks needs
        // at least ActiveBoostSlots entries.
        if (LC.Boostlevel == 1)
        {
            for (int k = 0; k < ActiveBoostSlots; k++)
            {
                if (LC.PlayerLevel < 4)
                {
                    BoostLocks[k].SetActive(true);
                }
            }
        }
        // A boost equal to the character's own is dropped; only the first of slots 1 to 3 that
        // matches is cleared per call.
        if (CC.ActiveBoostPowers[0] == CC.ActiveBoostPowers[1])
        {
            CC.ActiveBoostPowers[1] = BoostPower.None;
        }
        else if (CC.ActiveBoostPowers[0] == CC.ActiveBoostPowers[2])
        {
            CC.ActiveBoostPowers[2] = BoostPower.None;
        }
        else if (CC.ActiveBoostPowers[0] == CC.ActiveBoostPowers[3])
        {
            CC.ActiveBoostPowers[3] = BoostPower.None;
        }
        for (int i = 0; i < 4; i++)
        {
            if (i != 0)
            {
                // Slots up to ActiveBoostSlots stay clickable. Higher slots are emptied and their
                // collider is turned off, so the price totals below count them as None.
                if (i <= ActiveBoostSlots)
                {
                    t.FindChild("BoostBtn_" + i).collider.enabled = true;
                }
                else
                {
                    CC.ActiveBoostPowers[i] = BoostPower.None;
                    t.FindChild("BoostBtn_" + i).collider.enabled = false;
                }
            }
            // BoostPower values index BD.BoostData directly, so the enum and the data array must
            // stay in the same order.
            BoostData boostData = BD.BoostData[(int)CC.ActiveBoostPowers[i]];
            Texture icon = (Texture)Resources.Load("Menu/BoostIcons/" + boostData.BoostTexture);
            // A missing texture hides the icon instead of showing an empty one.
            if (icon)
            {
                // Icon, price and currency children are numbered from 1 (slot 0 is BoostIcon_1),
                // while BoostBtn_ and BoostPlus_ use the slot number itself.
                t.FindChild("BoostIcon_" + (i + 1)).renderer.enabled = true;
                t.FindChild("BoostIcon_" + (i + 1)).renderer.material.SetTexture("_MainTex", icon);
            }
            else
            {
                t.FindChild("BoostIcon_" + (i + 1)).renderer.enabled = false;
            }
            if (i != 0)
            {
                // The plus sign marks an empty slot the player can fill: the slot is usable,
                // boosts are unlocked and the player is level 4 or higher.
                if (boostData.BoostPower == BoostPower.None && i <= ActiveBoostSlots && LC.Boostlevel >= 1 && LC.PlayerLevel >= 4)
                {
                    t.FindChild("BoostPlus_" + i).renderer.enabled = true;
                }
                else
                {
                    t.FindChild("BoostPlus_" + i).renderer.enabled = false;
                }
                if (boostData.Price > 0)
                {
                    if (!boostData.GemPrice)
                    {
                        t.FindChild("SoulIcon_" + (i + 1)).renderer.enabled = true;
                        t.FindChild("Boost_PriceBack_" + (i + 1)).renderer.enabled = true;
                        ((TextMesh)t.FindChild("BoostPrice_" + (i + 1)).GetComponent(typeof(TextMesh))).text = boostData.Price.ToString();
                        ((TextMesh)t.FindChild("BoostPriceGem_" + (i + 1)).GetComponent(typeof(TextMesh))).text = string.Empty;
                        t.FindChild("GemIcon_" + (i + 1)).renderer.enabled = false;
                        // Soul-priced boosts add to SoulPrice and gem-priced ones to GemPrice;
                        // these totals drive the arrow price and the affordability check below.
                        SoulPrice += boostData.Price;
                    }
                    else
                    {
                        t.FindChild("SoulIcon_" + (i + 1)).renderer.enabled = false;
                        t.FindChild("Boost_PriceBack_" + (i + 1)).renderer.enabled = true;
                        ((TextMesh)t.FindChild("BoostPrice_" + (i + 1)).GetComponent(typeof(TextMesh))).text = string.Empty;
                        ((TextMesh)t.FindChild("BoostPriceGem_" + (i + 1)).GetComponent(typeof(TextMesh))).text = boostData.Price.ToString();
                        t.FindChild("GemIcon_" + (i + 1)).renderer.enabled = true;
                        GemPrice += boostData.Price;
                    }
                }
                else
                {
                    t.FindChild("SoulIcon_" + (i + 1)).renderer.enabled = false;
                    t.FindChild("Boost_PriceBack_" + (i + 1)).renderer.enabled = false;
                    ((TextMesh)t.FindChild("BoostPrice_" + (i + 1)).GetComponent(typeof(TextMesh))).text = string.Empty;
                    ((TextMesh)t.FindChild("BoostPriceGem_" + (i + 1)).GetComponent(typeof(TextMesh))).text = string.Empty;
                    t.FindChild("GemIcon_" + (i + 1)).renderer.enabled = false;
                }
            }
        }
        // DI.CurrentIndi counts as a gem cost, as in BuyBoost. Mode 1 means souls only, 2 gems
        // only, 3 both, 0 free. Example: 300 souls, no gem boosts and an indicator of 2 gives mode
        // 3 with 300 and 2.
        if (SoulPrice > 0 && DI.CurrentIndi == 0 && GemPrice == 0)
        {
            Arrow.FormatPrice(1, SoulPrice, DI.CurrentIndi);
        }
        else if (SoulPrice == 0 && (DI.CurrentIndi > 0 || GemPrice > 0))
        {
            Arrow.FormatPrice(2, SoulPrice, DI.CurrentIndi + GemPrice);
        }
        else if (SoulPrice > 0 && (DI.CurrentIndi > 0 || GemPrice > 0))
        {
            Arrow.FormatPrice(3, SoulPrice, DI.CurrentIndi + GemPrice);
        }
        else
        {
            Arrow.FormatPrice(0, 0, 0);
        }
        // Only on the main menu does the arrow show the character lock or whether the run is
        // affordable.
        if (MenuStatus == 0)
        {
            if (!CR.CharacterData[CR.ActiveChar].Bought)
            {
                // A store reference longer than one character marks an in-app character; its price
                // comes from the store list, and the REQ_CONN text is shown when no entry matches.
                if (CR.CharacterData[CR.ActiveChar].AndroidInAppRefrence.Length > 1)
                {
                    Character charactet = CR.CharacterData[CR.ActiveChar];
                    bool searchSucces = false;
                    foreach (InAppEntry CharInApp in IPC.CharactersInApp)
                    {
                        if (charactet.AndroidInAppRefrence == CharInApp.AndroidReferenceId)
                        {
                            Arrow.AnimateLock(CharInApp.DisplayPrice, lockPriceType.InApp);
                            searchSucces = true;
                            break;
                        }
                    }
                    if (!searchSucces)
                        Arrow.AnimateLock(Singleton<LocalizationController>.Instance.GetStr("REQ_CONN"), lockPriceType.InApp);
                }
                else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls)
                {
                    Arrow.AnimateLock(CR.CharacterData[CR.ActiveChar].Price, lockPriceType.Souls);
                }
                else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Gems)
                {
                    Arrow.AnimateLock(CR.CharacterData[CR.ActiveChar].Price, lockPriceType.Gems);
                }
                else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Promo)
                {
                    Arrow.AnimateLock(Singleton<LocalizationController>.Instance.GetStr("FREE_ARROW_ID"), lockPriceType.Promo);
                }
            }
            else if ((IntEnc)SoulPrice > SSC.Cur_Souls || (IntEnc)(GemPrice + DI.CurrentIndi) > SSC.Cur_Gems)
            {
                Arrow.AnimateTo(2);
            }
            else
            {
                Arrow.AnimateTo(0);
            }
        }
    }

    /// <summary>
    /// Clears the slot that GetRedundantBoost picks.
    /// </summary>
    public void RemoveRedundantBoost()
    {
        int RedBoostID = GetRedundantBoost();
        CC.ActiveBoostPowers[RedBoostID] = BoostPower.None;
    }

    /// <summary>
    /// Clears slots 1 to 3; slot 0 keeps the character's own boost.
    /// </summary>
    public void RemoveAllBoost()
    {
        for (int i = 1; i < 4; i++)
        {
            CC.ActiveBoostPowers[i] = BoostPower.None;
        }
    }

    /// <summary>
    /// Picks the boost slot whose removal alone covers the soul shortfall. Among those it prefers
    /// the cheapest, and on a tie the lowest slot wins. It returns -100 when no single slot is
    /// enough. Example: prices 100, 300, 500 with 600 souls give a shortfall of 300; slot 1 leaves
    /// 200, slot 2 leaves 0 and slot 3 leaves -200, so slot 2 is returned.
    /// </summary>
    public int GetRedundantBoost()
    {
        int SumPrice = 0;
        for (int i = 1; i < 4; i++)
        {
            // Every boost price is summed here, gem-priced ones included.
            SumPrice += BD.BoostData[(int)CC.ActiveBoostPowers[i]].Price;
        }
        int DeltaPrice = SumPrice - SSC.Cur_Souls.GetValue();
        int RedBoost = -100;
        for (int z = 1; z < 4; z++)
        {
            if (DeltaPrice - BD.BoostData[(int)CC.ActiveBoostPowers[z]].Price <= 0)
            {
                if (RedBoost != -100)
                {
                    if (DeltaPrice - BD.BoostData[(int)CC.ActiveBoostPowers[z]].Price > DeltaPrice - BD.BoostData[(int)CC.ActiveBoostPowers[RedBoost]].Price)
                        RedBoost = z;
                }
                else
                    RedBoost = z;
            }
        }
        return RedBoost;
    }

    /// <summary>
    /// Spawns three soul particles 0.2 seconds apart, then refreshes the boost bar so the arrow
    /// shows the bought character.
    /// </summary>
    public IEnumerator BuyCharacterAnim()
    {
        yield return new WaitForSeconds(0.2f);
        SpwnParticle();
        yield return new WaitForSeconds(0.2f);
        SpwnParticle();
        yield return new WaitForSeconds(0.2f);
        SpwnParticle();
        UpdateBoostBuild();
    }

    /// <summary>
    /// Spawns three gem particles in the same frame.
    /// </summary>
    public void BuyParticleAnim()
    {
        SpawnGemParricle();
        SpawnGemParricle();
        SpawnGemParricle();
    }

    /// <summary>
    /// Buys the displayed character. In-app characters start a store purchase by their index in
    /// IPC.CharactersInApp. Soul and gem characters open the small shop when the balance is short,
    /// then pay if the balance is enough afterwards. Promo characters are unlocked free.
    /// </summary>
    public IEnumerator BuyCharacter()
    {
        if (!BuyCharacterLock)
        {
            BuyCharacterLock = true;
            if (CR.CharacterData[CR.ActiveChar].AndroidInAppRefrence.Length > 1)
            {
                string ref_ = CR.CharacterData[CR.ActiveChar].AndroidInAppRefrence;
                bool searchSucces = false;
                int i = 0;
                foreach (InAppEntry CharInApp in IPC.CharactersInApp)
                {
                    if (ref_ == CharInApp.AndroidReferenceId)
                    {
                        StartCoroutine(IPC.BuyInApp(i, true));
                        searchSucces = true;
                        break;
                    }
                    i++;
                }
                // The lock is released right after the store coroutine is started, without waiting
                // for the purchase to finish.
                BuyCharacterLock = false;
            }
            else
            {
                int CharPrice = CR.CharacterData[CR.ActiveChar].Price;
                // Every price type other than Souls, Promo included, is checked against the gem
                // balance.
                int wallet = CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls ? SSC.Cur_Souls.GetValue() : SSC.Cur_Gems.GetValue();
                if (CharPrice > wallet && IPC.InAppReady && IPC.connectionEstablished)
                {
                    if (SubM.ActiveMenu != 0)
                        SubM.DeactivateAll();
                    if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls)
                    {
                        // The shop is opened with the shortfall: a 1000-soul character with 700
                        // souls asks for 300.
                        MiniInApp.Call_BuyCharacterSouls(CharPrice - SSC.Cur_Souls.GetValue(), CurrencyType.Souls);
                    }
                    if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Gems)
                    {
                        MiniInApp.Call_BuyCharacterSouls(CharPrice - SSC.Cur_Gems.GetValue(), CurrencyType.Gems);
                    }
                    // Waits while the shop is open; afterwards the balance is read again, because
                    // the player may have bought currency.
                    while (MiniInApp.MenuLock)
                    {
                        yield return null;
                    }
                }
                if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Promo)
                {
                    if (!CR.CharacterData[CR.ActiveChar].Bought)
                    {
                        Debug.Log("CheckCrosSPromo ACTIVATE from button");
                        FreeBuy(CR.ActiveChar);
                    }
                    else
                        Pop.CallPopUp(23);
                }
                else if (CharPrice <= (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls ? SSC.Cur_Souls.GetValue() : SSC.Cur_Gems.GetValue()))
                {
                    if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls)
                    {
                        SSC.Pay(CharPrice, 0);
                    }
                    else
                    {
                        SSC.Pay(0, CharPrice);
                    }
                    // The Char_ key stores ownership between sessions; SetAfterBuy then updates
                    // the play panel.
                    PlayerPrefs.SetInt("Char_" + CR.CharacterData[CR.ActiveChar].Name, 1);
                    CR.CharacterData[CR.ActiveChar].Bought = true;
                    PlayPanelManager.instance.Uimain.SetAfterBuy();
                    StartCoroutine(BuyCharacterAnim());
                }
                BuyCharacterLock = false;
            }
        }
    }

    /// <summary>
    /// Looks once for the character with the name tested below and caches its index in chrID. If it
    /// is not bought, it is unlocked at once; while it is bought, the check repeats every 3
    /// seconds. Any exception, such as no character having that name, ends the check without
    /// rescheduling.
    /// </summary>
    public void CheckCrosSPromo()
    {
        if (chrID < 0)
        {
            int i = 0;
            while (i < CR.CharacterData.Length)
            {
                if (!(CR.CharacterData[i].Name == "Zuperman"))
                {
                    i++;
                    continue;
                }
                chrID = i;
                break;
            }
        }
        try
        {
            if (!CR.CharacterData[chrID].Bought)
            {
                Debug.Log("CheckCrosSPromo ACTIVATE from update");
                FreeBuy(chrID);
            }
            else
            {
                Invoke("CheckCrosSPromo", 3f);
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Marks a character as bought at zero cost and stores its Char_ key; the particle animation
    /// plays only when that character is the one on display.
    /// </summary>
    public void FreeBuy(int charID)
    {
        SSC.Pay(0, 0);
        PlayerPrefs.SetInt("Char_" + CR.CharacterData[charID].Name, 1);
        CR.CharacterData[charID].Bought = true;
        PlayPanelManager.instance.Uimain.SetAfterBuy();
        if (CR.ActiveChar == charID)
        {
            StartCoroutine(BuyCharacterAnim());
        }
    }

    /// <summary>
    /// Starts a run. It totals the soul and gem prices of boost slots 1 to 3, with the gem
    /// indicator counted as gems. If either is short, it opens the shop and waits, then totals
    /// again because the balance or boosts may have changed. When both can be paid it charges them
    /// and plays the transition into the session; otherwise it only releases the lock.
    /// </summary>
    public IEnumerator BuyBoost()
    {
        if (!BuyBoostlock)
        {
            BuyBoostlock = true;
            int BoostPrice = 0;
            int GemBoostPrice = DI.CurrentIndi;
            for (int i = 1; i < 4; i++)
            {
                if (!BD.BoostData[(int)CC.ActiveBoostPowers[i]].GemPrice)
                {
                    BoostPrice += BD.BoostData[(int)CC.ActiveBoostPowers[i]].Price;
                }
                else
                {
                    GemBoostPrice += BD.BoostData[(int)CC.ActiveBoostPowers[i]].Price;
                }
            }
            if ((IntEnc)BoostPrice > SSC.Cur_Souls || (IntEnc)GemBoostPrice > SSC.Cur_Gems)
            {
                if (SubM.ActiveMenu != 0)
                {
                    SubM.DeactivateAll();
                }
                MiniInApp.Call_StartInApp(BoostPrice - SSC.Cur_Souls.GetValue());
                while (MiniInApp.MenuLock)
                {
                    yield return null;
                }
                UpdateBoostBuild();
            }
            BoostPrice = 0;
            GemBoostPrice = DI.CurrentIndi;
            for (int i = 1; i < 4; i++)
            {
                if (!BD.BoostData[(int)CC.ActiveBoostPowers[i]].GemPrice)
                {
                    BoostPrice += BD.BoostData[(int)CC.ActiveBoostPowers[i]].Price;
                }
                else
                {
                    GemBoostPrice += BD.BoostData[(int)CC.ActiveBoostPowers[i]].Price;
                }
            }
            if ((IntEnc)BoostPrice <= SSC.Cur_Souls && (IntEnc)GemBoostPrice <= SSC.Cur_Gems)
            {
                if (SubM.ActiveMenu != 0)
                {
                    SubM.DeactivateAll();
                }
                // Two passes of adjacent swaps move empty slots to the end: [None, None, X]
                // becomes [None, X, None] and then [X, None, None].
                for (int x = 0; x < 2; x++)
                {
                    for (int i = 1; i < 3; i++)
                    {
                        if (CC.ActiveBoostPowers[i] == BoostPower.None && CC.ActiveBoostPowers[i + 1] != BoostPower.None)
                        {
                            CC.ActiveBoostPowers[i] = CC.ActiveBoostPowers[i + 1];
                            CC.ActiveBoostPowers[i + 1] = BoostPower.None;
                        }
                    }
                }
                if (CC.ActiveBoostPowers[1] == BoostPower.InviRunBoost || CC.ActiveBoostPowers[2] == BoostPower.InviRunBoost || CC.ActiveBoostPowers[3] == BoostPower.InviRunBoost)
                {
                    Debug.Log("SpiritRun reported");
                    ((AnalyticsSc)GameObject.Find("Analytics").GetComponent(typeof(AnalyticsSc))).ReportGemExperiment();
                }
                ((GameServiceEventsSc)GameObject.Find("InAppControl").GetComponent(typeof(GameServiceEventsSc))).ReportEvent(GSEventType.RunStarted, 1);
                DI.Close();
                // Souls and gems are charged together, after the analytics and run-start events.
                SSC.Pay(BoostPrice, GemBoostPrice);
                PlayPanelManager.instance.Uimain.gameObject.SetActive(false);
                PlayPanelManager.instance.Uimain.RemoveAllSkill.SetActive(false);
                // The gem indicator level carries into the run as the active boost level.
                CC.ActiveBoostLevel = DI.CurrentIndi;
                Arrow.GlowSplash();
                SC.PreActivateSession();
                StartCoroutine(Sound.SD.AnimateRunStart());
                PlayerPrefs.SetInt("lastCharacter", CR.ActiveChar);
                // Runs that spent souls first play the soul-consume effect and a particle, and
                // wait 0.6 seconds instead of 0.5; the rest of the transition is the same.
                if (BoostPrice != 0)
                {
                    StartCoroutine(Arrow.AnimatrSoulConsume());
                    SpwnParticle();
                    yield return new WaitForSeconds(0.6f);
                    StartCoroutine(SC.ActivateGameSession());
                    CS.Anim_Spawn();
                    CamAnim.Play("Switch");
                    CamAnim["Switch"].speed = 0.9f;
                    MenuElementsActive = false;
                    UpperMenu = false;
                    // The menu camera is turned off a quarter of the way into the Switch clip. The
                    // main camera then eases to CamPivot, due to finish 0.3 clip lengths from now.
                    yield return new WaitForSeconds(CamAnim["Switch"].length * 0.25f);
                    MenuCam.enabled = false;
                    MCam.PivotSwitchSmooth(GameObject.Find("CamPivot").transform, Time.time + CamAnim["Switch"].length * 0.3f);
                    int oldVal = PlayerPrefs.GetInt("Obj BoostSpent");
                    // Keeps a running total of souls spent on boosts.
                    PlayerPrefs.SetInt("Obj BoostSpent", oldVal + BoostPrice);
                    // Read by IniMainMenuScene after the run to decide whether the level-up screen
                    // appears.
                    LastCharacterLevel = LC.PlayerLevel;
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(SC.ActivateGameSession());
                    CS.Anim_Spawn();
                    CamAnim.Play("Switch");
                    CamAnim["Switch"].speed = 0.9f;
                    MenuElementsActive = false;
                    UpperMenu = false;
                    yield return new WaitForSeconds(CamAnim["Switch"].length * 0.25f);
                    MenuCam.enabled = false;
                    MCam.PivotSwitchSmooth(GameObject.Find("CamPivot").transform, Time.time + CamAnim["Switch"].length * 0.3f);
                    int oldVal = PlayerPrefs.GetInt("Obj BoostSpent");
                    PlayerPrefs.SetInt("Obj BoostSpent", oldVal + BoostPrice);
                    LastCharacterLevel = LC.PlayerLevel;
                }
            }
            BuyBoostlock = false;
        }
    }

    /// <summary>
    /// Spawns a gem particle at the bottom-right corner of the main camera's view, 0.1 units deep,
    /// and sends it to a point 0.25 above the player. It uses the rotation of the soul particle
    /// prefab.
    /// </summary>
    public void SpawnGemParricle()
    {
        if (!MainCam)
        {
            MainCam = GameObject.Find("Main Camera").camera;
        }
        Transform t = (Transform)UnityEngine.Object.Instantiate(menuGemsParticles, MainCam.ViewportToWorldPoint(new Vector3(1f, 0f, 0.1f)), menuParticles.rotation);
        MenuSoulParticleFx script = (MenuSoulParticleFx)t.GetComponent(typeof(MenuSoulParticleFx));
        script.StartParticle(MainCam.ViewportToWorldPoint(new Vector3(1f, 0f, 0.1f)), GameInfo.PlayerT.position + new Vector3(0f, 0.25f, 0f));
    }

    /// <summary>
    /// Same as SpawnGemParricle but with the soul particle prefab.
    /// </summary>
    public void SpwnParticle()
    {
        if (!MainCam)
        {
            MainCam = GameObject.Find("Main Camera").camera;
        }
        Transform t = (Transform)UnityEngine.Object.Instantiate(menuParticles, MainCam.ViewportToWorldPoint(new Vector3(1f, 0f, 0.1f)), menuParticles.rotation);
        MenuSoulParticleFx script = (MenuSoulParticleFx)t.GetComponent(typeof(MenuSoulParticleFx));
        script.StartParticle(MainCam.ViewportToWorldPoint(new Vector3(1f, 0f, 0.1f)), GameInfo.PlayerT.position + new Vector3(0f, 0.25f, 0f));
    }

    /// <summary>
    /// Polls the menu buttons through their Active flags and opens the matching sub-menu, store
    /// service, popup or ad. Update starts it once per frame. Only the two character-change
    /// branches yield, and they hold BuyBoostlock for 0.5 seconds so held buttons do not skip
    /// several characters.
    /// </summary>
    public IEnumerator MonitorBtns()
    {
        for (int i = 0; i < 3; i++)
        {
            // Boost buttons 0 to 2 open the boost picker for slots 1 to 3.
            if (BoostBtns[i].Active)
            {
                SubM.GetBoost(1 + i, BoostBtns[i].transform.position);
            }
        }
        if (MainMenuBtns[3].Active)
        {
            SubM.GetCharMenu(MainMenuBtns[3].transform.position);
            MessagePanelManager.instance.ShowOrHidePanel();
        }
        // Character changes by button are blocked while a sub-menu base is open or during the
        // throttle or a boost purchase.
        if (!SubM.SubBaseActive && !BuyBoostlock)
        {
            if (MainMenuBtns[1].Active)
            {
                BuyBoostlock = true;
                StartCoroutine(CR.ChengeCharacter(false));
                StartCoroutine(AltarFx.AnimateCharChange());
                yield return new WaitForSeconds(0.5f);
                BuyBoostlock = false;
            }
            if (MainMenuBtns[2].Active)
            {
                BuyBoostlock = true;
                StartCoroutine(CR.ChengeCharacter(true));
                StartCoroutine(AltarFx.AnimateCharChange());
                yield return new WaitForSeconds(0.5f);
                BuyBoostlock = false;
            }
        }
        if (MainMenuBtns[4].Active)
        {
            SubM.GetScoreMenu();
        }
        if (MainMenuBtns[5].Active)
        {
            SubM.GetInAppMenu(MainMenuBtns[5].transform.position);
        }
        // Buttons 6, 7 and 8 need a connection and a signed-in game service: popup 5 reports no
        // connection and popup 15 asks for sign-in.
        if (MainMenuBtns[6].Active && IPC.connectionEstablished)
        {
            if (SubM.ActiveMenu != 0)
                SubM.CloseMenus();
            if (ANReciver.gameServiceSigned)
            {
                ANReciver.GetLeaderboards();
            }
            else
            {
                Pop.CallPopUp(15);
            }
        }
        else if (MainMenuBtns[6].Active && !IPC.connectionEstablished)
        {
            Pop.CallPopUp(5);
        }
        if (MainMenuBtns[7].Active && IPC.connectionEstablished)
        {
            if (SubM.ActiveMenu != 0)
                SubM.CloseMenus();
            if (ANReciver.gameServiceSigned)
            {
                ANReciver.GetAchivements();
            }
            else
            {
                Pop.CallPopUp(15);
            }
        }
        else if (MainMenuBtns[7].Active && !IPC.connectionEstablished)
        {
            Pop.CallPopUp(5);
        }
        if (MainMenuBtns[8].Active && IPC.connectionEstablished)
        {
            if (SubM.ActiveMenu != 0)
                SubM.CloseMenus();
            if (ANReciver.gameServiceSigned)
            {
                ANReciver.GetGiftBox();
            }
            else
            {
                Pop.CallPopUp(15);
            }
        }
        else if (MainMenuBtns[8].Active && !IPC.connectionEstablished)
        {
            Pop.CallPopUp(5);
        }
        if (SubM.ActiveMenu == 0 && MainMenuBtns[9].Active && IPC.connectionEstablished)
        {
            if (ANReciver.gameServiceSigned)
            {
                Pop.CallPopUp(10);
            }
            else
            {
                Pop.CallPopUp(15);
            }
        }
        else if (MainMenuBtns[9].Active && !IPC.connectionEstablished)
        {
            Pop.CallPopUp(5);
        }
        // Button 10 has no offline branch, so with no connection the press does nothing.
        if (SubM.ActiveMenu == 0 && MainMenuBtns[10].Active && IPC.connectionEstablished)
        {
            if (ANReciver.gameServiceSigned)
            {
                ANReciver.GetQuests();
            }
            else
            {
                Pop.CallPopUp(15);
            }
        }
        // Button 11 shows popup 14 when signed in and popup 13 otherwise.
        if (SubM.ActiveMenu == 0 && MainMenuBtns[11].Active && IPC.connectionEstablished)
        {
            bool isReady = ANReciver.gameServiceSigned;
            if (isReady)
            {
                Pop.CallPopUp(14);
            }
            else
            {
                Pop.CallPopUp(13);
            }
        }
        else if (MainMenuBtns[11].Active && !IPC.connectionEstablished)
        {
            Pop.CallPopUp(5);
        }
        // The flag is cleared before the ad starts, so one press requests one video. The reward
        // callback adds 500 to the encoded soul balance directly and then makes SSC reread it.
        if (MainMenuBtns[13].Active)
        {
            MainMenuBtns[13].Active = false;
            AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd01, delegate
            {
                (IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)500).SerializeStr("Player_Souls");
                IPC.playSpawn();
                PlayerPrefs.Save();
                IPC.Core_SesStatControlSc.UpdateCurrentStats();
            }, null);
        }
        // Escape on a result screen acts like the start button. Otherwise it closes an open
        // sub-menu, and if nothing is open it shows the exit panel, unless a popup or the small
        // shop is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MenuStatus == 1 || MenuStatus == 2)
            {
                StartBtnKlick();
            }
            else if (SubM.ActiveMenu != 0)
            {
                SubM.DeactivateAll();
            }
            else if (!Pop.PopUpActive && !MiniInApp.menuActive)
            {
                ExitPanelManager.instance.showExitPanel(true);
            }
        }
        if (SubM.ActiveMenu == 0 && MainMenuBtns[12].Active)
        {
            MainMenuBtns[12].Active = false;
            Debug.Log("call offers");
            // The rewarded video is requested only when the connection is valid and a video is
            // loaded; otherwise the cleared press is dropped.
            if (Singleton<CommercialController>.Instance.isInternetConnectionValid && Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded)
            {
                CommercialController instance = Singleton<CommercialController>.Instance;
                Core_SesStatControlSc sceneStats = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
                instance.ShowRewardedVideoAdvertisement(new Action<bool>(sceneStats.FreePopUpVireoCallBack));
            }
        }
    }

    public void Main() { }
}
