// Part of the headless stand-in of the Unity engine: UnityEngine.GameObject (name, tag, activation, components,
// Find, SendMessage/BroadcastMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool self = true;
		internal long order;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object", false) { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			EngineHost.Register(this);
			tr = rect ? new RectTransform() : new Transform();
			Attach(tr);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy
		{
			get
			{
				for (GameObject g = this; ; g = g.tr.par.go)
				{
					if (!g.self) return false;
					if (g.tr.par is null) return true;
				}
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>
		/// Any string is stored as the tag here, while Unity raises an error when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }

		public void SetActive(bool value) { EngineHost.SetActive(this, value); }

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		internal Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		internal Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		internal Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		internal AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public T GetComponentInChildren<T>() where T : Component { return InChildren(typeof(T)) as T; }

		internal Component InChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c is not null) return c;
			foreach (Transform child in tr.children)
			{
				c = child.go.InChildren(type);
				if (c is not null) return c;
			}
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + componentType + "' is not a component type");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(tr is RectTransform)) return ToRect();
				return tr;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Serializer.FillDefaults(c);
			Attach(c);
			EngineHost.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return AddComponent(typeof(T)) as T; }

		internal void Attach(Component c)
		{
			c.go = this;
			c.IsAsset = IsAsset;
			components.Add(c);
			EngineHost.Register(c);
		}

		// Unity replaces the Transform when a RectTransform is added.
		RectTransform ToRect()
		{
			Transform old = tr;
			RectTransform rt = new RectTransform();
			rt.lp = old.lp; rt.lr = old.lr; rt.ls = old.ls; rt.par = old.par;
			if (old.par is not null) old.par.children[old.par.children.IndexOf(old)] = rt;
			foreach (Transform child in old.children) { child.par = rt; rt.children.Add(child); }
			old.children.Clear();
			old.destroyed = true;
			components.Remove(old);
			tr = rt;
			Attach(rt);
			components.Remove(rt);
			components.Insert(0, rt);
			return rt;
		}

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null, false, true, false); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, value, true, true, false); }
		public void BroadcastMessage(string methodName) { EngineHost.Send(this, methodName, null, false, true, true); }
		public void BroadcastMessage(string methodName, object parameter) { EngineHost.Send(this, methodName, parameter, true, true, true); }
		internal void SendMessageQuiet(string method, object arg) { EngineHost.Send(this, method, arg, true, false, false); }

		public static GameObject Find(string name) { return EngineHost.Find(name); }
	}
}
