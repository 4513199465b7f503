// Stands in for UnityEngine.Texture2D: a width x height grid of colours read and written by pixel.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        readonly int m_width;
        readonly int m_height;
        readonly Color[] m_pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            m_pixels = new Color[m_width * m_height];
        }

        public override int width { get { return m_width; } set { throw new NotSupportedException("Texture2D width is fixed at creation"); } }
        public override int height { get { return m_height; } set { throw new NotSupportedException("Texture2D height is fixed at creation"); } }

        // out-of-range coordinates clamp to the edge (the default wrap mode)
        public Color GetPixel(int x, int y)
        {
            if (m_pixels.Length == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_width - 1);
            y = Mathf.Clamp(y, 0, m_height - 1);
            return m_pixels[y * m_width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            m_pixels[y * m_width + x] = color;
        }

        // row by row from the bottom-left corner
        public Color[] GetPixels()
        {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            if (colors.Length < m_pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the array");
            Array.Copy(colors, m_pixels, m_pixels.Length);
        }

        // uploads the pixels to the GPU in the engine; nothing to upload here
        public void Apply() { }
    }
}
