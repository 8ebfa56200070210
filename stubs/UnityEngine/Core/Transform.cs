// Part of the headless stand-in of the Unity engine: UnityEngine.Transform (a real hierarchy with local and world
// position, rotation and scale) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = new Vector3(1f, 1f, 1f);
		internal Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par is null ? lp : par.TransformPoint(lp); }
			set { lp = par is null ? value : par.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return par is null ? lr : Quaternion.Multiply(par.rotation, lr); }
			set { lr = par is null ? value : Quaternion.Multiply(Quaternion.Inverse(par.rotation), value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Internal here, whereas Unity exposes lossyScale as a public read-only property.
		/// </summary>
		internal Vector3 lossyScale { get { return par is null ? ls : Vector3.Scale(par.lossyScale, ls); } }

		public Transform parent { get { return par; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, par)) return;
			for (Transform t = parent; t is not null; t = t.par)
				if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = go.activeInHierarchy;
			if (par is not null) par.children.Remove(this);
			par = parent;
			if (par is not null) par.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = par is null ? wsc : Div(wsc, par.lossyScale);
			}
			EngineHost.ActivationMaybeChanged(go, wasActive);
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name) { return Find(name); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.name == part) { found = c; break; }
				if (found is null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = lp + Quaternion.Rotate(lr, Vector3.Scale(ls, position));
			return par is null ? p : par.TransformPoint(p);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = par is null ? position : par.InverseTransformPoint(position);
			return Div(Quaternion.Rotate(Quaternion.Inverse(lr), p - lp), ls);
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(dir, new Vector3(0f, 1f, 0f));
		}

		public void Translate(Vector3 translation) { position = position + Quaternion.Rotate(rotation, translation); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + Quaternion.Rotate(q, position - point);
			rotation = Quaternion.Multiply(q, rotation);
		}

		public void DetachChildren()
		{
			while (children.Count > 0) children[children.Count - 1].SetParent(null, true);
		}

		static Vector3 Div(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		// Live like Unity's: walks the children by index.
		sealed class ChildEnumerator : IEnumerator
		{
			readonly Transform t;
			int i = -1;
			public ChildEnumerator(Transform t) { this.t = t; }
			public object Current { get { return t.children[i]; } }
			public bool MoveNext() { return ++i < t.children.Count; }
			public void Reset() { i = -1; }
		}
	}

	/// <summary>
	/// Holds only sizeDelta, defaulting to 100 by 100, whereas Unity's RectTransform also has
	/// anchors, pivot and rect, so no layout takes place here.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}
}
