/*
 * Drives a sliding sub-menu panel that shows one of several views, chosen by the ActiveMenu code:
 * a boost slot list, a character level view, a score panel, a level-up panel, or an in-app shop.
 * Each Get* entry point opens its view. Opening a view turns the other views off, makes sure the
 * shared base (SlideM, ArrayRoot, arrow) is active, and points the arrow at the caller's position.
 * Calling most entry points again while their view is open closes the base. Boost slots are
 * instantiated under ArrayRoot into TempArray, with parallel button lists. While slots exist,
 * Update scrolls ArrayRoot by mouse drag, clamps it, enables only the buttons inside a vertical
 * band, and applies button presses to the character's four active boost slots.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Menu_SubMenuSc : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform SlideM;
    public bool SubBaseActive;
    private UnityEngine.Camera MenuCam;
    private UnityEngine.Transform Arrow;
    /// <summary>
    /// Index into CC.ActiveBoostPowers that a boost pick writes to; DeactivateBoostArray resets it
    /// to 0, so after a close a press on slot 0 takes the closing branch of GetBoost.
    /// </summary>
    private int LastTrgSlot;
    private UnityEngine.Transform ArrayRoot;
    private Core_BoostDataSc BD;
    /// <summary>
    /// Drag offset subtracted from ArrayRootActivePoint to get the scroll target; positive when the
    /// pointer moves down from where the drag started.
    /// </summary>
    private float AnchorSlide;
    private bool ActiveSliding;
    private UnityEngine.Vector2 StartPointSliding;
    /// <summary>
    /// World y of ArrayRoot when the current drag began; the drag target is measured from here.
    /// </summary>
    private float ArrayRootActivePoint;
    /// <summary>
    /// World y of ArrayRoot recorded the first time the base is activated; it is the lower scroll
    /// clamp and the reset position.
    /// </summary>
    private float ArrayRootStartPoint;
    /// <summary>
    /// Upper scroll clamp for ArrayRoot's world y, computed in IniBoostArray and never below
    /// ArrayRootStartPoint after that call.
    /// </summary>
    private float ArrayMaxClampP;
    private Menu_MainSc MM;
    private Core_LevelControlSc LC;
    /// <summary>
    /// Button visibility band: a button counts as inside when |y + x| is within |y| of this vector.
    /// </summary>
    public UnityEngine.Vector2 ArrayBounds;
    public UnityEngine.Transform BoostDataSlotP;
    public UnityEngine.Transform innAppSlotP;
    public UnityEngine.Transform innAppSlotPStartUp;
    /// <summary>
    /// Instantiated slot transforms; a non-zero count means a list is built, and Update scrolls
    /// only in that case.
    /// </summary>
    public List<UnityEngine.Transform> TempArray = new List<UnityEngine.Transform>();
    /// <summary>
    /// BtnsArray[z], BtnsArray2[z] and TempArray[z] all belong to ActiveBoostarray[z + 1], because
    /// entry 0 of the boost list never gets a slot.
    /// </summary>
    public List<Menu_BtnSc> BtnsArray = new List<Menu_BtnSc>();
    public List<Menu_BtnSc> BtnsArray2 = new List<Menu_BtnSc>();
    public List<Menu_BtnSc> InAppBtnsArray = new List<Menu_BtnSc>();
    /// <summary>
    /// Purchase identifiers, parallel to InAppBtnsArray, passed to IC.BuyInApp when the button at
    /// the same index is pressed.
    /// </summary>
    public List<int> InAppEnablerArray = new List<int>();
    public UnityEngine.Transform SliderIndi;
    public UnityEngine.GameObject SliderBack;
    /// <summary>
    /// 0 none, 1 boosts, 2 character, 3 score, 4 level-up, 5 in-app shop, as set by the Get*
    /// methods below.
    /// </summary>
    public int ActiveMenu;
    private List<BoostData> ActiveBoostarray;
    private List<InAppEntry> ActiveInApparray;
    public UnityEngine.Renderer[] BackPlates;
    public UnityEngine.Transform[] ScoreMenuElements;
    public UnityEngine.GameObject ScoreIndi;
    public UnityEngine.GameObject OverPanel;
    public UnityEngine.Transform[] CharMenuElements;
    public UnityEngine.GameObject LevelIndi;
    public UnityEngine.Vector2 ClampZone;
    public UnityEngine.TextMesh MenuHeader;
    private Menu_DimondIndiSc DM;
    public UnityEngine.GameObject LevelUpIndi;
    public UnityEngine.GameObject LevelUpPanel;
    private Core_InAppControlSc IC;
    private string[] soul_bunch;
    private string[] gems_bunch;
    private Core_CharacterControllerSc CC;
    public UnityEngine.Texture[] BtnMats;

    /// <summary>
    /// Caches collaborators by scene object name; a missing object makes the GetComponent call
    /// throw here. WatchVideo stays hidden until the shop view opens.
    /// </summary>
    public void Start()
    {
        MenuCam = UnityEngine.GameObject.Find("Menu Camera").camera;
        BD = (Core_BoostDataSc)UnityEngine.GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        MM = (Menu_MainSc)base.transform.GetComponent(typeof(Menu_MainSc));
        DM = (Menu_DimondIndiSc)UnityEngine.GameObject.Find("DinondIndi").GetComponent(typeof(Menu_DimondIndiSc));
        LC = (Core_LevelControlSc)UnityEngine.GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        soul_bunch = new string[] { string.Empty, Singleton<LocalizationController>.Instance.GetStr("SOUL_T1"), Singleton<LocalizationController>.Instance.GetStr
       ("SOUL_T2"), Singleton<LocalizationController>.Instance.GetStr("SOUL_T3"), Singleton<LocalizationController>.Instance.GetStr("SOUL_T4"), Singleton<LocalizationController>.
       Instance.GetStr("SOUL_T5"), string.Empty };
        gems_bunch = new string[] { string.Empty, Singleton<LocalizationController>.Instance.GetStr("GEM_T1"), Singleton<LocalizationController>.Instance.GetStr("GEM_T2"),
       Singleton<LocalizationController>.Instance.GetStr("GEM_T3"), Singleton<LocalizationController>.Instance.GetStr("GEM_T4"), Singleton<LocalizationController>.Instance.GetStr
       ("GEM_T5"), string.Empty };
        MM.WatchVideo.gameObject.SetActive(false);
    }

    public void CloseMenus()
    {
        DeactivateBoostArray();
        ActiveMenu = 0;
        DeactivateSubMenuBase();
    }

    /// <summary>
    /// Opens the boost list for TrgSlot. Nothing happens below player level 4. When the shop is
    /// open it is closed first, so its slots are not reused as boost slots.
    /// </summary>
    public void GetBoost(int TrgSlot, UnityEngine.Vector3 ArrowPoint)
    {
        if (LC.PlayerLevel < 4) {
            return;
        }
        DM.Close();
        DM.HideAll();
        if (ActiveMenu == 5) {
            DeactivateBoostArray();
            ActiveMenu = 0;
            DeactivateSubMenuBase();
        }
        // A second press on the slot that is already open, or a Boostlevel below 1, falls through
        // to the else branch and closes the panel.
        if (LastTrgSlot != TrgSlot && LC.Boostlevel >= 1) {
            LastTrgSlot = TrgSlot;
            UiAbilityPanel.LastTrgSlot = TrgSlot;
            UnityEngine.Debug.LogError(UnityEngine.Object.FindObjectOfType<UiAbilityPanel>());
            if (!SubBaseActive) {
                ActivateSubMenuBase();
            }
            // When switching in from another view, the list scroll is reset to its start point; a
            // repeat for a different slot keeps ActiveMenu 1 and skips the reset.
            if (ActiveMenu != 1) {
                ActiveMenu = 1;
                DeactivateCharMenu();
                DeactivateScoreMenu();
                var rootPos = ArrayRoot.position;
                rootPos.y = ArrayRootStartPoint;
                ArrayRoot.position = rootPos;
                AnchorSlide = ArrayRootStartPoint;
            }
            for (int i = 0; i < BackPlates.Length; ++i) {
                BackPlates[i].enabled = true;
            }
            SetArrow(ArrowPoint);
            MenuHeader.font = Singleton<LocalizationController>.Instance.GetLocalFont(MenuHeader.font);
            MenuHeader.text = Singleton<LocalizationController>.Instance.GetStr("ABILITIES_ID");
            // TempArray is already filled when only the slot changes, so this call just refreshes
            // the button states for the new LastTrgSlot.
            IniBoostArray();
        }
        else {
            ActiveMenu = 0;
            DeactivateSubMenuBase();
        }
    }

    /// <summary>
    /// Toggles the character view. Opening it hides the back plates and clears any boost slots; a
    /// second call closes the view and the base.
    /// </summary>
    public void GetCharMenu(UnityEngine.Vector3 ArrowPoint)
    {
        DM.Close();
        if (ActiveMenu != 2) {
            if (!SubBaseActive) {
                ActivateSubMenuBase();
            }
            for (int i = 0; i < BackPlates.Length; ++i) {
                BackPlates[i].enabled = false;
            }
            ActiveMenu = 2;
            IniCharMenu();
            SetArrow(ArrowPoint);
            DeactivateBoostArray();
            DeactivateScoreMenu();
        }
        else {
            ActiveMenu = 0;
            DeactivateCharMenu();
            DeactivateScoreMenu();
            DeactivateSubMenuBase();
        }
    }

    /// <summary>
    /// Toggles the score panel. The arrow target (100,0,0) has y below 1000, so SetArrow also
    /// applies its small downward offset.
    /// </summary>
    public void GetScoreMenu()
    {
        DM.Close();
        DM.HideAll();
        if (ActiveMenu != 3) {
            ActiveMenu = 3;
            DeactivateLevelUpMenu();
            DeactivateCharMenu();
            DeactivateBoostArray();
            if (!SubBaseActive) {
                ActivateSubMenuBase();
            }
            SetArrow(new UnityEngine.Vector3(100f, 0f, 0f));
            AnchorSlide = ArrayRootStartPoint;
            SliderBack.SetActive(false);
            for (int i = 0; i < BackPlates.Length; ++i) {
                BackPlates[i].enabled = false;
            }
            IniScoreMenu();
        }
        else {
            ActiveMenu = 0;
            DeactivateScoreMenu();
            DeactivateSubMenuBase();
        }
    }

    /// <summary>
    /// Toggles the in-app shop. Unlike the other views it shows the WatchVideo object, which
    /// DeactivateSubMenuBase hides again.
    /// </summary>
    public void GetInAppMenu(UnityEngine.Vector3 ArrowPoint)
    {
        DM.Close();
        DM.HideAll();
        if (ActiveMenu != 5) {
            ActiveMenu = 5;
            MM.WatchVideo.gameObject.SetActive(true);
            DeactivateLevelUpMenu();
            DeactivateCharMenu();
            DeactivateBoostArray();
            // ArrayRoot is looked up only in ActivateSubMenuBase, so it can still be null on the
            // first open; this reset is skipped in that case.
            if (ArrayRoot) {
                var rootPos = ArrayRoot.position;
                rootPos.y = ArrayRootStartPoint;
                ArrayRoot.position = rootPos;
            }
            // AnchorSlide is zero right after DeactivateSubMenuBase, so it is reset only when a
            // previous view left a drag offset.
            if (AnchorSlide != 0f) {
                AnchorSlide = ArrayRootStartPoint;
            }
            if (!SubBaseActive) {
                ActivateSubMenuBase();
            }
            MenuHeader.font = Singleton<LocalizationController>.Instance.GetLocalFont(MenuHeader.font);
            MenuHeader.text = Singleton<LocalizationController>.Instance.GetStr("SOULS_SHOP");
            IniInAppArray();
            UpdateSlideIndi();
            SetArrow(ArrowPoint);
            for (int i = 0; i < BackPlates.Length; ++i) {
                BackPlates[i].enabled = true;
            }
        }
        else {
            ActiveMenu = 0;
            DeactivateSubMenuBase();
        }
    }

    /// <summary>
    /// Opens the level-up panel. There is no closing branch, so a repeat call while ActiveMenu is 4
    /// does nothing.
    /// </summary>
    public void GetLevelUpMenu()
    {
        DM.Close();
        DM.HideAll();
        if (ActiveMenu != 4) {
            ActiveMenu = 4;
            DeactivateCharMenu();
            DeactivateBoostArray();
            if (!SubBaseActive) {
                ActivateSubMenuBase();
            }
            SetArrow(new UnityEngine.Vector3(100f, 0f, 0f));
            AnchorSlide = ArrayRootStartPoint;
            SliderBack.SetActive(false);
            for (int i = 0; i < BackPlates.Length; ++i) {
                BackPlates[i].enabled = false;
            }
            IniSLevelUpMenu();
        }
    }

    /// <summary>
    /// Shows the level-up panel and starts two coroutines on this component, so stopping or
    /// disabling this object also stops the panel animation and the reward update.
    /// </summary>
    public void IniSLevelUpMenu()
    {
        LevelUpPanelManager.instance.showLevelUpPanel(true);
        StartCoroutine(((LevelUpPanel_)LevelUpPanel.GetComponent(typeof(LevelUpPanel_))).AnimateLevelUp());
        LevelUpIndi.SetActive(true);
        LevelUpIndi.transform.FindChild("LevelSubMenu").gameObject.SetActive(false);
        ((Menu_LevelUpSc)LevelUpIndi.GetComponent(typeof(Menu_LevelUpSc))).CheckInitialize();
        StartCoroutine(((Menu_LevelUpSc)LevelUpIndi.GetComponent(typeof(Menu_LevelUpSc))).UpdateRewards());
    }

    public void DeactivateLevelUpMenu()
    {
        LevelUpPanelManager.instance.showLevelUpPanel(false);
        ((Menu_LevelUpSc)LevelUpIndi.GetComponent(typeof(Menu_LevelUpSc))).DeactivateMenu();
        LevelUpIndi.SetActive(false);
    }

    public void IniScoreMenu()
    {
        OverPanelManager.instance.showOverPanel(true);
        ((OverScore)OverPanel.GetComponent(typeof(OverScore))).SetScores();
    }

    /// <summary>
    /// Hides the score view by turning off renderers, including SlideM's own renderer, and not by
    /// deactivating their game objects.
    /// </summary>
    public void DeactivateScoreMenu()
    {
        OverPanelManager.instance.showOverPanel(false);
        SlideM.renderer.enabled = false;
        ScoreIndi.SetActive(false);
        for (int i = 0; i < ScoreMenuElements.Length; ++i) {
            ScoreMenuElements[i].renderer.enabled = false;
        }
    }

    /// <summary>
    /// Resets to no view. DeactivateSubMenuBase runs before DeactivateCharMenu, so the slots are
    /// gone and TempBlock is cleared before the character elements are hidden.
    /// </summary>
    public void DeactivateAll()
    {
        ActiveMenu = 0;
        DeactivateBoostArray();
        DeactivateScoreMenu();
        DeactivateSubMenuBase();
        DeactivateCharMenu();
    }

    public void IniCharMenu()
    {
        SliderBack.SetActive(false);
        LevelIndi.SetActive(true);
        ((Menu_LevelIndiSc)LevelIndi.GetComponent(typeof(Menu_LevelIndiSc))).Ini();
        for (int i = 0; i < CharMenuElements.Length; ++i) {
            CharMenuElements[i].renderer.enabled = true;
        }
    }

    public void DeactivateCharMenu()
    {
        LevelIndi.SetActive(false);
        for (int i = 0; i < CharMenuElements.Length; ++i) {
            CharMenuElements[i].renderer.enabled = false;
        }
    }

    /// <summary>
    /// Closes every view when the shop is open and the in-app controller reports no connection; it
    /// does nothing when ActiveMenu is not 5.
    /// </summary>
    public void UpdateInAppConnectionCheck()
    {
        if (ActiveMenu == 5) {
            if (!IC) {
                IC = (Core_InAppControlSc)UnityEngine.GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
            }
            if (!IC.connectionEstablished) {
                DeactivateAll();
            }
        }
    }

    public void AddInApp(int i, float ArrayLowPoint, UnityEngine.Transform prefab, int z, float shift)
    {
    }

    /// <summary>
    /// Builds shop entries only when no slots exist. ArrayLowPoint is read from the scene each call
    /// and passed on with each entry's list index, prefab, position slot and shift.
    /// </summary>
    public void IniInAppArray()
    {
        float ArrayLowPoint = UnityEngine.GameObject.Find("ArrayLowPoint").transform.position.y;
        if (!IC) {
            IC = (Core_InAppControlSc)UnityEngine.GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
        }
        if (TempArray.Count == 0) {
            ActiveInApparray = IC.LoadedInAppList;
            // In special mode every non-character entry is added. StartUp entries use their own
            // prefab at slot 0, and the others take slots 1, 2, … with a 0.025 shift. For example,
            // the types [Gems, StartUp, Souls] give slots 1, 0 and 2.
            if (IC.IsSpecialInApp()) {
                int slot = 0;
                for (int i = 0; i < ActiveInApparray.Count; i++) {
                    if (ActiveInApparray[i].Type != InAppType.Character) {
                        bool isStartUp = ActiveInApparray[i].Type == InAppType.StartUp;
                        AddInApp(i, ArrayLowPoint, isStartUp ? innAppSlotPStartUp : innAppSlotP, isStartUp ? 0 : slot + 1, 0.025f);
                        if (!isStartUp) {
                            slot++;
                        }
                    }
                }
            }
            else {
                // Otherwise only Restore, Gems and Souls entries are listed, packed into slots
                // from 0 with no shift.
                int slot = 0;
                for (int i = 0; i < ActiveInApparray.Count; i++) {
                    if (ActiveInApparray[i].Type == InAppType.Restore || ActiveInApparray[i].Type == InAppType.Gems || ActiveInApparray[i].Type == InAppType.Souls) {
                        AddInApp(i, ArrayLowPoint, innAppSlotP, slot, 0f);
                        slot++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the boost slots once per open and then sets every slot's button state. CC is looked
    /// up lazily because it is first needed here.
    /// </summary>
    public void IniBoostArray()
    {
        float ArrayLowPoint = UnityEngine.GameObject.Find("ArrayLowPoint").transform.position.y;
        if (!CC) {
            CC = (Core_CharacterControllerSc)UnityEngine.GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        }
        if (TempArray.Count == 0) {
            ActiveBoostarray = BD.GetAvailableBoost(LC.PlayerLevel);
            // Starts at 1, so the first available boost gets no slot; a list of five boosts gives
            // four slots.
            for (int i = 1; i < ActiveBoostarray.Count; i++) {
                var slot = (UnityEngine.Transform)UnityEngine.Object.Instantiate(BoostDataSlotP);
                slot.parent = ArrayRoot;
                slot.localPosition = UnityEngine.Vector3.zero;
                var slotPos = slot.localPosition;
                // Each slot sits 0.16 further along local z than the previous one: index 1 at 0,
                // index 2 at 0.16, and so on.
                slotPos.z = (i - 1) * 0.16f;
                slot.localPosition = slotPos;
                ((UnityEngine.TextMesh)slot.FindChild("BoostName").GetComponent(typeof(UnityEngine.TextMesh))).font = Singleton<LocalizationController>.Instance.GetLocalFont(((UnityEngine.TextMesh)slot.FindChild
               ("BoostName").GetComponent(typeof(UnityEngine.TextMesh))).font);
                ((UnityEngine.TextMesh)slot.FindChild("BoostDiscription").GetComponent(typeof(UnityEngine.TextMesh))).font = Singleton<LocalizationController>.Instance.GetLocalFont(((UnityEngine.TextMesh)slot.FindChild("BoostDiscription").GetComponent(typeof(UnityEngine.TextMesh))).font);
                ((UnityEngine.TextMesh)slot.FindChild("BoostName").GetComponent(typeof(UnityEngine.TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr(ActiveBoostarray[i].Name);
                ((UnityEngine.TextMesh)slot.FindChild("BoostDiscription").GetComponent(typeof(UnityEngine.TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr(ActiveBoostarray[i].Discrition);
                var icon = (UnityEngine.Texture)UnityEngine.Resources.Load("Menu/BoostIcons/" + ActiveBoostarray[i].BoostTexture);
                if (icon) {
                    slot.FindChild("BoostPlate").renderer.material.SetTexture("_MainTex", icon);
                }
                else {
                    slot.FindChild("BoostPlate").renderer.material.SetTexture("_MainTex", null);
                }
                // Soul-priced boosts keep the default cost text; gem-priced ones swap the soul
                // cost and icon renderers for the gem pair.
                if (!ActiveBoostarray[i].GemPrice) {
                    ((UnityEngine.TextMesh)slot.FindChild("BoostCost").GetComponent(typeof(UnityEngine.TextMesh))).text = ActiveBoostarray[i].Price.ToString();
                }
                else {
                    slot.FindChild("BoostCost").renderer.enabled = false;
                    slot.FindChild("SoulIcon_2").renderer.enabled = false;
                    slot.FindChild("GemIcon").renderer.enabled = true;
                    slot.FindChild("BoostCostGem").renderer.enabled = true;
                    ((UnityEngine.TextMesh)slot.FindChild("BoostCostGem").GetComponent(typeof(UnityEngine.TextMesh))).text = ActiveBoostarray[i].Price.ToString();
                }
                // Recomputed for every slot, so the last slot decides the clamp. For example,
                // start 1.0, low point -0.5 and last slot at -0.9 give 1.4, so the root can rise
                // 0.4 until the last slot reaches the low point.
                ArrayMaxClampP = ArrayRootStartPoint + (ArrayLowPoint - slot.position.y);
                // When the last slot is already above the low point the result is below start; it
                // is raised to start so the list cannot scroll.
                if (!(ArrayMaxClampP >= ArrayRootStartPoint)) {
                    ArrayMaxClampP = ArrayRootStartPoint;
                }
                var BtnN2 = (Menu_BtnSc)slot.FindChild("SlideM_Btn2").GetComponent(typeof(Menu_BtnSc));
                var BtnN = (Menu_BtnSc)slot.FindChild("SlideM_Btn").GetComponent(typeof(Menu_BtnSc));
                // Pins the main button to 82% of the menu camera's viewport width, whatever the
                // slot's own x.
                float btnX = MenuCam.ViewportToWorldPoint(new UnityEngine.Vector3(0.82f, 0f, 0f)).x;
                var btnPos = BtnN.transform.position;
                btnPos.x = btnX;
                BtnN.transform.position = btnPos;
                BtnsArray.Add(BtnN);
                BtnsArray2.Add(BtnN2);
                TempArray.Add(slot);
            }
        }
        // Button state per slot: 1 (remove) if the boost is in the target slot, 2 (active) if it
        // is in any other of the four slots, otherwise 0 (use).
        for (int i = 1; i < ActiveBoostarray.Count; i++) {
            bool OnArray = false;
            for (int s = 0; s < 4; s++) {
                if (CC.ActiveBoostPowers[s] == ActiveBoostarray[i].BoostPower) {
                    OnArray = true;
                }
            }
            var TempNode = TempArray[i - 1].FindChild("SlideM_Btn");
            if (CC.ActiveBoostPowers[LastTrgSlot] == ActiveBoostarray[i].BoostPower) {
                SetBtn(TempNode, 1);
            }
            else if (OnArray) {
                SetBtn(TempNode, 2);
            }
            else {
                SetBtn(TempNode, 0);
            }
        }
    }

    /// <summary>
    /// Destroys the slot objects and empties all five lists together, since boost and shop entries
    /// share TempArray; LastTrgSlot is reset even when there is nothing to destroy.
    /// </summary>
    public void DeactivateBoostArray()
    {
        if (TempArray.Count > 0) {
            for (int i = 0; i < TempArray.Count; i++) {
                UnityEngine.Object.Destroy(TempArray[i].gameObject);
            }
            TempArray.Clear();
            BtnsArray.Clear();
            BtnsArray2.Clear();
            InAppBtnsArray.Clear();
            InAppEnablerArray.Clear();
        }
        LastTrgSlot = 0;
    }

    /// <summary>
    /// Scrolling and button gating run only while slots exist; the slide indicator is checked every
    /// frame so its back panel can be hidden once the slots are gone.
    /// </summary>
    public void Update()
    {
        if (TempArray.Count > 0) {
            UpdateBoostSlider();
            UpdateBoostArrayActivity();
        }
        UpdateSlideIndi();
    }

    /// <summary>
    /// Disables buttons that scroll out of the band and enables those inside it. For example,
    /// bounds (0.2, 0.5): y 0.1 gives |0.3| and stays enabled, y 0.4 gives 0.6 and is disabled. A
    /// value exactly on the edge keeps its current state.
    /// </summary>
    public void UpdateBoostArrayActivity()
    {
        for (int z = 0; z < BtnsArray.Count; z++) {
            if (BtnsArray[z].enabled) {
                if (!(UnityEngine.Mathf.Abs(BtnsArray[z].transform.position.y + ArrayBounds.x) <= UnityEngine.Mathf.Abs(ArrayBounds.y))) {
                    BtnsArray[z].enabled = false;
                    BtnsArray2[z].enabled = false;
                }
            }
            if (!BtnsArray[z].enabled) {
                if (!(UnityEngine.Mathf.Abs(BtnsArray[z].transform.position.y + ArrayBounds.x) >= UnityEngine.Mathf.Abs(ArrayBounds.y))) {
                    BtnsArray[z].enabled = true;
                    BtnsArray2[z].enabled = true;
                }
            }
        }
        // Shop buttons use the same band rule but have no second button to mirror.
        for (int z = 0; z < InAppBtnsArray.Count; z++) {
            if (InAppBtnsArray[z].enabled) {
                if (!(UnityEngine.Mathf.Abs(InAppBtnsArray[z].transform.position.y + ArrayBounds.x) <= UnityEngine.Mathf.Abs(ArrayBounds.y))) {
                    InAppBtnsArray[z].enabled = false;
                }
            }
            if (!InAppBtnsArray[z].enabled) {
                if (!(UnityEngine.Mathf.Abs(InAppBtnsArray[z].transform.position.y + ArrayBounds.x) >= UnityEngine.Mathf.Abs(ArrayBounds.y))) {
                    InAppBtnsArray[z].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the scroll indicator only when more than four slots exist. progress = (start −
    /// y)/(start − max): start 1.0, max 1.4, y 1.2 gives 0.5, so z = Lerp(-0.5, 0.01, 0.5) =
    /// -0.245.
    /// </summary>
    public void UpdateSlideIndi()
    {
        if (SliderIndi) {
            if (ArrayRoot && (TempArray.Count > 4)) {
                if (!(SliderBack.active)) {
                    SliderBack.SetActive(true);
                }
                float progress = (ArrayRootStartPoint - ArrayRoot.position.y) / (ArrayRootStartPoint - ArrayMaxClampP);
                var indiPos = SliderIndi.localPosition;
                indiPos.z = UnityEngine.Mathf.Lerp(-0.5f, 0.01f, progress);
                SliderIndi.localPosition = indiPos;
            }
            else if (SliderBack.active) {
                SliderBack.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called only while TempArray has slots. A press on SlideM's collider starts a drag and
    /// records the root y and the mouse position; the drag ends on release.
    /// </summary>
    public void UpdateBoostSlider()
    {
        if (UnityEngine.Input.GetButtonDown("Fire1")) {
            UnityEngine.Ray ray = MenuCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit hit;
            if (SlideM.collider.Raycast(ray, out hit, 100f)) {
                ActiveSliding = true;
                ArrayRootActivePoint = ArrayRoot.position.y;
                StartPointSliding = UnityEngine.Input.mousePosition;
            }
        }
        if (ActiveSliding && UnityEngine.Input.GetButtonUp("Fire1")) {
            ActiveSliding = false;
        }
        if (ActiveSliding) {
            // A pointer drag of 100 pixels upward gives -0.185, so the target becomes the active
            // point + 0.185 and the list moves up.
            AnchorSlide = (StartPointSliding.y - UnityEngine.Input.mousePosition.y) * 0.00185f;
        }
        var rootPos = ArrayRoot.position;
        // Eases toward the target at deltaTime × 12 per frame (about 0.2 at 60 fps), then clamps
        // the world y between the start point and ArrayMaxClampP.
        rootPos.y = UnityEngine.Mathf.Lerp(ArrayRoot.position.y, ArrayRootActivePoint - AnchorSlide, UnityEngine.Time.deltaTime * 12f);
        ArrayRoot.position = rootPos;
        rootPos = ArrayRoot.position;
        rootPos.y = UnityEngine.Mathf.Clamp(rootPos.y, ArrayRootStartPoint, ArrayMaxClampP);
        ArrayRoot.position = rootPos;
        var rootLocal = ArrayRoot.localPosition;
        // Local y is then set to the world y clamped into 0..0.001, and both local x and local y
        // are rounded to three decimals, so 0.12345 becomes 0.123.
        rootLocal.y = UnityEngine.Mathf.Clamp(ArrayRoot.position.y, 0f, 0.001f);
        ArrayRoot.localPosition = rootLocal;
        rootLocal = ArrayRoot.localPosition;
        rootLocal.x = System.Convert.ToInt32(rootLocal.x * 1000f) / 1000f;
        ArrayRoot.localPosition = rootLocal;
        rootLocal = ArrayRoot.localPosition;
        rootLocal.y = System.Convert.ToInt32(rootLocal.y * 1000f) / 1000f;
        ArrayRoot.localPosition = rootLocal;
        // Handles boost button presses. A boost already in the target slot is removed and its
        // button reset to "use". An unused boost is assigned to the target slot and all menus
        // close. A boost held in another slot leaves the powers unchanged. MM.UpdateBoostBuild
        // runs in every case.
        for (int z = 0; z < BtnsArray.Count; z++) {
            if (BtnsArray[z].Active || BtnsArray2[z].Active) {
                BtnsArray[z].Active = false;
                BtnsArray2[z].Active = false;
                bool OnArray = false;
                for (int s = 0; s < 4; s++) {
                    if (CC.ActiveBoostPowers[s] == ActiveBoostarray[z + 1].BoostPower) {
                        OnArray = true;
                    }
                }
                if (CC.ActiveBoostPowers[LastTrgSlot] == ActiveBoostarray[z + 1].BoostPower) {
                    CC.ActiveBoostPowers[LastTrgSlot] = BoostPower.None;
                    SetBtn(BtnsArray[z].transform, 0);
                }
                else if (!OnArray) {
                    CC.ActiveBoostPowers[LastTrgSlot] = ActiveBoostarray[z + 1].BoostPower;
                    // DeactivateAll destroys the slots but this loop keeps going; BtnsArray.Count
                    // is re-read each pass, so it stops right after the clear.
                    DeactivateAll();
                }
                MM.UpdateBoostBuild();
            }
        }
        try {
            // Buys the pressed entry, then calls GetInAppMenu. ActiveMenu is still 5 at that
            // point, so the call takes its closing branch. Any exception in this loop is caught
            // and ignored.
            for (int z = 0; z < InAppBtnsArray.Count; z++) {
                if (InAppBtnsArray[z].Active) {
                    InAppBtnsArray[z].Active = false;
                    UnityEngine.Debug.Log(z);
                    IC.BuyInApp(InAppEnablerArray[z]);
                    GetInAppMenu(UnityEngine.Vector3.zero);
                }
            }
        }
        catch (System.Exception) {
        }
    }

    /// <summary>
    /// Sets a button's label, texture and label scale for type 0 (use), 1 (remove) or 2 (active).
    /// Type 4 changes only the texture and scale, and other values change only the label font.
    /// </summary>
    public void SetBtn(UnityEngine.Transform btnTrn, int btnType)
    {
        var boostName = (UnityEngine.TextMesh)btnTrn.FindChild("BoostName").GetComponent(typeof(UnityEngine.TextMesh));
        boostName.font = Singleton<LocalizationController>.Instance.GetLocalFont(boostName.font);
        if (btnType == 0) {
            ((UnityEngine.TextMesh)btnTrn.FindChild("BoostName").GetComponent(typeof(UnityEngine.TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr("USE_ID");
            btnTrn.renderer.material.SetTexture("_MainTex", BtnMats[0]);
            btnTrn.FindChild("BoostName").localScale = new UnityEngine.Vector3(0.07f, 0.2f, 0.11f);
        }
        if (btnType == 1) {
            ((UnityEngine.TextMesh)btnTrn.FindChild("BoostName").GetComponent(typeof(UnityEngine.TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr("REMOVE_ID");
            btnTrn.renderer.material.SetTexture("_MainTex", BtnMats[1]);
            btnTrn.FindChild("BoostName").localScale = new UnityEngine.Vector3(0.055f, 0.174f, 0.009f);
        }
        if (btnType == 2) {
            boostName.text = Singleton<LocalizationController>.Instance.GetStr("ACTIVE_ID");
            btnTrn.renderer.material.SetTexture("_MainTex", BtnMats[2]);
            btnTrn.FindChild("BoostName").localScale = new UnityEngine.Vector3(0.064f, 0.2f, 0.011f);
        }
        if (btnType == 4) {
            btnTrn.renderer.material.SetTexture("_MainTex", BtnMats[0]);
            btnTrn.FindChild("BoostName").localScale = new UnityEngine.Vector3(0.06f, 0.188f, 0.103f);
        }
    }

    /// <summary>
    /// Shows the shared panel and sets TempBlock on Menu_MainSc. The arrow is looked up again on
    /// each activation, but ArrayRoot and its start point are captured only the first time.
    /// </summary>
    public void ActivateSubMenuBase()
    {
        SubBaseActive = true;
        SlideM.gameObject.SetActive(true);
        Arrow = UnityEngine.GameObject.Find("SlideM_BorderArrow").transform;
        if (!ArrayRoot) {
            ArrayRoot = UnityEngine.GameObject.Find("ArrayRoot").transform;
            ArrayRootStartPoint = ArrayRoot.position.y;
            ArrayRootActivePoint = ArrayRootStartPoint;
        }
        var rootPos = ArrayRoot.position;
        rootPos.y = ArrayRootStartPoint;
        ArrayRoot.position = rootPos;
        AnchorSlide = ArrayRootStartPoint;
        ((Menu_MainSc)base.transform.GetComponent(typeof(Menu_MainSc))).TempBlock = true;
    }

    /// <summary>
    /// Hides the panel, destroys any slots and clears TempBlock; every closing path in the Get*
    /// methods ends here.
    /// </summary>
    public void DeactivateSubMenuBase()
    {
        MM.WatchVideo.gameObject.SetActive(false);
        SubBaseActive = false;
        AnchorSlide = 0f;
        SlideM.gameObject.SetActive(false);
        DeactivateBoostArray();
        ((Menu_MainSc)base.transform.GetComponent(typeof(Menu_MainSc))).TempBlock = false;
    }

    /// <summary>
    /// Places the arrow at the target's x. A target in the lower half of the menu viewport flips
    /// the arrow 180° and puts it at the parent's y; otherwise it points up at ScalePoint's y.
    /// </summary>
    public void SetArrow(UnityEngine.Vector3 TrgPos)
    {
        UnityEngine.Vector2 TargetOnScreen = MenuCam.WorldToViewportPoint(TrgPos);
        if (!(TargetOnScreen.y >= 0.5f)) {
            var angles = Arrow.localEulerAngles;
            angles.y = 180;
            Arrow.localEulerAngles = angles;
            var arrowPos = Arrow.position;
            arrowPos.y = Arrow.parent.position.y;
            Arrow.position = arrowPos;
        }
        else {
            var angles = Arrow.localEulerAngles;
            angles.y = 0;
            Arrow.localEulerAngles = angles;
            var arrowPos = Arrow.position;
            arrowPos.y = Arrow.parent.FindChild("ScalePoint").position.y;
            Arrow.position = arrowPos;
        }
        var pos = Arrow.position;
        pos.x = TrgPos.x;
        Arrow.position = pos;
        // Targets with world y above 1000 skip the 0.041 downward nudge.
        if (!(TrgPos.y > 1000f)) {
            pos = Arrow.position;
            pos.y -= 0.041f;
            Arrow.position = pos;
        }
    }
}
