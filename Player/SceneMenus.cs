// Player: the menu and UI side of the game scene (3D menu, HUD, popups, uGUI panels), built in code (stands in for the Unity scene file).
using System;
using UnityEngine;
using static Build;
using B = Build;
using UText = UnityEngine.UI.Text;
using UImage = UnityEngine.UI.Image;
using USlider = UnityEngine.UI.Slider;

public static partial class Scene
{
	/// <summary>
	/// Builds the scene's menu and UI objects in code and wires their components to each other.
	/// BuildMenus is the entry point: it loads menuFont, finds the menu and GUI cameras, then calls
	/// the section builders in an order where later builders receive components made by earlier
	/// ones, such as the Menu_MainSc, the TempPauseBtn and the popup controller. The helpers at the
	/// top wrap the Build calls so that every TextMesh and uGUI text made through them gets
	/// menuFont, and so that the button helpers give each button the shared BtnBox collider size.
	/// Two parallel sets come out: 3D objects with Menu_* components placed in front of the
	/// cameras, and uGUI panels under one Canvas. Several builders look up scene objects with
	/// GameObject.Find, so those objects must already exist when BuildMenus runs.
	/// </summary>
	static Font menuFont;

	// ---------------------------------------------------------------- small builders of this file
	static Vector3 V(float s) { return new Vector3(s, s, s); }
	/// <summary>
	/// Shared box size for the button helpers MBtn and PBtn, and for the pause, skip and boost
	/// buttons that call Box directly; StartBtn and DinondIndi use their own sizes.
	/// </summary>
	static readonly Vector3 BtnBox = new Vector3(0.2f, 0.2f, 0.02f);
	/// <summary>
	/// Adds a mesh child through B.Mesh; the other builders here use it for every plain visual
	/// part.
	/// </summary>
	static GameObject R(GameObject parent, string name, float x = 0, float y = 0, float z = 0) { return B.Mesh(parent, name, x, y, z); }
	static TextMesh TM(GameObject parent, string name, string text = "", float x = 0, float y = 0, float z = 0)
	{
		// The TextMesh sits on a new child named name, not on the parent itself. This is why code
		// below can reach a row through TextMesh.transform.parent.
		TextMesh t = B.Text(Child(parent, name, x, y, z), text);
		// menuFont is assigned at the start of BuildMenus; a TM call made before then would leave
		// this font null.
		t.font = menuFont;
		return t;
	}
	static Menu_BtnSc MBtn(GameObject parent, string name, float x = 0, float y = 0, float z = 0, Camera cam = null)
	{
		GameObject g = R(parent, name, x, y, z); Box(g, BtnBox);
		// OverrideCam stays null for buttons of the menu camera's 3D menu; the GUI builders pass
		// guiCam so those buttons get a camera set explicitly.
		Menu_BtnSc b = Add<Menu_BtnSc>(g); b.OverrideCam = cam;
		return b;
	}
	static Menu_BtnPopSc PBtn(GameObject parent, string name, float x = 0, float y = 0, float z = 0, Camera cam = null)
	{
		GameObject g = R(parent, name, x, y, z); Box(g, BtnBox);
		// Same as MBtn, but with the popup button component; the popups and several sub-panels
		// take these as their Btns entries.
		Menu_BtnPopSc b = Add<Menu_BtnPopSc>(g); b.OverrideCam = cam;
		return b;
	}
	/// <summary>
	/// Names run from prefix+from upward, so Rends(g, "Cap_", 2) gives Cap_0 and Cap_1; every
	/// caller in this file leaves from at 0.
	/// </summary>
	static Transform[] Rends(GameObject parent, string prefix, int n, int from = 0) { return Arr(n, i => R(parent, prefix + (i + from)).transform); }
	/// <summary>
	/// Each entry comes from a separate Mat() call; the in-run shop uses three of them as its
	/// btnMats.
	/// </summary>
	static Material[] Mats(int n) { return Arr(n, i => Mat()); }

	// uGUI
	static UText UT(Transform parent, string name, string text = "") { UText t = UiText(parent, name, text); t.font = menuFont; return t; }
	/// <summary>
	/// The visible text starts out as the key itself, for example "PLAY_ID" or "EXIT_ID", and a
	/// LocalTextWrap is added on the same object.
	/// </summary>
	static UText UL(Transform parent, string name, string key) { UText t = UT(parent, name, key); Add<LocalTextWrap>(t.gameObject); return t; }
	static UImage Img(Transform parent, string name) { return Add<UImage>(Go(name, parent)); }
	static GameObject UB(Transform parent, string name, Action<string> h) { return UiButton(parent, name, h).gameObject; }
	/// <summary>
	/// Every button named here gets the same handler, so the handler has to work out which button
	/// was pressed from the string it receives.
	/// </summary>
	static void UBs(Transform parent, Action<string> h, params string[] names) { foreach (string n in names) UB(parent, n, h); }

	// An objective line of the uGUI panels (OverTask): texts, "star", optional skip button.
	static OverTask TaskLine(Transform parent, string prefix, int i, bool skip)
	{
		// Object names are 1-based (PauseTask1 to PauseTask3) while taskIDRef keeps the 0-based
		// index i.
		GameObject g = Go(prefix + (i + 1), parent);
		OverTask t = Add<OverTask>(g);
		t.describetext = UT(g.transform, "Describe"); t.numtext = UT(g.transform, "Num"); t.numMax = UT(g.transform, "NumMax");
		t.star = Go("star", g.transform); t.taskIDRef = i; t.isShowSkip = skip;
		// The lambda captures t, which is already assigned by the time any click can happen. Only
		// lines built with skip true get a SkipBtn.
		if (skip) t.SkipBtn = UB(g.transform, "SkipButton", s => t.SkipOnClick());
		return t;
	}

	// An objective line of the 3D menus (Menu_ObjectiveDisplaySc); the name ends in 1..3.
	static Menu_ObjectiveDisplaySc ObjLine(GameObject parent, string prefix, int i)
	{
		// Lines stack downward 0.12 apart: index 0 at y 0, index 1 at y -0.12, index 2 at y -0.24.
		// Names end in 1 to 3.
		GameObject g = Child(parent, prefix + (i + 1), 0, -0.12f * i, 0);
		Menu_ObjectiveDisplaySc d = Add<Menu_ObjectiveDisplaySc>(g);
		d.Caps = Rends(g, "Cap_", 2); d.Bar = R(g, "Bar").transform; d.DescriptionText = TM(g, "Description");
		// Stars are ordered on then off; bars comes from two Bars_ children and Bar2_on and
		// Bar2_off from five renderers each.
		d.Stars = new[] { R(g, "StarOn").transform, R(g, "StarOff").transform }; d.DisplayStars = true;
		d.bars = Arr(2, k => Child(g, "Bars_" + k));
		d.Bar2_on = Arr(5, k => R(g, "BarOn_" + k)); d.Bar2_off = Arr(5, k => R(g, "BarOff_" + k));
		Ps(Child(g, "Level_StarParticle"));
		// Every 3D objective line gets a skip button at x 0.5 with isShowSkip true, unlike
		// TaskLine, where the caller decides.
		d.SkipBtn = MBtn(g, "SkipBtn", 0.5f).gameObject; d.taskIDRef = i; d.isShowSkip = true;
		return d;
	}

	// A reward slot prefab for the level menus (3D and uGUI level-up).
	static GameObject RewardSlotAsset()
	{
		// Called by three panels (LevelIndi, LevelUpIndi and the uGUI LevelUpPanel). The slot
		// holds LevelText and LevelPlane twice: once under RewardSlotRoot and once directly under
		// the slot.
		return Asset(() => {
			GameObject r = Go("RewardSlot"); Rend(r);
			GameObject root = R(r, "RewardSlotRoot"); TM(root, "LevelText"); R(root, "LevelPlane");
			TM(r, "ObjectiveText"); TM(r, "ObjectiveTextShadow"); TM(r, "LevelText"); R(r, "LevelPlane");
			return r;
		});
	}

	// nextRewards entries of the uGUI panels: icon1, num/numtext, Text.
	static GameObject[] NextRewards(Transform parent)
	{
		// Makes NextReward0 to NextReward2; the level-up panel and the message panel each get
		// their own set of three.
		return Arr(3, i => {
			GameObject g = Go("NextReward" + i, parent);
			Img(g.transform, "icon1"); UT(Go("num", g.transform).transform, "numtext"); UT(g.transform, "Text");
			return g;
		});
	}

	// Two music/sound toggles (3D, Menu_MusicBtnSc) under a "SounBtns" child.
	static void SoundBtns3D(GameObject parent, Camera cam)
	{
		// The child name "SounBtns" is written exactly this way; anything that looks the child up
		// by name must match it.
		GameObject sb = Child(parent, "SounBtns");
		for (int i = 0; i < 2; i++)
		{
			// Music goes at y 0 and sound at y -0.2. cam is null for the LevelIndi copy and guiCam
			// for the pause copy.
			Menu_BtnSc b = MBtn(sb, i == 0 ? "MusicBtn" : "SoundBtn", 0, -0.2f * i, 0, cam);
			Menu_MusicBtnSc m = Add<Menu_MusicBtnSc>(b.gameObject);
			// thisMusic is true only for the first button. rend holds the On renderer first and
			// the Off renderer second.
			m.thisMusic = i == 0; m.rend = new[] { R(b.gameObject, "On").GetComponent<Renderer>(), R(b.gameObject, "Off").GetComponent<Renderer>() };
		}
	}

	// Two music/sound toggles (uGUI, MusicAndSound.SetMusicOrSouond).
	static void SoundBtnsUi(Transform parent, string prefix)
	{
		for (int i = 0; i < 2; i++)
		{
			// m is declared inside the loop body, so each button's lambda captures its own
			// variable. It is filled in on the next line, before any click can run.
			MusicAndSound m = null;
			GameObject b = UB(parent, prefix + (i == 0 ? "MusicButton" : "SoundButton"), s => m.SetMusicOrSouond());
			// Unlike the 3D version, only an "Off" image is created and kept as rend.
			m = Add<MusicAndSound>(b); m.thisMusic = i == 0; m.rend = Img(b.transform, "Off").gameObject;
		}
	}

	// ---------------------------------------------------------------- the menu and UI side
	static void BuildMenus()
	{
		// Must come first, because every TM and UT call below reads menuFont.
		menuFont = Load<Font>("Fonts/Menu");
		// GameObject.Find returns null when no object has that name, and GetComponent would then
		// throw. Both cameras must exist in the scene beforehand.
		Camera menuCam = GameObject.Find("Menu Camera").GetComponent<Camera>();
		Camera guiCam = GameObject.Find("GuiCamera").GetComponent<Camera>();
		// The 3D menu root sits 1 unit in front of the menu camera as its child, so it moves with
		// the camera.
		GameObject m3d = Go("Menu3D", menuCam.transform, 0, 0, 1);

		// The order below matters. BuildMenuControl creates mm, which the next three builders use.
		// BuildGameGui sets mm.tmpPauseBtn and returns the object whose TempPauseBtn BuildUi
		// needs. The popup controller is linked to mm only at the end, once mm exists.
		GameObject popups = BuildPopups();
		Menu_MainSc mm = BuildMenuControl(m3d);
		BuildStartAndBoosts(m3d, mm);
		GameObject gameGui = BuildGameGui(guiCam, mm);
		// The in-run shop is built twice, once per camera, each with its own Gui_InRunInappSc.
		BuildRunInApp("MainM_RunInApp", menuCam);
		BuildRunInApp("Gui_RunInApp", guiCam);
		BuildIntro(menuCam);
		BuildUi(mm, gameGui.GetComponent<TempPauseBtn>());
		popups.GetComponent<PopUpControlSc>().MMSc = mm;
	}

	// ---------------------------------------------------------------- PopupControl (M15)
	static GameObject BuildPopups()
	{
		GameObject pc = Go("PopupControl");
		PopUpControlSc pcs = Add<PopUpControlSc>(pc);
		R(pc, "BlackPlate").GetComponent<Renderer>().enabled = false;
		// The order of this list is the PopUpArray index that Popup's index checks rely on: index
		// 10 is GiftSend, 13 GSPConnect, 14 GSPDisconnect, 17 QuestReward and 22 Skip. Inserting
		// or reordering names would attach those components to the wrong popups.
		string[] names = {
			"PopUpMesh_Info", "PopUpMesh_Level2", "PopUpMesh_Level3", "PopUpMesh_Level4", "PopUpMesh_Info4", "PopUpMesh_Offline",
			"PopUpMesh_BuyGems", "PopUpMesh_Level6", "PopUpMesh_Level5", "PopUpMesh_Info9", "PopUpMesh_GiftSend", "PopUpMesh_RecivedGiftGem",
			"PopUpMesh_RecivedGiftSoul", "PopUpMesh_GSPConnect", "PopUpMesh_GSPDisconnect", "PopUpMesh_NotSigned", "PopUpMesh_Level7",
			"PopUpMesh_QuestReward", "PopUpMesh_QuestAccepted", "PopUpMesh_Info19", "PopUpMesh_CustomGiftGem", "PopUpMesh_Info21",
			"PopUpMesh_Skip", "PopUpMesh_PromoOwned", "PopUpMesh_Info24", "PopUpMesh_Info25", "PopUpMesh_Loading" };
		// Each popup is built through Asset and stored as its transform; there are 27 entries,
		// indices 0 to 26.
		pcs.PopUpArray = Arr(names.Length, i => Asset(() => Popup(names[i], i)).transform);
		return pc;
	}

	/// <summary>
	/// Every popup gets the same base parts: a text showing its own name, an empty second text, an
	/// image and a close button at y -0.3. The index then decides whether one extra component with
	/// more buttons is added.
	/// </summary>
	static GameObject Popup(string name, int index)
	{
		GameObject p = Go(name); Rend(p);
		TM(p, "Pop_Text", name);
		TM(p, "Pop_Text2", "");
		R(p, "Pop_Image", 0, 0.1f, 0);
		Menu_BtnPopSc close = PBtn(p, "Pop_Btn", 0, -0.3f, 0);
		// In GiftPopupSc.Btns the shared close button sits at index 1, after Send. In the GSP,
		// quest and skip popups it sits at index 0.
		if (index == 10)
		{
			GiftPopupSc g = Add<GiftPopupSc>(p);
			g.Btns = new[] { PBtn(p, "Pop_BtnSend", 0.3f, -0.3f, 0), close, PBtn(p, "Pop_BtnMore", 0.3f, 0, 0), PBtn(p, "Pop_BtnLess", -0.3f, 0, 0),
				PBtn(p, "Pop_BtnSouls", -0.3f, 0.25f, 0), PBtn(p, "Pop_BtnGems", 0.3f, 0.25f, 0) };
			g.Headettext = TM(p, "Pop_Header", "", 0, 0.4f); g.valueText = TM(p, "Pop_Value", "", 0, 0);
			g.trans = new[] { R(p, "Pop_SoulIcon", -0.1f, 0.25f).transform, R(p, "Pop_GemIcon", 0.1f, 0.25f).transform };
		}
		if (index == 13) Add<GSPConnectPopupSc>(p).Btns = new[] { close, PBtn(p, "Pop_BtnConnect", 0.3f, -0.3f, 0) };
		if (index == 14) Add<GSPDisconnectPopupSc1>(p).Btns = new[] { close, PBtn(p, "Pop_BtnDisconnect", 0.3f, -0.3f, 0) };
		if (index == 17) Add<GSPQuestReward>(p).Btns = new[] { close };
		if (index == 22)
		{
			SkipBtn sk = Add<SkipBtn>(p);
			sk.Btns = new[] { close, PBtn(p, "Pop_BtnGems", 0.3f, -0.3f, 0), PBtn(p, "Pop_BtnVideo", -0.3f, -0.3f, 0) };
			// The skip popup's cost text starts at "1", the same value SkipPanelManager.gemsCost
			// gets in BuildUi.
			sk.gemsCostTextmesh = TM(p, "GemsCost", "1");
		}
		return p;
	}

	// ---------------------------------------------------------------- MenuControl (M1-M4, M9, M11, M14)
	static Menu_MainSc BuildMenuControl(GameObject m3d)
	{
		GameObject mc = Go("MenuControl");
		Menu_MainSc mm = Add<Menu_MainSc>(mc);
		Menu_SubMenuSc sm = Add<Menu_SubMenuSc>(mc);
		// Both back-plate scales start at 1.
		Menu_BackPlateConfigSc bp = Add<Menu_BackPlateConfigSc>(mc); bp.BackSlideScale = 1; bp.BackPlateScale = 1;
		// The stat menu component is added but disabled.
		Add<Menu_StatMenuSc>(mc).enabled = false;
		mm.countryTest = Add<CountryTest>(mc);
		// Audio and SoundMuteSc go on the MenuControl object itself.
		Audio(mc); Add<SoundMuteSc>(mc);

		// the legacy 3D main menu; HideBeforeUi pins these roots off screen
		mm.MenuRootEl = Arr(7, i => Child(mc, "MenuRoot_" + i).transform);
		TM(mm.MenuRootEl[3].gameObject, "LevelText", "LV 1");
		mm.SoulDisplayElements = new[] { TM(mm.MenuRootEl[1].gameObject, "SoulsDisplay", "0"), TM(mm.MenuRootEl[1].gameObject, "GemsDisplay", "0") };
		// Fourteen buttons spread over the seven roots by i % 7, so button i and button i+7 share
		// a root. The x offset grows with the overall index: button 13 lands under root 6 at x
		// 1.3.
		mm.MainMenuBtns = Arr(14, i => MBtn(mm.MenuRootEl[i % 7].gameObject, "MainMenuBtn_" + i, 0.1f * i));
		Add<FreeSoulsBtn>(mm.MainMenuBtns[13].gameObject); // the free-souls video button slides in while a video can be shown
		mm.WatchVideo = MBtn(m3d, "WatchVideo", 0, 0.6f, 0);
		// The watch-video and gift-bag groups start inactive; their back buttons are popup buttons
		// inside them.
		mm.watch = Off(Child(m3d, "Watch"));
		mm.video_btn_Gems = PBtn(mm.watch, "Video_Gems"); mm.video_btn_Souls = PBtn(mm.watch, "Video_Souls"); mm._back = PBtn(mm.watch, "Watch_Back");
		mm.buygiftbag = Off(Child(m3d, "BuyGiftBag"));
		mm.buygiftbagbtn = MBtn(mm.MenuRootEl[6].gameObject, "BuyGiftBagBtn"); mm._back_inbuygift = PBtn(mm.buygiftbag, "BuyGift_Back");
		// The soul and gem particles come from MenuParticle.
		mm.menuParticles = MenuParticle("MenuSoulParticle"); mm.menuGemsParticles = MenuParticle("MenuGemsParticle");
		mm.timeToDelayPlayBtnLock = 1;

		GameObject timer = Child(mm.MenuRootEl[6].gameObject, "StartUpTimer");
		Add<TimerStartUp>(timer).timer = B.Text(timer, "");
		GameObject sign = Child(mm.MenuRootEl[6].gameObject, "SpecialOfferSign");
		B.Anim(sign, "iSignAnim");
		SpecialOfferSign sos = Add<SpecialOfferSign>(sign); sos.spriteRenderer = Add<SpriteRenderer>(sign);
		// Needs an object named InAppControl with a Core_InAppControlSc already in the scene.
		sos.innappController = GameObject.Find("InAppControl").GetComponent<Core_InAppControlSc>();

		// the slide list of the sub menus (abilities, shop)
		GameObject slide = Off(R(m3d, "SlideM", 0, 0.1f, 0.5f)); Box(slide, new Vector3(2, 1.2f, 0.2f));
		sm.SlideM = slide.transform;
		Child(slide, "ArrayRoot");
		R(slide, "SlideM_BorderArrow", 0, -0.55f, 0); Child(slide, "ScalePoint", 0, 0.55f, 0);
		Child(m3d, "ArrayLowPoint", 0, -0.6f, 0);
		sm.ArrayBounds = new Vector2(-1000, 1);
		// A template for one boost row. It has two buttons, SlideM_Btn at x 0.5 (which carries its
		// own BoostName text) and SlideM_Btn2 at x -0.5, and the gem icon's renderer is hidden.
		sm.BoostDataSlotP = Asset(() => {
			GameObject s = Go("BoostDataSlot");
			TM(s, "BoostName"); TM(s, "BoostDiscription"); R(s, "BoostPlate"); TM(s, "BoostCost"); R(s, "SoulIcon_2");
			R(s, "GemIcon").GetComponent<Renderer>().enabled = false; TM(s, "BoostCostGem");
			Menu_BtnSc b = MBtn(s, "SlideM_Btn", 0.5f); TM(b.gameObject, "BoostName");
			MBtn(s, "SlideM_Btn2", -0.5f);
			return s;
		}).transform;
		sm.SliderIndi = R(slide, "SliderIndi", 0.9f).transform;
		sm.SliderBack = R(slide, "SliderBack", 0.9f);
		sm.BackPlates = new[] { R(slide, "BackPlate_0").GetComponent<Renderer>(), R(slide, "BackPlate_1").GetComponent<Renderer>() };
		sm.ScoreMenuElements = Rends(m3d, "ScoreMenuEl_", 2);
		sm.ScoreIndi = Off(Child(m3d, "ScoreIndi"));
		sm.CharMenuElements = Rends(m3d, "CharMenuEl_", 2);
		sm.MenuHeader = TM(slide, "MenuHeader", "", 0, 0.5f, 0);
		sm.ClampZone = new Vector2(-1, 1);
		// Texture order is Use, Remove, Active, the same order as the StateMarks of each uGUI
		// AbilityItem.
		sm.BtnMats = new Texture[] { Load<Texture2D>("Menu/Btn_Use"), Load<Texture2D>("Menu/Btn_Remove"), Load<Texture2D>("Menu/Btn_Active") };
		// Both level panels are built under m3d at the same local position (0, 0.2, 0.2); the
		// level-up one starts inactive.
		sm.LevelIndi = BuildLevelIndi(m3d);
		sm.LevelUpIndi = BuildLevelUpIndi(m3d);
		return mm;
	}

	// the 3D character/progress panel (Menu_LevelIndiSc); active at load so its lines start before MM opens it
	static GameObject BuildLevelIndi(GameObject m3d)
	{
		GameObject li = Child(m3d, "LevelIndi", 0, 0.2f, 0.2f);
		Menu_LevelIndiSc s = Add<Menu_LevelIndiSc>(li);
		// Fourteen dot slots share two loaded meshes (Dot0, Dot1), and three star slots share two
		// (Star0, Star1).
		s.Dots = Arr(14, i => Add<MeshFilter>(Child(li, "Dot" + i)));
		s.DotM = Arr(2, i => Load<Mesh>("Menu/Meshes/Dot" + i));
		s.Stars = Arr(3, i => Add<MeshFilter>(Child(li, "Star" + i)));
		s.StarsM = Arr(2, i => Load<Mesh>("Menu/Meshes/Star" + i));
		s.CurLevel = Arr(2, i => TM(li, "CurLevel" + i)); s.NextLevel = Arr(2, i => TM(li, "NextLevel" + i));
		GameObject hdr = Child(li, "RewardHeader"); R(hdr, "Level_Max"); R(hdr, "Level_MaxShadow");
		// Of the four reward texts, index 3 goes under RewardHeader next to the Level_Max parts;
		// indices 0 to 2 go directly under the panel.
		s.LevelRewardText = Arr(4, i => TM(i == 3 ? hdr : li, "LevelRewardText" + i));
		s.RewardObj = RewardSlotAsset();
		s.submenus = Arr(2, i => Child(li, "Submenu" + i));
		// Objective lines go under submenu 0; the six pick-up status holders go under submenu 1,
		// at y 0 down to -0.5.
		s.ObjectiveDisplay = Arr(3, i => ObjLine(s.submenus[0], "LevelObjective_", i));
		// The Progress tab sits at x -0.3 and the Abilities tab at x 0.3, each with a Text label.
		s.Btns = Arr(2, i => { Menu_BtnSc b = MBtn(li, i == 0 ? "ProgressTab" : "AbilitiesTab", -0.3f + 0.6f * i, 0.5f); TM(b.gameObject, "Text"); return b; });
		s.PickUpStatusHolders = Arr(6, i => {
			GameObject h = R(s.submenus[1], "PickUpStatus" + i, 0, -0.1f * i);
			TM(h, "ObjectiveText"); TM(h, "ObjectiveTextShadow"); R(h, "LevelPlane"); TM(h, "LevelText");
			return h.transform;
		});
		s.characterNameInCharacterView = TM(li, "CharacterName").transform;
		// An empty array rather than null.
		s.DebugBtn = new Collider[0];
		// cam is null here, so these toggles use no override camera.
		SoundBtns3D(li, null);
		return li;
	}

	// the 3D level-up panel (Menu_LevelUpSc), child LevelSubMenu
	static GameObject BuildLevelUpIndi(GameObject m3d)
	{
		GameObject lu = Off(Child(m3d, "LevelUpIndi", 0, 0.2f, 0.2f));
		Menu_LevelUpSc s = Add<Menu_LevelUpSc>(lu);
		Child(lu, "LevelSubMenu");
		s.BackPlate = R(lu, "LevelUpBackPlate").transform;
		s.ObjectiveDisplay = Arr(3, i => ObjLine(lu, "LevelUpObjective_", i));
		s.CurLevel = Arr(2, i => TM(lu, "CurLevel" + i)); s.NextLevel = Arr(2, i => TM(lu, "NextLevel" + i));
		s.LevelRewardText = Arr(5, i => TM(lu, "LevelRewardText" + i));
		s.RewardObj = RewardSlotAsset();
		s.rewardParticle = Asset(() => { GameObject p = Go("RewardParticle"); Ps(p); return p; }).transform;
		// Same curve values as the uGUI level-up panel's scaleAnim further down.
		s.scaleAnim = Curve(0, 0, 0.5f, 1.2f, 1, 1);
		s.Dots = Arr(14, i => Add<MeshFilter>(Child(lu, "Dot" + i)));
		s.DotM = Arr(2, i => Load<Mesh>("Menu/Meshes/Dot" + i));
		// Unlike LevelIndi, each star here also gets a Level_StarParticle child.
		s.Stars = Arr(3, i => { GameObject st = Child(lu, "Star" + i); Ps(Child(st, "Level_StarParticle")); return Add<MeshFilter>(st); });
		s.StarsM = Arr(2, i => Load<Mesh>("Menu/Meshes/Star" + i));
		return lu;
	}

	// ---------------------------------------------------------------- StartBtn, DinondIndi, MainM_BoostBuild (R1, M3, M4)
	static void BuildStartAndBoosts(GameObject m3d, Menu_MainSc mm)
	{
		// Bottom right of the menu (1.3, -0.7), mirrored by DinondIndi at x -1.3. It has a larger
		// box and no OverrideCam.
		GameObject sb = R(m3d, "StartBtn", 1.3f, -0.7f, 0); Box(sb, new Vector3(0.4f, 0.3f, 0.2f));
		Add<Menu_BtnSc>(sb);
		Menu_StartArrowSc arrow = Add<Menu_StartArrowSc>(sb);
		R(sb, "StartBtnGlow"); R(sb, "ArrowPlane"); TM(sb, "Price"); R(sb, "SoulIcon");
		GameObject lockP = TM(sb, "LockPrice").gameObject; R(lockP, "SoulIcon"); R(lockP, "GemIcon");
		arrow.Textures = Arr(5, i => Load<Texture2D>("Menu/StartArrow_" + i));
		// Order is soul price text, soul icon, gem price text, gem icon.
		arrow.PriceElements = new[] { TM(sb, "SoulPrice").transform, R(sb, "SoulPriceIcon").transform, TM(sb, "GemPrice").transform, R(sb, "GemPriceIcon").transform };

		GameObject di = Child(m3d, "DinondIndi", -1.3f, -0.7f, 0); Box(di, V(0.3f));
		Menu_DimondIndiSc dis = Add<Menu_DimondIndiSc>(di);
		TM(di, "BoostTimeText");
		// Six indicators step 0.05 in x, each with an "On" part.
		dis.IndiAee = Arr(6, i => { GameObject g = R(di, "Boost_Dimpndindi_" + i, 0.05f * i, 0.15f); R(g, "Boost_Dimpndindi_On"); return g.transform; });
		// Btn order is the boost button, then plus, then minus.
		dis.Btn = new[] { MBtn(di, "GemBoostBtn", 0, 0.3f), MBtn(di, "GemBoostPlus", 0.25f, 0.15f), MBtn(di, "GemBoostMinus", -0.25f, 0.15f) };
		// The closed state starts active and the open state inactive.
		dis.MenuSwitch = new[] { Child(di, "MenuClosed"), Off(Child(di, "MenuOpen")) };

		GameObject bb = Child(m3d, "MainM_BoostBuild", 0, -0.8f, 0);
		// The icons sit at x -0.45, -0.15, 0.15 and 0.45. They must exist before the buttons
		// below, which look them up by name.
		for (int i = 1; i <= 4; i++) R(bb, "BoostIcon_" + i, -0.45f + 0.3f * (i - 1), 0.1f);
		mm.BoostBtns = Arr(3, i => {
			GameObject b = Child(bb, "BoostBtn_" + (i + 1), -0.15f + 0.3f * i); Box(b, BtnBox);
			R(b, "Boost_Cancel").GetComponent<Renderer>().enabled = false;
			// Button i sits at x -0.15 + 0.3i and links to BoostIcon_(i+2) at the same x. For
			// example, BoostBtn_1 (i 0, BoostLink 1) pairs with BoostIcon_2 at x -0.15.
			// BoostIcon_1 gets no button.
			Menu_BoostBuildBtn s = Add<Menu_BoostBuildBtn>(b); s.BoostLink = i + 1; s.MyIcon = bb.transform.FindChild("BoostIcon_" + (i + 2));
			return s;
		});
		for (int i = 1; i <= 3; i++) R(bb, "BoostPlus_" + i, -0.15f + 0.3f * (i - 1));
		for (int i = 2; i <= 4; i++)
		{
			// Covers boosts 2 to 4 at x -0.15, 0.15 and 0.45, matching the icons and buttons
			// above; all price parts share y -0.1.
			float x = -0.45f + 0.3f * (i - 1);
			R(bb, "SoulIcon_" + i, x, -0.1f); R(bb, "Boost_PriceBack_" + i, x, -0.1f); TM(bb, "BoostPrice_" + i, "", x, -0.1f);
			TM(bb, "BoostPriceGem_" + i, "", x, -0.1f); R(bb, "GemIcon_" + i, x, -0.1f);
		}
		// Four back plates and four locks, all inactive at first.
		mm.BoostBP = Arr(4, i => Off(Child(bb, "BoostBP_" + i)));
		mm.BoostLocks = Arr(4, i => Off(R(bb, "BoostLock_" + i)));
	}

	// ---------------------------------------------------------------- GameGui (M5, M6, R8)
	static GameObject BuildGameGui(Camera guiCam, Menu_MainSc mm)
	{
		// The HUD sits 1 unit in front of the GUI camera as its child.
		GameObject gg = Go("GameGui", guiCam.transform, 0, 0, 1);
		Core_GuiControlSc gc = Add<Core_GuiControlSc>(gg);
		TempPauseBtn tpb = Add<TempPauseBtn>(gg);
		// Needs a TutorialControl object with Core_TutorialControlSc in the scene.
		Core_TutorialControlSc tut = GameObject.Find("TutorialControl").GetComponent<Core_TutorialControlSc>();
		// This link is why BuildGameGui runs after BuildMenuControl.
		mm.tmpPauseBtn = tpb;

		GameObject pause = R(gg, "GuiPart_PauseBtn", 1.6f, 0.85f); Box(pause, BtnBox);
		tpb.pauseBtn = Add<Menu_BtnSc>(pause); tpb.pauseBtn.OverrideCam = guiCam;
		tpb.MorphBtn = PBtn(gg, "TutMorphBtn", 0, 0, 0, guiCam);
		// The morph button is a child of the pause button, with its renderer hidden.
		Menu_BtnSc morph = MBtn(pause, "MorphBtn", -0.3f, 0, 0, guiCam); morph.GetComponent<Renderer>().enabled = false;
		R(Child(gg, "GuiPart_BoostFrontPlate", -1.5f, -0.8f), "GameGuiGlow").GetComponent<Renderer>().enabled = false;
		R(gg, "GuiPart_Boostactive", -1.5f, -0.8f); Child(gg, "GuiPart_BoostIndicator", -1.5f, -0.8f);
		TM(gg, "ScoreText", "0", 1.2f, 0.9f); TM(gg, "SoulsText", "0", 1.2f, 0.8f); Child(gg, "CoinAnimTrg", 1.0f, 0.8f);
		R(gg, "Gui_ShieldIcon", -1.6f, 0.5f); R(gg, "Gui_RunIcon", -1.6f, 0.4f); R(gg, "Gui_MagnetIcon", -1.6f, 0.3f);

		gc.GuiParts = Arr(7, i => Child(gg, "GuiPart_" + i).transform);
		// GuiParts[5] holds the distance and gem readouts, and GuiParts[6] holds the objective
		// display parts.
		TM(gc.GuiParts[5].gameObject, "DistanceText"); TM(gc.GuiParts[5].gameObject, "GemText"); R(gc.GuiParts[5].gameObject, "GemPlane");
		GameObject od = gc.GuiParts[6].gameObject;
		R(od, "Plane"); R(od, "AvatarDisplay"); TM(od, "CompletedText"); TM(od, "Objective Text");
		// Format n holds n+1 icons: BoostIcons_1 has BoostIcon_1 only, while BoostIcons_4 has
		// BoostIcon_1 to BoostIcon_4.
		gc.BoostIconsFormat = Arr(4, n => Asset(() => { GameObject f = Go("BoostIcons_" + (n + 1)); for (int k = 1; k <= n + 1; k++) R(f, "BoostIcon_" + k); return f; }).transform);
		gc.BoostRoot = Child(gg, "BoostRoot", -1.2f, -0.8f).transform;
		gc.boostParticle = Ps(Child(gg, "BoostParticle"));
		GameObject skip = R(gg, "SkipPlane", 0, 0.7f); Box(skip, BtnBox);
		// The skip plane gets its own button on the GUI camera and is linked to the tutorial and
		// the pause controller.
		SkipOrHellInCode soh = Add<SkipOrHellInCode>(skip); soh.btn = Add<Menu_BtnSc>(skip); soh.btn.OverrideCam = guiCam; soh.tut = tut; soh.tmpMenu = tpb;
		gc.skipPlane = soh; gc.tut = tut;
		gc.ScoreDisplayEl = Arr(4, i => Load<Mesh>("Menu/Meshes/ScoreBack" + i));
		GameObject sback = Child(gg, "ScoreBack", 1.2f, 0.85f); gc.ScoreDisplayMF = Add<MeshFilter>(sback); Add<MeshRenderer>(sback).material = Mat();
		// Five ascending values, from 100 up to 2000.
		gc.dm_Checkpoints = new[] { 100, 250, 500, 1000, 2000 };

		// the 3D pause parts of TempPauseBtn
		GameObject back = Child(gg, "Menu_BackPlate"); Rend(back);
		tpb.Menu_BackPlate = back.transform;
		SoundBtns3D(back, guiCam);
		tpb.resBtn = MBtn(back, "ResumeBtn", 0, 0.2f, 0, guiCam); tpb.menuBtn = MBtn(back, "MenuBtn", 0, -0.2f, 0, guiCam);
		tpb.ConfPop = Child(gg, "ConfPop");
		tpb.ConfBtns = new[] { PBtn(tpb.ConfPop, "ConfYes", -0.2f, 0, 0, guiCam), PBtn(tpb.ConfPop, "ConfNo", 0.2f, 0, 0, guiCam) };
		tpb.Video_Gems_btn = PBtn(back, "Video_Gems_btn", 0.4f, 0, 0, guiCam);
		tpb.TutAnims = Off(Child(gg, "TutAnims"));
		tpb.Tutorial = tut;
		tpb.MorphGO = Off(Child(gg, "MorphSplash"));
		tpb.SourceScale = Child(gg, "PauseSourceScale").transform;
		tpb.MenuElements = Arr(5, i => TM(back, "MenuElement" + i).transform);
		tpb.sideElements = Arr(3, i => Child(back, "SideElement" + i).transform);
		// Left empty; the pause task lines are the uGUI ones assigned to ObjectiveDisplay_1 in
		// BuildUi.
		tpb.ObjectiveDisplay = new Menu_ObjectiveDisplaySc[0];
		GameObject skipHolder = Child(back, "SkipPopUpRoot");
		// The skip popup starts inactive under SkipPopUpRoot. Its Btns follow the same close,
		// gems, video order as popup index 22.
		GameObject skipPop = Off(Child(skipHolder, "SkipPopUp"));
		SkipBtn sk = Add<SkipBtn>(skipPop); sk.tempPauseBtn = tpb; sk.gemsCostTextmesh = TM(skipPop, "GemsCost", "1");
		sk.Btns = new[] { PBtn(skipPop, "SkipClose", 0, 0, 0, guiCam), PBtn(skipPop, "SkipGems", 0.2f, 0, 0, guiCam), PBtn(skipPop, "SkipVideo", -0.2f, 0, 0, guiCam) };
		tpb.skipPopUp = skipPop;
		tpb.mMenu = mm.gameObject;

		BuildRessurectWindow(gg, guiCam, mm);
		return gg;
	}

	/// <summary>
	/// Builds the resurrect window. Root and pauseGroup start inactive, so nothing is shown until
	/// Menu_GuiRessurectSc turns them on.
	/// </summary>
	static void BuildRessurectWindow(GameObject gg, Camera guiCam, Menu_MainSc mm)
	{
		GameObject w = Child(gg, "Gui_RessurectWindow");
		Menu_GuiRessurectSc s = Add<Menu_GuiRessurectSc>(w);
		GameObject root = Off(Child(w, "Root"));
		s.pauseGroup = Off(Child(w, "PauseGroup")).transform;
		s.RessBtn = MBtn(root, "RessBtn", 0, 0.1f, 0, guiCam); s.SkipBtn = MBtn(root, "RessSkipBtn", 0, -0.1f, 0, guiCam); s.RVBtn = MBtn(root, "RVBtn", 0, -0.3f, 0, guiCam);
		// Reads screenShotMenu from the CharacterController object's Core_CharacterControllerSc,
		// which must exist and have that field set before this runs.
		s.screenshotMenu = GameObject.Find("CharacterController").GetComponent<Core_CharacterControllerSc>().screenShotMenu;
		s.photo = Off(Child(root, "Photo"));
		s.skipBtnPref = Asset(() => { GameObject p = Go("ObjectiveSkipBtn"); MBtn(p, "SkipBtn"); return p; });
		s.MM = mm;
		s.timerTm = TM(root, "Timer", "10");
		// Renderer.material hands back this renderer's own material instance, so changes made
		// through these references stay on these plates.
		s.backPlateMat = R(root, "BackPlate").GetComponent<Renderer>().material;
		s.SubMat = R(root, "SubPlate").GetComponent<Renderer>().material;
		s.AnimatedTextMesh = new[] { TM(root, "Header"), TM(root, "SubHeader") };
		s.PriceText = new[] { TM(root, "Price0"), TM(root, "Price1") };
		s.note_root = Off(Child(root, "NoteRoot"));
		s.note_headerText = new[] { TM(root, "NoteHeader"), TM(root, "NoteHeaderShadow") };
		s.note_Prefab = Asset(() => { GameObject n = Go("AlmostThereNote"); B.Text(n, "").font = menuFont; TM(n, "Shadow"); R(n, "Icon"); return n; }).transform;
		s.btnEl = Arr(4, i => Child(root, "BtnEl" + i).transform);
		// Both button curves get identical values.
		s.btnAnim_C = Curve(0, -0.05f, 1, 0.02f); s.btnAnim_A = Curve(0, -0.05f, 1, 0.02f);
	}

	// ---------------------------------------------------------------- the mini-shop (M10)
	static void BuildRunInApp(string name, Camera cam)
	{
		// At z 0.9 this sits slightly closer to the camera than m3d and GameGui (z 1).
		GameObject g = Go(name, cam.transform, 0, 0, 0.9f);
		Gui_InRunInappSc s = Add<Gui_InRunInappSc>(g);
		s.Cam = cam;
		s.InAppMenus = Arr(3, m => {
			GameObject root = Off(Child(g, "InAppMenu_" + (m + 1)));
			InAppMenu im = new InAppMenu { Root = root };
			// Menu m gets m+1 options, so InAppMenu_1 has one and InAppMenu_3 has three. Rows sit
			// at y 0.3, 0.05 and -0.2, and each SubrText is a child of its MainText.
			im.MenuText = Arr(m + 1, i => { GameObject row = Child(root, "Option" + i, 0, 0.3f - 0.25f * i); TextMesh t = TM(row, "MainText"); TM(t.gameObject, "SubrText"); return t; });
			// The button goes on the row by way of the text's parent. This depends on TM placing
			// MainText directly under the row.
			im.MenuBtn = Arr(m + 1, i => { Menu_BtnSc b = MBtn(im.MenuText[i].transform.parent.gameObject, "OptionBtn", 0.5f, 0, 0, cam); TM(b.gameObject, "btnText"); return b; });
			im.CancelBtn = MBtn(root, "CancelBtn", 0.8f, 0.6f, 0, cam);
			im.HeaderText = TM(root, "Header", "", 0, 0.6f);
			im.ScalebleElements = new[] { Child(root, "EdgeLeft").transform, Child(root, "EdgeRight").transform };
			return im;
		});
		s.btnMats = Mats(3);
		GameObject free = Child(g, "FreeGemsBtn", 0, -0.8f); s.freeGemsBtn = Box(free, BtnBox);
		s.SourceScale = Child(g, "SourceScale").transform;
	}

	// ---------------------------------------------------------------- IntroSystem (M16)
	static void BuildIntro(Camera menuCam)
	{
		// No parent is given; the position is the camera's world position moved 2 along z.
		GameObject intro = Go("IntroSystem", null, menuCam.transform.position.x, menuCam.transform.position.y, menuCam.transform.position.z + 2);
		Menu_IntroControlSc s = Add<Menu_IntroControlSc>(intro);
		GameObject root = Off(Child(intro, "Root"));
		s.Root = root.transform; s.Cam = menuCam; s.BackPlate = R(root, "IntroBackPlate").GetComponent<Renderer>();
		// Four frames start 2.5 apart (0, 2.5, 5, 7.5), and all use the same position and blend
		// curves.
		s.IntroAnim = Arr(4, i => new FrameAnimation { FrameTr = R(root, "Frame" + i).transform, StartTime = 2.5f * i, Xpos = Curve(0, 0.5f, 1, 0), Blend = Curve(0, 0, 1, 1, 2.5f, 1, 3, 0) });
		s.TextDisp = TM(root, "IntroText", "", 0, -0.3f).transform;
		s.TextAnimPosX = Curve(0, 0, 10, 0); s.TextAnimBlend = Curve(0, 0, 1, 1);
		s.scaleAnchors = new[] { Child(root, "AnchorTop", 0, 0.5f).transform, Child(root, "AnchorLeft", -0.5f, 0).transform };
		// A uGUI button under the intro root that calls SkipIntro; the same object gets the
		// Animator stored as skipBtn.
		GameObject skip = UB(root.transform, "SkipIntroButton", n => s.SkipIntro());
		s.skipBtn = Add<Animator>(skip);
	}

	// ---------------------------------------------------------------- the uGUI side
	static void BuildUi(Menu_MainSc mm, TempPauseBtn tpb)
	{
		GameObject canvas = Go("Canvas"); Add<Canvas>(canvas);
		Transform c = canvas.transform;
		// An empty holder passed to the play panel as its only BeforeUI entry.
		GameObject beforeUi = Go("BeforeUi", c);

		UiMainMenu ui = BuildUiMainMenu(c);
		UiAbilityPanel ap = BuildAbilityPanel(c);
		// Needs the main menu and ability panel built just before it.
		PlayPanelManager pp = BuildPlayPanel(c, ui, ap, beforeUi);

		// pause (M6)
		GameObject pause = Go("PausePanel", c);
		PausePanelManager pm = Add<PausePanelManager>(pause);
		pm.pausePanel = pause;
		pm.SureExitPanel = Off(Go("SureExitPanel", pause.transform));
		// Both confirm buttons and the free button share the pause manager's ButtonOnClick.
		UBs(pm.SureExitPanel.transform, pm.ButtonOnClick, "SureButton", "CloseButton");
		UB(pause.transform, "FreeButton", pm.ButtonOnClick);
		SoundBtnsUi(pause.transform, "");
		tpb.MenuElements_1 = Arr(4, i => UT(pause.transform, "PauseStat" + i));
		tpb.ObjectiveDisplay_1 = Arr(3, i => TaskLine(pause.transform, "PauseTask", i, true));

		// revive (M7)
		GameObject rev = Go("RevivePanel", c);
		RevivePanelManager rm = Add<RevivePanelManager>(rev);
		rm.revivePanel = rev; rm.diamond_num = UT(rev.transform, "DiamondNum"); rm.RemainTime = UT(rev.transform, "RemainTime");
		// Reuses the play panel's pause button, so the play panel has to be built first.
		rm.pausebutton = pp.pause;
		rm.mission = Go("Mission", rev.transform);
		rm.missionItems = Arr(3, i => { GameObject m = Go("MissionItem" + i, rm.mission.transform); UT(m.transform, "Text"); return m; });
		UBs(rev.transform, rm.ButtonOnClick, "YesButton", "NoButton");
		rm.ResurrectButton = UB(rev.transform, "FreeButton", rm.ButtonOnClick);

		// score screen (M8)
		GameObject over = Go("OverPanel", c);
		OverPanelManager om = Add<OverPanelManager>(over);
		OverScore os = Add<OverScore>(over);
		om.overPanel = over;
		// Stores the button component returned by UiButton, unlike UB, which returns its
		// GameObject.
		om.Video_Triple = UiButton(over.transform, "triplerewardButton", om.ButtonOnClick);
		UB(over.transform, "Nextbutton", om.ButtonOnClick);
		os.TextRef = Arr(4, i => UT(over.transform, "OverText" + i));
		os.ObjectiveDisplay = Arr(3, i => TaskLine(over.transform, "OverTask", i, false));
		os.multiText = UT(over.transform, "MultiText", "x1");
		os.sideElements = Arr(2, i => Go("OverSide" + i, over.transform).transform);
		// The submenu component on MenuControl gets the over and level-up panels directly.
		mm.GetComponent<Menu_SubMenuSc>().OverPanel = over;

		// skip an objective (P3)
		GameObject skip = Go("SkipPanel", c);
		SkipPanelManager sk = Add<SkipPanelManager>(skip);
		// The cost is 1 and the text starts at "-1".
		sk.skipPanel = skip; sk.gemsCost = 1; sk.gemsText = UT(skip.transform, "GemsText", "-1");
		UBs(skip.transform, sk.ButtonOnClick, "FreeSkipButton", "GemSkipButton", "CloseButton");

		// level-up screen (M9)
		GameObject lvl = Go("LevelUpPanel", c);
		LevelUpPanelManager lm = Add<LevelUpPanelManager>(lvl);
		LevelUpPanel_ lp = Add<LevelUpPanel_>(lvl);
		lm.levelUpPanel = lvl;
		lm.SureLvupPanel = Off(Go("SureLvupPanel", lvl.transform));
		lm.describe = Arr(5, i => Go("Describe" + i, lm.SureLvupPanel.transform));
		UB(lm.SureLvupPanel.transform, "SureButton", lm.ButtonOnClick);
		UB(lvl.transform, "Nextbutton", lm.ButtonOnClick);
		lm.nextRewards = NextRewards(lvl.transform);
		lp.ObjectiveDisplay = Arr(3, i => TaskLine(lvl.transform, "LevelUpTask", i, false));
		lp.CurLevel = UT(lvl.transform, "CurLevel"); lp.NextLevel = UT(lvl.transform, "NextLevel");
		lp.LevelRewardText = Arr(2, i => UT(lvl.transform, "LevelRewardText" + i));
		lp.RewardObj = RewardSlotAsset();
		lp.scaleAnim = Curve(0, 0, 0.5f, 1.2f, 1, 1);
		mm.GetComponent<Menu_SubMenuSc>().LevelUpPanel = lvl;

		// character and progress panel (M14)
		GameObject msg = Go("MessagePanel", c);
		MessagePanelManager mp = Add<MessagePanelManager>(msg);
		mp.messagePanel = msg;
		mp.progress = Go("Progress", msg.transform); mp.proSelect = Go("ProgressSelect", msg.transform);
		mp.abilities = Go("Abilities", msg.transform); mp.abiSelect = Go("AbilitiesSelect", msg.transform);
		mp.beforeUI = Go("MessageBeforeUi", msg.transform); Go("Header", mp.beforeUI.transform);
		mp.rolename = UT(msg.transform, "RoleName");
		mp.LevelText = Arr(4, i => UT(msg.transform, "LevelText" + i));
		// Progress task lines are built with a skip button; the over and level-up lines are not.
		mp.Lines = Arr(3, i => TaskLine(mp.progress.transform, "ProgressTask", i, true));
		mp.starReplace = Arr(3, i => Go("StarReplace" + i, mp.progress.transform));
		mp.Items = Arr(6, i => {
			GameObject it = Go("Item" + i, mp.abilities.transform);
			UT(it.transform, "Text"); Go("bgblack", it.transform); UT(it.transform, "num"); Go("num_icon", it.transform);
			return it.transform;
		});
		mp.nextRewards = NextRewards(msg.transform);
		UBs(msg.transform, mp.ButtonOnClick, "Progressbutton", "Abilitiesbutton", "CloseButton");
		UL(msg.transform, "Title", "LEVEL_ID");

		// tips, free rewards, starter pack, exit (M12, M13, M16)
		GameObject tips = Go("TipsPanel", c);
		TipsPanelManager tm = Add<TipsPanelManager>(tips);
		tm.TipsPanel = tips; tm.Icons = new[] { Go("SoulIcon", tips.transform), Go("GemIcon", tips.transform) }; tm.num = UT(tips.transform, "Num");
		UB(tips.transform, "SureButton", tm.ButtonClick);

		GameObject free = Go("FreeRewardPanel", c);
		FreeRewardPanelManager fm = Add<FreeRewardPanelManager>(free);
		fm.freeRewardPanel = free;
		UBs(free.transform, fm.ButtonOnClick, "FreeSoulButton", "FreeGemButton", "CloseButton");

		GameObject gift = Go("GiftPackPanel", c);
		GiftPackPanelManager gm = Add<GiftPackPanelManager>(gift);
		gm.giftpackPanel = gift; gm.CountTime = UT(gift.transform, "CountTime");
		UBs(gift.transform, gm.ButtonOnClick, "BuyButton", "CloseButton");

		GameObject exit = Go("ExitPanel", c);
		ExitPanelManager em = Add<ExitPanelManager>(exit);
		em.exitPanel = exit;
		UBs(exit.transform, em.ButtonOnClick, "SureButton", "CloseButton");
		UL(exit.transform, "Title", "EXIT_ID");

		GameObject parts = Go("ParticleManager", c);
		ParticleManager pmg = Add<ParticleManager>(parts);
		// Each particle object is created under ParticleManager through Ps.
		Func<string, GameObject> part = n => { GameObject g = Go(n, parts.transform); Ps(g); return g; };
		pmg.SuperRunParticle = part("SuperRunParticle"); pmg.MagnetParticle = part("MagnetParticle"); pmg.SoulParticle = part("SoulParticle");
		pmg.ScoreParticle = part("ScoreParticle"); pmg.ShieldParticle = part("ShieldParticle"); pmg.PickUpParticle = part("PickUpParticle");

		GameObject tmg = Go("TimeMangager", c);
		// The TimeMangager gets a TextMesh made through TM, even though it sits under the Canvas.
		Add<TimeMangager>(tmg).timings = TM(tmg, "Timings");
	}

	static UiMainMenu BuildUiMainMenu(Transform c)
	{
		GameObject g = Go("UiMainMenu", c);
		UiMainMenu ui = Add<UiMainMenu>(g);
		Transform t = g.transform;
		// All main-menu buttons share BtnClick.
		Action<string> h = ui.BtnClick;
		ui.plusObj = Go("PlusObj", t);
		ui.BoostTimeText = UT(t, "BoostTimeText");
		ui.IndiAee = Arr(6, i => Img(t, "GemIndi" + i).transform);
		// Reads the Image on the button's object; GetComponent returns null if UiButton added
		// none.
		ui.AddBtnImage = UB(t, "AddButton", h).GetComponent<UImage>();
		ui.otherSkillItems = Arr(3, i => Go("SkillItem" + (i + 1), t));
		// Each lock is a child of its skill item; names and objects run from 1 to 3.
		ui.skillLocks = Arr(3, i => Go("SkillLock" + (i + 1), ui.otherSkillItems[i].transform));
		ui.skillBtns = Arr(3, i => UB(ui.otherSkillItems[i].transform, "Skill" + (i + 1) + "Button", h));
		ui.skillPrice = Arr(3, i => UT(ui.otherSkillItems[i].transform, "SkillPrice" + (i + 1)));
		GameObject play = UB(t, "PlayButton", h);
		GameObject playText = Go("PlayText", play.transform); UT(playText.transform, "GemText"); UT(playText.transform, "CoinText");
		UL(playText.transform, "Label", "PLAY_ID");
		// All three play-button locks start inactive, each with its own text.
		ui.GemsLock = Off(Go("GemsLock", play.transform)); ui.GemsLockText = UT(ui.GemsLock.transform, "GemsLockText");
		ui.SoulsLock = Off(Go("SoulsLock", play.transform)); ui.SoulsLockText = UT(ui.SoulsLock.transform, "SoulsLockText");
		ui.PurchaseLock = Off(Go("PurchaseLock", play.transform)); ui.PurchaseLockText = UT(ui.PurchaseLock.transform, "PurchaseLockText");
		ui.HeadIcon = Img(t, "HeadIcon");
		ui.CoinText = UT(t, "CoinText", "0"); ui.Diamondnum = UT(t, "Diamondnum", "0"); ui.LvText = UT(t, "LvText", "1");
		UBs(t, h, "PlusButton", "ReduceButton", "LeftArrowButton", "RightArrowButton", "ShopButton", "MessageButton", "FreeButton");
		ui.GiftButton = UB(t, "GiftButton", h);
		ui.FristtimenoticeObj = Off(Go("FristTimeNotice", t)); UB(ui.FristtimenoticeObj.transform, "SureButton", h);
		ui.PopupShopPanel = Off(Go("PopupShopPanel", t)); UBs(ui.PopupShopPanel.transform, h, "USEButton1", "USEButton2", "CloseButton");
		ui.RemoveAllSkill = Off(Go("RemoveAllSkill", t)); UBs(ui.RemoveAllSkill.transform, h, "RemoveSureButton", "RemoveCloseButton");

		// the shop panel (M11, M13) with its starter-pack item
		GameObject shop = Off(Go("ShopPanel", c));
		UiShopPanel sp = Add<UiShopPanel>(shop);
		// The starter-pack texts, price string and amounts are fixed in this code.
		sp.StartInAppEntry = new StartUpInApp {
			Description = "Starter Pack", SubDescription = "7000 souls, 20 gems and a character", DisplayTexture = "starter_pack", DisplayPrice = "US$2.99",
			Type = InAppType.StartUp, PurchaseId = 6, StartUpAddSouls = 7000, StartUpAddGems = 20, StartUpAddCharacterIndex = 1 };
		// Same pattern as the sound toggles: item is captured by the click lambda and assigned
		// right after the button is made.
		StartUpShopItem item = null;
		GameObject ig = UB(shop.transform, "StartUpShopItem", s => item.Click());
		item = Add<StartUpShopItem>(ig);
		item.icon = Img(ig.transform, "Icon"); item.Name = UT(ig.transform, "Name"); item.Describe = UT(ig.transform, "Describe");
		item.Price = UT(ig.transform, "Price"); item.CountTime = UT(ig.transform, "CountTime"); item.BuyValue = UT(ig.transform, "BuyValue");
		sp.StartUpItem = item;
		ui.ShopPanel = sp;
		return ui;
	}

	// the ability list (M3); active at load (found by type in Awake), hides itself in Start
	static UiAbilityPanel BuildAbilityPanel(Transform c)
	{
		GameObject g = Go("AbilityPanel", c);
		UiAbilityPanel ap = Add<UiAbilityPanel>(g);
		ap.AbilityItems = Arr(7, i => {
			// i is the lambda's own parameter, so each item passes its own 1-based number (1 to 7)
			// to ClickItem.
			GameObject b = UB(g.transform, "AbilityItem" + (i + 1), s => ap.ClickItem(i + 1));
			AbilityItem it = Add<AbilityItem>(b);
			// StateMarks order Use, Remove, Active matches the BtnMats textures of the 3D submenu.
			it.StateMarks = new[] { Go("Use", b.transform), Go("Remove", b.transform), Go("Active", b.transform) };
			return it;
		});
		UB(g.transform, "CloseButton", ap.Onclick);
		return ap;
	}

	// the in-run HUD panel (M5, M6, P4)
	static PlayPanelManager BuildPlayPanel(Transform c, UiMainMenu ui, UiAbilityPanel ap, GameObject beforeUi)
	{
		GameObject g = Go("PlayPanel", c);
		PlayPanelManager pp = Add<PlayPanelManager>(g);
		Transform t = g.transform;
		Action<string> h = pp.ButtonOnClick;
		pp.Uimain = ui; pp.Uiability = ap; pp.playPanel = g;
		pp.pause = UB(t, "PauseButton", h); pp.resume = UB(t, "ResumeButton", h); pp.menu = UB(t, "MainButton", h);
		pp.changemodel = UB(t, "Changemodel", h);
		pp.TurPanel = Off(Go("TurPanel", t)); UB(pp.TurPanel.transform, "SureButton", h);
		pp.Score_Text = UT(t, "Score_Text", "0"); pp.Souls_Text = UT(t, "Souls_Text", "0");
		// The slider is added directly to a new MorphSlider object.
		pp.MorphSlider = Add<USlider>(Go("MorphSlider", t));
		pp.BeforeUI = new[] { beforeUi };
		pp.Gems_Text = UT(t, "Gems_Text"); pp.Gems_icon = Img(t, "Gems_icon").gameObject;
		pp.Meter_Text = UT(t, "Meter_Text"); pp.Meter_icon = Img(t, "Meter_icon").gameObject;
		pp.topMessage = Go("TopMessage", t);
		pp.bottomMessage = Go("BottomMessage", t); UT(pp.bottomMessage.transform, "MessageText2");
		pp.bottom_Icon = Img(pp.bottomMessage.transform, "BottomIcon").gameObject;
		// Ability_Icon(i+1) holds i+1 images, the same counting used by the 3D BoostIconsFormat.
		pp.Ability_Icon = Arr(4, i => { GameObject a = Go("Ability_Icon" + (i + 1), t); for (int k = 1; k <= i + 1; k++) Img(a.transform, "Icon_" + k); return a; });
		pp.guidePanel = Go("GuidePanel", t);
		pp.guideProcess = Arr(6, i => Go("GuideProcess" + i, pp.guidePanel.transform));
		pp.Icons = Arr(3, i => Img(t, "PickUpIcon" + i).gameObject);
		return pp;
	}
}
