// Part of the headless stand-in of the Unity engine: Camera (perspective and orthographic projection) and Canvas.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		internal float farClipPlane = 1000f;
		public RenderTexture targetTexture { get; set; }

		// The first enabled live camera whose GameObject is tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.Live<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public void Render() { }

		internal static float Aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		// Half width and half height of the view at the given distance along the camera's forward.
		void HalfSize(float depth, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			hw = hh * Aspect;
		}

		// Viewport (0,0) is bottom-left, (1,1) top-right; z is the distance along the camera's +Z.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hw, hh;
			HalfSize(v.z, out hw, out hh);
			Vector3 local = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
			return transform.position + Quaternion.Rotate(transform.rotation, local);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), p - transform.position);
			float hw, hh;
			HalfSize(l.z, out hw, out hh);
			if (hh == 0f || hw == 0f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / (2f * hw), 0.5f + l.y / (2f * hh), l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Math.Max(1, Screen.width), s.y / Math.Max(1, Screen.height), s.z));
		}

		// A ray from the near plane through the screen point (pixels, (0,0) bottom-left).
		public Ray ScreenPointToRay(Vector3 s)
		{
			float vx = s.x / Math.Max(1, Screen.width), vy = s.y / Math.Max(1, Screen.height);
			Vector3 origin = ViewportToWorldPoint(new Vector3(vx, vy, nearClipPlane));
			Vector3 dir = orthographic
				? Quaternion.Rotate(transform.rotation, Vector3.forward)
				: ViewportToWorldPoint(new Vector3(vx, vy, 1f)) - transform.position;
			return new Ray(origin, dir.normalized);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}
}
