// Player: the console start of the game (stands in for the Unity player): builds the scene, runs frames, reads commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string dir = "playerdata";
		int seed = Environment.TickCount; // --seed N replays a session: same seed, save and commands, same game
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") dir = args[i + 1]; else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
		Scene.Boot(dir, seed);
		Frames(1); // the scripts' Start (the saved game is read there)
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			string arg = w.Length > 1 ? w[1].Trim() : "";
			try
			{
				switch (w[0])
				{
					case "wait": Frames(Seconds(arg)); break;
					case "key": Key(arg); break;
					case "tap": Tap(arg); break;
					case "press": Press(arg); break;
					case "show": Console.WriteLine(Show(arg)); break;
					case "state": Console.WriteLine(State()); break;
					case "quit": PlayerPrefs.Save(); return 0;
					default: Console.WriteLine("unknown command: " + w[0] + " (wait S, key K [S], tap NAME, press NAME, show NAME, state, quit)"); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException) { Console.WriteLine("bad command: " + line + " (" + e.Message + ")"); }
		}
		PlayerPrefs.Save();
		return 0;
	}

	static float Seconds(string s) { return s.Length == 0 ? 0 : float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs S seconds as frames of 1/60 s (at least one), stopping early once the game asked to quit.
	static void Frames(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / EngineHost.FixedStep))); }
	static void Frames(int n) { for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame(); }

	static void Key(string arg)
	{
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) throw new FormatException("key needs a KeyCode");
		KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[0], true);
		EngineHost.SetKey(k, true);
		if (a.Length > 1) Frames(Seconds(a[1])); else Frames(1);
		EngineHost.SetKey(k, false);
	}

	// A uGUI button: onClick. A 3D button (collider): mouse down on its screen point for one frame, up the next.
	static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.WriteLine("tap: no active object " + name); return; }
		UnityEngine.UI.Button b = go.GetComponent<UnityEngine.UI.Button>();
		if (b != null) { b.onClick.Invoke(); Frames(1); return; }
		Collider c = go.GetComponent<Collider>();
		if (c == null) { Console.WriteLine("tap: " + name + " is neither a button nor has a collider"); return; }
		BoxCollider box = c as BoxCollider;
		Vector3 p = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
		Camera cam = ViewingCamera(go, p);
		if (cam == null) { Console.WriteLine("tap: no camera sees " + name); return; }
		Vector3 v = cam.WorldToViewportPoint(p);
		Vector3 screen = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
		EngineHost.SetMouse(screen, true);
		Frames(1);
		EngineHost.SetMouse(screen, false);
		Frames(1);
	}

	// One line: the active object NAME (e.g. a uGUI panel) with the non-empty uGUI texts of it and its active children.
	static string Show(string name)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? "show: no active object " + name : name + ":" + Texts(go.transform);
	}

	static string Texts(Transform t)
	{
		UnityEngine.UI.Text u = t.GetComponent<UnityEngine.UI.Text>();
		TextMesh m = t.GetComponent<TextMesh>();
		string text = u != null ? u.text : m != null ? m.text : null;
		string s = !string.IsNullOrEmpty(text) ? " " + t.name + "=" + text.Replace("\n", " ") : "";
		foreach (Transform c in t) if (c.gameObject.activeSelf) s += Texts(c);
		return s;
	}

	// A 3D button that the game keeps off screen (the legacy main menu pinned by MM.HideBeforeUi, with the game-service
	// buttons MainMenuBtn_6..11): sets its Active flag, as its own raycast does on a release, and runs one frame.
	static void Press(string name)
	{
		GameObject go = GameObject.Find(name);
		Menu_BtnSc b = go != null ? go.GetComponent<Menu_BtnSc>() : null;
		if (b == null) { Console.WriteLine("press: no active 3D button " + name); return; }
		b.Active = true;
		Frames(1);
	}

	// The button script's OverrideCam, else the first of "Menu Camera", "GuiCamera", "Main Camera" that has the point in view.
	static Camera ViewingCamera(GameObject go, Vector3 p)
	{
		Menu_BtnSc bs = go.GetComponent<Menu_BtnSc>();
		Menu_BtnPopSc ps = go.GetComponent<Menu_BtnPopSc>();
		Camera oc = bs != null ? bs.OverrideCam : ps != null ? ps.OverrideCam : null;
		if (oc != null) return oc;
		foreach (string n in new[] { "Menu Camera", "GuiCamera", "Main Camera" })
		{
			GameObject cg = GameObject.Find(n);
			Camera cam = cg != null ? cg.GetComponent<Camera>() : null;
			if (cam == null) continue;
			Vector3 v = cam.WorldToViewportPoint(p);
			if (v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1) return cam;
		}
		return null;
	}

	// One line: menu or run, then the saved totals (menu) or this run's souls, score and distance (run).
	public static string State()
	{
		GameObject sc = GameObject.Find("SceneControl");
		Core_SesStatControlSc s = sc.GetComponent<Core_SesStatControlSc>();
		int level = sc.GetComponent<Core_LevelControlSc>().PlayerLevel;
		bool run = GameInfo.SessionInProgress;
		return string.Format(CultureInfo.InvariantCulture, "state: {0} souls={1} gems={2} level={3} score={4} distance={5}",
			run ? "run" : "menu", (run ? s.Souls : s.Cur_Souls).GetValue(), s.Cur_Gems.GetValue(), level,
			run ? s.ScoreSum.GetValue() : s.Cur_Score.GetValue(), run ? (int)s.Distance.GetValue() : s.Cur_Distance.GetValue());
	}
}
