// Part of the headless stand-in of the Unity engine: renderers, materials, shaders, textures, sprites,
// meshes, fonts, TextMesh, GUIText and RenderSettings. Nothing is drawn; they hold state to read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material shared;
		// Set once `material` has made this renderer's own copy; a clone copies the material, not the flag.
		[NonSerialized] bool ownInstance;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; ownInstance = false; }
		}

		// This renderer's own instance, copied from the shared material on first access.
		public Material material
		{
			get
			{
				if (!ownInstance || shared == null)
				{
					Material m = shared == null ? new Material((Shader)null) : new Material(shared);
					m.name = (shared == null ? "Default-Material" : shared.name) + " (Instance)";
					shared = m;
					ownInstance = true;
				}
				return shared;
			}
			set { shared = value; ownInstance = false; }
		}

		/// <summary>
		/// A box the size of lossyScale centred on the transform's position, ignoring rotation and
		/// any mesh; Unity derives renderer bounds from the rendered geometry.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class Shader : Object
	{
		internal Shader() { }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }

		internal Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		internal float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		// An unset colour reads as white, the usual default of a shader's colour property.
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(1f, 1f, 1f, 1f); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		internal Vector2 GetTextureOffset(string propertyName) { Vector2 o; return offsets.TryGetValue(propertyName, out o) ? o : Vector2.zero; }
	}

	public class Texture : Object
	{
		internal int w = 2, h = 2;
		internal Texture() { }
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		// Allocated on the first write; until then every pixel is blank (0,0,0,0).
		Color[] pixels;

		internal Texture2D() { }
		/// <summary>
		/// The format and mipmap arguments are ignored in this stub, and sizes below one become
		/// one; Unity keeps the format and can allocate mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = Math.Max(1, width); h = Math.Max(1, height); }

		/// <summary>
		/// Empty in this stub: GetPixel reads the pixel array directly, whereas Unity uploads the
		/// pixels to the GPU here.
		/// </summary>
		public void Apply() { }

		// Out-of-range coordinates repeat, as with the default wrap mode.
		public Color GetPixel(int x, int y)
		{
			if (pixels == null) return new Color(0f, 0f, 0f, 0f);
			x = ((x % w) + w) % w;
			y = ((y % h) + h) % h;
			return pixels[y * w + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			if (pixels == null) pixels = new Color[w * h];
			pixels[y * w + x] = color;
		}

		// Nothing is rendered in a headless run: the region read from the screen is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color black = new Color(0f, 0f, 0f, 1f);
			int rw = (int)source.width, rh = (int)source.height;
			for (int y = Math.Max(0, destY); y < Math.Min(h, destY + rh); y++)
				for (int x = Math.Max(0, destX); x < Math.Min(w, destX + rw); x++)
					SetPixel(x, y, black);
		}

		// Changes the size; the pixels become blank, as in Unity.
		public bool Resize(int width, int height)
		{
			w = Math.Max(1, width);
			h = Math.Max(1, height);
			pixels = null;
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		internal int depth;
		internal RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { w = Math.Max(1, width); h = Math.Max(1, height); this.depth = depth; }
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		internal Texture2D texture;
		internal Rect rect;
		internal Vector2 pivot;
		internal Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public class Mesh : Object
	{
		public Mesh() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Font : Object
	{
		Material fontMaterial;
		internal Font() { }

		public Material material
		{
			get { return fontMaterial ?? (fontMaterial = new Material((Shader)null) { name = "Font Material" }); }
			set { fontMaterial = value; }
		}
	}

	public class TextMesh : Component
	{
		string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public Font font { get; set; }
		public TextAnchor anchor { get; set; }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public static class RenderSettings
	{
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Material skybox { get; set; }
		public static Color fogColor { get; set; }
	}
}
