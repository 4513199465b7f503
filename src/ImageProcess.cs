/*
 * Image filters that read every pixel of the source texture and write the result into a new ARGB32
 * texture of the same size, with mipmaps, leaving the source unchanged. Sepia, grayscale and
 * negative change each pixel on its own and keep its alpha. Pixelate fills square blocks with one
 * sampled color. Apply is called last so the pixel changes are uploaded.
 */
using UnityEngine;

public static class ImageProcess
{
	public static Texture2D SetSepia(Texture2D t)
	{
		Texture2D ret = new Texture2D(t.width, t.height, TextureFormat.ARGB32, true);

		Color[] colors = t.GetPixels();

		for(int i = 0; i < colors.Length; i ++)
		{
			float alpha = colors[i].a;
			// This uses weighted luminance, so white gives avg 1, which is then tinted to (1,
			// 0.95, 0.82).
			float avg = colors[i].r * 0.299f + colors[i].g * 0.587f + colors[i].b * 0.114f;

			Color prevColor = new Color(avg, avg, avg);
			colors[i] = new Color(prevColor.r * 1f, prevColor.g * 0.95f, prevColor.b * 0.82f, alpha);
		}

		ret.SetPixels(colors);
		ret.Apply();

		return ret;
	}

	public static Texture2D SetGrayscale(Texture2D t)
	{
		Texture2D ret = new Texture2D(t.width, t.height, TextureFormat.ARGB32, true);

		Color[] colors = t.GetPixels();

		for(int i = 0; i < colors.Length; i ++)
		{
			// This is a plain unweighted average, so (0.3, 0.6, 0.9) becomes 0.6 in every channel.
			colors[i] = new Color((colors[i].r + colors[i].g + colors[i].b) / 3f, (colors[i].r + colors[i].g + colors[i].b) / 3f, (colors[i].r + colors[i].g + colors[i].b) / 3f, colors[i].a);
		}

		ret.SetPixels(colors);
		ret.Apply();

		return ret;
	}

	public static Texture2D SetPixelate(Texture2D t, int size)
	{
		Texture2D ret = new Texture2D(t.width, t.height, TextureFormat.ARGB32, true);
		Rect imageRect = new Rect(0, 0, t.width, t.height);

		for(int x = (int)imageRect.x; x < imageRect.x + imageRect.width && x < t.width; x += size)
		{
			for(int y = (int)imageRect.y; y < imageRect.y + imageRect.height && y < t.height; y += size)
			{
				// Each block takes the color of its center pixel, pulled back inside the texture
				// for partial edge blocks. With width 10 and size 4, the block at x=8 starts with
				// tempX=2, reaches x=10, is stepped down to 1, and samples x=9.
				int tempX = size / 2;
				int tempY = size / 2;

				while(x + tempX >= t.width)
					tempX --;
				
				while(y + tempY >= t.height)
					tempY --;

				Color c = t.GetPixel(x + tempX, y + tempY);

				for(int x1 = x; x1 < x + size && x1 < t.width; x1 ++)
				{
					for(int y1 = y; y1 < y + size && y1 < t.height; y1 ++)
					{
						ret.SetPixel(x1, y1, c);
					}
				}
			}
		}

		ret.Apply();

		return ret;
	}
	
	public static Texture2D SetNegative(Texture2D t)
	{
		Texture2D ret = new Texture2D(t.width, t.height, TextureFormat.ARGB32, true);

		Color[] colors = t.GetPixels();

		for(int i = 0; i < colors.Length; i ++)
		{
			Color c = colors[i];
			// This inverts each channel and keeps alpha, so 0.2 becomes 0.8.
			colors[i] = new Color(1 - c.r, 1 - c.g, 1 - c.b, c.a);
		}

		ret.SetPixels(colors);
		ret.Apply();

		return ret;
	}
}
