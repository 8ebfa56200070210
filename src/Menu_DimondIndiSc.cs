/*
 * Lets the player pick a count from 0 to 6 that lengthens the boost, shown as lit indicators plus
 * a duration text. Outside a session, Update handles three buttons. The first toggles between the
 * two MenuSwitch panels, and the other two step the count up and down. The count is also pulled
 * down whenever it exceeds the gems held. UpdateIndi clamps the value, refreshes the indicators
 * and text, then asks the main menu to rebuild the boost setup.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Menu/Menu_DimondIndiSc")]
[RequireComponent (typeof(BoxCollider))]
[Serializable]
public class Menu_DimondIndiSc : MonoBehaviour {
	public Transform[] IndiAee;
	public int CurrentIndi;
	private Core_BoostDataSc BD;
	private TextMesh TimeText;
	public Menu_BtnSc[] Btn;
	public GameObject[] MenuSwitch;
	private bool MenuOpend;
	private Core_SesStatControlSc SST;
	private Menu_MainSc Msc;

	public void Start () {
		SST = GameObject.Find("SceneControl").GetComponent<Core_SesStatControlSc>();
		Msc = GameObject.Find("MenuControl").GetComponent<Menu_MainSc>();
	}

	public void Update () {
		if (!GameInfo.SessionInProgress) {
			UpdateBtns();
			// For example, with 4 selected and only 2 gems held, the selection drops to 2.
			if (CurrentIndi > SST.Cur_Gems.GetValue()) {
				CurrentIndi = SST.Cur_Gems.GetValue();
				UpdateIndi();
			}
		}
	}

	public void Close() {
		Msc.WatchVideo.gameObject.SetActive(false);
		MenuOpend = false;
		MenuSwitch[0].SetActive(true);
		MenuSwitch[1].SetActive(false);
	}

	public void HideAll() {
		MessagePanelManager.instance.showMessagePanel(false);
	}

	public void OpenGemsBoostMenu() {
		if(!MenuOpend) {
			MenuOpend = true;
			MenuSwitch[0].SetActive(false);
			MenuSwitch[1].SetActive(true);
			var SubMenu = GameObject.Find("MenuControl").GetComponent<Menu_SubMenuSc>();
			if (SubMenu.ActiveMenu != 0)
				SubMenu.DeactivateAll();
		}
		var popupControl = GameObject.Find("PopupControl").GetComponent<PopUpControlSc>();
		popupControl.CallPopUp(PopMenu.BuyGems);
	}

	public void UpdateBtns () {
		if (Btn[0].Active) {
			if(!MenuOpend) {
				MenuOpend = true;
				MenuSwitch[0].SetActive(false);
				MenuSwitch[1].SetActive(true);
				HideAll();
				var SubMenu = GameObject.Find("MenuControl").GetComponent<Menu_SubMenuSc>();
				if (SubMenu.ActiveMenu != 0)
					SubMenu.DeactivateAll();
				// The gem purchase popup opens automatically only on the first opening, tracked by
				// the GemBoosterPOP preference.
				if (PlayerPrefs.GetInt("GemBoosterPOP") != 1) {
					PlayerPrefs.SetInt("GemBoosterPOP", 1); 
					var popupControl = GameObject.Find("PopupControl").GetComponent<PopUpControlSc>();
					popupControl.CallPopUp(PopMenu.BuyGems);
				}
			} else {
				MenuOpend = false;
				MenuSwitch[0].SetActive(true);
				MenuSwitch[1].SetActive(false);
			}
		}
		if (Btn[1].Active) {//Plus
			UpdateIndi(CurrentIndi + 1);
			// Going past the gems held offers a gem purchase when in-app buying is ready; the next
			// Update pulls the count back down to the gems held.
			if (CurrentIndi > SST.Cur_Gems.GetValue() && GameInfo.MainMenu.IPC.InAppReady) {
				GameInfo.MainMenu.MiniInApp.Call_BuyGems(1,1);
			}
		}
		if (Btn[2].Active)
			UpdateIndi(CurrentIndi - 1);
	}

	public void UpdateIndi() {
		UpdateIndi(CurrentIndi);
	}

	public void UpdateIndi(int trgValue) {
		if (!BD) {
			BD = GameObject.Find("BoostData").GetComponent<Core_BoostDataSc>();
		}
		if (!TimeText)
			TimeText = transform.FindChild("BoostTimeText").GetComponent<TextMesh>();
		// The clamp to 0 to 6 does not depend on how many indicators IndiAee holds.
		trgValue = Mathf.Clamp(trgValue, 0, 6);
		CurrentIndi = trgValue;
		for (int i = 0; i < IndiAee.Length; i++) {
			// Indicators below the count show their "on" child; the rest show their base renderer.
			if (i < CurrentIndi) {
				IndiAee[i].renderer.enabled = false;
				IndiAee[i].FindChild("Boost_Dimpndindi_On").renderer.enabled = true;
			} else {
				IndiAee[i].renderer.enabled = true;
				IndiAee[i].FindChild("Boost_Dimpndindi_On").renderer.enabled = false;
			}
		}
		// For example, with a base length of 10 and a bonus of 2, a count of 3 shows 16 followed
		// by the localized seconds label.
		TimeText.text = (BD.UniversalBoostLength + (CurrentIndi * BD.DimondBoostLengthBonus)) + " " + Singleton<LocalizationController>.Instance.GetStr("SEC_ID");
		GameInfo.MainMenu.UpdateBoostBuild();
	}
}
