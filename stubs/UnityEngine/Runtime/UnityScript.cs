// Part of the headless stand-in of the Unity engine: the UnityScript runtime pieces that ship with it
// (the for-in loop helpers and Array.length).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			IEnumerator e = obj as IEnumerator;
			if (e != null) return e;
			IEnumerable en = obj as IEnumerable;
			if (en != null) return en.GetEnumerator();
			if (obj == null) return new object[0].GetEnumerator();
			throw new ArgumentException(obj.GetType() + " is not enumerable.");
		}

		// Writes a changed loop variable back into a value-type collection; nothing to do here.
		public static void Update(IEnumerator e, object newValue) { }
	}

	public static class Extensions
	{
		public static int get_length(Array a) { return a.Length; }
	}
}
