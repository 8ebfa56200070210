// Part of the headless stand-in of the Unity engine: colliders, Rigidbody and the small physics step
// (gravity and drag, standing on non-trigger colliders, trigger enter/exit, Collider.Raycast).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// A collider in world space: an oriented box (centre, unit axes, half extents) or a sphere.
	internal struct Shape
	{
		public bool sphere;
		public Vector3 c, ax, ay, az, h;
		public float r;

		public Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
		public float Half(int i) { return i == 0 ? h.x : i == 1 ? h.y : h.z; }

		// Half extent of the world-axis-aligned box around the shape along world axis k.
		public float Extent(int k)
		{
			if (sphere) return r;
			return Math.Abs(Get(ax, k)) * h.x + Math.Abs(Get(ay, k)) * h.y + Math.Abs(Get(az, k)) * h.z;
		}

		internal static float Get(Vector3 v, int k) { return k == 0 ? v.x : k == 1 ? v.y : v.z; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal bool Usable { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		// A bare collider is a unit box on its transform.
		internal virtual Shape WorldShape() { return Box(Vector3.zero, Vector3.one); }

		internal Shape Box(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Quaternion q = t.rotation;
			Vector3 s = Vector3.Scale(size, t.lossyScale);
			Shape b = new Shape();
			b.c = t.TransformPoint(center);
			b.ax = Quaternion.Rotate(q, Vector3.right);
			b.ay = Quaternion.Rotate(q, Vector3.up);
			b.az = Quaternion.Rotate(q, Vector3.forward);
			b.h = new Vector3(Math.Abs(s.x) * 0.5f, Math.Abs(s.y) * 0.5f, Math.Abs(s.z) * 0.5f);
			return b;
		}

		// The Rigidbody on this object or the nearest ancestor, or null.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// Hits only this collider's own world-transformed box or sphere; a ray starting inside misses.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!Usable) return false;
			Shape s = WorldShape();
			Vector3 o = ray.origin, d = ray.direction.normalized;
			float t;
			if (s.sphere)
			{
				Vector3 m = o - s.c;
				float b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - s.r * s.r;
				if (c <= 0f) return false;
				float disc = b * b - c;
				if (b > 0f || disc < 0f) return false;
				t = -b - (float)Math.Sqrt(disc);
			}
			else
			{
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				Vector3 p = o - s.c;
				for (int i = 0; i < 3; i++)
				{
					Vector3 a = s.Axis(i);
					float e = Vector3.Dot(p, a), f = Vector3.Dot(d, a), hh = s.Half(i);
					if (Math.Abs(f) < 1e-9f)
					{
						if (e < -hh || e > hh) return false;
						continue;
					}
					float t1 = (-hh - e) / f, t2 = (hh - e) / f;
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
					tmin = Math.Max(tmin, t1);
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) return false;
				}
				if (tmin < 0f) return false;
				t = tmin;
			}
			if (t > maxDistance) return false;
			hitInfo.point = o + d * t;
			hitInfo.distance = t;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Shape WorldShape() { return Box(center, size); }
	}

	public class SphereCollider : Collider
	{
		internal Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Shape sh = new Shape();
			sh.sphere = true;
			sh.c = transform.TransformPoint(center);
			sh.r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return sh;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
	}

	internal static class PhysicsWorld
	{
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		struct Pair
		{
			public Collider a, b;
		}

		sealed class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y) { return ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b); }
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) * 31 + RuntimeHelpers.GetHashCode(p.b); }
		}

		static HashSet<Pair> overlaps = new HashSet<Pair>(new PairComparer());
		static List<Pair> overlapOrder = new List<Pair>();

		// One physics step: bodies move, land on non-trigger colliders, then trigger pairs are updated.
		internal static void Simulate(float dt)
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in EngineHost.Live<Collider>()) if (c.enabled) all.Add(c);
			Rigidbody[] rbOf = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) rbOf[i] = all[i].attachedRigidbody;

			foreach (Rigidbody b in EngineHost.Live<Rigidbody>()) Move(b, dt, all, rbOf);

			Shape[] shapes = new Shape[all.Count];
			for (int i = 0; i < all.Count; i++) shapes[i] = all[i].WorldShape();
			HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
			List<Pair> nowOrder = new List<Pair>();
			for (int i = 0; i < all.Count; i++)
			{
				if (rbOf[i] == null) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (j == i || (rbOf[j] != null && j < i)) continue;
					if (!all[i].isTrigger && !all[j].isTrigger) continue;
					if (ReferenceEquals(rbOf[i], rbOf[j])) continue;
					if (!Overlap(shapes[i], shapes[j])) continue;
					Pair p = new Pair { a = all[Math.Min(i, j)], b = all[Math.Max(i, j)] };
					if (now.Add(p)) nowOrder.Add(p);
				}
			}
			List<Pair> prev = overlapOrder;
			HashSet<Pair> prevSet = overlaps;
			overlaps = now;
			overlapOrder = nowOrder;
			foreach (Pair p in prev)
				if (!now.Contains(p) && p.a.Usable && p.b.Usable) SendBoth(p, "OnTriggerExit");
			foreach (Pair p in nowOrder)
				if (!prevSet.Contains(p)) SendBoth(p, "OnTriggerEnter");
		}

		static void SendBoth(Pair p, string message)
		{
			Send(p.a, message, p.b);
			Send(p.b, message, p.a);
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider c, string message, Collider other)
		{
			if (c == null || other == null) return;
			GameObject go = c.gameObject;
			Rigidbody r = c.attachedRigidbody;
			go.SendMessageQuiet(message, other);
			if (r != null && r.gameObject != go) r.gameObject.SendMessageQuiet(message, other);
		}

		// Gravity, drag, then the vertical ground rule: a body whose centre was above the top face of a
		// non-trigger box and whose bottom went below it is put onto it, and its downward speed is zeroed.
		static void Move(Rigidbody b, float dt, List<Collider> all, Rigidbody[] rbOf)
		{
			Vector3 v = b.velocity;
			if (b.useGravity) v = v + gravity * dt;
			if (b.drag > 0f) v = v * Math.Max(0f, 1f - b.drag * dt);
			Transform t = b.transform;
			Vector3 before = t.position, delta = v * dt;

			float bottomOff = 0f, centerOff = 0f;
			for (int i = 0; i < all.Count; i++)
			{
				if (!ReferenceEquals(rbOf[i], b) || all[i].isTrigger) continue;
				Shape s = all[i].WorldShape();
				bottomOff = s.c.y - s.Extent(1) - before.y;
				centerOff = s.c.y - before.y;
				break;
			}
			Vector3 after = before + delta;
			float prevCenter = before.y + centerOff, bottom = after.y + bottomOff;
			float best = float.NegativeInfinity;
			for (int i = 0; i < all.Count; i++)
			{
				Collider g = all[i];
				if (g.isTrigger || ReferenceEquals(rbOf[i], b)) continue;
				Shape s = g.WorldShape();
				if (s.sphere) continue;
				float top;
				if (TopAt(s, after.x, after.z, out top) && prevCenter >= top - 1e-4f && bottom < top && top > best)
					best = top;
			}
			if (best > float.NegativeInfinity)
			{
				after.y += best - bottom;
				if (v.y < 0f) v.y = 0f;
			}
			b.velocity = v;
			if (after != before || delta.sqrMagnitude > 0f) t.position = after;
		}

		// Height of the box's upper face above the world point (x, z), when that point lies over the face.
		static bool TopAt(Shape s, float x, float z, out float top)
		{
			top = 0f;
			int u = 0;
			for (int i = 1; i < 3; i++) if (Math.Abs(s.Axis(i).y) > Math.Abs(s.Axis(u).y)) u = i;
			Vector3 U = s.Axis(u);
			if (Math.Abs(U.y) < 1e-4f) return false;
			if (U.y < 0f) U = -U;
			float hu = s.Half(u);
			top = s.c.y + (hu - (x - s.c.x) * U.x - (z - s.c.z) * U.z) / U.y;
			Vector3 d = new Vector3(x, top, z) - s.c;
			for (int i = 0; i < 3; i++)
				if (i != u && Math.Abs(Vector3.Dot(d, s.Axis(i))) > s.Half(i) + 1e-5f) return false;
			return true;
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.sphere && b.sphere) return (a.c - b.c).sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
			if (a.sphere) return BoxSphere(b, a);
			if (b.sphere) return BoxSphere(a, b);
			return BoxBox(a, b);
		}

		static bool BoxSphere(Shape box, Shape sp)
		{
			Vector3 d = sp.c - box.c, closest = box.c;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(d, box.Axis(i)), hh = box.Half(i);
				closest = closest + box.Axis(i) * Math.Max(-hh, Math.Min(hh, e));
			}
			return (closest - sp.c).sqrMagnitude <= sp.r * sp.r;
		}

		// Separating-axis test of two oriented boxes (face axes and edge cross products).
		static bool BoxBox(Shape a, Shape b)
		{
			Vector3 d = b.c - a.c;
			for (int k = 0; k < 15; k++)
			{
				Vector3 L = k < 3 ? a.Axis(k) : k < 6 ? b.Axis(k - 3) : Vector3.Cross(a.Axis((k - 6) / 3), b.Axis((k - 6) % 3));
				if (L.sqrMagnitude < 1e-8f) continue;
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += a.Half(i) * Math.Abs(Vector3.Dot(a.Axis(i), L));
					rb += b.Half(i) * Math.Abs(Vector3.Dot(b.Axis(i), L));
				}
				if (Math.Abs(Vector3.Dot(d, L)) > ra + rb + 1e-6f) return false;
			}
			return true;
		}
	}
}
