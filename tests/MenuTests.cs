// Issue 8: the menus and screens (M2-M16) through the scene as the Player builds it.
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// Each test boots its own scene through Harness, which resets the game's statics, so tests do not
/// rely on one another; most end by asserting that the engine host recorded no exceptions during
/// the test.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// These getters search the scene by object name on every read, so after a reboot they return
	/// the new scene's components rather than ones from an earlier boot.
	/// </summary>
	static Core_CharacteReaderSc CR { get { return Harness.Get<Core_CharacteReaderSc>("CharacterReader"); } }
	static Menu_MainSc MM { get { return Harness.Get<Menu_MainSc>("MenuControl"); } }
	static UiMainMenu Ui { get { return Object.FindObjectOfType<UiMainMenu>(); } }
	/// <summary>
	/// GameObject.Find returns only active objects, so an inactive panel counts as not shown.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// Reads a label under the PlayText object; the tests read its CoinText and GemText children,
	/// which show what the start will charge as negative numbers such as "-1250".
	/// </summary>
	static UnityEngine.UI.Text PlayText(string name) { return GameObject.Find("PlayText").transform.FindChild(name).GetComponent<UnityEngine.UI.Text>(); }

	// Plays on until the runner dies, declines the revive and lets the run end.
	static void DieAndDecline()
	{
		// At most 120 half-second steps, 60 s of game time, are waited for NoButton; if it never
		// appears, Tap's GameObject.Find returns null and the test stops with an exception.
		for (int i = 0; i < 120 && !Shown("NoButton"); i++) Harness.Run(0.5f);
		Harness.Tap("NoButton");
		// Stops as soon as the session ends, or after 20 s.
		for (int i = 0; i < 40 && GameInfo.SessionInProgress; i++) Harness.Run(0.5f);
	}

	// Boots a saved game and lets the menu settle.
	static void Menu(int level, int souls, int gems, string owned = null)
	{
		// BootSaved boots once to write the encoded save, then reboots in the same data folder so
		// the menu reads it at start.
		Harness.BootSaved(level, souls, gems, owned);
		Harness.Run(3); // past the promo grant, whose SetAfterBuy hides the price locks
	}

	/// <summary>
	/// A positive dx moves the finger left: Swipe(200) ends 200 pixels left of where it began, and
	/// the tests use it to step from Shaman to Warrior.
	/// </summary>
	static void Swipe(float dx)
	{
		Vector2 p = new Vector2(640, 360);
		EngineHost.SetTouches(new Touch(0, p, TouchPhase.Began));
		EngineHost.Frame();
		// Began, Moved and Ended each get their own frame so the game sees each touch phase;
		// Run(1) then lets the carousel settle.
		EngineHost.SetTouches(new Touch(0, p - new Vector2(dx, 0), TouchPhase.Moved));
		EngineHost.Frame();
		EngineHost.SetTouches(new Touch(0, p - new Vector2(dx, 0), TouchPhase.Ended));
		Harness.Run(1);
	}

	// A 3D button (collider): mouse down on its screen point for one frame, up the next, as the Player's tap.
	static void Tap3D(string name)
	{
		GameObject go = GameObject.Find(name);
		Menu_BtnSc bs = go.GetComponent<Menu_BtnSc>();
		Menu_BtnPopSc ps = go.GetComponent<Menu_BtnPopSc>();
		// The button's own OverrideCam is used first, then the popup component's, and otherwise
		// the scene's "Menu Camera".
		Camera cam = bs != null && bs.OverrideCam != null ? bs.OverrideCam : ps != null && ps.OverrideCam != null ? ps.OverrideCam : Harness.Get<Camera>("Menu Camera");
		// The collider's centre is moved to world space and projected into viewport coordinates (0
		// to 1), which the next line scales to pixels; on a 1280x720 screen, (0.5, 0.25) becomes
		// (640, 180).
		Vector3 v = cam.WorldToViewportPoint(go.transform.TransformPoint(go.GetComponent<BoxCollider>().center));
		Vector3 screen = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
		// Press for one frame and release on the next, so the button sees a full click.
		EngineHost.SetMouse(screen, true);
		EngineHost.Frame();
		EngineHost.SetMouse(screen, false);
		EngineHost.Frame();
	}

	// ---------------------------------------------------------------- M2 characters
	[Fact]
	public void ArrowsAndSwipeChooseACharacterAndPlayBuysItWithSouls()
	{
		// Level 2 with 6000 souls and no gems.
		Menu(2, 6000, 0);
		Harness.Tap("RightArrowButton");
		Harness.Run(1);
		Assert.Equal("Shaman", CR.CharacterData[CR.ActiveChar].Name);
		// Shaman is sold for souls, and its lock shows the 5000 price.
		Assert.Equal("5000", Ui.SoulsLockText.text);
		Swipe(200);
		Assert.Equal("Warrior", CR.CharacterData[CR.ActiveChar].Name);
		// Warrior is locked behind gems instead.
		Assert.True(Ui.GemsLock.activeSelf);
		// Swiping back and then using the left and right arrows must land on Shaman again, so both
		// kinds of input move through the same order.
		Swipe(-200);
		Harness.Tap("LeftArrowButton");
		Harness.Run(1);
		Harness.Tap("RightArrowButton");
		Harness.Run(1);
		Assert.Equal("Shaman", CR.CharacterData[CR.ActiveChar].Name);
		Harness.Tap("PlayButton");
		Harness.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("Char_Shaman"));
		// 6000 - 5000 = 1000 are left after the purchase.
		Assert.Equal(1000, Saved("Player_Souls"));
		Assert.False(Ui.SoulsLock.activeSelf);
		// Buying a locked character does not start a run.
		Assert.False(GameInfo.SessionInProgress);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AShortBalanceOpensTheMiniShopWhoseRefusedPackCreditsNothing()
	{
		// 3 gems and 10 souls leave Warrior, two arrows to the right, out of reach.
		Menu(2, 10, 3);
		Harness.Tap("RightArrowButton");
		Harness.Run(1);
		Harness.Tap("RightArrowButton");
		Harness.Run(1);
		Assert.Equal("Warrior", CR.CharacterData[CR.ActiveChar].Name);
		Harness.Tap("PlayButton");
		Harness.Run(1);
		Gui_InRunInappSc shop = Harness.Get<Gui_InRunInappSc>("MainM_RunInApp");
		Assert.True(shop.MenuLock);
		Assert.Equal("Not enough gems", Harness.Get<TextMesh>("Header").text);
		// OptionBtn buys a pack from the mini-shop; while unpaid, the store refuses it.
		Tap3D("OptionBtn");
		Harness.Run(8); // the store's 6 s wait for a result
		Assert.False(shop.MenuLock);
		Assert.False(Shown("PopUpMesh_Loading(Clone)"));
		// The refusal credits nothing: Warrior stays unowned and the gems stay at 3.
		Assert.Equal(0, PlayerPrefs.GetInt("Char_Warrior"));
		Assert.Equal(3, Saved("Player_Gems"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ThePromoCharacterIsGrantedAndTheInAppOneIsRefusedUnlessPaid()
	{
		Menu(2, 0, 0);
		// Another 3 s, 6 s after boot in all, so the promo grant has run.
		Harness.Run(3);
		Assert.Equal(1, PlayerPrefs.GetInt("Char_Zuperman"));
		// Three steps left from the starting character reach Panda, which is sold in the store.
		for (int i = 0; i < 3; i++)
		{
			Harness.Tap("LeftArrowButton");
			Harness.Run(1);
		}
		Assert.Equal("Panda", CR.CharacterData[CR.ActiveChar].Name);
		Assert.Equal("1.99", Ui.PurchaseLockText.text);
		Harness.Tap("PlayButton");
		Harness.Run(2);
		// Unpaid, Play neither grants Panda nor leaves a loading popup open.
		Assert.Equal(0, PlayerPrefs.GetInt("Char_Panda"));
		Assert.False(Shown("PopUpMesh_Loading(Clone)"));
		// The finally block turns the payment switch off again even if an assertion inside fails.
		try
		{
			PaymentTool.SetPaidForTests(true);
			Harness.Tap("PlayButton");
			Harness.Run(2);
			Assert.Equal(1, PlayerPrefs.GetInt("Char_Panda"));
		}
		finally { PaymentTool.SetPaidForTests(false); }
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// ---------------------------------------------------------------- M3, M4 abilities and the gem boost
	// Shaman (2 slots) at level 7 offers Soul Bonus 500, Score Bonus (its own), Shield 750, Magnet 750.
	static void Shaman(int souls, int gems)
	{
		// Level 7 with Shaman already owned, so its lock does not get in the way.
		Menu(7, souls, gems, "Shaman");
		Harness.Tap("RightArrowButton");
		Harness.Run(1);
		Assert.Equal("Shaman", CR.CharacterData[CR.ActiveChar].Name);
	}

	[Fact]
	public void TwoAbilitiesAndTheGemBoostArePricedOnPlayAndChargedAtRunStart()
	{
		Shaman(3000, 5);
		Harness.Tap("Skill1Button");
		// The panel lists four abilities, and a fifth item is absent.
		Assert.True(Shown("AbilityItem4") && !Shown("AbilityItem5"));
		Harness.Tap("AbilityItem1");
		// Choosing an ability closes the panel.
		Assert.False(Shown("AbilityPanel"));
		Harness.Tap("Skill2Button");
		Harness.Tap("AbilityItem2"); // Score Bonus is the hero's own: ignored
		Harness.Tap("AbilityItem3");
		// Slot 0 holds the hero's own boost, so the chosen abilities go into slots 1 and 2.
		Assert.Equal(BoostPower.SoulBonus, CC.ActiveBoostPowers[1]);
		Assert.Equal(BoostPower.ShieldBoost, CC.ActiveBoostPowers[2]);
		Assert.Equal("500", Ui.skillPrice[0].text);
		Assert.Equal("750", Ui.skillPrice[1].text);
		// 500 + 750 = 1250 souls.
		Assert.Equal("-1250", PlayText("CoinText").text);
		Harness.Tap("PlusButton");
		Harness.Tap("PlusButton");
		Harness.Tap("PlusButton");
		Harness.Tap("ReduceButton");
		// Three pluses and one minus leave 2 gems on the boost indicator.
		Assert.Equal(2, Harness.Get<Menu_DimondIndiSc>("DinondIndi").CurrentIndi);
		Assert.Equal("-2", PlayText("GemText").text);
		Harness.Run(1); // the start arrow's animation ignores taps
		Harness.Tap("PlayButton");
		Harness.Run(3);
		Assert.True(GameInfo.SessionInProgress);
		// 3000 - 1250 = 1750 souls and 5 - 2 = 3 gems are charged only once the run has started;
		// the 2 gems give boost level 2.
		Assert.Equal(1750, Stats.Cur_Souls.GetValue());
		Assert.Equal(3, Stats.Cur_Gems.GetValue());
		Assert.Equal(2, CC.ActiveBoostLevel);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheSlideListFillsASlotAndPricesTheStartButton()
	{
		Shaman(3000, 0);
		// This is the 3D path: BoostBtn_1 opens sub-menu 1, and its SlideM_Btn puts Soul Bonus
		// into slot 1.
		Tap3D("BoostBtn_1");
		Harness.Run(1);
		Assert.Equal(1, MM.GetComponent<Menu_SubMenuSc>().ActiveMenu);
		Tap3D("SlideM_Btn");
		Harness.Run(1);
		Assert.Equal(BoostPower.SoulBonus, CC.ActiveBoostPowers[1]);
		Assert.Equal("-500", Harness.Get<TextMesh>("SoulPrice").text);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ShortSoulsForTheAbilitiesOfferTheSoulShopOrClearingTheSlotsButKeepTheHerosBoost()
	{
		// 600 souls cannot pay for Soul Bonus 500 plus Shield 750, which is 1250.
		Shaman(600, 0);
		Harness.Tap("Skill1Button");
		Harness.Tap("AbilityItem1");
		Harness.Tap("Skill2Button");
		Harness.Tap("AbilityItem3");
		Harness.Run(1);
		Harness.Tap("PlayButton");
		// Play opens the remove-all dialog instead of starting the run.
		Assert.True(Shown("RemoveAllSkill"));
		Harness.Tap("RemoveCloseButton");
		// the 3D start button goes straight to the boost purchase: the mini-shop for the missing souls
		Tap3D("StartBtn");
		Harness.Run(1);
		Assert.Equal("Not enough souls", Harness.Get<TextMesh>("Header").text);
		Tap3D("CancelBtn");
		Harness.Run(1);
		Assert.False(GameInfo.SessionInProgress);
		Assert.True(Shown("UiMainMenu"));
		// "remove all and play" clears the paid slots only
		Harness.Tap("PlayButton");
		Harness.Tap("RemoveSureButton");
		Harness.Run(3);
		Assert.True(GameInfo.SessionInProgress);
		// Slot 0 keeps the hero's Score Bonus, and the 600 souls are not charged.
		Assert.Equal(new[] { BoostPower.ScoreBonus, BoostPower.None, BoostPower.None, BoostPower.None }, CC.ActiveBoostPowers);
		Assert.Equal(600, Stats.Cur_Souls.GetValue());
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// ---------------------------------------------------------------- M5, M6, M8 the run's screens
	[Fact]
	public void TheHudCountsThePauseStopsTimeAndResumesAfterTheCountDownAndMenuQuits()
	{
		Menu(2, 0, 0);
		Harness.StartRun();
		Harness.Run(1); // the score has counted up a while
		PlayPanelManager pp = PlayPanelManager.instance;
		Assert.NotEqual("0", pp.Score_Text.text);
		// The HUD score mirrors the 3D ScoreText.
		Assert.Equal(Harness.Get<TextMesh>("ScoreText").text, pp.Score_Text.text);
		Harness.Tap("PauseButton");
		Harness.Run(0.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("PausePanel"));
		string score = pp.Score_Text.text;
		// A further second of frames must leave the score unchanged while paused.
		Harness.Run(1);
		Assert.Equal(score, pp.Score_Text.text);
		Harness.Tap("ResumeButton");
		Harness.Run(0.5f);
		// Half a second after Resume, time is still stopped during the countdown; two more seconds
		// later it runs again.
		Assert.Equal(0f, Time.timeScale);
		Harness.Run(2);
		Assert.True(Time.timeScale > 0);
		Assert.NotEqual(score, pp.Score_Text.text);
		// Escape pauses as well.
		Key(KeyCode.Escape);
		Harness.Run(0.5f);
		Assert.Equal(0f, Time.timeScale);
		Harness.Tap("MainButton");
		// MainButton asks for confirmation; SureButton ends the run.
		Harness.Tap("SureButton");
		Harness.Run(3);
		Assert.False(GameInfo.SessionInProgress);
		Assert.True(Shown("UiMainMenu"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheScoreScreenCountsTriplesTheSoulsByVideoAndNextReturnsToTheMenu()
	{
		Menu(2, 100, 0);
		Harness.StartRun();
		DieAndDecline();
		// the menu's soul counter rolls up to the new total without passing it
		int top = 0;
		// Every frame parses the menu's soul counter, which allows thousands separators, and keeps
		// the highest value seen.
		for (int i = 0; i < 180; i++) { EngineHost.Frame(); top = System.Math.Max(top, int.Parse(MM.SoulDisplayElements[0].text, System.Globalization.NumberStyles.AllowThousands)); }
		Assert.True(Shown("OverPanel"));
		int won = Stats.lastSession_Souls;
		// The highest value equals the final total, so the counter never overshot it.
		Assert.Equal(100 + won, top);
		Assert.True(won > 0);
		Assert.Equal(100 + won, Saved("Player_Souls"));
		Assert.Equal(won.ToString(), Harness.Get<OverScore>("OverPanel").TextRef[1].text);
		Harness.Tap("triplerewardButton");
		Harness.Run(1);
		// The video adds twice the run's souls on top of those already credited: with 40 won, 100
		// + 40 becomes 100 + 120 = 220.
		Assert.Equal(100 + 3 * won, Saved("Player_Souls"));
		Assert.Equal("+" + 3 * won, TipsPanelManager.instance.num.text);
		Assert.False(Shown("triplerewardButton"));
		Harness.Tap("Nextbutton");
		Harness.Run(1);
		Assert.False(Shown("OverPanel"));
		Assert.True(Shown("UiMainMenu"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AnObjectiveSkippedInThePauseShowsTheCompletedBannerAfterResume()
	{
		Menu(2, 0, 0);
		Harness.StartRun();
		Core_GuiControlSc gui = Harness.Get<Core_GuiControlSc>("GameGui");
		Harness.Tap("PauseButton");
		Harness.Run(0.5f);
		// The path through PauseTask1 picks the first task's skip button, which a search for the
		// name SkipButton alone would not choose.
		GameObject.Find("PauseTask1").transform.FindChild("SkipButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Harness.Run(0.5f);
		// FreeSkipButton takes the skip by video.
		Harness.Tap("FreeSkipButton");
		Harness.Run(1);
		Core_LevelControlSc lc = Harness.Get<Core_LevelControlSc>("SceneControl");
		// The running challenge is stored with the data of the next level, PlayerLevel + 1.
		Assert.True(lc.GetLevelData(lc.PlayerLevel + 1).LevelChallange.tasks[0].GetTaskProgress() >= 1);
		Harness.Tap("ResumeButton");
		bool seen = false;
		// After resuming, GuiParts[6] is watched for up to 240 frames.
		for (int i = 0; i < 240 && !seen; i++) { EngineHost.Frame(); seen = gui.GuiParts[6].gameObject.activeSelf; }
		Assert.True(seen);

		// back on the menu, a video that skips an objective reopens the menu's character panel
		DieAndDecline();
		Harness.Tap("Nextbutton");
		Harness.Run(1);
		// The reward callback is called directly, as a finished video would.
		Singleton<ChallengeController>.Instance.DefaultRewardCallBack(true);
		Assert.Equal(2, Harness.Get<Menu_SubMenuSc>("MenuControl").ActiveMenu);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// ---------------------------------------------------------------- M11-M13 shop, free rewards, starter pack
	[Fact]
	public void TheGemShopRefusesUnpaidAndCreditsAPaidPack()
	{
		Menu(2, 0, 1);
		Harness.Tap("PlusButton");
		Harness.Tap("PlusButton"); // past the wallet
		Assert.True(Shown("PopupShopPanel"));
		// While unpaid, the pack closes the shop and the 1 gem stays unchanged.
		Harness.Tap("USEButton1");
		Harness.Run(1);
		Assert.False(Shown("PopupShopPanel"));
		Assert.Equal(1, Saved("Player_Gems"));
		try
		{
			PaymentTool.SetPaidForTests(true);
			Harness.Tap("PlusButton");
			Harness.Tap("USEButton2");
			Harness.Run(1);
			// The paid second pack adds 60 gems, and both the save and the session's counter show
			// 61.
			Assert.Equal(61, Saved("Player_Gems"));
			Assert.Equal(61, Stats.Cur_Gems.GetValue());
		}
		finally { PaymentTool.SetPaidForTests(false); }
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void FreeSoulsAndGemsByVideoAreCreditedAndTheTipsPopupCloses()
	{
		Menu(2, 7, 0);
		Harness.Tap("FreeButton");
		Harness.Run(1);
		// 7 + 500 = 507.
		Assert.Equal(507, Saved("Player_Souls"));
		Assert.Equal("+500", TipsPanelManager.instance.num.text);
		Harness.Tap("SureButton");
		Assert.False(Shown("TipsPanel"));
		// The free reward panel is opened directly, without going through the menu.
		FreeRewardPanelManager.instance.showFreeRewardPanel(true);
		Harness.Tap("FreeGemButton");
		Harness.Run(1);
		// The gem video gives 2, starting from 0.
		Assert.Equal(2, Saved("Player_Gems"));
		Assert.False(Shown("FreeRewardPanel"));
		Assert.True(Shown("TipsPanel"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheStarterPackCountsDownAndIsRefusedUnlessPaid()
	{
		Menu(2, 0, 0);
		Assert.True(Shown("GiftButton"));
		Harness.Tap("ShopButton");
		Harness.Tap("StartUpShopItem");
		Assert.True(Shown("GiftPackPanel"));
		// The shop item shows only a countdown such as h:mm:ss; the panel's text is matched
		// without anchors.
		Assert.Matches(@"^\d+:\d\d:\d\d$", Harness.Get<StartUpShopItem>("StartUpShopItem").CountTime.text);
		Assert.Matches(@"\d+:\d\d:\d\d", Harness.Get<UnityEngine.UI.Text>("CountTime").text);
		Harness.Tap("BuyButton");
		Harness.Run(1);
		// While unpaid, Buy leaves the panel open and credits nothing.
		Assert.True(Shown("GiftPackPanel"));
		Assert.Equal(0, Saved("Player_Souls"));
		try
		{
			PaymentTool.SetPaidForTests(true);
			Harness.Tap("BuyButton");
			Harness.Run(1);
		}
		finally { PaymentTool.SetPaidForTests(false); }
		// The paid pack gives 7000 souls, 20 gems and Shaman.
		Assert.Equal(7000, Saved("Player_Souls"));
		Assert.Equal(20, Saved("Player_Gems"));
		Assert.Equal(1, PlayerPrefs.GetInt("Char_Shaman"));
		Assert.False(Shown("GiftPackPanel") || Shown("GiftButton"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// ---------------------------------------------------------------- M15, M16 popups, exit, intro, sound
	[Fact]
	public void QueuedPopupsShowOneAtATimeAndBlockTheMenuButtonsUntilClosed()
	{
		Menu(2, 0, 0);
		PopUpControlSc pop = Harness.Get<PopUpControlSc>("PopupControl");
		// Two popups are queued by index, and only the first (Offline) is shown at a time.
		pop.CallPopUp(5);
		pop.CallPopUp(12);
		Harness.Run(1);
		Assert.True(Shown("PopUpMesh_Offline(Clone)") && !Shown("PopUpMesh_RecivedGiftSoul(Clone)"));
		Assert.True(GameInfo.BtnBlock);
		Tap3D("Pop_Btn");
		// 1.5 s lets the first popup close and the queued one appear.
		Harness.Run(1.5f);
		Assert.True(Shown("PopUpMesh_RecivedGiftSoul(Clone)") && !Shown("PopUpMesh_Offline(Clone)"));
		Tap3D("Pop_Btn");
		Harness.Run(1.5f);
		Assert.False(Shown("PopUpMesh_RecivedGiftSoul(Clone)"));
		// The button block lifts only after the last popup has closed.
		Assert.False(GameInfo.BtnBlock);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void EscapeOnTheMenuAsksToExitCloseKeepsTheGameAndSureQuits()
	{
		Menu(2, 0, 0);
		// Escape opens the dialog (its OnEnable queues the interstitial); it stays open after a close and a second Escape
		string log = Logged(() => { Key(KeyCode.Escape); Harness.Run(AdMangager.Instance.exitdelaytime + 1); });
		// The game's log named this interstitial placement while the dialog was open.
		Assert.Contains("TableScreenAd04", log);
		Harness.Tap("CloseButton");
		Assert.False(Shown("ExitPanel"));
		Assert.False(EngineHost.QuitRequested);
		Key(KeyCode.Escape);
		Assert.True(Shown("ExitPanel"));
		// The path through ExitPanel is needed because other panels also have a button named
		// SureButton.
		GameObject.Find("ExitPanel").transform.FindChild("SureButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheFirstLaunchIntroBlocksTheButtonsUntilSkippedAndFadedOut()
	{
		// A plain Boot has no InroDone flag, so the intro plays.
		Harness.Boot();
		Harness.Run(3);
		Assert.True(Shown("SkipIntroButton"));
		Assert.True(GameInfo.BtnBlock);
		Harness.Tap("SkipIntroButton");
		Harness.Run(17);
		Assert.False(GameInfo.BtnBlock);
		Assert.False(Shown("IntroSystem"));
		Assert.Equal(1, PlayerPrefs.GetInt("IntroSuperDone"));

		// watched without the skip, it ends by itself
		Harness.Boot();
		Harness.Run(45);
		Assert.False(GameInfo.BtnBlock);
		Assert.Equal(1, PlayerPrefs.GetInt("IntroSuperDone"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheMusicAndSoundTogglesSaveTheirState()
	{
		Menu(2, 0, 0);
		Harness.StartRun();
		Harness.Tap("PauseButton");
		Harness.Tap("MusicButton");
		// The default of 1 treats a missing key as on; after the tap the saved value is no longer
		// 1.
		Assert.NotEqual(1, PlayerPrefs.GetInt("MusicActive", 1));
		Harness.Tap("SoundButton");
		Assert.NotEqual(1, PlayerPrefs.GetInt("SounActive", 1));
		Harness.Tap("MusicButton");
		// A second tap on Music saves 1 again.
		Assert.Equal(1, PlayerPrefs.GetInt("MusicActive"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheFreeSoulsButtonSlidesInOnceAVideoCanBeShown()
	{
		Harness.BootSaved(2, 0, 0);
		// The transform is taken before any frame runs, so both readings are of the same button.
		Transform button = GameObject.Find("MainMenuBtn_13").transform;
		Harness.Run(1);
		float first = button.localPosition.x;
		Harness.Run(1);
		// After one more second the button has moved left by more than 0.01 since the first
		// reading and is still more than 0.01 to the right of 0.0978.
		Assert.InRange(button.localPosition.x, 0.0978f + 0.01f, first - 0.01f);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
