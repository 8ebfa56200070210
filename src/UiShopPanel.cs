using UnityEngine;

/// <summary>
/// The shop panel of the main menu; it offers the starter pack. Only one of the shop, message and
/// ability panels is open at a time.
/// </summary>
public class UiShopPanel : MonoBehaviour
{
	// The starter pack on offer; GiftPackPanelManager bills this entry.
	public StartUpInApp StartInAppEntry;
	// The shop's starter-pack item, shown with StartInAppEntry when the panel opens.
	public StartUpShopItem StartUpItem;

	public void Show()
	{
		if (PlayPanelManager.instance.Uiability.gameObject.activeInHierarchy)
		{
			PlayPanelManager.instance.Uiability.Hide();
		}

		if (MessagePanelManager.instance.messagePanel.activeInHierarchy)
		{
			MessagePanelManager.instance.showMessagePanel(false);
		}

		this.gameObject.SetActive(true);
		if (StartUpItem != null)
		{
			StartUpItem.InitView(StartInAppEntry);
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the starter-pack purchase panel for the clicked entry, as the main menu's gift button
	/// does; the purchase itself happens on its buy button.
	/// </summary>
	public void ClickItem(StartUpInApp entry)
	{
		StartInAppEntry = entry;
		GiftPackPanelManager.instance.showGiftPack(true);
	}
}
