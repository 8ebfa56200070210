// Part of the headless stand-in of the Unity engine: Time, Debug, Application, Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return EngineHost.deltaTime; } }
		public static float unscaledDeltaTime { get { return EngineHost.unscaledDeltaTime; } }
		public static float time { get { return EngineHost.time; } }
		public static float realtimeSinceStartup { get { return EngineHost.realtime; } }
		/// <summary>
		/// Fixed at 0.02 with no setter, whereas Unity's can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }

		public static float timeScale
		{
			get { return EngineHost.timeScale; }
			set { EngineHost.timeScale = Math.Max(0f, value); }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.WriteLine(Text(message)); }
		public static void LogWarning(object message) { EngineHost.WriteLine("[Warning] " + Text(message)); }
		public static void LogError(object message) { EngineHost.WriteLine("[Error] " + Text(message)); }
		/// <summary>
		/// Draws nothing here, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

		static string Text(object message)
		{
			if (message == null) return "Null";
			return Convert.ToString(message, CultureInfo.InvariantCulture);
		}
	}

	public static class Application
	{
		/// <summary>
		/// These three properties return fixed values whatever the host, whereas Unity reports the
		/// actual platform and the user's language.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isWebPlayer { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
		public static string streamingAssetsPath { get { return EngineHost.streamingAssetsPath; } }

		/// <summary>
		/// Only logs the URL, whereas Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.WriteLine("OpenURL: " + url); }

		/// <summary>
		/// Only logs the call, whereas Unity runs it as JavaScript in the hosting web page.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			EngineHost.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		public static void ExternalEval(string script) { EngineHost.WriteLine("ExternalEval: " + script); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes" };

		internal static void Register(string path, Func<GameObject> builder)
		{
			builders[path] = builder;
			prefabs.Remove(path);
		}

		internal static void Clear()
		{
			foreach (GameObject g in prefabs.Values) if (g is not null) g.destroyed = true;
			builders.Clear();
			prefabs.Clear();
			assets.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			GameObject prefab = Prefab(path);
			if (prefab is not null)
			{
				if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				TextAsset text = Text(path);
				if (text is not null || type == typeof(TextAsset)) return text;
				type = typeof(Texture2D);
			}
			if (type.IsAbstract) return null;
			string key = path + "|" + type.FullName;
			Object asset;
			// A path with no asset still gives a new blank instance of the type, named after the
			// file name and cached per path and type, whereas Unity gives null.
			if (!assets.TryGetValue(key, out asset))
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
				assets[key] = asset;
			}
			return asset;
		}

		/// <summary>
		/// Unloads nothing here, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static GameObject Prefab(string path)
		{
			GameObject g;
			if (prefabs.TryGetValue(path, out g)) return g;
			Func<GameObject> builder;
			if (!builders.TryGetValue(path, out builder)) return null;
			g = EngineHost.BuildAsset(builder);
			if (g is not null && g.name.Length == 0) g.name = Path.GetFileName(path);
			prefabs[path] = g;
			return g;
		}

		static TextAsset Text(string path)
		{
			string key = path + "|text";
			Object cached;
			if (assets.TryGetValue(key, out cached)) return (TextAsset)cached;
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(EngineHost.resourcesPath, path + ext);
				if (!File.Exists(file)) continue;
				TextAsset t = new TextAsset(File.ReadAllText(file));
				t.name = Path.GetFileName(path);
				assets[key] = t;
				return t;
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		// Each value is kept as {type, text}: "i" int, "f" float, "s" string.
		static readonly Dictionary<string, string[]> values = new Dictionary<string, string[]>();

		static string FilePath { get { return Path.Combine(EngineHost.persistentDataPath, "playerprefs.json"); } }

		internal static void Load()
		{
			values.Clear();
			if (EngineHost.persistentDataPath.Length == 0 || !File.Exists(FilePath)) return;
			try
			{
				Dictionary<string, string[]> read = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
				if (read != null) foreach (KeyValuePair<string, string[]> kv in read) if (kv.Value != null && kv.Value.Length == 2) values[kv.Key] = kv.Value;
			}
			catch (Exception ex) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + ex.Message); }
		}

		public static void Save()
		{
			if (EngineHost.persistentDataPath.Length == 0) return;
			Directory.CreateDirectory(EngineHost.persistentDataPath);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, FilePath, true);
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void SetInt(string key, int value) { values[key] = new[] { "i", value.ToString(CultureInfo.InvariantCulture) }; }
		public static void SetFloat(string key, float value) { values[key] = new[] { "f", value.ToString("R", CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string value) { values[key] = new[] { "s", value ?? "" }; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string[] v;
			return values.TryGetValue(key, out v) && v[0] == "i" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key)
		{
			string[] v;
			return values.TryGetValue(key, out v) && v[0] == "f" ? float.Parse(v[1], CultureInfo.InvariantCulture) : 0f;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string[] v;
			return values.TryGetValue(key, out v) && v[0] == "s" ? v[1] : defaultValue;
		}
	}
}
