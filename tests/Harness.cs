// Boots the Player's scene in a fresh data folder with a fixed seed and runs it frame by frame.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
	public static Core_CharacterControllerSc CC { get { return Get<Core_CharacterControllerSc>("CharacterController"); } }
	public static Core_SesStatControlSc Stats { get { return Get<Core_SesStatControlSc>("SceneControl"); } }
	public static Core_InAppControlSc Store { get { return Get<Core_InAppControlSc>("InAppControl"); } }

	public static string NewDataDir()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	// Boots the scene; the stand-ins' test switches start from their defaults (unpaid, online).
	public static string Boot(string dataDir = null, int seed = 7)
	{
		dataDir = dataDir ?? NewDataDir();
		PaymentTool.SetPaidForTests(false);
		InternetReachabilityVerifier.SimulateOffline = false;
		ResetStatics();
		Scene.Boot(dataDir, seed);
		return dataDir;
	}

	// Each start of the game has fresh statics, but the tests start it many times in one process: GameInfo's run
	// state, the ability panel's slot and the A/B kit's read cache of saved variations go back to what a new process has.
	static void ResetStatics()
	{
		foreach (FieldInfo f in typeof(GameInfo).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			object value = f.GetValue(null);
			if (value is IList) ((IList)value).Clear();
			else if (f.FieldType.IsValueType) f.SetValue(null, Activator.CreateInstance(f.FieldType));
		}
		UiAbilityPanel.LastTrgSlot = 0;
		typeof(UnityGardeFen.SFManager).Assembly.GetType("UnityGardeFen.SFLocalCache").GetField("_localVariations", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	// Boots a saved game: level, souls and gems in the encoded save, the intro already seen (and that character owned).
	public static string BootSaved(int level, int souls, int gems, string owned = null)
	{
		string dataDir = Boot();
		Run(1);
		((IntEnc)souls).SerializeStr("Player_Souls");
		((IntEnc)gems).SerializeStr("Player_Gems");
		((IntEnc)level).SerializeStr("Player_Level");
		PlayerPrefs.SetInt("InroDone", 1);
		if (owned != null) PlayerPrefs.SetInt("Char_" + owned, 1);
		PlayerPrefs.Save();
		return Boot(dataDir);
	}

	// A value the game saves encoded (Player_Souls, Player_Gems, Player_Level), read as the game reads it (0 when none).
	public static int Saved(string key)
	{
		return IntEnc.DeSerializeFromStr(key, 0).GetValue();
	}

	// From the main menu, once it has been up 3 s (the start arrow ignores taps while it animates): skips the one-time
	// gem-boost offer (it would replace the start), taps Play and runs until the runner moves and the pause button is up.
	// `eachFrame` sees every frame from the tap on.
	public static void StartRun(Action eachFrame = null)
	{
		RunUntil(() => Time.realtimeSinceStartup > 3 - EngineHost.FixedStep / 2, 3);
		PlayerPrefs.SetInt("GemBoosterPOP_after", 1);
		Tap("PlayButton");
		Assert.True(RunUntil(() =>
		{
			if (eachFrame != null) eachFrame();
			return GameInfo.SessionInProgress && CC.RunSpeed > 0 && GameObject.Find("PauseButton") != null;
		}, 5));
	}

	// Taps the active uGUI button of that name, as the Player's `tap` does, and runs one frame.
	public static void Tap(string buttonName)
	{
		GameObject.Find(buttonName).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frame();
	}

	// Holds the key for that long (at least a frame), then lets it go for a frame.
	public static void Key(KeyCode key, float seconds = 0)
	{
		EngineHost.SetKey(key, true);
		Run(seconds);
		EngineHost.SetKey(key, false);
		EngineHost.Frame();
	}

	public static void Run(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / EngineHost.FixedStep));
		for (int i = 0; i < frames; i++) EngineHost.Frame();
	}

	// Runs frame by frame until `done`, for at most that long; says whether it came.
	public static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / EngineHost.FixedStep; i++)
		{
			if (done()) return true;
			EngineHost.Frame();
		}
		return done();
	}

	// Runs the action and returns what the game logged meanwhile.
	public static string Logged(Action action)
	{
		TextWriter log = EngineHost.Log;
		StringWriter seen = new StringWriter();
		EngineHost.Log = seen;
		try { action(); }
		finally { EngineHost.Log = log; }
		return seen.ToString();
	}

	public static T Get<T>(string objectName) where T : Component
	{
		return GameObject.Find(objectName).GetComponent<T>();
	}
}
