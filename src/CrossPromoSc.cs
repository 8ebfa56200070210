/*
 * Each frame, unless isExit is set, polls two popup buttons. The first closes the popup; the
 * second opens a store page and then closes it. Each button's Active flag is cleared before
 * acting, so one press is handled once. DelayBuy sends FreeBuy with 10 to the menu controller and
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrossPromoSc : MonoBehaviour {
	private PopUpControlSc PopC;
	private Core_SesStatControlSc SSC;

	public Menu_BtnPopSc[] Btns;

	public bool isExit;
	// Use this for initialization
	void Start () {
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find ("SceneControl").GetComponent (typeof(Core_SesStatControlSc));
	}
	
	// Update is called once per frame
	void Update () {
		if (!isExit) {
			BtnUpdate ();
		}
	}
	public void BtnUpdate() {
		
		// Btns needs at least two entries; index 0 is close and index 1 is the store link.
		if (Btns [0].Active) {
			Btns [0].Active = false;
			StartCoroutine(PopC.ClosePopUp());
		}
		if (Btns [1].Active) {
			Btns [1].Active = false;
			Application.OpenURL("market://details?id=com.torritix.ZombieRHD");
			StartCoroutine(PopC.ClosePopUp());
		}
	}
	
	public void DelayBuy() {
		GameObject.Find("MenuControl").SendMessage("FreeBuy",10);
		StartCoroutine(PopC.ClosePopUp());
	}

}
