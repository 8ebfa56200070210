/*
 * Shows or hides a gift-pack panel and handles its buttons. Awake registers the shared static
 * instance and applies initIsActive. "BuyButton" starts a purchase of the shop's start-in-app
 * entry. The first callback passed to PaymentTool.PurchaseProduct adds the entry's souls and gems
 * to the stored totals and marks a character as bought. It then refreshes the menu, records the
 * special purchase, and hides the gift button and this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GiftPackPanelManager : MonoBehaviour {
	public static GiftPackPanelManager instance;
	public GameObject giftpackPanel;
	public bool initIsActive;
	public Text CountTime;
	

	void Awake() {

		// Only the first instance to wake becomes the shared one; later instances still apply
		// their own initIsActive below.
		if (instance == null) {
			instance = this;
		}
		showGiftPack(initIsActive);

	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
	}
	
		
	public void showGiftPack(bool isshow) {
		if(isshow) {
			giftpackPanel.SetActive(true);
		}
		else {
			giftpackPanel.SetActive(false);
		}
	}
	
	public void ButtonOnClick(string name) {
		Sound.PlayBtnClick();
		switch(name) {
        case "BuyButton":
            var entry = PlayPanelManager.instance.Uimain.ShopPanel.StartInAppEntry;
		// Found before the purchase starts so the callback can index its CharacterData with the
		// entry's character index.
		var CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		PaymentTool.PurchaseProduct(entry.PurchaseId, string.Empty, delegate
		{
			Debug.Log(entry.Type);
			(IntEnc.DeSerializeFromStr("Player_Souls", 0) + entry.StartUpAddSouls).SerializeStr("Player_Souls");
			(IntEnc.DeSerializeFromStr("Player_Gems", 0) + entry.StartUpAddGems).SerializeStr("Player_Gems");
			// The owned flag is saved under "Char_" plus the character's name, alongside the
			// in-memory Bought flag.
			PlayerPrefs.SetInt("Char_" + CR.CharacterData[entry.StartUpAddCharacterIndex].Name, 1);
			CR.CharacterData[entry.StartUpAddCharacterIndex].Bought = true;    
			PlayPanelManager.instance.Uimain.SetAfterBuy();
			StartCoroutine(GameInfo.MainMenu.BuyCharacterAnim());
			GameObject.Find("SceneControl").GetComponent<Core_SesStatControlSc>().AddCurrency(entry.StartUpAddSouls, entry.StartUpAddGems);
			SPlayerPrefs.SetInt("IsSpecBuy", 1);
	        PlayerPrefs.Save();
            PlayPanelManager.instance.Uimain.GiftButton.SetActive(false);
            showGiftPack(false);
		} , delegate { });
            break;
		case "CloseButton":
			showGiftPack(false);	
			break;
		default:
			break;
		}

	}
	
	 public void SetCountTime(string time)
	 {
		 CountTime.text = time;

	 }

}
