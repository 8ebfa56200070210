/*
 * Drives the in-run UI: pause, resume and menu buttons, score, souls, gems and meter texts, the
 * morph slider, tutorial and guide panels, ability icons and timed bottom messages. Awake keeps
 * the first instance as a static singleton, looks up the pause and character controllers and the
 * menu scripts, starts a delayed ad, then shows or hides the panel according to initIsActive.
 * Button presses arrive by name through ButtonOnClick, which plays a click sound and passes pause,
 * resume, exit and boost actions to those controllers. Showing the panel hides the BeforeUI
 * objects, and hiding it shows them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayPanelManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; later instances leave it unchanged.
    /// </summary>
    public static PlayPanelManager instance;
    private TempPauseBtn TPB;
    private Core_CharacterControllerSc CC;
    public UiMainMenu Uimain;
    public UiAbilityPanel Uiability;

    public GameObject playPanel;
    public bool initIsActive;
    public Text Score_Text;
    public Text Souls_Text;
    public GameObject pause;
    public GameObject resume;
    public GameObject menu;
    public Slider MorphSlider;
    public GameObject[] BeforeUI;
    public Text Gems_Text;
    public GameObject Gems_icon;
    public Text Meter_Text;
    public GameObject Meter_icon;

    public GameObject topMessage;
    public GameObject changemodel;

    public GameObject bottomMessage;
    public GameObject bottom_Icon;

    public GameObject[] Ability_Icon;
    public GameObject TurPanel;

    public GameObject guidePanel;
    public GameObject[] guideProcess;

    public GameObject[] Icons;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Each reference is looked up only if still empty; GameObject.Find returns null when the
        // named object is absent, and the following GetComponent call then throws.
        if (TPB == null)
        {
            TPB = (TempPauseBtn)GameObject.Find("GameGui").GetComponent(typeof(TempPauseBtn));
        }
        if (CC == null)
        {
            CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        }
        if (Uimain == null)
        {
            Uimain = FindObjectOfType<UiMainMenu>();
        }
        if (Uiability == null)
        {
            Uiability = FindObjectOfType<UiAbilityPanel>();
        }

		  StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01, AdMangager.Instance.mainmdelaytime, null, null));
        showPlayPanel(initIsActive);
    }

    /// <summary>
    /// Showing resets the slider to 0, leaves only the pause button of the three visible, and hides
    /// the bottom message, meter and gems; hiding only toggles the panel and BeforeUI.
    /// </summary>
    public void showPlayPanel(bool isshow)
    {
        if (isshow)
        {
            SetSlider(0);
            playPanel.SetActive(true);
            pause.SetActive(true);
            menu.SetActive(false);
            resume.SetActive(false);
            ShowOrHideBeforeUi(false);
            HidebottomMessage();
            SetMeterTextActive(false);
            SetGemsTextActive(false);
        }
        else
        {
            playPanel.SetActive(false);
            ShowOrHideBeforeUi(true);
        }
    }

    public void SetPauseButton(bool isshow)
    {
        pause.SetActive(isshow);
    }

    public void ShowOrHideBeforeUi(bool isshow)
    {
        for (int i = 0; i < BeforeUI.Length; i++)
        {
            BeforeUI[i].SetActive(isshow);
        }
    }

    void Update()
    {
        // Escape acts as the pause button only while that button is visible, so a second press
        // cannot pause again.
        if (pause.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ButtonOnClick("PauseButton");
            }

        }
    }
    public void ButtonOnClick(string name)
    {
        Sound.PlayBtnClick();
		  switch (name)
		  {
		  // Swaps the pause button for resume and menu; ResumeButton reverses this, shows a banner
		  // and closes any open skip panel.
		  case "PauseButton":
				pause.SetActive (false);
				resume.SetActive (true);
				menu.SetActive (true);
				TPB.PauseStart ();

				break;

		  // Asks for confirmation through the pause panel instead of leaving at once.
		  case "MainButton":
				if (SkipPanelManager.instance.skipPanel.activeInHierarchy) {
					 SkipPanelManager.instance.skipPanel.SetActive (false);
				}
				PausePanelManager.instance.SetSureExitPanel(true);
				TPB.settime (false);
				break;

		  case "ResumeButton":
				pause.SetActive (true);
				menu.SetActive (false);
				resume.SetActive (false);
				TPB.PauseEnd ();
				Adunion4Unity.Instance.ShowBanner ("7");
				if (SkipPanelManager.instance.skipPanel.activeInHierarchy) {
					 SkipPanelManager.instance.skipPanel.SetActive (false);
				}
				break;

		  // Boost fires once, then its button stays hidden until SetChangemodelActive or
		  // ShowTurPanel(false) shows it again.
		  case "Changemodel":
				CC.ActivateBoost ();
				SetChangemodelActive (false);
				break;

		  // Closing the tutorial panel through ShowTurPanel(false) also brings back the
		  // changemodel and pause buttons.
		  case "SureButton":
				TPB.settime(false);
				ShowTurPanel(false);
				TPB.DeactivateTutMorphSplash ();
				break;
		  }
    }

    public void BackToMenu()
    {
        showPlayPanel(false);
        TPB._BackToMenu();
    }

    /// <summary>
    /// 本回合教学
    /// </summary>
    public void ShowTurPanel(bool isshow)
    {
        if (isshow)
        {
            changemodel.SetActive(false);
            pause.SetActive(false);
            TurPanel.SetActive(true);
        }
        else
        {
            TurPanel.SetActive(false);
            changemodel.SetActive(true);
            pause.SetActive(true);
        }
    }

    public void SetScoreText(string text)
    {
        Score_Text.text = text;
    }

    public void SetSoulsText(string text)
    {
        Souls_Text.text = text;
    }

    public void SetMeterText(string text)
    {
        Meter_Text.text = text;
    }

    public void SetGemsText(string text)
    {
        Gems_Text.text = text;
    }

    public void SetGemsTextActive(bool isshow)
    {
        Gems_Text.gameObject.SetActive(isshow);
        Gems_icon.SetActive(isshow);
    }

    public void SetMeterTextActive(bool isshow)
    {
        Meter_Text.gameObject.SetActive(isshow);
        Meter_icon.SetActive(isshow);
    }

    /// <summary>
    /// The argument is compared with playPanelMessage values: Meter hides after three seconds, Gem
    /// hides at once, and any other value does nothing.
    /// </summary>
    public void HideTopMessage(int isshow)
    {
        if (isshow == (int)playPanelMessage.Meter)
        {
            Invoke("HideTopMessage_meter", 3.0f);
        }
        else if (isshow == (int)playPanelMessage.Gem)
        {
            SetGemsTextActive(false);
        }
    }

    public void HideTopMessage_meter()
    {
        SetMeterTextActive(false);
    }

    public void SetSlider(float value)
    {
        MorphSlider.value = value;
    }

    public void SetChangemodelActive(bool isshow)
    {
        changemodel.SetActive(isshow);
    }

    public void ShowbottomMessage(bool isshow,string des)
    {
        if (isshow)
        {
            bottomMessage.SetActive(true);
            // The icon copies the main menu's head icon sprite as it is at the time of the call.
            bottom_Icon.GetComponent<Image>().sprite = Uimain.HeadIcon.sprite;
            bottomMessage.transform.FindChild("MessageText2").gameObject.GetComponent<Text>().text = des;
            // A newer message restarts the three seconds.
            CancelInvoke("HidebottomMessage");
            Invoke("HidebottomMessage", 3.0f);
        }
    }

    public void HidebottomMessage()
    {
        bottomMessage.SetActive(false);
    }

    /// <summary>
    /// Only icon group num-1 is shown; its Icon_1 gets the add-button sprite and Icon_2..Icon_num
    /// copy skillBtns[0]..[num-2]. With num 3, group 2 shows and Icon_2, Icon_3 take skillBtns 0
    /// and 1; num 0 hides all four groups and assigns nothing.
    /// </summary>
    public void SetAbilityIcon(int num)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == num - 1)
            {
                Ability_Icon[i].SetActive(true);
            }
            else
            {
                Ability_Icon[i].SetActive(false);
            }
        }

        for (int i = 1; i <= num; i++)
        {
            if (i == 1)
            {
                Ability_Icon[num - 1].transform.FindChild("Icon_" + i).GetComponent<Image>().sprite = Uimain.AddBtnImage.sprite;
            }
            else
            {
                Ability_Icon[num - 1].transform.FindChild("Icon_" + i).GetComponent<Image>().sprite = Uimain.skillBtns[i - 2].GetComponent<Image>().sprite;
            }
        }
    }

    public void ShowGuidePanel(bool isshow)
    {
        guidePanel.SetActive(isshow);
    }

    /// <summary>
    /// Hides every guide step, then shows step id; -1 leaves all of them hidden.
    /// </summary>
    public void ShowGuideProcess(int id)
    {
        for (int i = 0; i < guideProcess.Length; i++)
        {
            guideProcess[i].SetActive(false);
        }
        if (id != -1)
        {
            guideProcess[id].SetActive(true);
        }
    }

    public void SetIcons_0_active(bool isshow)
    {
        Icons[0].SetActive(isshow);
    }
    public void SetIcons_1_active(bool isshow)
    {
        Icons[1].SetActive(isshow);
    }
    public void SetIcons_2_active(bool isshow)
    {
        Icons[2].SetActive(isshow);
    }
}
