// Part of the headless stand-in of the Unity engine: what Unity's serializer does for scripts — empty values for
// serialized fields of new components, and the deep copy behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serializer
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		const int MaxDepth = 7;
		static readonly Dictionary<Assembly, bool> systemAsm = new Dictionary<Assembly, bool>();

		internal static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static bool IsSystem(Assembly a)
		{
			bool s;
			if (!systemAsm.TryGetValue(a, out s))
			{
				string n = a.GetName().Name;
				s = a == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || n == "mscorlib";
				systemAsm[a] = s;
			}
			return s;
		}

		// A plain class that Unity serializes by value: marked [Serializable], not an engine Object, not from the BCL.
		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !IsSystem(t.Assembly);
		}

		static bool IsSerializableElement(Type t)
		{
			// Any non-generic struct counts here, whether or not it has [Serializable], so a list
			// or array of a custom struct without [Serializable] gets an empty value. Unity
			// serializes custom structs only when they carry [Serializable].
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && !t.IsGenericType) || IsSerializableClass(t);
		}

		static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral;
		}

		// Gives null serialized fields of a new component their empty values, as Unity's serializer does.
		internal static void FillDefaults(Component c) { Fill(c, c.GetType(), 0); }

		static void Fill(object obj, Type type, int depth)
		{
			for (Type t = type; t is not null && t != typeof(object) && !IsEngine(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!IsSerialized(f)) continue;
					object v = f.GetValue(obj);
					if (v == null)
					{
						v = Empty(f.FieldType, depth);
						if (v == null) continue;
						f.SetValue(obj, v);
					}
					if (depth < MaxDepth && !IsEngine(v.GetType()) && IsSerializableClass(v.GetType())) Fill(v, v.GetType(), depth + 1);
				}
		}

		static object Empty(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				return t.GetArrayRank() == 1 && !e.IsArray && !IsList(e) && IsSerializableElement(e) ? Array.CreateInstance(e, 0) : null;
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !IsList(e) && IsSerializableElement(e) ? Activator.CreateInstance(t) : null;
			}
			if (depth < MaxDepth && IsSerializableClass(t) && !t.ContainsGenericParameters)
			{
				try { return Activator.CreateInstance(t, true); }
				catch (Exception) { return null; }
			}
			return null;
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
	}

	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly object Keep = new object();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject;
			if (src is null && original is Component) src = ((Component)original).go;
			if (src is null)
			{
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, original.GetType(), null, true, map);
				copy.destroyed = false;
				copy.IsAsset = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = Build(src, null, map, pairs);
			foreach (Component[] p in pairs)
			{
				if (p[0] is Transform)
				{
					Transform a = (Transform)p[0], b = (Transform)p[1];
					b.lp = a.lp; b.lr = a.lr; b.ls = a.ls;
					if (a is RectTransform) ((RectTransform)b).m_SizeDelta = ((RectTransform)a).m_SizeDelta;
				}
				else CopyFields(p[0], p[1], p[0].GetType(), typeof(Component), false, map);
			}
			root.name = src.name + "(Clone)";
			root.tr.lp = placed ? position : src.tr.position;
			root.tr.lr = placed ? rotation : src.tr.rotation;
			List<Component> created = new List<Component>();
			foreach (Component[] p in pairs) created.Add(p[1]);
			EngineHost.WakeAll(created.ToArray());
			return (Object)map[original];
		}

		static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject g = new GameObject(src.name, src.tr is RectTransform);
			g.self = src.self;
			g.tag = src.tag;
			map[src] = g;
			map[src.tr] = g.tr;
			pairs.Add(new Component[] { src.tr, g.tr });
			if (parent is not null) { g.tr.par = parent; parent.children.Add(g.tr); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				pairs.Add(new Component[] { c, n });
			}
			foreach (Transform child in src.tr.children)
				if (!child.destroyed) Build(child.go, g.tr, map, pairs);
			return g;
		}

		// Copies the fields declared from `type` up to (not including) `stop`. Fields of engine types copy all their
		// state (native); fields of game types follow the serializer's rules.
		static void CopyFields(object src, object dst, Type type, Type stop, bool native, Dictionary<object, object> map)
		{
			for (Type t = type; t is not null && t != stop && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object)) break;
				bool nat = native || IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					// Apart from constants, [NonSerialized] fields and delegates, any field's
					// value is copied whatever its access. Private and readonly fields of game
					// scripts are therefore cloned too, unlike Unity, which copies only public or
					// [SerializeField] fields and leaves the others at the new object's initial
					// values.
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = Copy(f.GetValue(src), nat, map);
					if (!ReferenceEquals(v, Keep)) f.SetValue(dst, v);
				}
			}
		}

		static bool IsEngineType(Type t) { return Serializer.IsEngine(t); }

		static object Copy(object v, bool native, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object || v is string || v is Delegate) return v;
			Type t = v.GetType();
			// Any struct value is copied as it is, with or without [Serializable], whereas Unity
			// leaves a custom struct without [Serializable] out of a clone.
			if (t.IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return native ? a.Clone() : Keep;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++)
				{
					object e = Copy(a.GetValue(i), native, map);
					if (!ReferenceEquals(e, Keep)) n.SetValue(e, i);
				}
				return n;
			}
			if (Serializer.IsList(t))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object item in (IList)v)
				{
					object e = Copy(item, native, map);
					n.Add(ReferenceEquals(e, Keep) ? null : e);
				}
				return n;
			}
			if (native && v is IDictionary)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				map[v] = n;
				foreach (DictionaryEntry d in (IDictionary)v)
				{
					object k = Copy(d.Key, true, map), e = Copy(d.Value, true, map);
					if (!ReferenceEquals(k, Keep) && !ReferenceEquals(e, Keep)) n[k] = e;
				}
				return n;
			}
			if (Serializer.IsSerializableClass(t) || (native && !Serializer.IsSystem(t.Assembly)))
			{
				object n;
				try { n = Activator.CreateInstance(t, true); }
				catch (Exception) { n = RuntimeHelpers.GetUninitializedObject(t); }
				map[v] = n;
				CopyFields(v, n, t, null, native, map);
				return n;
			}
			return Keep;
		}
	}
}
