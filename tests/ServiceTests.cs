// Issue 9: the services (store, ads, texts, game services, gifts, promotions, A/B kit, data sender, sound) through the game's code.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityGardeFen;
using Xunit;
using static Harness;

public class ServiceTests
{
	/// <summary>
	/// Looked up on InAppControl each time it is used, so it always belongs to the scene booted
	/// last.
	/// </summary>
	static AndroidNativeReciverJs Native { get { return Harness.Get<AndroidNativeReciverJs>("InAppControl"); } }

	// A 3D main-menu button, which the game keeps off screen (MM.HideBeforeUi): pressed as its own raycast would.
	static void Press(int button)
	{
		// Setting Active plays the part of a tap on the button; 0.5 of running lets the menu act
		// on it.
		Harness.Get<Menu_MainSc>("MenuControl").MainMenuBtns[button].Active = true;
		Harness.Run(0.5f);
	}

	/// <summary>
	/// Popups keep their buttons in different places, so the caller passes a function that picks
	/// the array out of the popup's clone.
	/// </summary>
	static void PressPopup(string popup, int button, Func<GameObject, Menu_BtnPopSc[]> buttons)
	{
		buttons(GameObject.Find(popup + "(Clone)"))[button].Active = true;
		Harness.Run(0.5f);
	}

	/// <summary>
	/// Returns null when the popup is not open, so the caller's .text read fails as a test error
	/// rather than reading another popup.
	/// </summary>
	static TextMesh PopupText(string popup)
	{
		GameObject p = GameObject.Find(popup + "(Clone)");
		return p == null ? null : p.transform.FindChild("Pop_Text2").GetComponent<TextMesh>();
	}

	// The right arrow until the shown character is Panda, an in-app one (manifest index 3).
	static void ShowPanda()
	{
		Core_CharacteReaderSc cr = Harness.Get<Core_CharacteReaderSc>("CharacterReader");
		// Gives up after 10 taps of 0.6 each, and the assert then names the character it stopped
		// on.
		for (int i = 0; i < 10 && cr.ActiveChar != 3; i++) { Harness.Tap("RightArrowButton"); Harness.Run(0.6f); }
		Assert.Equal(3, cr.ActiveChar);
	}

	// Starts a run and plays it to its end, declining the revive offer.
	static void RunToEnd()
	{
		Harness.StartRun();
		// Up to 120 steps of 0.5. The runner is not made unhurt, so it crashes, and each revive
		// offer is declined until the session ends.
		for (int i = 0; i < 120 && GameInfo.SessionInProgress; i++)
		{
			if (RevivePanelManager.instance.revivePanel.activeInHierarchy) RevivePanelManager.instance.ButtonOnClick("NoButton");
			Harness.Run(0.5f);
		}
		Assert.False(GameInfo.SessionInProgress);
	}

	/// <summary>
	/// Builds a popup script on a new object, with child buttons named name_Btn0, name_Btn1 and so
	/// on, which the caller presses through the out array.
	/// </summary>
	static T Hand<T>(string name, int buttons, out Menu_BtnPopSc[] btns) where T : MonoBehaviour
	{
		GameObject g = new GameObject(name);
		T script = g.AddComponent<T>();
		btns = new Menu_BtnPopSc[buttons];
		// The public Btns field is set by reflection only when there are buttons, so a script
		// without that field can still be built with 0.
		if (buttons > 0) typeof(T).GetField("Btns").SetValue(script, btns);
		for (int i = 0; i < buttons; i++)
		{
			GameObject b = new GameObject(name + "_Btn" + i);
			b.transform.parent = g.transform;
			btns[i] = b.AddComponent<Menu_BtnPopSc>();
		}
		return script;
	}

	[Fact]
	public void StoreCatalogueHoldsTheCommoditysEntriesInFileOrderAndTheTwoCodeBuiltCharacters()
	{
		Harness.Boot();
		Harness.Run(0.5f);
		Core_InAppControlSc store = Store;
		Assert.True(store.InAppReady);
		Assert.Equal(new[] { "Gems 20", "Gems 50", "Gems 150", "Souls 5000", "Souls 15000", "Souls 50000", "Starter Pack" },
			store.LoadedInAppList.ConvertAll(e => e.Description).ToArray());
		// Index 4 is the 15000 souls entry.
		InAppEntry souls = store.LoadedInAppList[4];
		Assert.Equal(InAppType.Souls, souls.Type);
		Assert.Equal(15000, souls.Value);
		Assert.Equal("US$1.99", souls.DisplayPrice);
		Assert.True(souls.IsBestBuy);
		Assert.Equal(InAppType.StartUp, store.LoadedInAppList[6].Type);
		// The two characters are built in code, not read from the catalogue file.
		Assert.Equal(new[] { "char_panda", "char_unknown" }, store.CharactersInApp.ConvertAll(e => e.AndroidReferenceId).ToArray());
		Assert.All(store.CharactersInApp, e => Assert.Equal(InAppType.Character, e.Type));

		// the billing list takes the characters' Android references, whatever their iOS ones
		Harness.Get<Core_CharacteReaderSc>("CharacterReader").CharacterData[3].InAppRefrence = "";
		// Runs the store's start again, for one frame, so that the billing list is logged.
		string log = Logged(() => { store.StartCoroutine(store.IniInApp()); EngineHost.Frame(); });
		Assert.Contains("Billing: products gems_20, souls_5000, char_panda, char_unknown", log);
	}

	[Fact]
	public void PaidSoulsStarterPackAndCharacterPurchasesAreCreditedAndEndAsSuccessWithoutTheTimeout()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(2);
		Core_InAppControlSc store = Store;
		// Purchases succeed only while this is on; the finally block turns it off so later tests
		// see refusals.
		PaymentTool.SetPaidForTests(true);
		try
		{
			// Entry 3 is 5000 souls: 100 + 5000 = 5100.
			string log = Logged(() => { store.BuyInApp(3); Harness.Run(1); });
			Assert.Equal(5100, Saved("Player_Souls"));
			Assert.Contains("Transaction Successfull", log);
			Assert.DoesNotContain("Transaction Failed", log);
			// The lock is released when the purchase completes, without waiting for the timeout.
			Assert.False(store.InAppLock);

			// The starter pack (entry 6) adds 7000 souls (5100 to 12100) and 20 gems (1 to 21),
			// and marks the special buy.
			log = Logged(() => { store.BuyInApp(6); Harness.Run(1); });
			Assert.Equal(12100, Saved("Player_Souls"));
			Assert.Equal(21, Saved("Player_Gems"));
			Assert.Equal(1, SPlayerPrefs.GetInt("IsSpecBuy", 0));
			Assert.Contains("Transaction Successfull", log);
			Assert.False(store.InAppLock);

			// the shown character (Panda, an in-app one) is bought through BuyCharacter on Play
			ShowPanda();
			Assert.Equal(0, PlayerPrefs.GetInt("Char_Panda", 0));
			// Pressing Play on a character that has not been bought buys it instead of starting a
			// run.
			log = Logged(() => { Harness.Tap("PlayButton"); Harness.Run(1); });
			Assert.Equal(1, PlayerPrefs.GetInt("Char_Panda", 0));
			Assert.Contains("Transaction Successfull", log);
			Assert.False(store.InAppLock);
		}
		finally { PaymentTool.SetPaidForTests(false); }
	}

	[Fact]
	public void RefusedCharacterPurchaseUnlocksNothingAndEndsFailedWithoutTheTimeout()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(2);
		ShowPanda();
		// Without the paid switch the purchase is refused.
		string log = Logged(() => { Harness.Tap("PlayButton"); Harness.Run(1); });
		Assert.Contains("refused (unpaid)", log);
		Assert.Contains("Transaction Failed", log);
		// A refusal removes the loading popup and releases the lock.
		Assert.Null(GameObject.Find("PopUpMesh_Loading(Clone)"));
		Assert.False(Store.InAppLock);
		Assert.Equal(0, PlayerPrefs.GetInt("Char_Panda", 0));
	}

	[Fact]
	public void RewardedVideosPayFreeSoulsAndThePauseGems()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(2);
		FreeRewardPanelManager.instance.showFreeRewardPanel(true);
		FreeRewardPanelManager.instance.ButtonOnClick("FreeSoulButton");
		Harness.Run(0.2f);
		// The free souls video pays 500: 100 to 600.
		Assert.Equal(600, Saved("Player_Souls"));
		Assert.False(FreeRewardPanelManager.instance.freeRewardPanel.activeSelf);

		Harness.StartRun();
		Harness.Run(3);
		Harness.Tap("PauseButton");
		// The pause menu's video pays 2 gems: 1 to 3.
		PausePanelManager.instance.ButtonOnClick("FreeButton");
		Harness.Run(0.2f);
		Assert.Equal(3, Saved("Player_Gems"));
	}

	[Fact]
	public void LocalizedTextsComeFromTheFileAndAMissingKeyShowsTheKey()
	{
		Harness.Boot();
		Harness.Run(0.2f);
		LocalizationController loc = Singleton<LocalizationController>.Instance;
		Assert.Equal("Exit the game?", loc.GetStr("EXIT_ID"));
		Assert.Equal("NO_SUCH_KEY", loc.GetStr("NO_SUCH_KEY"));
		// A missing key is returned as it was given; the arguments are not put into it.
		Assert.Equal("with character {0}", loc.GetStr("with character {0}", "x"));
		// the play label, a Text with LocalTextWrap built by the scene with its key
		Assert.Equal("Play", GameObject.Find("PlayText").transform.FindChild("Label").GetComponent<UnityEngine.UI.Text>().text);
		GameObject g = new GameObject("T");
		// Made inactive before LocalText is added.
		g.SetActive(false);
		LocalText text = g.AddComponent<LocalText>();
		text.font = Resources.Load<Font>("Fonts/Menu");
		text.text = "PLAY_ID";
		// Setting a key on the text shows the localized value.
		Assert.Equal("Play", text.text);
		text.text = "NO_SUCH_KEY";
		Assert.Equal("NO_SUCH_KEY", text.text);
	}

	[Fact]
	public void GameServicesConnectOpenTheirScreensAndDisconnect()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(3);
		// not signed in: the connect popup, whose second button signs in through the Android side
		Press(6);
		Assert.NotNull(GameObject.Find("PopUpMesh_NotSigned(Clone)"));
		PressPopup("PopUpMesh_NotSigned", 0, p => new[] { p.transform.FindChild("Pop_Btn").GetComponent<Menu_BtnPopSc>() });
		// Button 11 opens the connect popup, whose button 1 signs in.
		Press(11);
		PressPopup("PopUpMesh_GSPConnect", 1, p => p.GetComponent<GSPConnectPopupSc>().Btns);
		Assert.True(Native.gameServiceSigned);

		// Once signed in, buttons 6, 7, 8 and 10 open leaderboards, achievements, the gift box and
		// the quest popup.
		string log = Logged(() => { Press(6); Press(7); Press(8); Press(10); });
		Assert.Contains("Play services: leaderboards", log);
		Assert.Contains("Play services: achievements", log);
		Assert.Contains("Play services: gift box", log);
		Assert.NotNull(GameObject.Find("PopUpMesh_QuestAccepted(Clone)"));
		Harness.Get<PopUpControlSc>("PopupControl").StartCoroutine(Harness.Get<PopUpControlSc>("PopupControl").ClosePopUp());
		Harness.Run(0.5f);

		Press(11);
		// Button 11 now opens the disconnect popup, whose button 1 signs out.
		PressPopup("PopUpMesh_GSPDisconnect", 1, p => p.GetComponent<GSPDisconnectPopupSc1>().Btns);
		Assert.False(Native.gameServiceSigned);
	}

	[Fact]
	public void ARunShowsTheBannerItsStartAndEndReachTheGameServicesAndTheInterstitialShows()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(1);
		AndroidPlayServicesReceiver boards = Harness.Get<AndroidPlayServicesReceiver>("InAppControl");
		// Signed in first, so the run's results are sent to the game services.
		Native.inBroadcast_GameServiceSigned(true);
		string log = Logged(() => { RunToEnd(); Harness.Run(1.5f); });
		// The indexes check the order of events in the log: banner shown, then closed, then the
		// interstitial.
		int banner = log.IndexOf("banner 7 shown"), closed = log.IndexOf("banner closed"), ad = log.IndexOf("interstitial TableScreenAd03 shown");
		Assert.True(banner >= 0 && closed > banner && ad > closed, log);
		Core_SesStatControlSc stats = Stats;
		// Exactly one score and one distance are posted, both equal to the last session's.
		Assert.Equal(new[] { stats.lastSession_Score }, boards.Scores.ToArray());
		Assert.Equal(new[] { (int)stats.lastSession_Distance }, boards.Distances.ToArray());
		Assert.True(stats.lastSession_Score > 0);
		Assert.Equal(new[] { "ACHIEVEMENT_ID_LEVEL_2" }, boards.Achievements.ToArray());
		// One run start is counted.
		Assert.Equal(1, boards.EventTotals[GSEventType.RunStarted]);
	}

	[Fact]
	public void GiftOfGemsIsChosenInThePopupSentAndPaid()
	{
		Harness.BootSaved(2, 300, 3);
		Harness.Run(3);
		Native.inBroadcast_GameServiceSigned(true);
		// Button 9 opens the gift popup.
		Press(9);
		GiftPopupSc gift = GameObject.Find("PopUpMesh_GiftSend(Clone)").GetComponent<GiftPopupSc>();
		Assert.Equal("300", gift.valueText.text); // souls first: 500 clamped to the balance
		// Button 5 switches the gift to gems.
		PressPopup("PopUpMesh_GiftSend", 5, p => gift.Btns);
		Assert.Equal("Send gems", gift.Headettext.text);
		// Button 2 raises the amount; four presses go past the balance and stop at 3.
		for (int i = 0; i < 4; i++) PressPopup("PopUpMesh_GiftSend", 2, p => gift.Btns);
		Assert.Equal("3", gift.valueText.text); // clamped to the 3 gems held
		// Button 3 lowers the amount to 2, and button 0 sends it, which leaves 1 gem.
		PressPopup("PopUpMesh_GiftSend", 3, p => gift.Btns);
		string log = Logged(() => PressPopup("PopUpMesh_GiftSend", 0, p => gift.Btns));
		Assert.Contains("gift of 2 gems sent", log);
		Assert.Equal(1, Stats.Cur_Gems.GetValue());
		Assert.Equal(1, Saved("Player_Gems"));
		Assert.Null(GameObject.Find("PopUpMesh_GiftSend(Clone)"));
	}

	[Fact]
	public void ReceivedGiftsAreCreditedAndThePopupShowsTheAmount()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(1);
		// Sent the way the Android side would deliver it: 4 gems on top of 1 makes 5.
		GameObject.Find("InAppControl").BroadcastMessage("inBroadcast_ReciveGift_Gems", 4);
		Harness.Run(0.5f);
		Assert.Equal(5, Stats.Cur_Gems.GetValue());
		Assert.Equal("4 gems", PopupText("PopUpMesh_RecivedGiftGem").text);
		PopUpControlSc popups = Harness.Get<PopUpControlSc>("PopupControl");
		popups.StartCoroutine(popups.ClosePopUp());
		Harness.Run(0.5f);

		GameObject.Find("InAppControl").BroadcastMessage("inBroadcast_ReciveGift_Souls", 250);
		Harness.Run(0.5f);
		// 250 souls on top of 100 makes 350.
		Assert.Equal(350, Stats.Cur_Souls.GetValue());
		Assert.Equal("250 souls", PopupText("PopUpMesh_RecivedGiftSoul").text);

		// a popup called while the last one is closing opens after that close, and stays
		popups.StartCoroutine(popups.ClosePopUp());
		// One frame puts the close in progress before the next popup is called.
		EngineHost.Frame();
		popups.CallPopUp(11);
		Harness.Run(1);
		Assert.Null(GameObject.Find("PopUpMesh_RecivedGiftSoul(Clone)"));
		// Popup 11 is the gems gift popup; it opens after the close has finished and stays open.
		Assert.NotNull(GameObject.Find("PopUpMesh_RecivedGiftGem(Clone)"));
	}

	[Fact]
	public void PromotionRateAndQuitPopupsOpenTheirUrlsPayOrQuitAndTheCountryIsAvailable()
	{
		Harness.BootSaved(2, 100, 1);
		Harness.Run(1);
		Assert.True(Harness.Get<Menu_MainSc>("MenuControl").countryTest.isCountryAwailable);
		Menu_BtnPopSc[] rate, promo, quit, multi;
		Hand<RatePopupSc>("Rate", 2, out rate);
		Hand<CrossPromoSc>("Promo", 2, out promo);
		Hand<AndroidQuitPop>("Quit", 2, out quit);
		// The multiplayer promotion has no buttons; its reward is collected directly.
		CrossPromoMultiplayerSc mp = Hand<CrossPromoMultiplayerSc>("Multi", 0, out multi);
		Harness.Run(0.1f);
		// Presses button 1 of the rate and promotion popups in the same frame, then collects the
		// reward.
		string log = Logged(() => { rate[1].Active = true; promo[1].Active = true; EngineHost.Frame(); mp.RewardCollect(); Harness.Run(0.5f); });
		Assert.Contains("market://details?id=com.example.game", log);
		Assert.Contains("market://details?id=com.torritix.ZombieRHD", log);
		// The reward pays 5 gems: 1 to 6.
		Assert.Equal(6, Stats.Cur_Gems.GetValue());
		// The pref records that the promotion's reward was paid.
		Assert.Equal(1, PlayerPrefs.GetInt("cpcom.torritix.spiritrunonline", 0));
		Assert.False(EngineHost.QuitRequested);
		quit[1].Active = true;
		// Quitting is requested one frame after the quit popup's button 1 is pressed.
		EngineHost.Frame();
		Assert.True(EngineHost.QuitRequested);
	}

	// Runs the test in a new data folder where the A/B kit is served two experiments: RunExperiment (variation A) and
	// GemExperiment (its winner W).
	static void WithExperiments(Action<string> test)
	{
		// A new folder keeps experiments and their cache from other tests.
		string dir = Harness.NewDataDir();
		Directory.CreateDirectory(dir);
		string path = Path.Combine(dir, "experiments.json");
		File.WriteAllText(path, "{\"userId\":\"u1\",\"variations\":[" +
			"{\"objectId\":\"v1\",\"name\":\"A\",\"experimentName\":\"RunExperiment\",\"data\":{},\"frequency\":1,\"is_winner\":false,\"is_deleted\":false}," +
			"{\"objectId\":\"w1\",\"name\":\"W\",\"experimentName\":\"GemExperiment\",\"data\":{},\"frequency\":1,\"is_winner\":true,\"is_deleted\":false}," +
			@"{""objectId"":""r1"",""name"":""R"",""experimentName"":""RuleExperiment"",""data"":{},""frequency"":1,""validationScript"":""eval(\""(this.speed < \\\""1.9\\\"")\"")""}]}");
		SFBackendConnector.ExperimentsPath = path;
		// The path is cleared in finally, so later tests boot with no experiments served.
		try { test(dir); }
		finally { SFBackendConnector.ExperimentsPath = null; }
	}

	static string LatestRequestUrl()
	{
		// Finds the kit's internal event type by name and reads its last request URL, whether that
		// member is a property or a field.
		Type ev = typeof(SFManager).Assembly.GetType("UnityGardeFen.SFEvent");
		MemberInfo m = ev.GetMember("LatestRequestUrl", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)[0];
		return (m is PropertyInfo ? ((PropertyInfo)m).GetValue(null) : ((FieldInfo)m).GetValue(null)) as string;
	}

	[Fact]
	public void ExperimentsAreServedCachedAndTrackedAtRunStart()
	{
		WithExperiments(dir =>
		{
			Harness.Boot(dir);
			Harness.Run(1);
			Assert.NotNull(GameObject.Find("GardeFen"));
			string cached = PlayerPrefs.GetString("__sf_loval_variations");
			// the winner is saved as the kit reads it back
			Assert.Contains("\"is_winner\":true", cached.Replace(" ", ""));
			// The first boot counts one session.
			Assert.Equal(1, PlayerPrefs.GetInt("__sf_cvt_no_of_sessions"));
			Harness.StartRun();
			Harness.Run(3); // the run reports one second after its start animation
			string hit = LatestRequestUrl();
			// The start event carries the experiment's name, its variation and the event name.
			Assert.Contains("ec=RunExperiment&ea=A&el=RunStarted", hit);
			// the experiment's first start sampled the user, so it is found running
			Assert.NotNull(SFManager.Instance.getExperiment("RunExperiment"));
			// a rule on a decimal value compares numbers: 1.10 < 1.9
			SFManager.Instance.setCustomTargeting("speed", "1.10");
			Assert.NotNull(SFManager.Instance.initExperiment("RuleExperiment"));
		});
	}

	[Fact]
	public void SavedFailedValidationMockKeepsTheExperimentOffAndPausesAddUpTheTimeInApp()
	{
		WithExperiments(dir =>
		{
			Harness.Boot(dir);
			Harness.Run(0.5f);
			// A saved variation that failed validation, followed by a reboot, is read back as the
			// cache, so the experiment stays off.
			PlayerPrefs.SetString("__sf_loval_variations", "{\"__sf_experiment_data_RunExperiment\":{\"objectId\":\"offlineVariationFailedValidation\",\"name\":\"offlineVariationFailedValidation\",\"experimentName\":\"RunExperiment\",\"data\":{}}}");
			PlayerPrefs.SetInt("__sf_sampleCohort", 1);
			PlayerPrefs.Save();
			Harness.Boot(dir);
			Harness.Run(0.5f);
			Assert.Null(SFManager.Instance.initExperiment("RunExperiment"));

			GameObject kit = GameObject.Find("GardeFen");
			// Pausing saves the time spent in the app.
			kit.SendMessage("OnApplicationPause", true);
			// Time passes while paused.
			System.Threading.Thread.Sleep(300);
			TimeSpan first = TimeSpan.Parse(PlayerPrefs.GetString("__sf_time_in_app"));
			kit.SendMessage("OnApplicationPause", false);
			kit.SendMessage("OnApplicationPause", true);
			// A second pause adds to the saved time and never lowers it.
			Assert.True(TimeSpan.Parse(PlayerPrefs.GetString("__sf_time_in_app")) >= first);
		});
	}

	[Fact]
	public void LikeRewardPaysAGemOnceAndTheScreenshotLiesInTheDataFolder()
	{
		string dir = Harness.Boot();
		Harness.Run(0.5f);
		// Saved as if the like page had been opened; the next boot pays for it.
		SPlayerPrefs.SetInt("TryFB", 1);
		PlayerPrefs.Save();
		Harness.Boot(dir);
		Harness.Run(3);
		// The reward pays 1 gem.
		Assert.Equal(1, Saved("Player_Gems"));
		Assert.Equal(1, SPlayerPrefs.GetInt("FaceBookLiked", 0));
		// The flag is cleared so the reward is paid only once.
		Assert.Equal(0, SPlayerPrefs.GetInt("TryFB", 0));
		Assert.Equal(Path.Combine(Application.persistentDataPath, "screen.png"), Harness.Get<DataSender>("DataSender").ScreenShotName());
	}

	[Fact]
	public void MusicPlaysAsTheSettingsSayAndSoundsAreOnByDefault()
	{
		string dir = Harness.Boot();
		Harness.Run(2);
		// Both sound settings default to 1 on a new data folder.
		Assert.Equal(1, PlayerPrefs.GetInt("SounActive"));
		Assert.Equal(1, PlayerPrefs.GetInt("MusicActive"));
		Assert.True(Harness.Get<AudioSource>("Audio_Music").isPlaying);
		PlayerPrefs.SetInt("MusicActive", 0);
		PlayerPrefs.Save();
		Harness.Boot(dir);
		Harness.Run(2);
		// The saved 0 is read back on reboot, and the music does not play.
		Assert.False(Sound.MusicActive);
		Assert.False(Harness.Get<AudioSource>("Audio_Music").isPlaying);
	}
}
