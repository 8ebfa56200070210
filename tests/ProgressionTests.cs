// Issue 7: the level-1 tutorial, level-up and its screen, objectives across runs, skipping an objective, the progress panel.
using System.IO;
using UnityEngine;
using Xunit;
using static Harness;

public class ProgressionTests
{
	// The obstacle nearest ahead of the runner on an active tile (within 3 units along the tutorial's straight track).
	static Transform ObstacleAhead(out float ahead)
	{
		Transform best = null; ahead = 3;
		foreach (Core_Tile_ControlSc t in Harness.Get<Core_PoolSc>("PoolControl").InfoPool)
			if (t.TileActive && t.gameObject.activeInHierarchy)
				foreach (string n in new[] { "Block", "Log", "Bar", "Puddle", "Rock" })
				{
					Transform o = t.transform.FindChild(n);
					float d = o == null ? 9 : o.position.x - GameInfo.PlayerT.position.x;
					if (d > -0.2f && d < ahead) { ahead = d; best = o; }
				}
		return best;
	}

	// One frame played as the guide asks: W before a log, S before a bar, right past the block, left past the patch and
	// rock; the beast splash is closed with "SureButton" and the beast form taken with C.
	static Transform lastAction;
	static void PlayFrame()
	{
		float ahead;
		Transform o = ObstacleAhead(out ahead);
		string n = o == null ? "" : o.name;
		EngineHost.SetKey(KeyCode.W, false); EngineHost.SetKey(KeyCode.S, false); EngineHost.SetKey(KeyCode.C, false);
		if ((n == "Log" || n == "Bar") && ahead < 0.6f && o != lastAction) { lastAction = o; EngineHost.SetKey(n == "Log" ? KeyCode.W : KeyCode.S, true); }
		EngineHost.SetKey(KeyCode.RightArrow, n == "Block" && ahead < 1.2f);
		EngineHost.SetKey(KeyCode.LeftArrow, (n == "Puddle" || n == "Rock") && ahead < 1.2f);
		if (GameObject.Find("TurPanel") != null) { Harness.Tap("SureButton"); EngineHost.SetKey(KeyCode.C, true); }
		EngineHost.Frame();
	}

	// A first start: the level-1 tutorial run started, the game's log from the boot on kept in `log`.
	static Core_TutorialControlSc StartTutorial(out StringWriter log)
	{
		Harness.Boot();
		log = new StringWriter();
		EngineHost.Log = log;
		Harness.StartRun();
		return Harness.Get<Core_TutorialControlSc>("TutorialControl");
	}

	static string Text(string name, string child = null)
	{
		Transform t = GameObject.Find(name).transform;
		return (child == null ? t : t.FindChild(child)).GetComponent<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void TutorialPlayedWithInputEndsAtLevel2OnTheLevelUpScreen()
	{
		StringWriter log;
		Core_TutorialControlSc tc = StartTutorial(out log);
		Assert.True(tc.TutorialActive);
		bool[] guide = new bool[6];
		// the 3D hint: the message's text, then the arrow, finger and tilt icons of their messages
		bool[] hint = new bool[4];
		for (int f = 0; f < 60 * 60 && GameInfo.SessionInProgress; f++)
		{
			PlayFrame();
			for (int i = 0; i < 6; i++) guide[i] |= PlayPanelManager.instance.guideProcess[i].activeSelf;
			hint[0] |= tc.TutAnimStuff[0].GetComponent<TextMesh>().text == "Swipe up to jump";
			for (int i = 1; i < 4; i++) hint[i] |= tc.TutAnimStuff[i].GetComponent<Renderer>().enabled;
		}
		Assert.Equal(new[] { true, true, true, true }, hint);
		Assert.DoesNotContain("ScenarioFail", log.ToString());
		Assert.Equal(6, log.ToString().Split("ScenarioSuccess").Length - 1);
		// jump, slide, tilt and "Get started!" (the localized text) were shown; the arrows left/right are not used
		Assert.Equal(new[] { true, true, false, false, true, true }, guide);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("Tut_1"), PlayerPrefs.GetInt("Tut_2"), PlayerPrefs.GetInt("Tut_3") });
		Assert.False(tc.TutorialActive);
		Assert.Equal(2, Saved("Player_Level"));
		Assert.Equal(5, Saved("Player_Gems")); // level 2's reward

		// the level-up screen: 1 -> 2, the tutor tasks drawn full, the level-2 popup; Next leads to the score screen
		Harness.Run(2);
		Assert.True(GameObject.Find("LevelUpPanel") != null);
		Assert.Equal("1", Text("CurLevel"));
		Assert.Equal("2", Text("NextLevel"));
		Assert.Equal("Learn dodge moves", Text("LevelUpTask1", "Describe"));
		Assert.True(GameObject.Find("LevelUpTask3").transform.FindChild("star").gameObject.activeSelf);
		Assert.True(GameObject.Find("SureLvupPanel") != null);
		Harness.Tap("SureButton");
		Assert.True(GameObject.Find("SureLvupPanel") == null);
		Harness.Run(1); // "Next" waits for the start arrow's animation
		Harness.Tap("Nextbutton");
		Harness.Run(1);
		Assert.True(GameObject.Find("LevelUpPanel") == null);
		Assert.True(GameObject.Find("OverPanel") != null);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ADeathInTheTutorialRestartsTheScenarioAndCountsNoObjective()
	{
		StringWriter log;
		Core_TutorialControlSc tc = StartTutorial(out log);
		// no input: the runner hits the log of the jump lesson
		int f = 0;
		while (!log.ToString().Contains("Char Dead tr") && f++ < 60 * 15) EngineHost.Frame();
		Assert.True(CC.Dead);
		Harness.Run(4);
		Assert.Contains("Tutorial ressurection call", log.ToString());
		Assert.Contains("ScenarioFail", log.ToString());
		Assert.True(GameInfo.SessionInProgress && tc.TutorialActive && !CC.Dead);
		Assert.Equal(0, tc.ActieScenario);
		Assert.Equal(2, log.ToString().Split("Massage 0 Spwned").Length - 1); // the lesson's message shows again
		// nothing is counted: no tutor flag, no objective done
		Core_ObjectiveTrackerSc ot = Harness.Get<Core_ObjectiveTrackerSc>("ObjectivesTracker");
		Assert.Equal(0, PlayerPrefs.GetInt("Tut_1"));
		Assert.False(ot.GetObjectiveStatus(0) || ot.GetObjectiveStatus(1) || ot.GetObjectiveStatus(2));
		// played from here, the lesson succeeds
		while (!log.ToString().Contains("ScenarioSuccess") && f++ < 60 * 30) PlayFrame();
		Assert.Equal(1, tc.ActieScenario);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void QuittingTheTutorialSlidesItsSkipButtonBackOutOfView()
	{
		Harness.Boot();
		Harness.StartRun();
		Harness.Run(2);
		SkipOrHellInCode skip = Harness.Get<SkipOrHellInCode>("SkipPlane");
		Vector3 shown = skip.transform.localPosition;
		Assert.InRange(shown.z, -0.65f, -0.56f); // eased into view (-0.567)
		Harness.Tap("PauseButton");
		Harness.Tap("MainButton");
		Harness.Tap("SureButton");
		Assert.False(GameInfo.SessionInProgress);
		Assert.Equal(0, PlayerPrefs.GetInt("Tut_3"));
		// Restart (from DeactivateGameGui) put the button at its hidden depth, one frame of easing ago, and left its height
		Assert.Equal(shown.y, skip.transform.localPosition.y);
		Assert.InRange(skip.transform.localPosition.z, -0.786f, -0.76f);
	}

	[Fact]
	public void TheLevelRisesOnlyWhenAllThreeObjectivesAreDoneAndReplaysItsRewards()
	{
		string dir = Harness.BootSaved(5, 0, 3);
		Harness.StartRun();
		Harness.Run(2);
		Core_LevelControlSc lc = Harness.Get<Core_LevelControlSc>("SceneControl");
		Core_SceneControlSc sc = Harness.Get<Core_SceneControlSc>("SceneControl");
		// levels 3..5 gave pick-up 4, a boost level and a soul-coin level
		Assert.True(lc.Boostlevel == 2 && lc.CoinLevel == 1 && lc.Multiplier == 0);
		ChallengeController chc = Singleton<ChallengeController>.Instance;
		Assert.Equal(4, chc.challenge.difficulty); // level 6's challenge
		chc.challenge.tasks[0].isCompleted = chc.challenge.tasks[2].isCompleted = true;
		sc.DeactivateSession();
		Assert.Equal(5, Saved("Player_Level"));
		Assert.Equal(new[] { 1, 0, 1 }, new[] { PlayerPrefs.GetInt("Obj_1"), PlayerPrefs.GetInt("Obj_2"), PlayerPrefs.GetInt("Obj_3") });
		PlayerPrefs.Save();

		// the two done objectives survive a restart; the third done in the next run raises the level
		Harness.Boot(dir);
		Harness.StartRun();
		Harness.Run(2);
		chc = Singleton<ChallengeController>.Instance;
		lc = Harness.Get<Core_LevelControlSc>("SceneControl");
		Assert.True(chc.challenge.tasks[0].isCompleted && chc.challenge.tasks[2].isCompleted && !chc.challenge.tasks[1].isCompleted);
		chc.challenge.tasks[1].isCompleted = true;
		Harness.Get<Core_SceneControlSc>("SceneControl").DeactivateSession();
		Assert.Equal(6, Saved("Player_Level"));
		Assert.Equal(3, Saved("Player_Gems")); // level 6 gives no gems
		Assert.Equal(0, PlayerPrefs.GetInt("Obj_1"));
		// level 6: a boost level and the multiplier; the next challenge (level 7) starts from nothing
		Assert.True(lc.Boostlevel == 3 && lc.CoinLevel == 1 && lc.Multiplier == 1);
		Assert.Equal(1, Harness.Get<Core_BoostDataSc>("BoostData").GetMultiplierData().CurrentLevel);
		Assert.Equal(5, chc.challenge.difficulty);
		Assert.All(chc.challenge.tasks, t => Assert.False(t.isCompleted));
		Assert.Equal(5, SPlayerPrefs.GetInt("challengeDiff", 0));
		Harness.Run(3);
		Assert.Equal("5", Text("CurLevel"));
		Assert.Equal("6", Text("NextLevel"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheProgressPanelShowsTheNextLevelsTasksAndAnObjectiveIsSkippedByGemsOrByVideo()
	{
		string dir = Harness.BootSaved(41, 0, 3);
		Harness.Run(3);
		Harness.Tap("MessageButton");
		Harness.Tap("Progressbutton");
		MainTask[] tasks = Singleton<ChallengeController>.Instance.challenge.tasks;
		Assert.Equal(new[] { "41", "42", "41", "42" }, new[] { Text("LevelText0"), Text("LevelText1"), Text("LevelText2"), Text("LevelText3") });
		Harness.Run(0.5f);
		for (int i = 0; i < 3; i++) Assert.Equal(tasks[i].GetMessage(), Text("ProgressTask" + (i + 1), "Describe"));

		// difficulty 40 costs 2 gems
		GameObject.Find("ProgressTask2").transform.FindChild("SkipButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frame();
		Assert.Equal("-2", Text("GemsText"));
		Harness.Tap("GemSkipButton");
		Assert.True(GameObject.Find("SkipPanel") == null);
		Assert.Equal(1, Saved("Player_Gems"));
		Assert.True(tasks[1].isCompleted && tasks[1].counter == tasks[1].limmit);
		Assert.Equal(1, PlayerPrefs.GetInt("isSkip1"));
		Harness.Run(0.5f);
		Assert.True(GameObject.Find("StarReplace0") != null && GameObject.Find("StarReplace1") == null);
		Assert.Null(GameObject.Find("SkipButton")); // one skip per level
		PlayerPrefs.Save();

		// after a restart: still skipped; short of gems the press does nothing, the video skips
		Harness.Boot(dir);
		Harness.Run(3);
		tasks = Singleton<ChallengeController>.Instance.challenge.tasks;
		Assert.True(tasks[1].isCompleted);
		Singleton<ChallengeController>.Instance.challenge.isSkiped[1] = 0; // as if that skip were another level's
		Harness.Tap("MessageButton");
		Harness.Tap("Progressbutton");
		Harness.Run(0.5f);
		GameObject.Find("ProgressTask3").transform.FindChild("SkipButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Harness.Tap("GemSkipButton");
		Assert.True(GameObject.Find("SkipPanel") != null && !tasks[2].isCompleted);
		Assert.Equal(1, Saved("Player_Gems"));
		Harness.Tap("FreeSkipButton");
		Harness.Run(1.5f);
		Assert.True(tasks[2].isCompleted && GameObject.Find("SkipPanel") == null);
		Assert.Equal(1, SPlayerPrefs.GetInt("ri_completed2", 0));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
