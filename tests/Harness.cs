// Boots the Player's scene in a fresh data folder with a fixed seed and runs it frame by frame.
using System;
using System.IO;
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
		Scene.Boot(dataDir, seed);
		return dataDir;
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
