using System.IO;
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
        File.WriteAllBytes(path, m_capture.EncodeToPNG());
        if (photo != null)
        {
            photo.gameObject.SetActive(true);
        }
    }
}
