// Boots the Player's scene in a fresh data folder with a fixed seed and runs it frame by frame.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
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
		ResetGameInfo();
		Scene.Boot(dataDir, seed);
		return dataDir;
	}

	// Each start of the game has fresh statics, but the tests start it many times in one process:
	// GameInfo's run state goes back to what a new process has.
	static void ResetGameInfo()
	{
		foreach (FieldInfo f in typeof(GameInfo).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			object value = f.GetValue(null);
			if (value is IList) ((IList)value).Clear();
			else if (f.FieldType.IsValueType) f.SetValue(null, Activator.CreateInstance(f.FieldType));
		}
	}

	// Boots a saved game: level, souls and gems in the encoded save, the intro already seen.
	public static string BootSaved(int level, int souls, int gems)
	{
		string dataDir = Boot();
		Run(1);
		((IntEnc)souls).SerializeStr("Player_Souls");
		((IntEnc)gems).SerializeStr("Player_Gems");
		((IntEnc)level).SerializeStr("Player_Level");
		PlayerPrefs.SetInt("InroDone", 1);
		PlayerPrefs.Save();
		return Boot(dataDir);
	}

	// Taps the active uGUI button of that name, as the Player's `tap` does, and runs one frame.
	public static void Tap(string buttonName)
	{
		GameObject.Find(buttonName).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frame();
	}

	public static void Run(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / EngineHost.FixedStep));
		for (int i = 0; i < frames; i++) EngineHost.Frame();
	}

	public static T Get<T>(string objectName) where T : Component
	{
		return GameObject.Find(objectName).GetComponent<T>();
	}
}
