// Part of the headless stand-in of the Unity engine: the host API (reset, scene load, frame loop) and the engine's
// player loop behind it: life-cycle messages, coroutines, Invoke timers, SendMessage, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static float FixedStep { get; set; } = 1f / 60f;
		public static bool QuitRequested { get; internal set; }
		public static int ExceptionCount { get; private set; }
		public static TextWriter Log { get; set; } = Console.Out;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static long nextOrder;
		static int assetDepth, deferDepth;
		static bool compact;

		internal static int frame;
		internal static float time, deltaTime = FixedStep, unscaledDeltaTime = FixedStep, realtime, timeScale = 1f;
		internal static string persistentDataPath = "", resourcesPath = "", streamingAssetsPath = "";

		sealed class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
			public bool repeat, dead;
		}

		// ---- host API ----

		public static void Reset(string persistentDataPath, string resourcesPath, string streamingAssetsPath, int seed)
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			objects.Clear(); comps.Clear(); pendingStart.Clear(); pendingDestroy.Clear(); routines.Clear(); timers.Clear();
			Resources.Clear();
			nextOrder = 0; assetDepth = 0; deferDepth = 0; compact = false;
			frame = 0; time = 0f; realtime = 0f; timeScale = 1f; deltaTime = FixedStep; unscaledDeltaTime = FixedStep;
			QuitRequested = false;
			ExceptionCount = 0;
			EngineHost.persistentDataPath = persistentDataPath ?? "";
			EngineHost.resourcesPath = resourcesPath ?? "";
			EngineHost.streamingAssetsPath = streamingAssetsPath ?? "";
			Application.targetFrameRate = -1;
			Random.Seed(seed);
			Input.ResetState();
			PlayerPrefs.Load();
		}

		public static void RegisterPrefab(string resourcesPath, Func<GameObject> builder) { Resources.Register(resourcesPath, builder); }

		public static GameObject BuildAsset(Func<GameObject> builder)
		{
			assetDepth++;
			try { return builder(); }
			finally { assetDepth--; }
		}

		public static void LoadScene(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0) WakeAll(comps.ToArray());
		}

		public static void Frame()
		{
			frame++;
			// Each frame advances exactly FixedStep of unscaled and real time, where Unity uses
			// the measured length of the frame.
			unscaledDeltaTime = FixedStep;
			deltaTime = FixedStep * timeScale;
			time += deltaTime;
			realtime += FixedStep;
			Input.BeginFrame();
			RunStarts();
			Component[] snap = comps.ToArray();
			// FixedUpdate runs exactly once each frame, even at timeScale 0. Unity runs it as many
			// times as whole fixed steps of scaled time have passed, which is none while time is
			// paused.
			foreach (Component c in snap)
				if (c.info is not null && c.info.fixedUpdate is not null && CanRun(c)) Call(c, c.info.fixedUpdate, null);
			PhysicsWorld.Simulate(deltaTime);
			foreach (Component c in snap)
				if (c.info is not null && c.info.update is not null && CanRun(c)) Call(c, c.info.update, null);
			RunTimers();
			RunRoutines(false);
			snap = comps.ToArray();
			foreach (Component c in snap)
				if (c.info is not null && c.info.lateUpdate is not null && CanRun(c)) Call(c, c.info.lateUpdate, null);
			foreach (Component c in snap)
				if (!(c is MonoBehaviour) && !(c is Transform) && !c.destroyed && c.go.activeInHierarchy)
				{
					try { c.EngineTick(deltaTime); }
					catch (Exception ex) { LogException(c, "EngineTick", ex); }
				}
			RunRoutines(true);
			// Objects destroyed during the frame stay alive through the end-of-frame coroutines
			// above and are removed only here, whereas Unity destroys them before rendering, and
			// so before WaitForEndOfFrame resumes.
			RunDestroys();
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in comps)
			{
				T t = c as T;
				if (t is not null && !c.destroyed && c.go.activeInHierarchy) list.Add(t);
			}
			return list;
		}

		// ---- registry and lookup ----

		internal static void Register(GameObject g)
		{
			g.IsAsset = assetDepth > 0;
			g.order = ++nextOrder;
			if (!g.IsAsset) objects.Add(g);
		}

		internal static void Register(Component c)
		{
			c.order = ++nextOrder;
			if (c is MonoBehaviour) c.info = ScriptInfo.Of(c.GetType());
			if (!c.IsAsset) comps.Add(c);
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject g in objects)
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		internal static Object FindObjectOfType(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject g in objects) if (!g.destroyed && g.activeInHierarchy) return g;
				return null;
			}
			foreach (Component c in comps)
				if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) return c;
			return null;
		}

		// ---- life cycle ----

		static bool Quiet(Component c) { return deferDepth > 0 || c.IsAsset || c.destroyed; }

		static bool CanRun(Component c)
		{
			return !c.destroyed && c.started && ((Behaviour)c).enabled && c.go.activeInHierarchy && c.enabledFrame < frame;
		}

		// A component added to a live active object gets Awake and OnEnable at once.
		internal static void Added(Component c)
		{
			if (c.info is not null && !Quiet(c) && c.go.activeInHierarchy) Wake(c);
		}

		internal static void WakeAll(Component[] list)
		{
			foreach (Component c in list)
				if (c.info is not null && !c.awoken && !Quiet(c) && c.go.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			c.awoken = true;
			if (c.info.awake is not null) Call(c, c.info.awake, null);
			if (!c.startQueued && !c.started) { c.startQueued = true; pendingStart.Add(c); }
			if (!c.destroyed && ((Behaviour)c).enabled && !c.enabledCalled && c.go.activeInHierarchy) Enable(c);
		}

		// OnEnable; Start is queued if it has not run, and the updates begin with the next frame.
		static void Enable(Component c)
		{
			c.enabledCalled = true; c.enabledFrame = frame;
			if (!c.started && !c.startQueued) { c.startQueued = true; pendingStart.Add(c); }
			if (c.info.onEnable is not null) Call(c, c.info.onEnable, null);
		}

		static void RunStarts()
		{
			if (pendingStart.Count == 0) return;
			Component[] snap = pendingStart.ToArray();
			Array.Sort(snap, (a, b) => a.order.CompareTo(b.order));
			foreach (Component c in snap)
			{
				if (c.destroyed || c.started) continue;
				if (!((Behaviour)c).enabled || !c.go.activeInHierarchy) continue;
				c.started = true;
				if (c.info.start is null) continue;
				IEnumerator e = Call(c, c.info.start, null) as IEnumerator;
				if (e != null) StartRoutine((MonoBehaviour)c, e);
			}
			pendingStart.RemoveAll(c => c.destroyed || c.started);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.info is null || Quiet(b) || !b.awoken || !b.go.activeInHierarchy) return;
			if (b.enabled && !b.enabledCalled) Enable(b);
			else if (!b.enabled && b.enabledCalled)
			{
				b.enabledCalled = false;
				if (b.info.onDisable is not null) Call(b, b.info.onDisable, null);
			}
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.self == value) return;
			bool was = g.activeInHierarchy;
			g.self = value;
			ActivationMaybeChanged(g, was);
		}

		internal static void ActivationMaybeChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now || g.IsAsset || deferDepth > 0) return;
			List<Component> list = new List<Component>();
			Collect(g, list, true);
			if (now) { WakeOrEnable(list); return; }
			HashSet<Component> stopped = new HashSet<Component>();
			foreach (Component c in list)
			{
				if (c.info is null) continue;
				stopped.Add(c);
				if (c.enabledCalled && !c.destroyed && !c.go.activeInHierarchy)
				{
					c.enabledCalled = false;
					if (c.info.onDisable is not null) Call(c, c.info.onDisable, null);
				}
			}
			foreach (Coroutine co in routines) if (stopped.Contains(co.owner)) co.done = true;
		}

		static void WakeOrEnable(List<Component> list)
		{
			foreach (Component c in list)
			{
				if (c.info is null || c.destroyed || !c.go.activeInHierarchy) continue;
				if (!c.awoken) Wake(c);
				else if (((Behaviour)c).enabled && !c.enabledCalled) Enable(c);
			}
		}

		// Components of g and its descendants (children that are inactive themselves are skipped when activeOnly).
		static void Collect(GameObject g, List<Component> list, bool skipInactiveChildren)
		{
			list.AddRange(g.components);
			foreach (Transform t in g.tr.children)
				if (!skipInactiveChildren || t.go.self) Collect(t.go, list, skipInactiveChildren);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (Object.IsNull(obj)) return;
			pendingDestroy.Add(obj);
		}

		static void RunDestroys()
		{
			for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
			{
				Object[] snap = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in snap)
				{
					if (o.destroyed) continue;
					GameObject g = o as GameObject;
					Component c = o as Component;
					if (g is not null) DestroyTree(g);
					else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
					else if (c is not null) DestroyComponents(new List<Component> { c });
					else o.destroyed = true;
				}
			}
			if (!compact) return;
			compact = false;
			objects.RemoveAll(x => x.destroyed);
			comps.RemoveAll(x => x.destroyed);
			routines.RemoveAll(x => x.done || x.owner.destroyed);
			timers.RemoveAll(x => x.dead || x.owner.destroyed);
			pendingStart.RemoveAll(x => x.destroyed);
		}

		static void DestroyTree(GameObject g)
		{
			List<Component> list = new List<Component>();
			Collect(g, list, false);
			DestroyComponents(list);
			if (g.tr.par is not null) g.tr.par.children.Remove(g.tr);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Transform t in g.tr.children) MarkDestroyed(t.go);
		}

		static void DestroyComponents(List<Component> list)
		{
			foreach (Component c in list)
				if (c.info is not null && c.enabledCalled && !c.IsAsset && c.go.activeInHierarchy)
				{
					c.enabledCalled = false;
					if (c.info.onDisable is not null) Call(c, c.info.onDisable, null);
				}
			foreach (Component c in list)
				if (c.info is not null && c.awoken && c.info.onDestroy is not null) Call(c, c.info.onDestroy, null);
			foreach (Component c in list)
			{
				c.destroyed = true;
				if (!(c is Transform)) c.go.components.Remove(c);
			}
			compact = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
			Coroutine co = new Coroutine(owner, routine);
			if (owner.destroyed || owner.go is null || owner.IsAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner.go is null ? "" : owner.name) + "' is inactive!");
				co.done = true;
				return co;
			}
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.stack[co.stack.Count - 1];
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { LogException(co.owner, top.GetType().Name, ex); co.done = true; return; }
				if (!moved)
				{
					co.stack.RemoveAt(co.stack.Count - 1);
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null && co.stack.Count < 64) { co.stack.Add(nested); continue; }
				co.yielded = y;
				co.yieldFrame = frame;
				WaitForSeconds w = y as WaitForSeconds;
				if (w is not null) co.resumeAt = time + w.seconds;
				co.endOfFrame = y is WaitForEndOfFrame;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object y = co.yielded;
			if (y is WaitForEndOfFrame) return false;
			if (y is WaitForSeconds) return frame > co.yieldFrame && time >= co.resumeAt;
			Coroutine other = y as Coroutine;
			if (other is not null) return other.done;
			WWW www = y as WWW;
			if (www is not null) return www.isDone;
			return frame > co.yieldFrame;
		}

		static void RunRoutines(bool endOfFrame)
		{
			if (routines.Count == 0) return;
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				if (endOfFrame ? !co.endOfFrame : !Ready(co)) continue;
				co.endOfFrame = false;
				Advance(co);
			}
			routines.RemoveAll(co => co.done);
		}

		// ---- Invoke ----

		internal static void AddTimer(MonoBehaviour owner, string method, float delay, float rate, bool repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, due = time + delay, rate = rate, repeat = repeat });
		}

		// A null method cancels all of the owner's timers.
		internal static void CancelTimers(MonoBehaviour owner, string method)
		{
			foreach (Timer t in timers) if (ReferenceEquals(t.owner, owner) && (method == null || t.method == method)) t.dead = true;
		}

		static void RunTimers()
		{
			if (timers.Count == 0) return;
			foreach (Timer t in timers.ToArray())
			{
				if (t.dead) continue;
				if (t.owner.destroyed) { t.dead = true; continue; }
				if (time < t.due) continue;
				if (t.repeat) t.due += Math.Max(t.rate, 0f); else t.dead = true;
				MethodInfo m = Method(t.owner.GetType(), t.method, false);
				if (m is null) { Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called."); continue; }
				// When the only method of that name takes one parameter, it is called with null,
				// and a value-type parameter gets its default. Unity's Invoke calls only
				// parameterless methods.
				IEnumerator e = Call(t.owner, m, m.GetParameters().Length == 0 ? null : new object[] { null }) as IEnumerator;
				if (e != null) StartRoutine(t.owner, e);
			}
			timers.RemoveAll(t => t.dead);
		}

		// ---- calls by name ----

		internal static void Send(GameObject g, string method, object arg, bool hasArg, bool requireReceiver, bool broadcast)
		{
			bool received = false;
			if (!g.destroyed && !g.IsAsset && g.activeInHierarchy)
			{
				List<Component> list = new List<Component>();
				if (broadcast) Collect(g, list, true); else list.AddRange(g.components);
				foreach (Component c in list)
				{
					if (c.info is null || c.destroyed || !c.go.activeInHierarchy) continue;
					MethodInfo m = Method(c.GetType(), method, hasArg);
					if (m is null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
					IEnumerator e = Call(c, m, args) as IEnumerator;
					if (e != null) StartRoutine((MonoBehaviour)c, e);
				}
			}
			if (!received && requireReceiver)
				Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + method + " has no receiver!");
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			if (arg is IConvertible && (type.IsPrimitive || type.IsEnum))
			{
				try { return type.IsEnum ? Enum.ToObject(type, arg) : System.Convert.ChangeType(arg, type); }
				catch (Exception) { }
			}
			return arg;
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		// The most-derived declaration of that name below MonoBehaviour, whatever its access (0 or 1 parameter).
		internal static MethodInfo Method(Type type, string name, bool preferArg)
		{
			MethodInfo[] found;
			if (!methodCache.TryGetValue((type, name), out found))
			{
				found = new MethodInfo[0];
				for (Type t = type; t is not null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					List<MethodInfo> list = new List<MethodInfo>();
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
					if (list.Count > 0) { found = list.ToArray(); break; }
				}
				methodCache[(type, name)] = found;
			}
			MethodInfo best = null;
			foreach (MethodInfo m in found)
			{
				bool one = m.GetParameters().Length == 1;
				if (best is null || one == preferArg) best = m;
				if (one == preferArg) break;
			}
			return best;
		}

		internal static object Call(Component target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (Exception ex) { LogException(target, m.Name, ex); return null; }
		}

		internal static void LogException(object target, string method, Exception ex)
		{
			while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			ExceptionCount++;
			string where = "";
			System.Diagnostics.StackFrame f = new System.Diagnostics.StackTrace(ex, true).GetFrame(0);
			if (f != null && f.GetMethod() != null)
				where = " (at " + f.GetMethod().DeclaringType?.Name + "." + f.GetMethod().Name
					+ (f.GetFileName() != null ? " " + Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber() : "") + ")";
			// An exception is written as one line that names only its innermost stack frame, where
			// Unity logs the full stack trace; each one also raises ExceptionCount.
			WriteLine("[Exception] " + target.GetType().Name + "." + method + ": " + ex.GetType().Name + ": " + ex.Message + where);
		}

		internal static void WriteLine(string line)
		{
			Log.WriteLine(line.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
		}
	}

	// The message methods of one script type, found once.
	internal sealed class ScriptInfo
	{
		internal MethodInfo awake, onEnable, start, update, lateUpdate, fixedUpdate, onDisable, onDestroy;
		static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();

		internal static ScriptInfo Of(Type type)
		{
			ScriptInfo s;
			if (cache.TryGetValue(type, out s)) return s;
			s = new ScriptInfo
			{
				awake = M(type, "Awake"), onEnable = M(type, "OnEnable"), start = M(type, "Start"), update = M(type, "Update"),
				lateUpdate = M(type, "LateUpdate"), fixedUpdate = M(type, "FixedUpdate"), onDisable = M(type, "OnDisable"),
				onDestroy = M(type, "OnDestroy")
			};
			cache[type] = s;
			return s;
		}

		static MethodInfo M(Type type, string name)
		{
			MethodInfo m = EngineHost.Method(type, name, false);
			return m is not null && m.GetParameters().Length == 0 ? m : null;
		}
	}
}
