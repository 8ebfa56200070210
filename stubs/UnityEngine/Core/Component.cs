// Part of the headless stand-in of the Unity engine: UnityEngine.Component, Behaviour and MonoBehaviour
// (shortcuts, enabled, coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		// Engine state lives here, below the fields that Instantiate copies.
		internal GameObject go;
		internal long order;
		internal ScriptInfo info;
		internal bool awoken, enabledCalled, started, startQueued;
		internal int enabledFrame; // the frame it was last enabled in: its updates start with the next one

		public Transform transform { get { return go is null ? null : go.tr; } }
		public GameObject gameObject { get { return go; } }
		public bool active { get { return go.active; } set { go.active = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent(typeof(T)) as T; }
		public T GetComponentInChildren<T>() where T : Component { return go.InChildren(typeof(T)) as T; }

		// Called once a frame, after LateUpdate, for live non-MonoBehaviour components on active objects.
		internal virtual void EngineTick(float dt) { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; EngineHost.EnabledChanged(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }

		public void Invoke(string methodName, float time) { EngineHost.AddTimer(this, methodName, time, 0f, false); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddTimer(this, methodName, time, repeatRate, true);
		}

		public void CancelInvoke() { EngineHost.CancelTimers(this, null); }

		public void CancelInvoke(string methodName) { EngineHost.CancelTimers(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
