/*
 * Polls two popup buttons each frame: the first closes the popup, and the second opens the fixed
 * store link and then closes it. Start looks up the popup and stats controllers by scene object
 * name, so it must run before the first press is handled.
 */
using System;
using UnityEngine;

[Serializable]
public class RatePopupSc : MonoBehaviour
{
    private PopUpControlSc PopC;
    private Core_SesStatControlSc SSC;
    public Menu_BtnPopSc[] Btns;

    public RatePopupSc()
    {
    }

    public void Start()
    {
        this.PopC = (PopUpControlSc) GameObject.Find("PopupControl").GetComponent(typeof (PopUpControlSc));
        this.SSC = (Core_SesStatControlSc) GameObject.Find("SceneControl").GetComponent(typeof (Core_SesStatControlSc));
    }

    public void Update()
    {
        this.BtnUpdate();
    }

    public void BtnUpdate()
    {
        // Each flag is cleared before acting, so one press causes one close rather than one close
        // per frame.
        if (this.Btns[0].Active)
        {
            this.Btns[0].Active = false;
            this.StartCoroutine(this.PopC.ClosePopUp());
        }

        if (this.Btns[1].Active)
        {
            this.Btns[1].Active = false;
            Application.OpenURL("market://details?id=com.example.game&hl/");
            this.StartCoroutine(this.PopC.ClosePopUp());
        }
    }
}
