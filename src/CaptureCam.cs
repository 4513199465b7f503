using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;

// Takes a picture of the screen (Capture) and keeps it as a PNG file in the player's data folder
// (WriteCapture), for the gacha's share screen. There is no renderer here, so the picture is the
// screen's size with nothing drawn on it.
public class CaptureCam : MonoBehaviour
{
    static CaptureCam s_instance;

    Texture2D m_capture;

    public static CaptureCam Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = Camera.main != null ? Camera.main.gameObject : new GameObject("CaptureCam");
                s_instance = go.GetComponent<CaptureCam>();
                if (s_instance == null)
                {
                    s_instance = go.AddComponent<CaptureCam>();
                }
            }
            return s_instance;
        }
    }

    public void Capture()
    {
        m_capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        m_capture.Apply();
    }

    // photo is the image that shows the picture on the share screen
    public void WriteCapture(string fileName, Image photo)
    {
        if (m_capture == null)
        {
            return;
        }
        string path = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllBytes(path, EncodePNG(m_capture));
        if (photo != null)
        {
            photo.gameObject.SetActive(true);
        }
    }

    // 8-bit RGB PNG: signature, IHDR, one zlib IDAT of unfiltered rows (top row first), IEND
    static byte[] EncodePNG(Texture2D texture)
    {
        int width = texture.width;
        int height = texture.height;
        Color[] pixels = texture.GetPixels();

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
