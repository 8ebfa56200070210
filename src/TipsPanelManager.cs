/*
 * Singleton panel that announces a reward. ShowTips shows the panel with only the icon at the
 * given index active and the count as "+N", and clicking SureButton hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsPanelManager : MonoBehaviour {

    /// <summary>
    /// The first instance to wake becomes the singleton; later ones still hide their own panel.
    /// </summary>
    public static TipsPanelManager instance;
    public GameObject TipsPanel;

    public GameObject[] Icons;
    public Text num;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        TipsPanel.SetActive(false);
    }

    public void ShowTips(int index,int count)
    {
        TipsPanel.SetActive(true);
        for (int i = 0; i < Icons.Length; i++)
        {
            Icons[i].SetActive(false);
        }

        // index must be within Icons. For example, ShowTips(1, 5) shows the second icon with "+5".
        Icons[index].SetActive(true);
        num.text = ("+" + count);
    }

    public void ButtonClick(string name)
    {
        Sound.PlayBtnClick();
        switch (name)
        {
            case "SureButton":
                TipsPanel.SetActive(false);
                break;
            
        }
    }
}
