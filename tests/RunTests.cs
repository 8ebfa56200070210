// Issue 6: runs from the main menu to the score screen (jobs R1-R12), through the scene as the Player builds it.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class RunTests
{
	/// <summary>
	/// Read through CC each time it is used, so every test gets the pick-up manager of the scene it
	/// booted rather than one kept from an earlier test.
	/// </summary>
	static Core_PickUpMasterSc PickUps { get { return CC.pickUpM; } }

	// A saved game at level 3 in the main menu (5000 souls, 20 gems); the run starts with PlayButton and the runner is moving.
	static string StartSavedRun(BoostPower slot1 = BoostPower.None)
	{
		string dir = Harness.BootSaved(3, 5000, 20);
		// Lets the saved menu settle before the boost slot is set and the run is started.
		Harness.Run(3);
		// Set before StartRun so that PlayButton charges for it; with ScoreBonus here the first
		// test sees 500 of the 5000 souls paid, and slot 0 holds SoulBonus without the test
		// setting it.
		CC.ActiveBoostPowers[1] = slot1;
		// Looked up before the start because the glow may only be active for a short time while
		// the runner spawns.
		GameObject glow = GameObject.Find("Fx_CharSpwn").transform.Find("Glow").gameObject;
		// The flag is static and shared by every test, so it must be cleared before each start.
		spawnGlowSeen = false;
		// The callback is ORed at every step, so a glow that shows and hides during the start
		// still leaves the flag true.
		Harness.StartRun(() => spawnGlowSeen |= glow.activeSelf);
		return dir;
	}

	/// <summary>
	/// Written only by the callback passed to Harness.StartRun in StartSavedRun, and read after the
	/// start.
	/// </summary>
	static bool spawnGlowSeen;

	/// <summary>
	/// Puts the runner's world position into the tile's own frame and takes x, which is how far
	/// along the tile the runner is whichever way the tile is turned; 0 is about the tile's start.
	/// </summary>
	static float LocalX(Component tile) { return tile.transform.InverseTransformPoint(CC.transform.position).x; }

	// Runs (unhurt, turning by itself) until the runner is `before` units ahead of the obstacle line (x 2) of the next
	// tile of that type and variant on its path; then hands the runner back to the rules.
	static Core_Tile_ControlSc Approach(int type, int variant, float before)
	{
		// Stays null until a matching tile on the path lies ahead of the runner.
		Core_Tile_ControlSc tile = null;
		// Immortal keeps earlier obstacles from ending the run, and AutoTurn takes the corners on
		// the way; both are cleared again before returning.
		CC.Immortal = true; CC.AutoTurn = true;
		bool reached = RunUntil(() =>
		{
			// A new tile is picked when none is held yet or the held one has left RunPath_Main.
			// Only tiles at least 0.3 short of the stop point count, so a tile already passed is
			// skipped; with before 0.5 a tile qualifies below x 1.2 and the wait ends at x 1.5. A
			// variant of 0 accepts any variant.
			if (tile == null || !GameInfo.RunPath_Main.Contains(tile))
				tile = GameInfo.RunPath_Main.FirstOrDefault(t => t.Type == type && (variant == 0 || t.Var == variant) && LocalX(t) < 2 - before - 0.3f);
			// The wait ends only on the chosen tile, once the runner reaches x 2 - before on it.
			return tile != null && LocalX(tile) >= 2 - before;
		}, 90);
		// Cleared before the assert, so the obstacle is met under the normal rules.
		CC.Immortal = false; CC.AutoTurn = false;
		Assert.True(reached, "no tile of type " + type + " variant " + variant + " reached");
		return tile;
	}

	// The runner crashes into the block (variant 1, left and middle lanes) and the revive offer opens.
	static void Crash()
	{
		// Half a unit before the block, with no key pressed, leaves the runner inside the lanes
		// that the comment above says the block covers.
		Approach(7, 1, 0.5f);
		// YesButton shows that the revive offer is open; the limit is 3.
		Assert.True(RunUntil(() => GameObject.Find("YesButton") != null, 3));
		Assert.True(CC.Dead);
	}

	[Fact]
	public void PlayButtonPaysTheChosenBoostAndStartsTheRunnerOnTheFirstTile()
	{
		StartSavedRun(BoostPower.ScoreBonus);
		Assert.True(GameInfo.SessionInProgress);
		// The boost costs 500 souls, and the drop shows both in the save and in the live stat.
		Assert.Equal(4500, Saved("Player_Souls"));
		Assert.Equal(4500, Stats.Cur_Souls.GetValue());
		// Slot 0 is filled without the test choosing it; only slot 1 came from StartSavedRun.
		Assert.Equal(BoostPower.SoulBonus, CC.ActiveBoostPowers[0]);
		Assert.Equal(BoostPower.ScoreBonus, CC.ActiveBoostPowers[1]);
		Assert.False(PlayPanelManager.instance.Uimain.gameObject.activeSelf);
		Assert.Null(GameObject.Find("PlayButton"));
		Core_Tile_ControlSc first = GameInfo.RunPath_Main[0];
		Assert.Equal("W_Clear_04", first.name);
		// The runner starts between 0.5 units before and 1 unit past the start of the first tile.
		Assert.InRange(LocalX(first), -0.5f, 1f);
		Assert.True(spawnGlowSeen);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TrackIsBuiltInZoneSetsRecycledBehindAndLaterZonesOpenWithDistance()
	{
		StartSavedRun();
		Core_PoolSc pool = Harness.Get<Core_PoolSc>("PoolControl");
		System.Collections.Generic.List<Core_Tile_ControlSc> seen = new System.Collections.Generic.List<Core_Tile_ControlSc>();
		// A high speed covers several tile sets within the limit. Distance is zeroed so that only
		// this test decides when the later zone opens.
		CC.Immortal = true; CC.AutoTurn = true; CC.RunSpeed = 16;
		Stats.Distance = (FloatEnc)0f;
		bool recycled = false;
		Core_Tile_ControlSc[] last = new Core_Tile_ControlSc[0];
		RunUntil(() =>
		{
			// Pooled tiles come back as the same objects, so a tile counts as new when it was
			// missing from the previous step's path; comparing with seen would miss a reused tile.
			foreach (Core_Tile_ControlSc t in GameInfo.RunPath_Main) if (!last.Contains(t)) seen.Add(t); // pooled tiles come back
			last = GameInfo.RunPath_Main.ToArray();
			// A seen tile that is no longer active has been taken off the track behind the runner.
			Core_Tile_ControlSc behind = seen.FirstOrDefault(t => !t.TileActive);
			// The pool is indexed by Config, Type and Var, which start at 1, hence the -1 on each.
			recycled |= behind != null && pool.TilePool[behind.Config - 1][behind.Type - 1][behind.Var - 1].Contains(behind.transform);
			// Once a type 6 closer has appeared, distance is raised to 2000 so the next set comes
			// from a zone that opens by distance.
			if (seen.Any(t => t.Type == 6) && Stats.Distance.GetValue() < 2000) Stats.Distance = (FloatEnc)2000f;
			// The first tile with Config other than 1 is the first tile from a zone other than the
			// starting one.
			return seen.Any(t => t.Config != 1);
		}, 60);
		int[] types = seen.Select(t => t.Type).ToArray();
		// The start of the track is five type 1 tiles.
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, types.Take(5).ToArray());
		Assert.Contains(7, types); Assert.Contains(6, types);
		Assert.Contains(types, t => t >= 2 && t <= 4);
		Assert.True(recycled);
		// after the closer, the next set is of a zone opened by the distance, starting with its opener
		Core_Tile_ControlSc next = seen.First(t => t.Config != 1);
		Assert.Equal(5, next.Type);
		// The set from the new zone directly follows the closer.
		Assert.Equal(6, seen[seen.IndexOf(next) - 1].Type);
		Assert.True(Stats.Distance.GetValue() > 2000);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void SnowFlagIsSetOnSnowTilesAndNotOnLava()
	{
		StartSavedRun();
		Core_PoolSc pool = Harness.Get<Core_PoolSc>("PoolControl");
		Tile lava = new Tile(), snow = new Tile();
		// Config 3 gives the lava tile and config 4 the snow tile, as the flags checked below
		// show.
		pool.FetchPart(lava, 3, 1);
		pool.FetchPart(snow, 4, 1);
		// Inserted at index 1 so that ResetTile finds it next to the runner's first tile.
		GameInfo.RunPath_Main.Insert(1, lava.TileInfo);
		CC.ResetTile();
		Assert.True(Stats.ReachLava);
		// A lava tile must not set the snow flag.
		Assert.False(Stats.ReachSnow);
		GameInfo.RunPath_Main.Insert(1, snow.TileInfo);
		CC.ResetTile();
		Assert.True(Stats.ReachSnow);
	}

	[Fact]
	public void ArrowKeysAndADSteerTheRunnerAndTheCamera()
	{
		StartSavedRun();
		Transform sub = GameObject.Find("CharacterSubController").transform, camPivot = GameObject.Find("CamPivot").transform;
		CC.Immortal = true;
		// Holding the key for 0.5 moves the sub controller to negative local z on the runner.
		Key(KeyCode.RightArrow, 0.5f);
		float right = CC.transform.InverseTransformPoint(sub.position).z;
		Assert.True(right < -0.05f, "right " + right);
		// The camera pivot follows the same side offset, to 3 decimals.
		Assert.Equal(right, camPivot.localPosition.z, 3);
		Key(KeyCode.A, 1f);
		// A steers the other way, to positive z, after being held for 1.
		Assert.True(CC.transform.InverseTransformPoint(sub.position).z > 0.05f);
	}

	[Fact]
	public void QOrETurnsAtACornerAndAMissedCornerEndsInARailCrash()
	{
		StartSavedRun();
		// Corners are type 4; 0.6 before the line is inside the window where NextCorner is set.
		Approach(4, 0, 0.6f);
		Assert.True(CC.NextCorner);
		float yaw = CC.transform.eulerAngles.y;
		Key(KeyCode.Q);
		// NextCorner clears once the turn is taken.
		Assert.True(RunUntil(() => !CC.NextCorner, 1));
		Harness.Run(1);
		// The yaw change is wrapped into 0 to 360, so a change of -90 reads 270; Q turns by that
		// much.
		Assert.Equal(270f, ((CC.transform.eulerAngles.y - yaw) % 360 + 360) % 360, 0);
		Assert.False(CC.Dead);
		Assert.True(CC.RunSpeed > 2.75f); // a turn raises the speed, and the run clip follows it
		// The run clip's speed is 0.8 + 0.2 × RunSpeed; at RunSpeed 3 it is 1.4.
		Assert.Equal(0.8f + CC.RunSpeed * 0.2f, Harness.Get<Core_CharacterSubSc>("CharacterSubController").AnimTrg["Run"].speed, 3);
		// a revive snaps the camera pivot to the runner's heading
		Transform pivot = GameObject.Find("CameraPivot").transform;
		// The pivot is zeroed first, so only FastShift can bring it to the runner's heading.
		pivot.eulerAngles = Vector3.zero;
		Harness.Get<CameraPivotSc>("CameraPivot").FastShift();
		Assert.Equal(CC.transform.eulerAngles.y, pivot.eulerAngles.y, 1);

		// No key is pressed at this turn on the rails, so the runner crashes there.
		Approach(2, 0, 0.6f);
		Assert.True(RunUntil(() => CC.Dead, 3));
		Assert.Equal((int)TriggerType.RailCrush, CC.screenShotMenu.deathType);
	}

	[Fact]
	public void WJumpsTheLogAndSSlidesUnderTheBar()
	{
		StartSavedRun();
		// Variant 2 is the log, jumped 0.35 units before the line.
		Approach(7, 2, 0.35f);
		Key(KeyCode.W);
		Harness.Run(1);
		Assert.False(CC.Dead);
		// The jump above is the only one counted in this run.
		Assert.Equal(1, Stats.Jumps);
		// Variant 3 is the bar, slid under 0.3 units before the line.
		Approach(7, 3, 0.3f);
		Key(KeyCode.S);
		Harness.Run(1);
		Assert.False(CC.Dead);
		// without a slide the bar stops the runner
		Approach(7, 3, 0.3f);
		// Without a key the same bar ends the run within 1.
		Assert.True(RunUntil(() => CC.Dead, 1));
		Assert.Equal((int)TriggerType.Slide, CC.screenShotMenu.deathType);
	}

	[Fact]
	public void SoulsLaidAlongTheRailsAreCollectedIntoTheRunScoreAndBoost()
	{
		StartSavedRun();
		CC.Immortal = true; CC.AutoTurn = true;
		// Runs unhurt until at least 10 souls have been collected.
		Assert.True(RunUntil(() => Stats.Souls.GetValue() >= 10, 30));
		Harness.Run(1);
		int souls = Stats.Souls.GetValue();
		// Each soul adds one point of boost, capped at 100.
		Assert.Equal(Mathf.Min(100, souls), CC.Boost, 0);
		// Score is floor(distance × 0.5 + souls × 5 + Bonus); for distance 40, 10 souls and no
		// bonus that is 20 + 50 = 70.
		Assert.Equal(Mathf.FloorToInt(Stats.Distance.GetValue() * 0.5f + souls * 5 + Stats.Bonus), Stats.ScoreSum.GetValue());
	}

	// Places pick-up `mod` on the next tile with a pick-up spot and runs through it.
	static void PickUp(int mod)
	{
		// The gem (mod 4) shares data slot 3 with mod 3, which is why the index is capped at 3.
		// Level 1 makes the pick-up available.
		Harness.Get<Core_BoostDataSc>("BoostData").PickUpData[Math.Min(mod, 3)].CurrentLevel = 1;
		Assert.True(RunUntil(() => PickUps.PrepereSpawn(mod), 1)); // a gem passes a 60 % roll
		// Marks a pick-up as due, so it is placed on the next pick-up spot.
		Harness.Get<Core_CoinControlSc>("CoinControl").PickUpPending = true;
		CC.Immortal = true; CC.AutoTurn = true;
		// The pick-up object appears when it is placed and is hidden again once the runner has
		// taken it.
		Assert.True(RunUntil(() => PickUps.gameObject.activeSelf, 30));
		Assert.True(RunUntil(() => !PickUps.gameObject.activeSelf, 30));
		CC.Immortal = false; CC.AutoTurn = false;
	}

	[Fact]
	public void EachPickUpGivesItsPowerAndHidesItsModel()
	{
		StartSavedRun();
		PickUp(0);
		// The magnet power is running.
		Assert.True(CC.Boost_Magnet > 0);
		Assert.True(Stats.MagnetSouls > 0 || CC.Boost_Magnet > 0);
		Assert.Null(GameObject.Find("PickUp_Magnet(Clone)"));
		Assert.True(GameObject.Find("Fx_Magnet_Spiral") != null);
		// The magnet's effect renderer is on.
		Assert.True(GameObject.Find("Fx_Spiral").GetComponent<Renderer>().enabled);

		PickUp(1);
		Assert.True(CC.Boost_Shield > 0);
		Harness.Run(0.2f);
		Assert.True(GameObject.Find("Shield") != null);
		// the shield takes one hit (the unhurt approach used it up on the way: it is given again as the pick-up does)
		Approach(7, 1, 0.5f);
		// Gives the shield again just before the block, as a pick-up would; the hit then uses it
		// up instead of ending the run.
		CC.Boost_AddShield(5);
		Harness.Run(1);
		Assert.False(CC.Dead);
		Assert.Equal(0f, CC.Boost_Shield);

		PickUp(2);
		Assert.True(CC.Boost_InviRun > 0);
		Harness.Run(1);
		// The super run raises the speed above 3.5.
		Assert.True(CC.RunSpeed > 3.5f);
		Assert.True(GameObject.Find("Trail0") != null);

		float boost = CC.Boost;
		PickUp(3);
		// The boost pick-up adds 5, capped at 100.
		Assert.True(CC.Boost >= Mathf.Min(100, boost + 5));

		PickUp(4);
		// One gem is added to the 20 held.
		Assert.Equal(21, Stats.Cur_Gems.GetValue());
		Assert.Null(GameObject.Find("PickUp_Gem(Clone)"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void BeastFormAtFullBoostRunsThePowersOfTheChosenBoosts()
	{
		StartSavedRun(BoostPower.ShieldBoost);
		CC.Immortal = true; CC.AutoTurn = true;
		CC.Boost = 50;
		// At 50 boost the key does nothing, so no boost time starts.
		Key(KeyCode.C);
		Assert.Equal(0f, CC.ActiveBoostTime);
		CC.Boost = 100;
		int souls = Stats.Souls.GetValue();
		Key(KeyCode.C);
		// At full boost the form lasts more than 9.
		Assert.True(CC.ActiveBoostTime > 9);
		// The ShieldBoost chosen in slot 1 gives a shield for the length of the form.
		Assert.True(CC.Boost_Shield > 9);
		Harness.Run(2);
		// 2 of time at 6 souls per 0.5 is 24; the check needs 18, which leaves one tick of slack.
		Assert.True(Stats.Souls.GetValue() >= souls + 18); // soul bonus: 6 every 0.5 s
		Assert.True(Stats.inForm);
		Assert.True(GameObject.Find("SoulCaster0") != null);
		// Boost is used up while the form lasts.
		Assert.True(CC.Boost < 100);
		// The beast model is the child of CharacterPivot whose name ends in _Beast.
		Transform beast = GameObject.Find("CharacterPivot").transform.Cast<Transform>().First(t => t.name.EndsWith("_Beast"));
		Assert.True(beast.gameObject.activeSelf);
		Assert.True(RunUntil(() => CC.ActiveBoostTime == 0, 15));
		// One more step lets the form end before the model is checked.
		Harness.Run(1);
		Assert.False(beast.gameObject.activeSelf);
		Assert.False(Stats.inForm);
	}

	[Fact]
	public void ASlowDownDuringASuperRunStillHoldsAfterIt()
	{
		StartSavedRun();
		CC.Immortal = true; CC.AutoTurn = true;
		CC.Boost_AddInviRun(4);
		Harness.Run(1.5f);
		Assert.True(CC.RunSpeed > 3.5f);
		// A slow-down is given while the super run is still going.
		CC.Boost_SpeedDrop(0.3f);
		Assert.True(RunUntil(() => CC.Boost_InviRun == 0, 5));
		// The speed is checked only after the super run has ended, so the slow-down is still in
		// force then.
		Assert.Equal(2.45f, CC.RunSpeed, 3);
	}

	[Fact]
	public void ACharacterWithoutABeastMeshLoadsWithoutOne()
	{
		Harness.BootSaved(3, 0, 0);
		Harness.Run(1);
		Core_CharacteReaderSc reader = Harness.Get<Core_CharacteReaderSc>("CharacterReader");
		// An empty MorfMesh means the character has no beast mesh.
		reader.CharacterData[1].MorfMesh = "";
		// Errors from earlier in the boot are counted first, so only errors from loading the
		// character can fail the test.
		int errors = EngineHost.ExceptionCount;
		reader.LoadCharacter(1);
		Harness.Run(1);
		Assert.Equal(errors, EngineHost.ExceptionCount);
		Assert.Equal(1, reader.ActiveChar);
	}

	[Fact]
	public void ASlipBringsTheGolemAndASecondSlipEndsTheRun()
	{
		StartSavedRun();
		// A long slip window means the second slip below still falls inside it.
		CC.SlipActiveTime = 120;
		// A charge is given so that losing it to 0 can be seen.
		CC.Boost = 30;
		// Variant 4 makes the runner slip.
		Approach(7, 4, 0.4f);
		Assert.True(RunUntil(() => CC.SlipStatus, 0.5f));
		Assert.Equal(0f, CC.Boost); // the charge is lost
		Harness.Run(0.5f);
		Assert.False(CC.Dead);
		Harness.Run(1);
		Core_GolemSc golem = Harness.Get<Core_GolemSc>("Golem");
		// The golem has caught up to within 1.5 of the runner.
		Assert.True((golem.transform.position - CC.transform.position).magnitude < 1.5f);
		Approach(7, 4, 0.4f);
		Assert.True(RunUntil(() => CC.Dead, 1));
		Assert.Equal((int)TriggerType.Slip, CC.screenShotMenu.deathType);
	}

	[Fact]
	public void ACrashOffersRevivesByGemsAndVideoThenNoEndsTheRunOnTheScoreScreen()
	{
		string dir = StartSavedRun();
		Crash();
		Harness.Tap("YesButton");
		Assert.True(RunUntil(() => !CC.Dead && CC.RunSpeed > 0, 5));
		// The first revive costs one of the 20 gems.
		Assert.Equal(19, Saved("Player_Gems"));
		Assert.Equal(1, Stats.Ressurections);

		Crash();
		Harness.Tap("FreeButton");
		Assert.True(RunUntil(() => !CC.Dead && CC.RunSpeed > 0, 5));
		// The free revive costs nothing, so gems stay at 19.
		Assert.Equal(19, Saved("Player_Gems"));
		// Using the free revive writes 0 to this pref.
		Assert.Equal(0, PlayerPrefs.GetInt("FirstFreeResurrect"));

		Crash();
		Assert.Null(GameObject.Find("FreeButton")); // the free revive was used
		// Read before NoButton, because the end of the run moves these values into the saved
		// totals.
		int souls = Stats.Souls.GetValue(), score = Stats.ScoreSum.GetValue();
		int distance = (int)Stats.Distance.GetValue();
		Harness.Tap("NoButton");
		Harness.Run(2);
		Assert.False(GameInfo.SessionInProgress);
		Assert.Equal(1, Harness.Get<Menu_MainSc>("MenuControl").MenuStatus);
		Assert.False(GameObject.Find("BlendControl").GetComponent<BlendControlSc>().Objects[0].activeSelf);
		// The run's souls are added to the 5000 in the save.
		Assert.Equal(5000 + souls, Saved("Player_Souls"));
		Assert.Equal(score, PlayerPrefs.GetInt("Global Score"));
		// Distance is truncated here, so the saved total may be up to 1 higher.
		Assert.InRange(PlayerPrefs.GetInt("Global Distance"), distance, distance + 1);

		// a new start reads the save back
		Harness.Boot(dir);
		Harness.Run(1);
		Assert.Equal(5000 + souls, Stats.Cur_Souls.GetValue());
		Assert.Equal(19, Stats.Cur_Gems.GetValue());
		Assert.Equal(score, Stats.Cur_Score.GetValue());
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ARunEndedDuringTheCrashSlowDownLeavesTheNextRunOnItsFirstTile()
	{
		StartSavedRun();
		Approach(7, 1, 0.5f);
		// NoButton is pressed within 0.3 of the crash, while the crash slow-down is still running.
		Assert.True(RunUntil(() => CC.Dead && GameObject.Find("NoButton") != null, 0.3f));
		Harness.Tap("NoButton");
		Harness.Run(3);
		// Leaves the score screen for the menu so that a new run can start.
		Harness.Tap("Nextbutton");
		Harness.Run(3);
		Harness.StartRun();
		Core_Tile_ControlSc first = GameInfo.RunPath_Main[0];
		Assert.True(first.TileActive);
		// The new run starts at the beginning of its first tile, which is active.
		Assert.InRange(LocalX(first), -0.5f, 1f);
	}

	[Fact]
	public void TheReviveOfferTimesOutIntoTheScoreScreen()
	{
		StartSavedRun();
		Crash();
		Harness.Run(9);
		// After 9 the offer is still open.
		Assert.True(GameInfo.SessionInProgress);
		Harness.Run(3);
		// By 12 it has timed out and the run has ended on the score screen.
		Assert.False(GameInfo.SessionInProgress);
		Assert.Equal(1, Harness.Get<Menu_MainSc>("MenuControl").MenuStatus);
	}

	// The value the game last set on the material (the stand-in keeps it for the renderer; Unity's GetFloat is not in it).
	static float Blend(Material m)
	{
		// Reads Material's private field named floats by reflection; the test fails with a missing
		// key if _Blend was never set.
		object floats = typeof(Material).GetField("floats", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(m);
		return ((System.Collections.Generic.IDictionary<string, float>)floats)["_Blend"];
	}

	[Fact]
	public void SplashFadesFullyInThenOutAndHidesItsObjects()
	{
		Harness.BootSaved(3, 0, 0);
		Harness.Run(1);
		BlendControlSc blend = Harness.Get<BlendControlSc>("BlendControl");
		// Runs the splash coroutines on their own, outside a run.
		blend.StartCoroutine(blend.AnimateSplashIn());
		Harness.Run(0.5f);
		Assert.True(blend.Objects[0].activeSelf);
		// At 0.5 after the fade in, the blend is full.
		Assert.Equal(1f, Blend(blend.blandMat), 3);
		blend.StartCoroutine(blend.AnimateSplashOut());
		Harness.Run(0.5f);
		Assert.False(blend.Objects[0].activeSelf);
		// After the fade out the blend is below 0.5.
		Assert.True(Blend(blend.blandMat) < 0.5f);
	}

	[Fact]
	public void SoulShardsLieOnTheTrackWhileTheNextLevelHasAShardTask()
	{
		StartSavedRun();
		Core_LevelControlSc lc = Harness.Get<Core_LevelControlSc>("SceneControl");
		// Edits the first task of the next level in place, so the game sees the change.
		MainTask task = lc.GetLevelData(lc.PlayerLevel + 1).LevelChallange.tasks[0];
		// A limit of 1000 keeps the task from completing during the test, so the counter can only
		// rise.
		task.type = MainTask.Type.TASK_SHARDS; task.limmit = 1000; task.counter = 0; task.isCompleted = false;
		CC.Immortal = true; CC.AutoTurn = true;
		Assert.True(RunUntil(() => task.counter >= 1, 40));
		// Shards that are picked up raise the task counter, not this saved pref.
		Assert.Equal(0, PlayerPrefs.GetInt("Obj SoulShards"));
	}

	[Fact]
	public void TheCameraFollowsTheRunnerFromBehind()
	{
		StartSavedRun();
		CC.Immortal = true; CC.AutoTurn = true;
		Harness.Run(5);
		Transform cam = GameObject.Find("Main Camera").transform, pivot = GameObject.Find("CamPivot").transform;
		// The camera pivot sits exactly on the runner.
		Assert.Equal(CC.transform.position, GameObject.Find("CameraPivot").transform.position);
		// The camera has reached CamPivot, to within 0.1.
		Assert.True((cam.position - pivot.position).magnitude < 0.1f, "camera " + cam.position + " pivot " + pivot.position);
		// Field of view is 44.
		Assert.Equal(44f, cam.GetComponent<Camera>().fieldOfView, 0);
	}
}
