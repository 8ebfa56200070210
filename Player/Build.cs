// Player: shared builder helpers for the scene and prefab code (stands in for the Unity editor's scene/prefab data).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	// A new GameObject named name under parent (or at the root), at local position x,y,z.
	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0) { return Go(name, parent.transform, x, y, z); }

	// An inactive object: built, then SetActive(false).
	public static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	// A prefab built outside the live scene (for inspector fields).
	public static GameObject Asset(Func<GameObject> builder) { return EngineHost.BuildAsset(builder); }

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static Material Mat() { return new Material((Shader)Resources.Load("Shaders/Blank", typeof(Shader))); }

	// MeshFilter + MeshRenderer with a blank material of its own.
	public static Renderer Rend(GameObject go)
	{
		go.AddComponent<MeshFilter>();
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = Mat();
		return r;
	}

	// A child named name holding a blank renderer.
	public static GameObject Mesh(GameObject parent, string name, float x = 0, float y = 0, float z = 0) { GameObject go = Child(parent, name, x, y, z); Rend(go); return go; }

	public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = isTrigger;
		return c;
	}

	public static SphereCollider Sphere(GameObject go, float radius, bool isTrigger = false)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = isTrigger;
		return c;
	}

	// TextMesh (with its MeshRenderer) showing text.
	public static TextMesh Text(GameObject go, string text = "")
	{
		go.AddComponent<MeshRenderer>().material = Mat();
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	// Animation with the named clips (1 s each).
	public static Animation Anim(GameObject go, params string[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(Load<AnimationClip>("Clips/" + c), c);
		return a;
	}

	// AnimationCurve from time,value pairs.
	public static AnimationCurve Curve(params float[] timeValuePairs)
	{
		AnimationCurve c = new AnimationCurve();
		for (int i = 0; i + 1 < timeValuePairs.Length; i += 2) c.AddKey(new Keyframe(timeValuePairs[i], timeValuePairs[i + 1]));
		return c;
	}

	public static AudioSource Audio(GameObject go) { return go.AddComponent<AudioSource>(); }

	public static ParticleSystem Ps(GameObject go) { return go.AddComponent<ParticleSystem>(); }

	public static Camera Cam(GameObject go, bool orthographic = false, float size = 5, float fov = 60)
	{
		Camera c = go.AddComponent<Camera>();
		c.orthographic = orthographic;
		if (orthographic) c.orthographicSize = size; else c.fieldOfView = fov;
		return c;
	}

	// A uGUI Button named name under parent whose onClick calls handler(name).
	public static Button UiButton(Transform parent, string name, Action<string> handler)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.onClick.AddListener(() => handler(name));
		return b;
	}

	// A uGUI Text named name under parent.
	public static Text UiText(Transform parent, string name, string text = "")
	{
		Text t = Go(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static T Load<T>(string path) where T : UnityEngine.Object { return (T)Resources.Load(path, typeof(T)); }

	public static T[] Arr<T>(int n, Func<int, T> make) { T[] a = new T[n]; for (int i = 0; i < n; i++) a[i] = make(i); return a; }
}
