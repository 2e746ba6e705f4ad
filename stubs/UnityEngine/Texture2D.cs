// Stand-in for UnityEngine.Texture2D: an image that keeps its pixels (row 0 at the bottom, as Unity); ReadPixels copies the blank frame.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public sealed class Texture2D : Texture
	{
		private int textureWidth;
		private int textureHeight;
		private Color[] pixels;

		/// <summary>
		/// A placeholder texture (loaded art): no pixels.
		/// </summary>
		internal Texture2D() : this(0, 0)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			textureWidth = width;
			textureHeight = height;
			format = textureFormat;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Blank(textureFormat);
			}
		}

		public TextureFormat format { get; private set; }

		public override int width
		{
			get { return textureWidth; }
			set { throw new NotSupportedException("Texture2D size is set by its constructor"); }
		}

		public override int height
		{
			get { return textureHeight; }
			set { throw new NotSupportedException("Texture2D size is set by its constructor"); }
		}

		/// <summary>
		/// Outside the texture, wraps or clamps by wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0)
			{
				return Blank(format);
			}
			return pixels[Index(x, textureWidth) + Index(y, textureHeight) * textureWidth];
		}

		/// <summary>
		/// A pixel outside the texture is ignored; RGB24 keeps no alpha, so it reads back as 1.
		/// </summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= textureWidth || y >= textureHeight)
			{
				return;
			}
			if (format == TextureFormat.RGB24)
			{
				color.a = 1f;
			}
			pixels[x + y * textureWidth] = color;
		}

		/// <summary>
		/// Pixels set are kept at once; there is no graphics card to upload them to.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Copies source, a rectangle of the active render texture (or the screen), to (destX, destY). Nothing is rendered, so it reads blank pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					SetPixel(destX + x, destY + y, Color.clear);
				}
			}
		}

		private int Index(int i, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp)
			{
				return Mathf.Clamp(i, 0, size - 1);
			}
			int r = i % size;
			return r < 0 ? r + size : r;
		}

		private static Color Blank(TextureFormat format)
		{
			return format == TextureFormat.RGB24 ? Color.black : Color.clear;
		}
	}
}
