/*
 * Shows or hides an exit confirmation panel. The panel starts in the inspector-set state, and
 * Escape or the close button hides it. The confirm button quits the application. Each time the
 * component is enabled, it starts a delayed ad coroutine.
 */
using UnityEngine;

public class ExitPanelManager : MonoBehaviour {

    public static ExitPanelManager instance;
    public GameObject exitPanel;

    public bool initIsActive = false;

    void Awake()
    {
        // Only the first instance becomes the static reference, but every copy still applies its
        // initial panel state.
        if (instance == null)
        {
            instance = this;
        }
        showExitPanel(initIsActive);
        
    }


    void OnEnable()
    {
        StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd04, AdMangager.Instance.exitdelaytime));

    }

    void OnDisable()
    {
    }

    public void showExitPanel(bool isshow)
    {
        if (isshow)
        {
            exitPanel.SetActive(true);
        } else
        {
            exitPanel.SetActive(false);
        }
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showExitPanel(false);
        }
    }

    public void ButtonOnClick(string name)
    {
        Sound.PlayBtnClick();
        // Unmatched button names only play the click sound.
        switch (name)
        {
            case "SureButton":
                Application.Quit();
                break;
            case "CloseButton":
                showExitPanel(false);
                break;
            default:
                break;
        }
    }

}
