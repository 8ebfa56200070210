/*
 * Resizes a texture in place: the old pixels are copied out, the texture takes the new size, and
 * each new pixel is blended from the four nearest old ones.
 */
using UnityEngine;

/// <summary>
/// Bilinear resize of a texture in place: the texture takes the new size and its picture is
/// sampled from the old pixels.
/// </summary>
public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int w = tex.width;
		int h = tex.height;
		Color[] src = new Color[w * h];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
				src[y * w + x] = tex.GetPixel(x, y);

		// Maps first and last new pixels onto the old edges: w=4, newWidth=7 gives 0.5, so x=3
		// samples fx=1.5 (half between old columns 1 and 2); a width of 1 samples column 0.
		float ratioX = newWidth > 1 ? (float)(w - 1) / (newWidth - 1) : 0f;
		float ratioY = newHeight > 1 ? (float)(h - 1) / (newHeight - 1) : 0f;
		tex.Resize(newWidth, newHeight);

		for (int y = 0; y < newHeight; y++)
		{
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * ratioX;
				float fy = y * ratioY;
				int x0 = Mathf.FloorToInt(fx);
				int y0 = Mathf.FloorToInt(fy);
				// Clamped so the last column or row blends with itself.
				int x1 = Mathf.Min(x0 + 1, w - 1);
				int y1 = Mathf.Min(y0 + 1, h - 1);
				float u = fx - x0;
				float v = fy - y0;
				Color bottom = Mix(src[y0 * w + x0], src[y0 * w + x1], u);
				Color top = Mix(src[y1 * w + x0], src[y1 * w + x1], u);
				tex.SetPixel(x, y, Mix(bottom, top, v));
			}
		}
		// SetPixel changes are not shown until Apply uploads them.
		tex.Apply();
	}

	static Color Mix(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
