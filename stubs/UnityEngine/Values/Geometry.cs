// Part of the headless stand-in of the Unity engine: the small geometry values Rect, RectOffset, Ray, RaycastHit,
// Bounds, Resolution and Touch.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		/// <summary>
		/// These fields are internal here, so scripts can only build a Rect, while Unity lets them
		/// read and set x, y, width and height as public properties.
		/// </summary>
		internal float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}
	}

	public class RectOffset
	{
		public int top { get; set; }
		internal int left { get; set; }
		internal int right { get; set; }
		internal int bottom { get; set; }
	}

	public struct Ray
	{
		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		internal Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		internal float distance { get; set; }
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		internal Vector3 extents { get { return size * 0.5f; } }
		internal Vector3 min { get { return center - extents; } }
		internal Vector3 max { get { return center + extents; } }
	}

	public struct Resolution
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public struct Touch
	{
		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; internal set; }

		// Host-facing: the host builds the touches it feeds to Input.
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}
}
