/*
 * Builds and runs the pre-game boost screen. IniStatMenu finds the scene controllers and puts
 * every element under one holder transform: character icon, name, start button, boost slot icons
 * and currency counters. Btn[0] is the start button and Btn[1..3] are the three boost slots. In
 * Update, Start subtracts the boost cost from the saved souls, starts the game session and
 * destroys the screen. A slot press opens a list of every boost power; choosing one writes it into
 * that slot and refreshes the labels. IniStatMenu must run before Update, because Btn is empty
 * until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Menu_StatMenuSc : MonoBehaviour
{
	private List<Menu_BtnSc> Btn = null;
	
	private Menu_BackPlateConfigSc BM = default(Menu_BackPlateConfigSc);
	
	private Core_SceneControlSc SC = default(Core_SceneControlSc);
	
	private Core_SesStatControlSc SSC = default(Core_SesStatControlSc);
	
	private Core_CharacterControllerSc PC = default(Core_CharacterControllerSc);
	
	public Transform CharIcon = null;
	
	private Camera GuiCam = default(Camera);
	
	public Transform CharacterName = null;
	
	public Transform StartBtn = null;
	
	public Transform[] AbilAcions = null;
	
	public float AbilIconsScale = 0f;
	
	public float AbilIconsDist = 0f;
	
	private Transform MenuTrans = default(Transform);
	
	private TextMesh SoulText = default(TextMesh);
	
	private TextMesh GemText = default(TextMesh);
	
	public BoostPower[] ActiveBoostPowers = null;
	
	private bool BoostMenuActive = false;
	
	private int TrgSlot = 0;
	
	private Transform BoostMenuHolder = default(Transform);
	
	private List<Menu_BtnSc> BoostBtns = null;
	
	public BoostBuildPower[] BoostPowerData = null;
	
	/// <summary>
	/// The lists are created here so IniStatMenu can Clear and Add without a null check.
	/// </summary>
	public Menu_StatMenuSc()
	{
		Btn = new List<Menu_BtnSc>();
		BoostBtns = new List<Menu_BtnSc>();
	}
	
	public void Start()
	{
	}
	
	public void IniStatMenu()
	{
		this.SC = (Core_SceneControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SceneControlSc));
		this.SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		this.PC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		this.BM = (Menu_BackPlateConfigSc)this.transform.GetComponent(typeof(Menu_BackPlateConfigSc));
		this.GuiCam = GameObject.Find("Menu Camera").camera;
		this.Btn.Clear();
		// Every created element is parented here, so DeactivateStatMenu removes the whole screen
		// with one Destroy.
		MenuTrans = new GameObject().transform;
		MenuTrans.parent = this.transform;
		MenuTrans.position = Vector3.zero;
		Transform charIconTrans = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Menu/CharacterIconBackplate", typeof(Transform)));
		charIconTrans.localPosition = Vector3.zero;
		charIconTrans.localEulerAngles = new Vector3(90.0f,180.0f,0.0f);
		charIconTrans.parent = this.MenuTrans;
		charIconTrans.name = "Char Icon";
		this.CharIcon = charIconTrans;
		this.CharIcon.position = BM.BackPlateSlide[0].FindChild("WidthPoint").position;
		Transform nameTrans = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Menu/BasicMenuText", typeof(Transform)));
		nameTrans.parent = this.MenuTrans;
		this.CharacterName = nameTrans;
		Transform startBtnTrans = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Menu/StartBtn", typeof(Transform)));
		startBtnTrans.localEulerAngles = new Vector3(90.0f,180.0f,0.0f);
		startBtnTrans.parent = this.MenuTrans;
		startBtnTrans.name = "StartBtn";
		this.StartBtn = startBtnTrans;
		// Places the start button at the viewport's bottom-right corner, at depth 0.5 from the GUI
		// camera.
		this.StartBtn.position = this.GuiCam.ViewportToWorldPoint(new Vector3(1.0f,0.0f,0.5f));
		this.Btn.Add((Menu_BtnSc)this.StartBtn.GetComponent(typeof(Menu_BtnSc)));
		Vector3 anchorViewport = this.GuiCam.WorldToViewportPoint(this.CharIcon.FindChild("AnchorPoint").position);
		// Puts the name halfway between the icon's anchor and the right edge of the screen; an
		// anchor at x 0.2 gives x 0.6.
		anchorViewport.x = (1.0f+anchorViewport.x)*0.5f;
		this.CharacterName.position = this.GuiCam.ViewportToWorldPoint(anchorViewport);
		((TextMesh)this.CharacterName.GetComponent(typeof(TextMesh))).text = Singleton<LocalizationController>.Instance.GetStr("WOLF_RIDER");
		this.AbilAcions = new Transform[9];
		{
			// Nine slots are created, but only three survive the grid pass below.
			for (int n = 0; (n < 9); ++n)
			{
				Transform iconTrans = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Menu/IconBackplate", typeof(Transform)));
				iconTrans.localPosition = Vector3.zero;
				iconTrans.localEulerAngles = new Vector3(90.0f,180.0f,0.0f);
				iconTrans.parent = this.MenuTrans;
				iconTrans.name = "IconBackplate";
				AbilAcions[n] = iconTrans;
				this.AbilAcions[n].localScale = new Vector3(this.AbilIconsScale,this.AbilIconsScale,this.AbilIconsScale);
			}
		}
		Vector3 gridCenter = this.GuiCam.ViewportToWorldPoint(new Vector3(0.5f,0.425f,1.0f));
		int iconIndex = 0;
		{
			// With x outer and y inner, iconIndex = (x+1)*3+(y+1). The y == 1 row is at indices 2,
			// 5 and 8, which UpdateBoostBuild reads. It gets 1.1 times the scale and spacing, and
			// its buttons enter Btn as entries 1 to 3, from left to right.
			for (int x = -1; (x < 2); ++x)
			{
				{
					for (int y = -1; (y < 2); ++y)
					{
						float posX = gridCenter.x+this.AbilIconsDist*x;
						float posY = gridCenter.y+this.AbilIconsDist*y;
						if (y == 1) {
							this.AbilAcions[iconIndex].localScale = new Vector3(this.AbilIconsScale,this.AbilIconsScale,this.AbilIconsScale)*1.1f;
							posX = gridCenter.x+this.AbilIconsDist*1.1f*x;
							posY = gridCenter.y+this.AbilIconsDist*1.1f*y;
							Btn.Add((Menu_BtnSc)this.AbilAcions[iconIndex].GetComponent(typeof(Menu_BtnSc)));
						}
						else {
							// Destroy takes effect at the end of the frame, so setting the
							// position below on this transform still works.
							UnityEngine.Object.Destroy(this.AbilAcions[iconIndex].gameObject);
						}
						this.AbilAcions[iconIndex].position = new Vector3(posX,posY,1.0f);
						iconIndex++;
					}
				}
			}
		}
		this.UpdateBoostBuild();
		Transform counters = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Menu/StatCounter", typeof(Transform)));
		counters.localPosition = Vector3.zero;
		counters.parent = this.MenuTrans;
		counters.name = "Counters";
		counters.position = this.GuiCam.ViewportToWorldPoint(new Vector3(1.0f,1.0f,0.5f));
		this.SoulText = (TextMesh)counters.FindChild("SoulText").GetComponent(typeof(TextMesh));
		this.GemText = (TextMesh)counters.FindChild("GemText").GetComponent(typeof(TextMesh));
		this.SoulText.text = SSC.Cur_Souls.ToString();
		this.GemText.text = SSC.Cur_Gems.ToString();
	}
	
	public void DeactivateStatMenu()
	{
		UnityEngine.Object.Destroy(this.MenuTrans.gameObject);
	}
	
	/// <summary>
	/// Assigning the array shares PC's array rather than copying it, so slot changes made in Update
	/// also change PC.ActiveBoostPowers. totalCost adds up negated soul prices; prices 100, 250 and
	/// 0 show "-350" on the start button.
	/// </summary>
	public void UpdateBoostBuild()
	{
		ActiveBoostPowers = PC.ActiveBoostPowers;
		int totalCost = 0;
		{
			for (int slot = 0; (slot < 3); ++slot)
			{
				TextMesh nameText = null;
				TextMesh priceText = null;
				if (slot == 0) {
					nameText = (TextMesh)AbilAcions[2].FindChild("Text").GetComponent(typeof(TextMesh));
					priceText = (TextMesh)AbilAcions[2].FindChild("Price").GetComponent(typeof(TextMesh));
				}
				if (slot == 1) {
					nameText = (TextMesh)AbilAcions[5].FindChild("Text").GetComponent(typeof(TextMesh));
					priceText = (TextMesh)AbilAcions[5].FindChild("Price").GetComponent(typeof(TextMesh));
				}
				if (slot == 2) {
					nameText = (TextMesh)AbilAcions[8].FindChild("Text").GetComponent(typeof(TextMesh));
					priceText = (TextMesh)AbilAcions[8].FindChild("Price").GetComponent(typeof(TextMesh));
				}
				int powerIndex = (int)ActiveBoostPowers[slot];
				nameText.text = this.BoostPowerData[powerIndex].Name;
				priceText.text = this.BoostPowerData[powerIndex].SoulPrice.ToString();
				totalCost -= this.BoostPowerData[powerIndex].SoulPrice;
			}
		}
		((TextMesh)this.StartBtn.FindChild("Price").GetComponent(typeof(TextMesh))).text = totalCost.ToString();
	}
	
	/// <summary>
	/// Reads the stored "Player_Souls" value (0 when none is stored), subtracts the three slot
	/// prices and writes the result back under the same key.
	/// </summary>
	public void CalculateBoostPrice()
	{
		IntEnc souls = IntEnc.DeSerializeFromStr("Player_Souls",0);
		int boostCost = 0;
		{
			for (int slot = 0; (slot < 3); ++slot)
			{
				int powerIndex = (int)ActiveBoostPowers[slot];
				boostCost += this.BoostPowerData[powerIndex].SoulPrice;
			}
		}
		souls -= (IntEnc)boostCost;
		souls.SerializeStr("Player_Souls");
	}
	
	/// <summary>
	/// TrgS is the slot index 0 to 2. An entry has no parent when its localPosition is set, and
	/// parenting keeps its world position. Entry i therefore sits 0.11*i units below startPos, from
	/// the viewport point (0.05, 0.45, 0.55).
	/// </summary>
	public void BuildBoostMenu(int TrgS)
	{
		BoostMenuHolder = new GameObject().transform;
		BoostMenuHolder.parent = this.transform;
		BoostMenuHolder.localPosition = Vector3.zero;
		this.BoostMenuActive = true;
		this.TrgSlot = TrgS;
		Vector3 startPos = this.GuiCam.ViewportToWorldPoint(new Vector3(0.05f,0.45f,0.55f));
		{
			for (int i = 0; (i < BoostPowerData.Length); ++i)
			{
				Transform entry = (Transform)UnityEngine.Object.Instantiate((Transform)Resources.Load("Menu/TempBoostBackplate", typeof(Transform)));
				entry.localPosition = startPos+new Vector3(0.0f,-0.11f,0.0f)*i;
				entry.parent = this.BoostMenuHolder;
				entry.name = "BoostMenu";
				((TextMesh)entry.FindChild("Text").GetComponent(typeof(TextMesh))).text = this.BoostPowerData[i].Name;
				((TextMesh)entry.FindChild("Price").GetComponent(typeof(TextMesh))).text = this.BoostPowerData[i].SoulPrice.ToString();
				// BoostBtns[i] matches BoostPowerData[i]; Update depends on this order to choose a
				// power.
				BoostBtns.Add((Menu_BtnSc)entry.GetComponent(typeof(Menu_BtnSc)));
			}
		}
	}
	
	/// <summary>
	/// Clearing BoostBtns lets the next BuildBoostMenu start at index 0 again, so its indices still
	/// match BoostPowerData.
	/// </summary>
	public void DestroyBoostMenu()
	{
		BoostBtns.Clear();
		UnityEngine.Object.Destroy(this.BoostMenuHolder.gameObject);
		this.BoostMenuActive = false;
	}
	
	public void Update()
	{
		if (!BoostMenuActive) {
			if (Btn[0].Active) {
				// Active is cleared first so the press runs only once. The cost is then charged
				// before the session starts and the menu is destroyed.
				Btn[0].Active = false;
				this.CalculateBoostPrice();
				StartCoroutine_Auto(SC.ActivateGameSession());
				this.DeactivateStatMenu();
			}
			{
				// Btn[1..3] hold slots 0 to 2, hence i-1.
				for (int i = 1; (i < 4); ++i)
				{
					if (Btn[i].Active) {
						Btn[i].Active = false;
						this.BuildBoostMenu(i-1);
					}
				}
			}
		}
		if (BoostMenuActive) {
			{
				for (int i = 0; (i < BoostBtns.Count); ++i)
				{
					if (BoostBtns[i].Active) {
						BoostBtns[i].Active = false;
						// Writes into the shared slot array, then rebuilds the labels and the
						// start button total from it.
						ActiveBoostPowers[TrgSlot] = BoostPowerData[i].Power;
						DestroyBoostMenu();
						UpdateBoostBuild();
					}
				}
			}
		}
	}
}
