/*
 * Shows and hides the LoadData object, which Start hides at first.
 */
using UnityEngine;


public class UiLoadDataPanel : MonoBehaviour
{
    public GameObject LoadData;
    public void Show()
    {
        LoadData.SetActive(true);
    }

    public void Hide()
    {
        LoadData.SetActive(false);
    }
    void Start()
    {
        LoadData.SetActive(false);
    }
}
