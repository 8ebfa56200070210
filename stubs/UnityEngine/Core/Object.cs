// Part of the headless stand-in of the Unity engine: UnityEngine.Object (names, destroyed-equals-null, Instantiate,
// Destroy, FindObjectOfType), TrackedReference, the yield instructions, TextAsset, AsyncOperation and the attributes.
using System;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;
		internal bool IsAsset;

		public string name
		{
			get { Component c = this as Component; return c is not null && c.go is not null ? c.go.m_Name : m_Name; }
			set { Component c = this as Component; if (c is not null && c.go is not null) c.go.m_Name = value; else m_Name = value; }
		}

		internal static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			Object o = other as Object;
			return o is not null && this == o;
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, default(Vector3), default(Quaternion)); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }

		public static T FindObjectOfType<T>() where T : Object { return EngineHost.FindObjectOfType(typeof(T)) as T; }

		/// <summary>
		/// Empty in this stub, so the call has no effect, whereas Unity keeps the target alive when
		/// a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class TrackedReference
	{
		protected TrackedReference() { }

		public static implicit operator bool(TrackedReference exists) { return exists is not null; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly System.Collections.Generic.List<System.Collections.IEnumerator> stack = new System.Collections.Generic.List<System.Collections.IEnumerator>();
		internal bool done, endOfFrame;
		internal object yielded;
		internal int yieldFrame;
		internal float resumeAt;

		internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine) { this.owner = owner; stack.Add(routine); }
	}

	public class AsyncOperation : YieldInstruction { }

	public class TextAsset : Object
	{
		readonly string m_Text;
		internal TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	/// <summary>
	/// The required type is discarded, so nothing can add it, whereas Unity adds the required
	/// component along with the one that asks for it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
