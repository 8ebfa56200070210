/*
 * Drives the main menu: each frame it shows currencies and level, it keeps a gem count from 0 to 6
 * that buys extra boost time, and it handles the menu buttons by name in BtnClick. The character
 * controller's four ActiveBoostPowers slots are shared with UiAbilityPanel: UpdateBoostBuild puts
 * the active character's own boost in slot 0 and draws slots 1 to 3, which the skill buttons fill
 * by setting UiAbilityPanel.LastTrgSlot and opening that panel. Awake caches the scene references
 * that OnEnable, Start and the buttons use, and changing character empties every slot and redraws
 * the price locks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiMainMenu : MonoBehaviour
{
    public GameObject plusObj;
    /// <summary>
    /// Gems spent for extra boost time; UpdateIndi keeps it between 0 and 6, and PlusButton and
    /// OnEnable keep it at or below the gems held.
    /// </summary>
    public int CurrentIndi;
    public Text BoostTimeText;
    public Transform[] IndiAee; // 隐藏和显示钻石个数

    public Image AddBtnImage;//队列+号
    Core_BoostDataSc BD;
    Core_SesStatControlSc SST;
    Menu_MainSc Msc;
    /// <summary>
    /// UpdateBoostBuild shows only the first ActiveBoostSlots of these.
    /// </summary>
    public GameObject[] otherSkillItems;//队列图标个数

    Core_CharacterControllerSc CC;
    Core_CharacteReaderSc CR;
    UiAbilityPanel abilityPanel;

    public GameObject[] skillLocks; // 等级没到的时候显示加号
    /// <summary>
    /// skillBtns, skillLocks and skillPrice are indexed by slot minus one, so entry 0 belongs to
    /// slot 1 of ActiveBoostPowers.
    /// </summary>
    public GameObject[] skillBtns;
    public Text[] skillPrice;
    Core_LevelControlSc LC;

    public UiShopPanel ShopPanel;
    public GameObject GemsLock;
    public GameObject SoulsLock;
    public GameObject PurchaseLock;
    public Text GemsLockText;
    public Text SoulsLockText;
    public Text PurchaseLockText;

    public Image HeadIcon;
    public Text CoinText; 
    /// <summary>
    /// Update writes Cur_Souls here and Cur_Gems into CoinText.
    /// </summary>
    public Text Diamondnum;
    Core_SesStatControlSc SSC;
    Core_InAppControlSc IPC;

    /// <summary>
    /// Shown on the first AddButton press ever and closed by SureButton.
    /// </summary>
    public GameObject FristtimenoticeObj;
    /// <summary>
    /// Opened by PlusButton when gems run short; USEButton1, USEButton2 and CloseButton close it.
    /// </summary>
    public GameObject PopupShopPanel;

    public Text LvText;
    /// <summary>
    /// Dialog that PlayButton opens when souls cannot cover the chosen boosts; RemoveSureButton
    /// clears them and starts, RemoveCloseButton backs out.
    /// </summary>
    public GameObject RemoveAllSkill;


    /// <summary>
    /// References are found by scene object name; gemtext and allcointext are GemText and CoinText
    /// under PlayText, a sibling of GemsLock. SST and SSC come from the same lookup.
    /// </summary>
    void Awake()
    {
        PlayerPrefs.SetInt("OneStartGame", 1);
        plusObj.SetActive(false);
        gemtext = this.GemsLock.transform.parent.FindChild("PlayText").FindChild("GemText").GetComponent<Text>();
        allcointext = this.GemsLock.transform.parent.FindChild("PlayText").FindChild("CoinText").GetComponent<Text>();
        SST = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        Msc = (Menu_MainSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_MainSc));
        CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
        abilityPanel = FindObjectOfType<UiAbilityPanel>();
        LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        IPC = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
    }

    /// <summary>
    /// Unity runs this after OnEnable, so the inspector value of CurrentIndi is clamped and drawn
    /// here.
    /// </summary>
    void Start()
    {
        UpdateIndi(CurrentIndi);
    }

    /// <summary>
    /// Hides every price lock and shows PlayText, as for a character already bought.
    /// </summary>
    public void SetAfterBuy()
    {
        GemsLock.SetActive(false);
        SoulsLock.SetActive(false);
        PurchaseLock.SetActive(false);
        this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets to the bought layout, then for an unbought character hides PlayText and shows the
    /// lock for its price type. Purchase prices are kept in hundredths: 199 shows as 1.99.
    /// </summary>
    public void SetStartCharacter()
    {
        GemsLock.SetActive(false);
        SoulsLock.SetActive(false);
        PurchaseLock.SetActive(false);
        this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(true);

        if (!CR.CharacterData[CR.ActiveChar].Bought)
        {
            this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(false);
            if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Gems)
            {
                GemsLock.SetActive(true);
                GemsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
            }
            else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls)
            {
                SoulsLock.SetActive(true);
                SoulsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
            }
            else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Purchase)
            {
                PurchaseLock.SetActive(true);
                PurchaseLockText.text = (CR.CharacterData[CR.ActiveChar].Price/100.0f).ToString("0.00");
            }

        }

    }

    /// <summary>
    /// The counters are rewritten every frame; LvText is left as it is while LC is missing.
    /// </summary>
    void Update()
    {
        CoinText.text = SSC.Cur_Gems.GetValue().ToString();
        Diamondnum.text = SSC.Cur_Souls.GetValue().ToString();

        if (LC != null)
        {
            LvText.text = LC.PlayerLevel.ToString();
        }

    }

    /// <summary>
    /// Unity runs this after Awake, whose references it needs. A gem count above the gems held is
    /// lowered to match: 4 with 2 gems becomes 2. The gift button shows only while IsSpecialInApp
    /// returns true.
    /// </summary>
    public void OnEnable()
    {

        UpdateBoostBuild();
        if (CurrentIndi > SST.Cur_Gems.GetValue())
        {
            UpdateIndi(SST.Cur_Gems.GetValue());
        }

        if(IPC.IsSpecialInApp() == true)
        {
          GiftButton.SetActive(true);
        }
        else
        {
          GiftButton.SetActive(false);
        }
        Sound.PlayMenuMusic();

    }

  //主界面按钮消息处理
    #region BTNCMD
    /*BUTTON NAMES:
        PlusButton
        ReduceButton
        AddButton
        LeftArrowButton
        RightArrowButton
        Skill1Button
        Skill2Button
        Skill3Button
        ShopButton
        PlayButton
    */
    public void BtnClick(string btnName)
    {
        // Every name plays the click sound, even names no case handles.
        Sound.PlayBtnClick();
        switch (btnName)
        {
            case "PlusButton":
                // At 6 nothing happens. Example: at 2 with 2 gems, 3 exceeds the gems, so the shop
                // popup opens and the count stays.
                if (CurrentIndi < 6)
                {
                    if (CurrentIndi+1 > SST.Cur_Gems.GetValue())
                    {
                        Debug.LogError("弹出钱不够");
                        PopupShopPanel.SetActive(true);
                    }
                    else
                    {
                        UpdateIndi(CurrentIndi + 1);
                    }
                }
                break;
            case "ReduceButton":
                // UpdateIndi clamps, so pressing at 0 leaves 0.
                UpdateIndi(CurrentIndi - 1);
                break;
            case "AddButton":
                // Closes the message, ability and shop panels first, so only the plus menu or the
                // notice is open.
                if (MessagePanelManager.instance.messagePanel.activeInHierarchy)
                {
                    MessagePanelManager.instance.showMessagePanel(false);
                }
                if (PlayPanelManager.instance.Uiability.gameObject.activeInHierarchy)
                {
                    PlayPanelManager.instance.Uiability.Hide();
                }
                if (PlayPanelManager.instance.Uimain.ShopPanel.gameObject.activeInHierarchy)
                {
                    PlayPanelManager.instance.Uimain.ShopPanel.Hide();
                }
                // The PlayerPrefs flag lets the notice show only on the first press ever; later
                // presses toggle plusObj.
                if (PlayerPrefs.GetInt("firstClickAddBtn", 0) != 1)
                {
                    PlayerPrefs.SetInt("firstClickAddBtn",1);
                    Debug.LogError("此处要弹出一个简介提示！！！");
                    FristtimenoticeObj.SetActive(true);
                }
                else
                {
                    bool activeState = plusObj.activeSelf;
                    plusObj.SetActive(!activeState);
                }
                    break;
            case "LeftArrowButton":
                // Every slot is emptied, slot 0 included, before the character changes; the lock
                // display below repeats SetStartCharacter for CR.ActiveChar.
                for (int i = 0; i < CC.ActiveBoostPowers.Length; i++)
                { CC.ActiveBoostPowers[i] = BoostPower.None; }
                Msc.StartCoroutine_Auto(Msc.CR.ChengeCharacter(false));
                Msc.StartCoroutine_Auto(Msc.AltarFx.AnimateCharChange());
                //更换人物的时候应该重现加载头像，价格等信息
                GemsLock.SetActive(false);
                SoulsLock.SetActive(false);
                PurchaseLock.SetActive(false);
                this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(true);
                if (!CR.CharacterData[CR.ActiveChar].Bought)
                {
                    this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(false);
                    if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Gems)
                    {
                        GemsLock.SetActive(true);
                        GemsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                    }
                    else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls)
                    {
                        SoulsLock.SetActive(true);
                        SoulsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                    }
                    else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Purchase)
                    {
                        PurchaseLock.SetActive(true);
                        PurchaseLockText.text = (CR.CharacterData[CR.ActiveChar].Price/100.0f).ToString("0.00");
                    }
                }
                Debug.Log(CR.CharacterData[CR.ActiveChar].Bought);
                Debug.Log(CR.CharacterData[CR.ActiveChar].PriceType);
                break;
            case "RightArrowButton":
                // Same as LeftArrowButton, but ChengeCharacter gets true.
                for (int i = 0; i < CC.ActiveBoostPowers.Length; i++)
                { CC.ActiveBoostPowers[i] = BoostPower.None; }
                Msc.StartCoroutine_Auto(Msc.CR.ChengeCharacter(true));
                Msc.StartCoroutine_Auto(Msc.AltarFx.AnimateCharChange());
                //更换人物的时候应该重现加载头像，价格等信息
                GemsLock.SetActive(false);
                SoulsLock.SetActive(false);
                PurchaseLock.SetActive(false);
                this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(true);
                if (!CR.CharacterData[CR.ActiveChar].Bought)
                {
                    this.GemsLock.transform.parent.FindChild("PlayText").gameObject.SetActive(false);
                    if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Gems)
                    {
                        GemsLock.SetActive(true);
                        GemsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                    }
                    else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Souls)
                    {
                        SoulsLock.SetActive(true);
                        SoulsLockText.text = CR.CharacterData[CR.ActiveChar].Price.ToString();
                    }
                    else if (CR.CharacterData[CR.ActiveChar].PriceType == CharacterPriceType.Purchase)
                    {
                        PurchaseLock.SetActive(true);
                        PurchaseLockText.text = (CR.CharacterData[CR.ActiveChar].Price/100.0f).ToString("0.00");
                    }
                }
                Debug.Log(CR.CharacterData[CR.ActiveChar].Bought);
                Debug.Log(CR.CharacterData[CR.ActiveChar].PriceType);
                break;
            case "Skill1Button":
                // Pressing the slot already targeted toggles the panel; pressing another slot
                // retargets it and shows the panel, so Show redraws the states for that slot.
                // Skill2Button and Skill3Button do the same for slots 2 and 3.
                if (UiAbilityPanel.LastTrgSlot == 1)
                {
                    if (abilityPanel.gameObject.activeSelf)
                    {
                        HideSkillPanel();
                    }
                    else { ShowSkillPanel(); }
                }
                else
                {
                    UiAbilityPanel.LastTrgSlot = 1;
                    ShowSkillPanel();
                }
                plusObj.SetActive(false);
                break;
            case "Skill2Button":
                if (UiAbilityPanel.LastTrgSlot == 2)
                {
                    if (abilityPanel.gameObject.activeSelf)
                    {
                        HideSkillPanel();
                    }
                    else { ShowSkillPanel(); }
                }
                else
                {
                    UiAbilityPanel.LastTrgSlot = 2;
                    ShowSkillPanel();
                }
                plusObj.SetActive(false);
                break;
            case "Skill3Button":
                if (UiAbilityPanel.LastTrgSlot == 3)
                {
                    if (abilityPanel.gameObject.activeSelf)
                    {
                        HideSkillPanel();
                    }
                    else { ShowSkillPanel(); }
                }
                else
                {
                    UiAbilityPanel.LastTrgSlot = 3;
                    ShowSkillPanel();
                }
                plusObj.SetActive(false);
                break;
            case "ShopButton":
                if (ShopPanel.gameObject.activeSelf)
                {
                    ShopPanel.Hide();
                }
                else
                {
                    ShopPanel.Show();
                }
                break;
            case "PlayButton":
                if (GiftPackPanelManager.instance.giftpackPanel.activeInHierarchy)
                {
                    GiftPackPanelManager.instance.showGiftPack(false);
                }
                if (MessagePanelManager.instance.messagePanel.activeInHierarchy)
                {
                    MessagePanelManager.instance.showMessagePanel(false);
                }

                abilityPanel.Hide();
                ShopPanel.Hide();
                RemoveAllSkill.SetActive(false);
                //判断能量够不，
                int reqSouls = 0;

                // Only slots 1 to 3 cost souls. BD.BoostData is indexed by the boost's enum value.
                // Example: prices 100 and 250 in two slots with None in the third need 350, so
                // holding 300 souls opens the RemoveAllSkill dialog instead of starting.
                for (int i = 1; i < 4; i++)
                {
                  BoostData BoostingData = BD.BoostData[(int)CC.ActiveBoostPowers[i]];
                  if (BoostingData.BoostPower == BoostPower.None)
                  {
                       continue;
                  }
                       reqSouls += BoostingData.Price;
                }
                if (SSC.Cur_Souls.GetValue() < reqSouls)
                {
                        RemoveAllSkill.SetActive(true);
                }
                else
                {
                     Msc.StartBtnKlick();
                }
                break;
            case "MessageButton":
                Menu_SubMenuSc  subMenu = (Menu_SubMenuSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_SubMenuSc));
                subMenu.GetCharMenu(Msc.MainMenuBtns[3].transform.position);
                MessagePanelManager.instance.ShowOrHidePanel();
                break;
            case "FreeButton":
                // The reward comes only in the success callback: 500 souls are added to the
                // encoded Player_Souls value in storage, saved, and the session stats reloaded; no
                // failure callback is given.
                AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd01, delegate ()
               {
                    IntEnc cur_souls = IntEnc.DeSerializeFromStr("Player_Souls", 0);
                    cur_souls += (IntEnc)500;
                    cur_souls.SerializeStr("Player_Souls");
                   TipsPanelManager.instance.ShowTips(0, 500);
                   IPC.playSpawn();
                   PlayerPrefs.Save();
                   IPC.Core_SesStatControlSc.UpdateCurrentStats();
               }, null);
                break;
           case "GiftButton":
                GiftPackPanelManager.instance.showGiftPack(true);
                break;
            case "SureButton":
                FristtimenoticeObj.SetActive(false);
                break;
            case "USEButton1":
                // The popup closes right after the request without waiting for it; on success 25
                // gems are added to the stored Player_Gems value, and the failure callback does
                // nothing.
                PaymentTool.PurchaseProduct(PaymentTool.PaymentProductType.Product20Gems, string.Empty, delegate ()
                {
                    IntEnc cur_gems = IntEnc.DeSerializeFromStr("Player_Gems", 0);
                    cur_gems += (IntEnc)25;
                    cur_gems.SerializeStr("Player_Gems");
                    IPC.playSpawn();
                    PlayerPrefs.Save();
                    IPC.Core_SesStatControlSc.UpdateCurrentStats();
                },delegate ()
                {
                });
                PopupShopPanel.SetActive(false);
                break;
            case "USEButton2":
                // Same flow as USEButton1 for the other product, adding 60 gems.
                PaymentTool.PurchaseProduct(PaymentTool.PaymentProductType.Product50Gems, string.Empty, delegate ()
                {
                    IntEnc cur_gems = IntEnc.DeSerializeFromStr("Player_Gems", 0);
                    cur_gems += (IntEnc)60;
                    cur_gems.SerializeStr("Player_Gems");
                    IPC.playSpawn();
                    PlayerPrefs.Save();
                    IPC.Core_SesStatControlSc.UpdateCurrentStats();
                }, delegate ()
                {
                });
                PopupShopPanel.SetActive(false);
                break;
            case "CloseButton":
                PopupShopPanel.SetActive(false);
                break;
            case "RemoveSureButton":
                // Clears the paid slots 1 to 3, keeping the hero's own boost in slot 0, then starts play.
                for (int i = 1; i < 4; i++)
                { CC.ActiveBoostPowers[i] = BoostPower.None; }
                Msc.StartBtnKlick();
                break;
            case "RemoveCloseButton":
                // Backs out of the dialog and closes the other panels without starting play or
                // changing slots.
                RemoveAllSkill.SetActive(false);
                if (GiftPackPanelManager.instance.giftpackPanel.activeInHierarchy)
                {
                    GiftPackPanelManager.instance.showGiftPack(false);
                }
                if (MessagePanelManager.instance.messagePanel.activeInHierarchy)
                {
                    MessagePanelManager.instance.showMessagePanel(false);
                }
                PlayPanelManager.instance.Uiability.Hide();
                PlayPanelManager.instance.Uimain.ShopPanel.Hide();
                break;
        }
    }


    /// <summary>
    /// Looks the panel up again if the cached reference is missing; HideSkillPanel does the same.
    /// </summary>
    void ShowSkillPanel()
    {
        if (abilityPanel == null)
        {
            abilityPanel = FindObjectOfType<UiAbilityPanel>();
            }
            abilityPanel.Show();
        }

        void HideSkillPanel()
        {
            if (abilityPanel == null)
        {
            abilityPanel = FindObjectOfType<UiAbilityPanel>();
        }
        abilityPanel.Hide();
        }
    #endregion BTNCMD
    /// <summary>
    /// Runs from OnEnable and from UiAbilityPanel.ClickItem. With no character data it returns
    /// before changing anything. Slot 0 gets the active character's boost, and the character's
    /// BoostSlots decides how many slot items and buttons show.
    /// </summary>
    public void UpdateBoostBuild()
        {
            int totalPrice = 0;
        if (CR.CharacterData.Length <= 0)
        {
            return;
        }

        CC.ActiveBoostPowers[0] = CR.CharacterData[CR.ActiveChar].BoostPower;
            ActiveBoostSlots = CR.CharacterData[CR.ActiveChar].BoostSlots;

        for (int i = 0; i < otherSkillItems.Length; i++)
        {
            otherSkillItems[i].SetActive(false);
        }

        for (int i = 0; i < otherSkillItems.Length; i++)
        {
            if (ActiveBoostSlots > i)
            {
                otherSkillItems[i].SetActive(true);
            }
        }

        for (int i = 0; i < skillLocks.Length; i++)
        {
            skillLocks[i].SetActive(false);
            skillBtns[i].SetActive(false);
        }

        // Below player level 4 each open slot shows its lock instead of its button.
        for (int i = 0; i < ActiveBoostSlots; i++)
        {
            if (LC.PlayerLevel < 4)
            {
                skillLocks[i].SetActive(true);
            }
            else
            {
                skillBtns[i].SetActive(true);
            }
        }

        // Sprites load from Resources by each boost's BoostTexture. Slot 0 sets the add button
        // image; in slots 1 to 3 a loaded sprite shows the boost and its price and adds the price
        // to totalPrice, while a missing sprite falls back to main2 and hides the price, so that
        // slot adds nothing.
        for (int i = 0; i < 4; i++)
        {
            BoostData BoostingData = BD.BoostData[(int)CC.ActiveBoostPowers[i]];
            if (i == 0)
            {
                AddBtnImage.sprite = Resources.Load<Sprite>("Texture2D/Main/SkillSprite/" + BoostingData.BoostTexture);
            }
            else
            {
                Sprite sprite = Resources.Load<Sprite>("Texture2D/Main/SkillSprite/" + BoostingData.BoostTexture);
                if (sprite)
                {
                    skillBtns[i - 1].GetComponent<Image>().sprite = sprite;//这里要控制下层的价格显示
                    skillPrice[i - 1].gameObject.SetActive(true);//是否启动下层数字价格
                    skillPrice[i - 1].text = BoostingData.Price.ToString();
                    totalPrice =totalPrice + BoostingData.Price;
                }
                else
                {
                    skillBtns[i - 1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture2D/Main/main2");
                    skillPrice[i - 1].gameObject.SetActive(false);
                }
            }
        }
        
        HeadIcon.sprite = Resources.Load<Sprite>("Texture2D/Main/HeadIcon/" + CR.CharacterData[CR.ActiveChar].AvatarTexture);
        // Example: slot prices 100 and 250 show "-350"; a total of 0 hides the text.
        if (totalPrice > 0)
        {
            this.allcointext.gameObject.SetActive(true);
            this.allcointext.text = "-"+ totalPrice.ToString();
        }
        else
        {
            this.allcointext.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the current count again, redrawing its display.
    /// </summary>
    public void UpdateIndi()
    {
        UpdateIndi(CurrentIndi);
    }

    /// <summary>
    /// Found in Awake; show the gem and soul costs as negative numbers.
    /// </summary>
    Text gemtext;
    Text allcointext;
    public GameObject GiftButton;
    /// <summary>
    /// Boost slot count of the active character, set by UpdateBoostBuild.
    /// </summary>
    int ActiveBoostSlots;
    public void UpdateIndi(int trgValue)
    {
        // Clamps to 0..6 without checking the gems held; the callers do that. The value goes to
        // the Menu_DimondIndiSc on DinondIndi, the first CurrentIndi of IndiAee show, and the
        // boost time grows per gem: UniversalBoostLength 10 and DimondBoostLengthBonus 2 with 3
        // gems give 16.
        trgValue = Mathf.Clamp(trgValue, 0, 6);
        CurrentIndi = trgValue;
        ((Menu_DimondIndiSc)GameObject.Find("DinondIndi").GetComponent(typeof(Menu_DimondIndiSc))).CurrentIndi = CurrentIndi;
        if (CurrentIndi > 0)
        {
            this.gemtext.gameObject.SetActive(true);
            this.gemtext.text = "-"+ CurrentIndi.ToString();
        }
        else
        {
            this.gemtext.gameObject.SetActive(false);
        }
        for (int i = 0; i < IndiAee.Length; i++)
        {
            if (i < CurrentIndi)
            {
                IndiAee[i].gameObject.SetActive(true);
            }
            else
            {
                IndiAee[i].gameObject.SetActive(false);
            }
        }
        BoostTimeText.text = (BD.UniversalBoostLength + CurrentIndi * BD.DimondBoostLengthBonus).ToString();
    }
}
