// Player: the run side and the services of the game scene, built in code (stands in for the Unity scene file).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static Build;

public static partial class Scene
{
	/// <summary>
	/// Finds the repository folder that holds the game's resource folders, which Boot needs before
	/// anything can be loaded.
	/// </summary>
	public static string RepoRoot()
	{
		// Searches upward from the executable's folder first, then from the working directory, and
		// returns the first folder (the start folder included) that contains src/Resources; a
		// binary in repo/bin/Debug checks repo/bin/Debug, then repo/bin, then repo.
		foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return d.FullName;
		// Reached only when neither upward walk finds src/Resources, so Boot stops here instead of
		// continuing without resources.
		throw new DirectoryNotFoundException("no folder with src/Resources above " + AppContext.BaseDirectory);
	}

	/// <summary>
	/// The order is fixed: Reset sets the data, resource and streaming folders and the seed;
	/// Prefabs.RegisterAll then reads TileSetManifest through Resources.Load, which needs that
	/// resource root; only then is the scene built.
	/// </summary>
	public static void Boot(string dataDir, int seed)
	{
		string root = RepoRoot();
		// Does nothing if the folder already exists; the engine gets the folder's absolute path,
		// resolved against the current working directory.
		Directory.CreateDirectory(dataDir);
		EngineHost.Reset(Path.GetFullPath(dataDir), Path.Combine(root, "src", "Resources"), Path.Combine(root, "src", "StreamingAssets"), seed);
		EngineHost.SetScreen(1280, 720, 160);
		Prefabs.RegisterAll();
		// Inside Scene the name Build means this class's Build method, passed here as a delegate,
		// so the static helper class must be written global::Build wherever it is named directly.
		EngineHost.LoadScene(Build);
	}

	static void Build()
	{
		// GameObject.Find only sees objects that already exist, so this order matters:
		// BuildSceneControl looks up MenuControl, CharacterReader, InAppControl and
		// CharacterController by name, and must run after the objects it looks up are built.
		BuildWorld();
		BuildMenus();
		BuildSceneControl();
	}

	static AudioClip Clip(string n) { return Load<AudioClip>("Sounds/" + n); }
	/// <summary>
	/// Wraps one clip in a one-element array for fields that take several variants.
	/// </summary>
	static AudioClip[] Clips(string n) { return new[] { Clip(n) }; }
	static Shader Sh(string n) { return Load<Shader>("Shaders/" + n); }
	/// <summary>
	/// Throws NullReferenceException if the object has no Renderer; the objects passed here get
	/// theirs from Rend or Part.
	/// </summary>
	static Material MatOf(GameObject go) { return go.GetComponent<Renderer>().material; }
	static GameObject Part(GameObject parent, string name) { return global::Build.Mesh(parent, name); } // plain "Mesh" clashes with UnityEngine.Mesh
	static ParticleSystem PsChild(GameObject parent, string name) { return Ps(Child(parent, name)); }

	// ---------------------------------------------------------------- run side and services
	static void BuildWorld()
	{
		// singletons first: their Awake (InitInstance) comes before every other script's; ChallengeController's reads texts
		Add<LocalizationController>(Go("LocalizationController")); // fonts: empty, as serialized
		ChallengeController chc = Add<ChallengeController>(Go("ChallengeController"));
		// Curve takes time,value pairs: this one goes from 0.1 at time 0 to 0.6 at time 1.
		chc.subTaskChanceFactor = Curve(0, 0.1f, 1, 0.6f); chc.globalTaskChanceFactor = Curve(0, 0.1f, 1, 0.5f);
		// Builds six curves, each a separate AnimationCurve, all going from 0.05 at 0 to 1 at 1.
		chc.challengeGrovFactors = Arr(6, i => Curve(0, 0.05f, 1, 1));
		Add<CommercialController>(Go("CommercialController"));

		// cameras
		GameObject mainCam = Go("Main Camera", null, 0, 1, -3);
		// Unity's Camera.main finds its camera by this tag.
		mainCam.tag = "MainCamera";
		Cam(mainCam, false, 5, 60);
		Core_CameraSc camSc = Add<Core_CameraSc>(mainCam);
		// FovAnim drops from 44 to 30 at time 1 and returns to 44 at time 3; SloRotAnim stays at 0
		// throughout.
		camSc.ShakeFactor = 0.02f; camSc.FovAnim = Curve(0, 44, 1, 30, 3, 44); camSc.SloTimeAnim = Curve(0, 0, 1, 0.5f, 3, 0); camSc.SloRotAnim = Curve(0, 0, 3, 0);
		Audio(mainCam);
		// The GUI and menu cameras are orthographic with size 1 and sit at y 500 and y 1000, far
		// from the run world near the origin; Program's ViewingCamera looks both up by these
		// names.
		GameObject guiCam = Go("GuiCamera", null, 0, 500, 0); Cam(guiCam, true, 1);
		GameObject menuCam = Go("Menu Camera", null, 0, 1000, 0); Cam(menuCam, true, 1);
		GameObject camPivot = Go("CameraPivot");
		CameraPivotSc cps = Add<CameraPivotSc>(camPivot); cps.TempleRunStyle = true; cps.CornerSmooth = Curve(0, 1, 1, 10);
		// Yaw 90 points this pivot along +x, the direction tiles run, from 1.2 behind and 0.6
		// above.
		Go("CamPivot", camPivot.transform, -1.2f, 0.6f, 0).transform.localEulerAngles = new Vector3(15, 90, 0);
		// Same pose as the pyramid-camera-bone in Prefabs.MenuMesh: position 0, 0.6, -2.2 and a
		// 10-degree pitch.
		Go("MenuCamPivot", null, 0, 0.6f, -2.2f).transform.eulerAngles = new Vector3(10, 0, 0);

		// the runner
		GameObject cc = Go("CharacterController");
		Core_CharacterControllerSc ccs = Add<Core_CharacterControllerSc>(cc);
		// SpeedIncreaseFactor's first key is at 2.75, the same value as StartRunSpeed.
		ccs.StartRunSpeed = 2.75f; ccs.SpeedIncreaseFactor = Curve(2.75f, 0.05f, 5, 0.01f); ccs.SpeedSlowmoDecrease = Curve(0, 1, 5, 1);
		ccs.SlipActiveTime = 5; ccs.SoulToBoostRate = 1;
		// Built inactive under GuiCamera, 2 units in front of it.
		ccs.screenShotMenu = Add<ScreenShotMenu>(Off(Go("ScreenShotMenu", guiCam.transform, 0, 0, 2)));

		GameObject sub = Go("CharacterSubController");
		Core_CharacterSubSc cs = Add<Core_CharacterSubSc>(sub);
		// Gravity is off, so the rigidbody does not fall on its own.
		Rigidbody rb = Add<Rigidbody>(sub); rb.useGravity = false; rb.drag = 0.05f;
		// The box is 0.08 wide, the same as the lane spacing; a centre raised by 0.1 makes the
		// 0.2-tall box span y 0 to 0.2, standing on rail height.
		Box(sub, new Vector3(0.08f, 0.2f, 0.08f)).center = new Vector3(0, 0.1f, 0);
		foreach (string n in new[] { "GroundDust", "SlideDust", "SlideRocks", "JumpRocks" }) PsChild(sub, n);
		// The morph effect starts inactive and holds its own mesh child.
		GameObject morfFx = Off(Child(sub, "MorfFx")); Part(morfFx, "MorfFxMesh");
		cs.MorfFx = morfFx.transform;
		cs.RunSpeedToXAngleSpeed = Curve(0, 5, 5, 5); cs.RunSpeedToYSmooth = Curve(0, 12, 5, 12); cs.XAngleFactor = 1;
		cs.DeathCrushSpeedAnim = Curve(0, 1, 0.5f, 0); cs.MorphFxAnim = Curve(0, 0, 0.5f, 1, 1, 0);
		// MorfShader, MorphShader and shader_Morph all get the same Morph shader.
		cs.MorfShader = Sh("Morph"); cs.MorphShader = Sh("Morph"); cs.shader_Run = Sh("Run"); cs.shader_Menu = Sh("Menu"); cs.shader_Morph = Sh("Morph");
		cs.tex_MenuNoise = Load<Texture2D>("Textures/MenuNoise"); cs.shader_HeatColor = new Color(1, 0.5f, 0.2f, 1);
		cs.ShadowCasterR = 1; cs.HeatCasterR = 1; cs.HeatCasterPow = 1;

		cs.CharacterPivot = Go("CharacterPivot").transform;
		Rend(Go("CharacterShadow"));
		Add<Core_CharacteReaderSc>(Go("CharacterReader"));
		// Parked at y -200, far below the track.
		Add<Core_PoolSc>(Go("PoolControl", null, 0, -200, 0));
		Core_GeneratorSc gc = Add<Core_GeneratorSc>(Go("GeneratorControl"));
		gc.CornerRate = 4; gc.DoubleCleanTileChance = 3; gc.DoubleCleanTileProgress = Curve(0, 3, 100, 6);
		// Two blank skybox materials; the rock zone starts at 500 and the lava zone at 1500.
		gc.Skyboxes = new[] { Mat(), Mat() }; gc.RockZoneFromM = 500; gc.LavaZoneFromM = 1500;

		Core_ControlsSc ctls = Add<Core_ControlsSc>(Go("GameControls"));
		// ZWidth 0.08 equals Prefabs' Lane, so one step moves one lane; keyboard input lets
		// Program's key command steer.
		ctls.ActiveInput = ControlInput.Keyboard; ctls.ZWidth = 0.08f; ctls.ZTabletSensitivity = 0.1f; ctls.TurnDistance = 1;
		// ZSmooth keys: 0 at 0, 0.003 at 0.01, 0.05 at 0.2.
		ctls.ZSmooth = Curve(0, 0, 0.01f, 0.003f, 0.2f, 0.05f);

		BuildBoostData();

		// Placed at -100, -1000, far from the track.
		GameObject pum = Go("PickUpMaster", null, -100, -1000, 0);
		Core_PickUpMasterSc pu = Add<Core_PickUpMasterSc>(pum);
		// This one pick-up master is also given to CoinControl and to the tutorial.
		ccs.pickUpM = pu;
		Box(pum, new Vector3(0.2f, 0.3f, 0.3f), true);
		// Builds five separate assets, indexed 0 Magnet, 1 Shield, 2 SuperRun, 3 Boost, 4 Gem;
		// this order is what gives each its index.
		pu.PickPrefabRef = Arr(5, i => Asset(() => { GameObject p = Go(new[] { "PickUp_Magnet", "PickUp_Shield", "PickUp_SuperRun", "PickUp_Boost", "PickUp_Gem" }[i]); Rend(p); return p; }).transform);

		Core_CoinControlSc coc = Add<Core_CoinControlSc>(Go("CoinControl"));
		coc.CoinSpwnRate = 8; coc.CoinDispence_Distanse = 0.25f; coc.CoinDispence_RotSpeed = 180; coc.CoinDispence_CurveAffectRot = false;
		coc.CoinDispence_LineChangeSpeed = 0.5f; coc.CoinDispence_SpinDifference = 10; coc.CoinDispence_DefaultJump = Curve(0, 0.1f, 1, 0.1f);
		coc.c_PatternLevel1 = new[] { 1, 2, 1, 2, 2 }; coc.c_PatternLevel2 = new[] { 2, 3, 2, 3, 3 };
		coc.PickUpM = pu; coc.CoinPref = Asset(CoinPrefab).transform;
		// The soul shard asset has a trigger sphere of radius 0.1 and a mesh child.
		coc.ShardPref = Asset(() => { GameObject s = Go("SoulShard"); Add<Core_SoulShardSc>(s); Sphere(s, 0.1f, true); Part(s, "ShardMesh"); return s; }).transform;

		BuildTutorial(pu);
		Add<Core_ObjectiveTrackerSc>(Go("ObjectivesTracker"));

		GameObject golem = Go("Golem", null, -0.8f, 0, 0);
		// The jump rises to 0.3 at time 0.3 and lands back at 0 by 0.6.
		Core_GolemSc gs = Add<Core_GolemSc>(golem); gs.JumpAnim = Curve(0, 0, 0.3f, 0.3f, 0.6f, 0);
		GameObject grig = Child(golem, "GolemRig"); Anim(grig, "Run", "Jump", "killing", "Idle");
		Part(grig, "GolemMesh");

		BuildFx();
		Add<BirdPoolSc>(Go("BirdPool"));
		BuildSound();
		BuildServices(mainCam);

		GameObject warm = Go("ShaderWarmup");
		ShaderWarmUpSc ws = Add<ShaderWarmUpSc>(warm); ws.trgCam = mainCam.GetComponent<Camera>(); ws.Shaders = new[] { Sh("Run"), Sh("Menu"), Sh("Morph") };
		Part(warm, "warmPlane");

		GameObject blend = Go("BlendControl", guiCam.transform, 0, 0, 1);
		BlendControlSc bs = Add<BlendControlSc>(blend);
		GameObject splash = Off(Part(blend, "Splash"));
		// blandMat is the splash object's own material.
		bs.Objects = new[] { splash }; bs.blandMat = MatOf(splash); bs.GlowAnim = Curve(0, 0, 0.5f, 1);
	}

	static GameObject CoinPrefab()
	{
		GameObject c = Go("Coin");
		Core_CoinSc sc = Add<Core_CoinSc>(c);
		// The coin's trigger sphere has radius 0.08, the same as the lane spacing.
		Sphere(c, 0.08f, true);
		GameObject mesh = Child(c, "CoinMesh");
		sc.MyMesh = mesh.transform; sc.RotSpeed = 180;
		// Three level meshes under CoinMesh, named from 1: Coin_lv1, Coin_lv2, Coin_lv3.
		sc.coinLevelMesh = Arr(3, i => Part(mesh, "Coin_lv" + (i + 1)));
		return c;
	}

	static BoostData Boost(string name, BoostPower p, int price, bool gems, int level, string desc)
	{
		// The reward description repeats the description; the texture name comes from the enum's
		// name, so MagnetBoost gives "Boost_MagnetBoost".
		return new BoostData { Name = name, BoostPower = p, Price = price, GemPrice = gems, Level = level, Discrition = desc, RewardDiscrition = desc, BoostTexture = "Boost_" + p };
	}

	static PickUpData PickUp(string name, LRevard r, params float[] effects)
	{
		PickUpData d = new PickUpData { Name = name, PickupTexture = "PickUp_" + r, RewardRef = r, LevelEffect = effects };
		// Always six level descriptions, "Magnet level 0" to "Magnet level 5", whatever the number
		// of effects.
		d.LevelDiscr = Arr(6, i => name + " level " + i);
		return d;
	}

	static void BuildBoostData()
	{
		Core_BoostDataSc bd = Add<Core_BoostDataSc>(Go("BoostData"));
		bd.UniversalBoostLength = 10; bd.DimondBoostLengthBonus = 2;
		// Entry 0 is None; Super Run's price 3 has the gem flag set, unlike the others.
		bd.BoostData = new[] {
			Boost("None", BoostPower.None, 0, false, 0, ""),
			Boost("Soul Bonus", BoostPower.SoulBonus, 500, false, 4, "Extra souls in beast form"),
			Boost("Score Bonus", BoostPower.ScoreBonus, 500, false, 5, "Extra score in beast form"),
			Boost("Shield", BoostPower.ShieldBoost, 750, false, 6, "A shield in beast form"),
			Boost("Magnet", BoostPower.MagnetBoost, 750, false, 7, "A soul magnet in beast form"),
			Boost("Super Run", BoostPower.InviRunBoost, 3, true, 8, "Run unstoppable in beast form"),
			Boost("Recharge", BoostPower.BoostRecharge, 1000, false, 10, "Beast form recharges"),
			Boost("Slow Down", BoostPower.SpeedDrop, 1000, false, 12, "The run slows down"),
		};
		// Each pick-up gets five effect values, for example Boost with 20, then four values of 5.
		bd.PickUpData = new[] {
			PickUp("Magnet", LRevard.Magnet, 5, 2, 2, 2, 2),
			PickUp("Shield", LRevard.Shield, 5, 2, 2, 2, 2),
			PickUp("Super Run", LRevard.SuperRun, 4, 1, 1, 1, 1),
			PickUp("Boost", LRevard.BoostBonus, 20, 5, 5, 5, 5),
			PickUp("Soul Coin", LRevard.CoinLevel, 1, 1, 1, 1, 1),
			PickUp("Multiplier", LRevard.Multiplier, 1, 1, 1, 1, 1),
			PickUp("Gem Reward", LRevard.GemReward, 1, 1, 1, 1, 1),
		};
	}

	// A tile of config 1: type 1 clear, type 7 an obstacle (Prefabs: 1 block left+middle, 2 log, 3 bar, 4 slippery patch + rock).
	static TutTile Tile(int type, int id, bool start = false, int line = 4, int souls = 0) { return new TutTile { TileIndex = new Vector3(1, type, id), TileStartFlag = start, TileSoulsLine = line, TileSouls = souls }; }

	// A clear start tile with 10 souls in the middle lane, the lesson's obstacle tiles, a clear end tile.
	static TutScenario Scenario(string name, TutScript script, TutAnim anim, string text, params int[] obstacles)
	{
		List<TutTile> tiles = new List<TutTile> { Tile(1, 1, true, 1, 10) };
		// Each obstacle number becomes a type-7 tile: Steer's 1, 4 gives start, (7,1), (7,4), end.
		foreach (int o in obstacles) tiles.Add(Tile(7, o));
		tiles.Add(Tile(1, 3));
		// One message, 2 long, starting at 0.1, rising from bottom to top.
		return new TutScenario {
			ScenarioName = name, TutScript = script, TilesArr = tiles.ToArray(),
			MsgArr = new[] { new TutMsg { Text = text, Length = 2, StartTime = 0.1f, TextAnimation = TutMsgAnim.ButtomToTop, ShowAnimation = anim } },
		};
	}

	static void BuildTutorial(Core_PickUpMasterSc pu)
	{
		Core_TutorialControlSc tc = Add<Core_TutorialControlSc>(Go("TutorialControl"));
		// Souls, Beast and End have no obstacles, so each is just the start and end tiles.
		tc.Tutorial = new[] {
			Scenario("Jump", TutScript.None, TutAnim.ArrowBtoU, "Swipe up to jump", 2),
			Scenario("Slide", TutScript.None, TutAnim.ArrowUtoB, "Swipe down to slide", 3),
			Scenario("Steer", TutScript.CompleteTut1, TutAnim.DeviceTilt, "Tilt to steer", 1, 4),
			Scenario("Souls", TutScript.CompleteTut2, TutAnim.None, "Collect the souls"),
			Scenario("Beast", TutScript.Morph, TutAnim.FingerTap, "Release your inner beast"),
			Scenario("End", TutScript.EndTutorial, TutAnim.None, "Get started!"),
		};
		tc.ApprovedEmptyTiles = new[] { 1, 2, 3, 4 };
		// GuiCamera is found by name because BuildWorld created it earlier; TutAnim is deactivated
		// only after it is built.
		GameObject p = Off(Go("TutAnim", GameObject.Find("GuiCamera").transform, 0, 0.3f, 2));
		tc.TutAnimP = p.transform;
		GameObject txt = Child(p, "TutText"); Text(txt, "");
		// Order: text, arrow, finger, device.
		tc.TutAnimStuff = new[] { txt.transform, Part(p, "TutArrow").transform, Part(p, "TutFinger").transform, Part(p, "TutDevice").transform };
		// The text fades in by 0.2, holds until 0.8 and is gone at 1.
		tc.TextAanim = Curve(0, 0, 0.2f, 1, 0.8f, 1, 1, 0); tc.TextPosAnim_1 = Curve(0, -0.1f, 1, 0.1f); tc.TextPosAnim_2 = Curve(0, -0.1f, 1, 0.1f);
		// Links the tutorial and the pick-up master both ways.
		tc.PickUpRef = pu; pu.Tutorial = tc;
		// The chained assignment sets all six times to 3.
		tc._up_time = tc._up_2_time = tc._down_time = tc._right_time = tc._left_time = tc._start_time = 3;
	}

	static void BuildFx()
	{
		GameObject fx = Go("FXContainer");
		Add<FxControlSc>(fx);
		GameObject res = Child(fx, "Fx_Ressurect"); Add<RessurectFx>(res); PsChild(res, "Particle System");
		GameObject spw = Child(fx, "Fx_CharSpwn"); FxSpwn fs = Add<FxSpwn>(spw); fs.GlowTr = Off(Part(spw, "Glow")).transform;
		// The spiral exists but its renderer starts disabled.
		GameObject pick = Child(fx, "Fx_PickUp"); PickUpFx pf = Add<PickUpFx>(pick); pf.BlendAnim = Curve(0, 0, 0.2f, 1, 1, 0); Part(pick, "Fx_Spiral").GetComponent<Renderer>().enabled = false;
		GameObject alt = Child(fx, "Fx_Altar"); Add<AltarFxSc>(alt); Off(Part(alt, "AltarFlash"));

		GameObject sh = Child(fx, "Fx_Shield"); ShieldFx shf = Add<ShieldFx>(sh);
		GameObject shRoot = Off(Part(sh, "Shield")); GameObject shGlow = Part(shRoot, "ShieldGlow");
		// Each material comes from that object's own renderer.
		shf.ShieldMat = MatOf(shRoot); shf.ShieldGlowMat = MatOf(shGlow); shf.ActiveateAnimGlow = Curve(0, 1, 1, 0); shf.ActiveateScale = Curve(0, 0.5f, 1, 1);

		GameObject mg = Child(fx, "Fx_Magnet"); MagnetFx mf = Add<MagnetFx>(mg);
		GameObject spiral = Part(mg, "Fx_Magnet_Spiral"); Part(spiral, "Fx_Magnet_Spiral_Sub");
		// BlendAnim has keys at 0, 180 and 360: 0.5, then 1, then back to 0.5.
		mf.BlendAnim = Curve(0, 0.5f, 180, 1, 360, 0.5f); mf.Parcticles = new[] { PsChild(mg, "Particles_1"), PsChild(mg, "Particles_2") };

		GameObject sb = Child(fx, "Fx_SoulBoost"); SoulBoostFx sbf = Add<SoulBoostFx>(sb);
		// Each caster is an inactive part with a trail child.
		Func<string, Transform> caster = n => { GameObject c = Off(Part(sb, n)); Add<TrailRenderer>(Child(c, "Trail")); return c.transform; };
		sbf.SoulCaster = Arr(3, i => caster("SoulCaster" + i)); sbf.ScoreCaster = Arr(3, i => caster("ScoreCaster" + i));
		sbf.SoulMat = Mat(); sbf.ScoreMat = Mat();
		sbf.Particles = Arr(4, i => { GameObject p = Off(Child(sb, "SoulParticle" + i)); PsChild(p, "Particle System"); SoulParticleFx s = Add<SoulParticleFx>(p); s.Free = true; s.Speed = 1; s.T1Color = Color.yellow; s.T2Color = Color.cyan; return s; });
		sbf.particleTrgPoint = Go("SoulBoostTarget", GameObject.Find("GuiCamera").transform, 0.8f, 0.8f, 2).transform; // a HUD point
		// Particle_Soul and Particle_Score reuse the first casters; no new objects are made.
		sbf.Particle_Soul = sbf.SoulCaster[0]; sbf.Particle_Score = sbf.ScoreCaster[0];

		GameObject sr = Child(fx, "Fx_SuperRun"); SuperRunFx srf = Add<SuperRunFx>(sr);
		// Three inactive trail objects.
		srf.TrilesArr = Arr(3, i => { GameObject t = Off(Child(sr, "Trail" + i)); Add<TrailRenderer>(t); return t; });
	}

	static void BuildSound()
	{
		Core_SoundSc sd = Add<Core_SoundSc>(Go("SoundControl"));
		// Four identical sound sets, each with freshly built clip arrays.
		sd.CharactersSounds = Arr(4, i => new CharacterSound { Jump = Clips("Jump"), Land = Clips("Land"), Slip = Clips("Slip"), MorphJump = Clips("MorphJump"), MorphLand = Clips("MorphLand"), MorphSlip = Clips("MorphSlip"), Morph = Clip("Morph") });
		sd.EnvironmentSounds = new EnvironmentSound { Footsteps = Clip("Footsteps"), FootstepsMorph = Clip("FootstepsMorph"), Hits = Clips("Hit"), Slide = Clip("Slide"), Turn = Clip("Turn") };
		sd.FXSounds = new FXSound { Pickup_Soul = Clip("PickupSoul"), GolemShouts = Clips("GolemShout"), RessurectChoir = Clip("Choir"), MagnetSound = Clip("Magnet"), ShieldSound = Clip("Shield"), SpeedBoostSound = Clip("SpeedBoost"), MagnetLoopSound = Clip("MagnetLoop"), WindLoopSound = Clip("WindLoop"), PickUp = Clip("PickUp") };
		sd.MenuSounds = new MenuSound { ScoreStart = Clip("ScoreStart"), BtnSound = Clip("Button"), PopUp = Clip("PopUp"), InAppMini = Clip("InAppMini"), RunIntro = Clip("RunIntro"), RunOutro = Clip("RunOutro") };
		sd.Music = Clip("Music"); sd.MusicMenu = Clip("MusicMenu");
		// Each of these is a root object with only an AudioSource.
		foreach (string n in new[] { "Audio_Foot", "Audio_Coin", "Audio_Music", "Audio_MagnetLoop", "Audio_WindLoop" }) Audio(Go(n));
	}

	static Transform MenuParticle(string name)
	{
		// Each call builds a separate asset.
		return Asset(() => { GameObject p = Go(name); Add<MenuSoulParticleFx>(p).Speed = 1; PsChild(p, "Particle System"); return p; }).transform;
	}

	static void BuildServices(GameObject mainCam)
	{
		GameObject iap = Go("InAppControl");
		Add<InternetReachabilityVerifier>(iap);
		Core_InAppControlSc ipc = Add<Core_InAppControlSc>(iap);
		Add<AndroidNativeReciverJs>(iap);
		Add<GameServiceEventsSc>(iap);
		Add<AndroidPlayServicesReceiver>(iap);
		ipc.MainCam = mainCam.GetComponent<Camera>();
		ipc.soulParticle = MenuParticle("MenuSoulParticle"); ipc.gemsParticle = MenuParticle("MenuGemsParticle");
		ipc.PredefinedInAppList = new List<InAppEntry> {
			new InAppEntry { Description = "Gems 20", SubDescription = "A few gems", DisplayTexture = "gems_small", DisplayPrice = "US$0.99", Type = InAppType.Gems, Value = 20, ReferenceId = "gems_20", AndroidReferenceId = "gems_20", PurchaseId = 1 },
			new InAppEntry { Description = "Souls 5000", SubDescription = "A bag of souls", DisplayTexture = "souls_small", DisplayPrice = "US$0.99", Type = InAppType.Souls, Value = 5000, ReferenceId = "souls_5000", AndroidReferenceId = "souls_5000", PurchaseId = 2 },
		};
		Go("AndroidNative");
		AnalyticsSc an = Add<AnalyticsSc>(Go("Analytics"));
		an.AppId = "local-app"; an.AppKey = "local-key"; an.ExperimentName = "RunExperiment"; an.GemExperimentName = "GemExperiment";
		AdMangager ad = Add<AdMangager>(Go("AdMangager"));
		ad.InAppControl = ipc; ad.mainmdelaytime = 1; ad.overdelaytime = 1; ad.pausedelaytime = 30; ad.exitdelaytime = 0.5f;
		GameObject share = Go("DataSender");
		// A disabled camera does not render by itself; DataSender shares this object with it.
		Cam(share).enabled = false;
		Add<DataSender>(share).watermark = Load<Texture2D>("Textures/Watermark");
	}

	// ---------------------------------------------------------------- "SceneControl" (last: its Start needs the others')
	static void BuildSceneControl()
	{
		GameObject menu = GameObject.Find("MenuControl");
		// Throws NullReferenceException if MenuControl is missing, so the menus must be built
		// before this runs.
		GameObject.Find("CharacterReader").GetComponent<Core_CharacteReaderSc>().MenuM = menu.GetComponent<Menu_MainSc>();
		GameObject.Find("InAppControl").GetComponent<Core_InAppControlSc>().SubM = menu.GetComponent<Menu_SubMenuSc>();
		GameObject sc = Go("SceneControl");
		Core_SceneControlSc scs = Add<Core_SceneControlSc>(sc);
		scs.PlayerT = GameObject.Find("CharacterController").transform;
		scs.Coin_PickUpDistance = 0.3f; scs.Coin_AnimTime = 0.4f;
		// White with alpha 0: the forced road starts fully transparent.
		scs.ForceRoadMat = Mat(); scs.ForceRoadMat.SetColor("_Color", new Color(1, 1, 1, 0));
		// Program.State reads Core_SesStatControlSc and Core_LevelControlSc from the object named
		// SceneControl, so both must stay on it.
		Add<Core_SesStatControlSc>(sc).CC = scs.PlayerT.GetComponent<Core_CharacterControllerSc>();
		Add<Core_LevelControlSc>(sc);
	}
}
