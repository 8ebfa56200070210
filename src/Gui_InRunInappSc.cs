/*
 * Shows an in-run purchase popup when the player lacks souls or gems or has to drop boosts. Each
 * Call_ method builds MenuOption entries from Core_InAppControlSc's LoadedInAppList and hands them
 * to CallGui. CallGui picks the InAppMenu matching the option count, lays it out against the
 * camera and fills its texts and icons. Update then polls that menu's buttons and starts
 * ProcessBtn, which buys a pack or runs a boost action and closes the popup through DeactivateGui.
 * curMenuOptions, activeGui and menuActive carry state between these steps, and Start must resolve
 * InAppC and guiResurect before any Call_ method runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Menu in RUN inApp purchase
/// </summary>
[System.Serializable]
public class Gui_InRunInappSc : MonoBehaviour
{
	public Camera Cam;
	//0_Core links
	private Core_InAppControlSc InAppC;
	private Menu_GuiRessurectSc guiResurect;

	/// <summary>
	/// CallGui selects the entry at option count minus one, and that entry's rows are filled from
	/// that many options.
	/// </summary>
	public InAppMenu[] InAppMenus;

	private Menu_MainSc MC;
	private Core_CharacterControllerSc CC;
	private Core_BoostDataSc BD;

	//display holders
	public Material[] btnMats;


	public bool menuActive = false;


	/// <summary>
	/// Index into InAppMenus of the popup now shown; Update reads only this menu's buttons.
	/// </summary>
	private int activeGui = 0; //GUI for touch response
	/// <summary>
	/// Options behind the visible popup; the button at row i runs curMenuOptions[i] in ProcessBtn.
	/// </summary>
	private MenuOption[] curMenuOptions;

	public bool MenuLock = false;

	public BoxCollider freeGemsBtn;

	public Transform SourceScale;

	/// <summary>
	/// Offers the pack closest to the shortfall. When one exists, it also offers a second pack that
	/// GetMoreThenValue picks from the first pack's Value. Souls use wording code 1 and gems code
	/// 3. If the first lookup returns -100, the menu stays null and CallGui shows nothing.
	/// </summary>
	public void Call_BuyCharacterSouls(int insfCurrency, CurrencyType Type)
	{
		// BD, CC and MC are looked up by object name once and then cached for later calls.
		if (BD == null)
			BD = (Core_BoostDataSc)GameObject.Find ("BoostData").GetComponent (typeof(Core_BoostDataSc));
		if (CC == null)
			CC = (Core_CharacterControllerSc)GameObject.Find ("CharacterController").GetComponent (typeof(Core_CharacterControllerSc));
		if (MC == null)
			MC = (Menu_MainSc)GameObject.Find ("MenuControl").GetComponent (typeof(Menu_MainSc));

		//Find closest InAPP:
		int buffSoulOption = 0;
		if (Type == CurrencyType.Souls) {
			buffSoulOption = InAppC.GetClosestToValue (insfCurrency, InAppType.Souls);
		} else if (Type == CurrencyType.Gems) {
			buffSoulOption = InAppC.GetClosestToValue (insfCurrency, InAppType.Gems);
		}
		int buffSoulOption2 = 0;
		MenuOption buffMO = null;
		MenuOption buffMO2 = null;

		if (buffSoulOption == -100) { 
			Debug.LogError ("InAppMenu: GetClosestToValue() error return");
		} else {		
			buffMO = new MenuOption ();

			// For purchase options, typeInstruction holds the index into LoadedInAppList that
			// ProcessBtn passes to BuyInApp.
			buffMO.typeInstruction = buffSoulOption;
			if (Type == CurrencyType.Souls) {
				buffMO.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption], insfCurrency, 1); 
				buffMO.btnDescr = InAppC.LoadedInAppList [buffSoulOption].DisplayPrice; 
				buffMO.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption], insfCurrency, 1); 
				buffMO.icoName = InAppC.LoadedInAppList [buffSoulOption].DisplayTexture;
			}
			if (Type == CurrencyType.Gems) {
				buffMO.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption], insfCurrency, 3); 
				buffMO.btnDescr = InAppC.LoadedInAppList [buffSoulOption].DisplayPrice; 
				buffMO.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption], insfCurrency, 3); 
				buffMO.icoName = InAppC.LoadedInAppList [buffSoulOption].DisplayTexture;
			}

			if (Type == CurrencyType.Souls) {
				buffSoulOption2 = InAppC.GetMoreThenValue (InAppC.LoadedInAppList [buffSoulOption].Value, InAppType.Souls);
			} else if (Type == CurrencyType.Gems) {
				buffSoulOption2 = InAppC.GetMoreThenValue (InAppC.LoadedInAppList [buffSoulOption].Value, InAppType.Gems);
			}
			if (buffSoulOption2 != -100) {
				buffMO2 = new MenuOption ();	
				buffMO2.typeInstruction = buffSoulOption2;
				if (Type == CurrencyType.Souls) {
					buffMO2.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption2], insfCurrency, 1); 
					buffMO2.btnDescr = InAppC.LoadedInAppList [buffSoulOption2].DisplayPrice; 
					buffMO2.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption2], insfCurrency, 1); 
					buffMO2.icoName = InAppC.LoadedInAppList [buffSoulOption2].DisplayTexture;
				}
				if (Type == CurrencyType.Gems) {
					buffMO2.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption2], insfCurrency, 3); 
					buffMO2.btnDescr = InAppC.LoadedInAppList [buffSoulOption2].DisplayPrice; 
					buffMO2.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption2], insfCurrency, 3); 
					buffMO2.icoName = InAppC.LoadedInAppList [buffSoulOption2].DisplayTexture;
				}
			}
		} 

		MenuOption[] buffMenu = null;

		if (buffMO != null && buffMO2 != null) {
			buffMenu = new MenuOption[]{ buffMO, buffMO2 };
		} else if (buffMO != null) {
			buffMenu = new MenuOption[]{ buffMO };
		}



		CallGui (buffMenu, Type == CurrencyType.Gems ? true : false);
	}
	/// <summary>
	/// Builds the same two-pack offer as the gem branch of Call_BuyCharacterSouls, always with
	/// wording code 3. consume does not affect the result, and CallGui is reached only when at
	/// least one pack was found.
	/// </summary>
	public void Call_BuyGems(int trgGems, int consume)
	{


		//Find closest InAPP:
		int buffSoulOption = InAppC.GetClosestToValue(trgGems, InAppType.Gems);
		int buffSoulOption2 = 0;
		MenuOption buffMO = null;
		MenuOption buffMO2 = null;
		MenuOption[] buffMenu = null;
		if (buffSoulOption == -100) { 
			Debug.LogError ("InAppMenu: GetClosestToValue() error return");
		} else {		
			buffMO = new MenuOption ();

			buffMO.typeInstruction = buffSoulOption;

			buffMO.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption], trgGems, 3); 
			buffMO.btnDescr = InAppC.LoadedInAppList [buffSoulOption].DisplayPrice; 
			buffMO.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption], trgGems, 3); 
			buffMO.icoName = InAppC.LoadedInAppList [buffSoulOption].DisplayTexture;

			buffSoulOption2 = InAppC.GetMoreThenValue(InAppC.LoadedInAppList[buffSoulOption].Value, InAppType.Gems);
			if (buffSoulOption2 != -100) {
				buffMO2 = new MenuOption ();	
				buffMO2.typeInstruction = buffSoulOption2;
				buffMO2.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption2], trgGems, 3); 
				buffMO2.btnDescr = InAppC.LoadedInAppList [buffSoulOption2].DisplayPrice; 
				buffMO2.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption2], trgGems, 3); 
				buffMO2.icoName = InAppC.LoadedInAppList [buffSoulOption2].DisplayTexture;
			}
		} 



		if (buffMO != null && buffMO2 != null) {
			buffMenu = new MenuOption[]{ buffMO, buffMO2 };
			CallGui (buffMenu, true);
		} else if (buffMO != null) {
			buffMenu = new MenuOption[]{ buffMO };
			CallGui (buffMenu, true);
		}
	}
	/// <summary>
	/// Builds the same gem offer as Call_BuyGems, but with code 2, which adds resurrection phrasing
	/// to both description lines.
	/// </summary>
	public void Call_RessInApp(int trgGems, int consume)
	{
		

		//Find closest InAPP:
		int buffSoulOption = InAppC.GetClosestToValue(trgGems, InAppType.Gems);
		int buffSoulOption2 = 0;
		MenuOption buffMO = null;
		MenuOption buffMO2 = null;
		MenuOption[] buffMenu = null;
		if (buffSoulOption == -100) { 
			Debug.LogError ("InAppMenu: GetClosestToValue() error return");
		} else {		
			buffMO = new MenuOption ();

			buffMO.typeInstruction = buffSoulOption;

			buffMO.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption], trgGems, 2); 
			buffMO.btnDescr = InAppC.LoadedInAppList [buffSoulOption].DisplayPrice; 
			buffMO.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption], trgGems, 2); 
			buffMO.icoName = InAppC.LoadedInAppList [buffSoulOption].DisplayTexture;

			buffSoulOption2 = InAppC.GetMoreThenValue(InAppC.LoadedInAppList[buffSoulOption].Value, InAppType.Gems);
			if (buffSoulOption2 != -100) {
				buffMO2 = new MenuOption ();	
				buffMO2.typeInstruction = buffSoulOption2;
				buffMO2.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption2], trgGems, 2); 
				buffMO2.btnDescr = InAppC.LoadedInAppList [buffSoulOption2].DisplayPrice; 
				buffMO2.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption2], trgGems,2); 
				buffMO2.icoName = InAppC.LoadedInAppList [buffSoulOption2].DisplayTexture;
			}
		} 


		if (buffMO != null && buffMO2 != null) {
			buffMenu = new MenuOption[]{ buffMO, buffMO2 };
			CallGui (buffMenu, true);
		} else if (buffMO != null) {
			buffMenu = new MenuOption[]{ buffMO };
			CallGui (buffMenu, true);
		}
	}
	/// <summary>
	/// Builds up to three options. The first is a soul pack nearest insfSouls, offered only when
	/// the store is ready and connected. The second clears the boost MC reports as redundant, and
	/// the third, always present, clears all boosts. With no connection and no redundant boost,
	/// only clear-all shows, in InAppMenus[0].
	/// </summary>
	public void Call_StartInApp(int insfSouls)
	{		
		if (BD == null)
			BD = (Core_BoostDataSc)GameObject.Find ("BoostData").GetComponent (typeof(Core_BoostDataSc));
		if (CC == null)
			CC = (Core_CharacterControllerSc)GameObject.Find ("CharacterController").GetComponent (typeof(Core_CharacterControllerSc));
		if (MC == null)
			MC = (Menu_MainSc)GameObject.Find ("MenuControl").GetComponent (typeof(Menu_MainSc));
		
		System.Collections.Generic.List<MenuOption> buffOPs = new System.Collections.Generic.List<MenuOption>();
		MenuOption buffConsume = null;
		MenuOption buffClear = null;
		MenuOption buffClearAll = null;
	
		// -100 is also the starting value, so skipping the lookup behaves the same as a failed
		// one.
		int buffSoulOption = -100;
		if (InAppC.InAppReady && InAppC.connectionEstablished) {
			buffSoulOption = InAppC.GetClosestToValue (insfSouls, InAppType.Souls); //Find closest to souls requiered
		}
		if (buffSoulOption != -100) {
			buffConsume = new MenuOption ();
			buffConsume.typeInstruction = buffSoulOption;

			string[] buffDescParts = InAppC.LoadedInAppList [buffSoulOption].Description.Split (' ');
			buffConsume.mainDescr = ComposeInAppOptionMain (InAppC.LoadedInAppList [buffSoulOption], insfSouls, 0);
			buffConsume.btnDescr = InAppC.LoadedInAppList [buffSoulOption].DisplayPrice; 
			buffConsume.subDescr = ComposeInAppOptionSub (InAppC.LoadedInAppList [buffSoulOption], insfSouls, 0);

			buffConsume.icoName = InAppC.LoadedInAppList [buffSoulOption].DisplayTexture;

			buffOPs.Add (buffConsume);
		}

		int buffActivceBoost = MC.GetRedundantBoost ();
		if (buffActivceBoost == -100) {
			Debug.Log ("InAppMenu: MC.CheckRedundantBoost() error return");

		} else {		
			buffClear = new MenuOption ();
			buffClear.Type = MenuOptionType.func;
			// For func options, typeInstruction is an action code: 1 removes the redundant boost
			// and 2 removes all boosts. ProcessBtn and the button materials in LoadOptionsString
			// use the same codes.
			buffClear.typeInstruction = 1;
			// The boost name comes from mapping the returned slot through CC.ActiveBoostPowers to
			// an index into BD.BoostData.
			buffClear.mainDescr = Singleton<LocalizationController>.Instance.GetStr ("REMOVE_ID") + " " + "<color=#ff81a2>" + Singleton<LocalizationController>.Instance.GetStr (BD.BoostData [(int)CC.ActiveBoostPowers [buffActivceBoost]].Name) + "</color>";
			buffClear.btnDescr = Singleton<LocalizationController>.Instance.GetStr("CLEAR_ID");

			buffOPs.Add (buffClear);
		}

		buffClearAll = new MenuOption ();
		buffClearAll.Type = MenuOptionType.func;
		buffClearAll.typeInstruction = 2;
		buffClearAll.mainDescr = Singleton<LocalizationController>.Instance.GetStr("REMOVE_ID") + " " + Singleton<LocalizationController>.Instance.GetStr("ALL_ID");
		buffClearAll.btnDescr = Singleton<LocalizationController>.Instance.GetStr("CLEAR_ID");
		buffOPs.Add (buffClearAll);


		MenuOption[] buffMenu = null;
		buffMenu = buffOPs.ToArray ();

		// A shortfall of zero or less selects the gems header instead of the souls one.
		CallGui (buffMenu, insfSouls <= 0);
	}		


	/// <summary>
	/// Ignores a null array. Otherwise options.Length minus one picks the menu, so three options
	/// give menNum 2 and InAppMenus[2]. Texts go through guiResurect.ResolveTextSize with 30 before
	/// layout. MenuLock and menuActive are raised so Update starts polling, and the free-gems
	/// collider stays off until DeactivateGui.
	/// </summary>
	public void CallGui(MenuOption[] options, bool isGems)
	{

		if (options != null) {
			freeGemsBtn.enabled = false;

			//GUI render
			int menNum = options.Length;
			curMenuOptions = options;

			string[] buffIco = new string[options.Length];

			for (int i = 0; i < curMenuOptions.Length; i++) {
				curMenuOptions [i].mainDescr = guiResurect.ResolveTextSize (curMenuOptions [i].mainDescr, 30);

				buffIco [i] = curMenuOptions [i].icoName;
				if (curMenuOptions [i].subDescr != null) {
					curMenuOptions [i].subDescr = guiResurect.ResolveTextSize (curMenuOptions [i].subDescr, 30);
				}
			}



			MenuLock = true;
			menNum--;

			menuActive = true;
			activeGui = menNum;

			// AddInAppIcon, called last, sets the text and button local x again, overriding the x
			// that ScaleMenu and LoadOptionsString give them.
			ScaleMenu(InAppMenus[menNum].Root.transform, menNum);
			LoadOptionsString(menNum);
			InAppMenus [menNum].Root.SetActive (true);

			// The key is _NOT_ENOUGH_ plus the upper-cased enum name, for example _NOT_ENOUGH_GEMS
			// when isGems is true.
			InAppMenus [menNum].HeaderText.text = Singleton<LocalizationController>.Instance.GetStr("_NOT_ENOUGH_" + (isGems == true ? CurrencyType.Gems.ToString("g").ToUpper() : CurrencyType.Souls.ToString("g").ToUpper()));

			InAppMenus [menNum].AddInAppIcon (buffIco);

			Sound.PlayInAppMini ();
		}
	}
	/// <summary>
	/// Only codes 0, 1 and 2 change the button; any other value keeps its current material.
	/// </summary>
	public void ChangeBtnMat(Menu_BtnSc trgBtn, int trgMat)
	{
		if (trgMat == 0) {
			trgBtn.transform.renderer.material = btnMats [0];
		}
		if (trgMat == 1) {
			trgBtn.transform.renderer.material = btnMats [1];
		}
		if (trgMat == 2) {
			trgBtn.transform.renderer.material = btnMats [2];
		}
	}

	/// <summary>
	/// Joins BUY_ID text, the second space-separated word of Description coloured by type, the
	/// currency name for the entry's Type and a per-type suffix. Description needs at least two
	/// words. For example, a gems entry described as 'Pack 500 gems' with type 2 gives BUY_ID,
	/// '500', the gems name, then a space and TO_RESURRECT_S. insf does not affect the result.
	/// </summary>
	public string ComposeInAppOptionMain(InAppEntry trgInapp, int insf, int type) //0 - once, 1 - premium, 2 - gems once, 3 - gems premium
	{
		string buffRet = null;

		string[] buffDescParts = trgInapp.Description.Split (' ');

		string buffPart2Color = null;
		if (type == 0) {
			buffPart2Color = "<color=#76c0ef>";
		} else if (type == 1) {
			buffPart2Color = "<color=#76c0ef>";
		} else if (type == 2) {
			buffPart2Color = "<color=#ff81a2>";
		} else if (type == 3) {
			buffPart2Color = "<color=#ff81a2>";
		}

		// Types 0 and 2 end with a suffix that starts with a space; types 1 and 3 end right after
		// the closing colour tag.
		string buffLastPart = null;
		if (type == 0) {
			buffLastPart = " ";
		} else if (type == 1) {
			buffLastPart = string.Empty;
		} else if (type == 2) {
			buffLastPart = " " +  Singleton<LocalizationController>.Instance.GetStr ("TO_RESURRECT_S");
		} else if (type == 3) {
			buffLastPart = string.Empty;
		}


		buffRet = Singleton<LocalizationController>.Instance.GetStr("BUY_ID") + " " +  buffPart2Color + buffDescParts [1] + " ";
		string buffType = string.Empty;
		if (trgInapp.Type == InAppType.Gems) {
			buffType = Singleton<LocalizationController>.Instance.GetStr ("GEMS_ID_IN_RECIVE_POPUP");
		} else if (trgInapp.Type == InAppType.Souls) {
			buffType = Singleton<LocalizationController>.Instance.GetStr ("SOULS_ID_IN_RECIVE_POPUP");
		} else {
			// Entries that are neither gems nor souls fall back to the START_UP text.
			buffType = Singleton<LocalizationController>.Instance.GetStr ("START_UP");
		}
		buffRet += buffType + "</color>" + buffLastPart;

		return buffRet;
	}
	/// <summary>
	/// Builds the bracketed line '(USE_ID insf label)' in the same colours as the main line. The
	/// label for types 0 to 3 is ON_BOOST, the souls name, FOR_RESURRECTION or the gems name. For
	/// example, insf 120 with type 1 gives USE_ID, ' 120 ' and the souls name inside brackets.
	/// </summary>
	public string ComposeInAppOptionSub(InAppEntry trgInapp, int insf, int type)
	{
		string buffRet2 = null;

		string buffPart2Color = null;
		if (type == 0) {
			buffPart2Color = "<color=#76c0ef>";
		} else if (type == 1) {
			buffPart2Color = "<color=#76c0ef>";
		} else if (type == 2) {
			buffPart2Color = "<color=#ff81a2>";
		} else if (type == 3) {
			buffPart2Color = "<color=#ff81a2>";
		}
			

		string buffFor = null;
		if (type == 0) {
			buffFor = " " + Singleton<LocalizationController>.Instance.GetStr ("ON_BOOST");
		} else if (type == 1) {
			buffFor = " " + Singleton<LocalizationController>.Instance.GetStr ("SOULS_ID_IN_RECIVE_POPUP");
		} else if (type == 2) {
			buffFor = " " + Singleton<LocalizationController>.Instance.GetStr ("FOR_RESURRECTION");
		} else if (type == 3) {
			buffFor = " " + Singleton<LocalizationController>.Instance.GetStr ("GEMS_ID_IN_RECIVE_POPUP");
		}

		buffRet2 = buffPart2Color + 
			"(" + 
			Singleton<LocalizationController>.Instance.GetStr ("USE_ID") + " " + 
			insf + 
			buffFor + 
			")</color>";

		return buffRet2;
	}
	/// <summary>
	/// Clears CallGui's flags, re-enables the free-gems collider and hides every menu, not just
	/// activeGui.
	/// </summary>
	public void DeactivateGui()
	{
		freeGemsBtn.enabled = true;
		menuActive = false;
		MenuLock = false;
		for (int i = 0; i < InAppMenus.Length; i++) {
			InAppMenus[i].Root.SetActive (false);
		}
	}
	/// <summary>
	/// Fills rows from curMenuOptions by position, so the menu must have no more rows than options.
	/// The main text anchors lower-left when a sub line exists so the two lines stack, and
	/// middle-left otherwise.
	/// </summary>
	public void LoadOptionsString(int index)
	{
		for (int i = 0; i < InAppMenus [index].MenuText.Length; i++) {
			InAppMenus [index].MenuBtn [i].transform.FindChild ("btnText").GetComponent<TextMesh>().text = curMenuOptions [i].btnDescr;

			TextMesh mainOption = InAppMenus [index].MenuText [i];
			TextMesh subOption = (TextMesh)InAppMenus [index].MenuText [i].transform.FindChild ("SubrText").GetComponent (typeof(TextMesh));

			mainOption.text = curMenuOptions [i].mainDescr;
			subOption.text = curMenuOptions [i].subDescr;

			if (subOption.text.Length > 0) {
				mainOption.anchor = TextAnchor.LowerLeft;
			} else {
				mainOption.anchor = TextAnchor.MiddleLeft;
			}
			subOption.anchor = TextAnchor.UpperLeft;

				// These offsets are added to the current position.
				Vector3 buffV = mainOption.transform.localPosition;
				buffV.z = 0.001f;
				mainOption.transform.localPosition = buffV;

				buffV = mainOption.transform.localPosition;
				buffV.x = buffV.x - 0.01f;
				mainOption.transform.localPosition = buffV;

				buffV = subOption.transform.localPosition;
				buffV.y = 0;
				subOption.transform.localPosition = buffV;

				// Purchases use material 0, clear-one uses 1 and clear-all uses 2.
				if (curMenuOptions [i].Type == MenuOptionType.inApp) {
					ChangeBtnMat(InAppMenus [index].MenuBtn [i], 0);
				}
				if (curMenuOptions[i].Type == MenuOptionType.func) {
					if (curMenuOptions [i].typeInstruction == 1) { ChangeBtnMat(InAppMenus [index].MenuBtn [i], 1); }
					if (curMenuOptions [i].typeInstruction == 2) { ChangeBtnMat(InAppMenus [index].MenuBtn [i], 2); }
				}
		}
	}
	public void Main()
	{
	}


	/// <summary>
	/// A purchase calls BuyInApp with the stored list index and clears menuActive so Update stops
	/// polling. It then waits one frame at a time while InAppC.InAppLock is set. Func codes 1 and 2
	/// call MC's boost removal, and DeactivateGui runs last in every case.
	/// </summary>
	public IEnumerator ProcessBtn(int index)
	{
		if (curMenuOptions [index].Type == MenuOptionType.inApp) {
				
				InAppC.BuyInApp (curMenuOptions [index].typeInstruction);

				menuActive = false;
				while(InAppC.InAppLock)
				{
					//loader
					yield return null;
				}
			}
			if (curMenuOptions [index].Type == MenuOptionType.func) {
				if (curMenuOptions [index].typeInstruction == 1) {
					MC.RemoveRedundantBoost();
					menuActive = false;
				}
				if (curMenuOptions [index].typeInstruction == 2) {
					MC.RemoveAllBoost();
					menuActive = false;
				}
			}

			DeactivateGui ();	
			yield return null;
	}
	/// <summary>
	/// Scale and y are SourceScale's values times orthographicSize, so an x of 0.2 at size 5 gives
	/// scale 1. Edge elements are pinned in world x to the viewport's left or right edge, inset in
	/// proportion to the size. For example, the left background sits 0.055 × 5 = 0.275 inside the
	/// left edge.
	/// </summary>
	public void ScaleMenu(Transform trgRoot, int index)
	{
		float buffF;
		Vector3 buffV;

		//Scale
		Vector3 buffSourceScale = SourceScale.localScale;
		buffF = buffSourceScale.x * Cam.orthographicSize;
		trgRoot.localScale = new Vector3(buffF, buffF, buffF);

		Vector3 buffSourcePos = SourceScale.localPosition;
		buffF = buffSourcePos.y * Cam.orthographicSize;
		buffV = trgRoot.localPosition;
		buffV.y = buffF;
		trgRoot.localPosition = buffV;

		//BgScale
		buffF = Cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).x + (0.055f * Cam.orthographicSize);
		buffV = InAppMenus [index].ScalebleElements [0].position;
		buffV.x = buffF;
		InAppMenus [index].ScalebleElements [0].position = buffV;

		buffF = Cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - (0.055f * Cam.orthographicSize);
		buffV = InAppMenus [index].ScalebleElements [1].position;
		buffV.x = buffF;
		InAppMenus [index].ScalebleElements [1].position = buffV;

		buffF = Cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - (0.084f * Cam.orthographicSize);
		buffV = InAppMenus [index].CancelBtn.transform.position;
		buffV.x = buffF;
		InAppMenus [index].CancelBtn.transform.position = buffV;


		//MenuText
		for (byte i = 0; i < InAppMenus [index].MenuText.Length; i++) {
			buffF = Cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).x + (0.08f * Cam.orthographicSize);
			buffV = InAppMenus [index].MenuText [i].transform.position;
			buffV.x = buffF;
			InAppMenus [index].MenuText [i].transform.position = buffV;

			//MenusBtn
		
			buffF = Cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - (0.23f * Cam.orthographicSize);
			buffV = InAppMenus [index].MenuBtn [i].transform.position;
			buffV.x = buffF;
			InAppMenus [index].MenuBtn [i].transform.position = buffV;
		
		}
	}
	/// <summary>
	/// Resolves the purchase controller and the resurrect window by object name. Every Call_ method
	/// needs InAppC, and CallGui needs guiResurect.
	/// </summary>
	public void Start()
	{
		if (InAppC == null) {
			InAppC = (Core_InAppControlSc)GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
		}

		if (guiResurect == null) {
			guiResurect = (Menu_GuiRessurectSc)GameObject.Find ("Gui_RessurectWindow").GetComponent (typeof(Menu_GuiRessurectSc));
		}
	}
	/// <summary>
	/// Each flag is cleared before its coroutine starts, so one press runs ProcessBtn once.
	/// </summary>
	public void Update()
	{
		if (menuActive) {
			for (int i = 0; i < InAppMenus [activeGui].MenuBtn.Length; i++) {
				if (InAppMenus [activeGui].MenuBtn [i].Active) {
					Debug.Log ("Btn " + i + " pressed");
					InAppMenus [activeGui].MenuBtn [i].Active = false;
					StartCoroutine (ProcessBtn (i));
				}
			}

			if (InAppMenus [activeGui].CancelBtn.Active) {
				Debug.Log ("Cancel pressed");
				InAppMenus [activeGui].CancelBtn.Active = false;
				DeactivateGui ();
			}
		}
	}
}
