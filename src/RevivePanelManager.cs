/*
 * Drives the revive panel UI and forwards its button clicks to the resurrect window script. Awake
 * makes the first instance the static singleton, caches the resurrect window and session stats by
 * scene object name, then applies the initial visibility. Showing the panel hides the pause button
 * and switches the shared play panel to a gem display. Hiding it brings the pause button back
 * after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevivePanelManager : MonoBehaviour
{
    public static RevivePanelManager instance;
    private Menu_GuiRessurectSc RessurectSc;
    private Core_SesStatControlSc StatControlSc;
    public GameObject revivePanel;
    public Text diamond_num;
    public Text RemainTime;
    public bool initIsActive;
    public GameObject pausebutton;
    public GameObject[] missionItems;
    public GameObject mission;
    public GameObject ResurrectButton;

    private void Awake()
    {
        // Only the first Awake claims the singleton; later instances still initialise but cannot
        // be reached through instance.
        if (instance == null)
        {
            instance = this;
        }

        if (RessurectSc == null)
        {
            RessurectSc = (Menu_GuiRessurectSc) GameObject.Find("Gui_RessurectWindow").GetComponent(typeof(Menu_GuiRessurectSc));
        }

        if (StatControlSc == null)
        {
            StatControlSc = (Core_SesStatControlSc) GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        }

        // This must come after both lookups, because the show branch reads StatControlSc.
        ShowRevivePanel(initIsActive);
    }

    public void ShowRevivePanel(bool isshow)
    {
        if (isshow)
        {
            revivePanel.SetActive(true);
            pausebutton.SetActive(false);
            ResurrectButton.SetActive(false);
            // The displayed cost is one more than the resurrections used so far, so 2 earlier
            // revives show 3.
            diamond_num.text = string.Empty + (StatControlSc.Ressurections + 1);
            // The free resurrect button appears only when the stored flag is exactly 1; a missing
            // key reads as -1 and keeps it hidden.
            if (PlayerPrefs.GetInt("FirstFreeResurrect", -1) == 1)
            {
                ResurrectButton.SetActive(true);
            }

            PlayPanelManager.instance.SetChangemodelActive(false);
            ShowReviveTop();
        }
        else
        {
            // The pause button returns 2.2 seconds later through Invoke, which finds
            // delayShowPauseButton by its name, so that method must keep this exact name.
            Invoke("delayShowPauseButton", 2.2f);
            revivePanel.SetActive(false);
        }
    }

    public void delayShowPauseButton()
    {
        pausebutton.SetActive(true);
    }

    public void ShowReviveTop()
    {
        PlayPanelManager.instance.SetGemsTextActive(true);
        PlayPanelManager.instance.SetMeterTextActive(false);
        PlayPanelManager.instance.SetGemsText(StatControlSc.Cur_Gems.ToString());
    }

    public void showRemainTime(string str)
    {
        RemainTime.text = str;
    }

    public void ButtonOnClick(string buttonname)
    {
        Sound.PlayBtnClick();
        if (buttonname == "YesButton")
        {
            RessurectSc.yesbutton();
        }
        else if (buttonname == "NoButton")
        {
            RessurectSc.nobutton();
        }
        else if (buttonname == "FreeButton")
        {
            RessurectSc.freebutton();
        }
    }

    public void SetAlmostCount(bool isshow, int count)
    {
        if (isshow)
        {
            mission.SetActive(true);
            // Needs at least three mission items. The first count items are shown, so count 2
            // shows items 0 and 1 and hides item 2.
            for (int i = 0; i < 3; i++)
            {
                if (i < count)
                {
                    missionItems[i].SetActive(true);
                }
                else
                {
                    missionItems[i].SetActive(false);
                }
            }
        }
        else
        {
            mission.SetActive(false);
        }
    }

    public void SetAlmostThereText(int count, string text)
    {
        missionItems[count].transform.FindChild("Text").GetComponent<Text>().text = text;
    }
}
