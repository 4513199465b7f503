// Stands in for UnityEngine.Texture2D: a width x height grid of colours read and written by pixel, encoded as a PNG on demand.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        readonly int m_width;
        readonly int m_height;
        readonly Color[] m_pixels;

        /// <summary>
        /// The texture format and mipChain arguments are ignored here; Unity uses them to pick the
        /// pixel storage and to build mipmaps.
        /// </summary>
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

        // 8-bit RGB PNG: signature, IHDR, one zlib IDAT of unfiltered rows (top row first), IEND
        public byte[] EncodeToPNG()
        {
            // Alpha is dropped for every format here, while Unity writes an alpha channel into the
            // PNG for formats that have one, such as ARGB32.
            int width = m_width;
            int height = m_height;
            Color[] pixels = m_pixels;

            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f));
                    raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f));
                    raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f));
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;      // bit depth
            header[9] = 2;      // colour type RGB
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            WriteInt(buffer, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                buffer[4 + i] = (byte)type[i];
            }
            System.Array.Copy(data, 0, buffer, 8, data.Length);
            WriteInt(buffer, 8 + data.Length, (int)Crc32(buffer, 4, 4 + data.Length));
            png.Write(buffer, 0, buffer.Length);
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
