/*
 * Drives a character panel with two tabs, one showing task progress and stars for the level after
 * PlayerLevel, the other showing pickup levels, while it hides the sibling UI under beforeUI.
 * Awake caches three scene components by object name and then applies initIsActive, so those
 * objects must exist when the panel first loads. Opening runs showMessagePanel(true), then
 * HideBeforeUi, then ShowProgressOrAbilities(true), then UpdateProgressTask, and the tab buttons
 * route through ButtonOnClick. Other panels reach it through the static instance, and a banner ad
 * shows while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanelManager : MonoBehaviour
{
	private Core_LevelControlSc LC;

	private Core_BoostDataSc BD;

	/// <summary>
	/// Set by the first instance to wake; a later instance leaves it pointing at the first one.
	/// </summary>
	public static MessagePanelManager instance;

	public GameObject messagePanel;

	public bool initIsActive;

	public GameObject progress;

	public GameObject proSelect;

	public GameObject abilities;

	public GameObject abiSelect;

	public GameObject beforeUI;

	public Text rolename;

	public Text[] LevelText;

	public OverTask[] Lines;

	public GameObject[] starReplace;

	public Transform[] Items;

	public GameObject[] nextRewards;

	private Core_CharacteReaderSc CRSC;

	private void Awake()
	{
		if (MessagePanelManager.instance == null)
		{
			MessagePanelManager.instance = this;
		}
		// All three lookups run only while LC is unset, so BD and CRSC are filled in the same pass
		// as LC.
		if (this.LC == null)
		{
			this.LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
			this.BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
			this.CRSC = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		// Runs after the lookups because opening the panel reads CRSC, LC and BD.
		this.showMessagePanel(this.initIsActive);
	}

	private void OnEnable()
	{
		Adunion4Unity.Instance.ShowBanner("8");
	}

	private void OnDisable()
	{
		Adunion4Unity.Instance.CloseBanner();
	}

	public void showMessagePanel(bool isshow)
	{
		if (isshow)
		{
			// The parent of beforeUI is switched on first so the children toggled below become
			// active in the hierarchy.
			if (!this.beforeUI.transform.parent.gameObject.activeInHierarchy)
			{
				this.beforeUI.transform.parent.gameObject.SetActive(true);
			}
			this.HideBeforeUi();
			// The object named DinondIndi must be active on every open, since GameObject.Find
			// skips inactive objects.
			Menu_DimondIndiSc menu_DimondIndiSc = (Menu_DimondIndiSc)GameObject.Find("DinondIndi").GetComponent(typeof(Menu_DimondIndiSc));
			menu_DimondIndiSc.Close();
			this.messagePanel.SetActive(true);
			// The role name comes from the CharacterData entry indexed by ActiveChar.
			this.rolename.text = string.Empty + this.CRSC.CharacterData[this.CRSC.ActiveChar].RealName;
			this.ShowProgressOrAbilities(true);
		}
		else
		{
			// Closing hides every child of beforeUI, reward slots included, but leaves beforeUI
			// itself and its parent active.
			this.HideAllBeforeUi();
			this.messagePanel.SetActive(false);
		}
	}

	/// <summary>
	/// The current state of messagePanel picks the direction, and opening also hides the shop, the
	/// ability panel and plusObj.
	/// </summary>
	public void ShowOrHidePanel()
	{
		if (this.messagePanel.activeInHierarchy)
		{
			this.showMessagePanel(false);
		}
		else
		{
			this.showMessagePanel(true);
			if (PlayPanelManager.instance.Uimain.ShopPanel.gameObject.activeInHierarchy)
			{
				PlayPanelManager.instance.Uimain.ShopPanel.Hide();
			}
			if (PlayPanelManager.instance.Uiability.gameObject.activeInHierarchy)
			{
				PlayPanelManager.instance.Uiability.Hide();
			}
			PlayPanelManager.instance.Uimain.plusObj.SetActive(false);
		}
	}

	/// <summary>
	/// Each branch flips a tab's content and its selection marker as a pair, refreshes that tab's
	/// data, and shows reward slots only on the progress tab.
	/// </summary>
	public void ShowProgressOrAbilities(bool showpro)
	{
		if (showpro)
		{
			this.progress.SetActive(true);
			this.proSelect.SetActive(true);
			this.abilities.SetActive(false);
			this.abiSelect.SetActive(false);
			this.UpdateProgressTask();
			this.showOrhideReward(true);
		}
		else
		{
			this.progress.SetActive(false);
			this.proSelect.SetActive(false);
			this.abilities.SetActive(true);
			this.abiSelect.SetActive(true);
			this.UpdatePickUpData();
			this.showOrhideReward(false);
		}
	}

	/// <summary>
	/// beforeUI itself is switched on and only its children are hidden, except instantiated reward
	/// slots, which Unity names with a (Clone) suffix.
	/// </summary>
	public void HideBeforeUi()
	{
		this.beforeUI.SetActive(true);
		foreach (Transform child in this.beforeUI.transform)
		{
			if (child.gameObject.name != "rewardslot(Clone)")
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	public void HideAllBeforeUi()
	{
		foreach (Transform child in this.beforeUI.transform)
		{
			child.gameObject.SetActive(false);
		}
	}

	public void showOrhideReward(bool isshow)
	{
		foreach (Transform child in this.beforeUI.transform)
		{
			if (child.gameObject.name == "rewardslot(Clone)")
			{
				child.gameObject.SetActive(isshow);
			}
		}
	}

	/// <summary>
	/// Names other than the three cases, and a null name, only play the click sound.
	/// </summary>
	public void ButtonOnClick(string name)
	{
		Sound.PlayBtnClick();
		if (name != null)
		{
			switch (name)
			{
			case "Progressbutton":
				this.ShowProgressOrAbilities(true);
				break;
			case "Abilitiesbutton":
				this.ShowProgressOrAbilities(false);
				break;
			case "CloseButton":
				this.showMessagePanel(false);
				break;
			}
		}
	}

	/// <summary>
	/// Fills four labels as current, next, current, next, so LevelText needs at least four entries;
	/// for lv 5 they read 5, 6, 5, 6.
	/// </summary>
	public void SetLevelText(int lv)
	{
		this.LevelText[0].text = lv.ToString();
		this.LevelText[1].text = (lv + 1).ToString();
		this.LevelText[2].text = lv.ToString();
		this.LevelText[3].text = (lv + 1).ToString();
	}

	/// <summary>
	/// Lines needs at least as many entries as the task list of the level after PlayerLevel.
	/// </summary>
	public void UpdateProgressTask()
	{
		for (int i = 0; i < this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks.Length; i++)
		{
			MainTask mainTask = this.LC.GetLevelData(this.LC.PlayerLevel + 1).LevelChallange.tasks[i];
			// DisplayObjective_1 starts a coroutine that sets the line's star before its first
			// yield, so the stars are already current when they are counted below.
			this.Lines[i].DisplayObjective_1(mainTask.GetMessage(), mainTask.counter, mainTask.limmit, i);
		}
		// Counts lit stars among the first three lines by the active state of each line's child
		// named star.
		int litStars = 0;
		for (int i = 0; i < 3; i++)
		{
			if (this.Lines[i].gameObject.transform.FindChild("star").gameObject.activeInHierarchy)
			{
				litStars++;
			}
		}
		for (int i = 0; i < 3; i++)
		{
			if (i < litStars)
			{
				this.starReplace[i].SetActive(true);
			}
			else
			{
				this.starReplace[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Pairs the first six PickUpData entries with the six Items by child name; a level of zero
	/// shows the bgblack cover and hides the number and its icon.
	/// </summary>
	public void UpdatePickUpData()
	{
		for (int i = 0; i < 6; i++)
		{
			((Text)this.Items[i].FindChild("Text").GetComponent(typeof(Text))).text = Singleton<LocalizationController>.Instance.GetStr(this.BD.PickUpData[i].Name);
			// GetLevel(true) is called again for the label below; for a multiplier pickup each
			// call lowers and then restores CurrentLevel.
			if (this.BD.PickUpData[i].GetLevel(true) != 0)
			{
				this.Items[i].FindChild("bgblack").gameObject.SetActive(false);
				this.Items[i].FindChild("num").gameObject.SetActive(true);
				((Text)this.Items[i].FindChild("num").GetComponent(typeof(Text))).text = this.BD.PickUpData[i].GetLevel(true).ToString();
				this.Items[i].FindChild("num_icon").gameObject.SetActive(true);
			}
			else
			{
				this.Items[i].FindChild("bgblack").gameObject.SetActive(true);
				this.Items[i].FindChild("num").gameObject.SetActive(false);
				this.Items[i].FindChild("num_icon").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides every slot, then index 1 shows slot 1 only, 2 shows slots 0 and 2, and 3 shows all
	/// three; any other value leaves them all hidden.
	/// </summary>
	public void SetNextRewards(int index)
	{
		for (int i = 0; i < this.nextRewards.Length; i++)
		{
			this.nextRewards[i].SetActive(false);
		}
		switch (index)
		{
		case 1:
			this.nextRewards[1].SetActive(true);
			break;
		case 2:
			this.nextRewards[0].SetActive(true);
			this.nextRewards[2].SetActive(true);
			break;
		case 3:
			this.nextRewards[0].SetActive(true);
			this.nextRewards[1].SetActive(true);
			this.nextRewards[2].SetActive(true);
			break;
		}
	}

	public void SetNextRewardIcon(int index, RevardTicket reward)
	{
		// Only indexes past the end are rejected; the icon, badge and label are found by child
		// name under the chosen slot.
		if (index >= this.nextRewards.Length)
		{
			return;
		}
		Transform icon = this.nextRewards[index].transform.FindChild("icon1");
		Transform levelBadge = this.nextRewards[index].transform.FindChild("num");
		Transform label = this.nextRewards[index].transform.FindChild("Text");
		Sprite sprite = Resources.Load<Sprite>("Texture2D/Main/SkillSprite/" + reward.TextureS);
		// When the sprite is not found in Resources, the icon keeps its previous sprite.
		if (sprite != null)
		{
			icon.GetComponent<Image>().sprite = sprite;
		}
		// The badge is hidden first so an earlier reward's badge does not linger; a nonzero Level
		// shows Level + 1, so Level 2 reads 3.
		levelBadge.gameObject.SetActive(false);
		if (reward.Level != 0)
		{
			levelBadge.gameObject.SetActive(true);
			levelBadge.FindChild("numtext").GetComponent<Text>().text = (reward.Level + 1).ToString();
		}
		label.GetComponent<Text>().text = Singleton<LocalizationController>.Instance.GetStr(reward.Description);
	}
}
