/*
 * Counts frames and, once more than m_updateInterval real seconds have passed, shows the frame
 * rate and current time scale; Start switches the object off unless cheats are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsCalculate : MonoBehaviour {

    public Text m_showText;
    public float m_updateInterval = 0.5f;

    private float m_lastTime = 0;
    private int m_frames = 0;
    private float m_fps = 0;
    
    void Start () 
    {
        m_lastTime = 0;
        m_frames = 0;
        m_fps = 0;
        if(!GameManager.IsCheatEnable)
        {
            this.gameObject.SetActive(false);
        }

    }

	void Update () 
    {
        ++m_frames;

        float curTime = Time.realtimeSinceStartup;
        float intervalTime = curTime - m_lastTime;

        if(intervalTime > m_updateInterval)
        {
            // For example, 31 frames over 0.52 s gives about 59.6, shown as 60.
            m_fps = m_frames / intervalTime;
            m_frames = 0;
            m_lastTime = curTime;

            if(m_showText)
            {
                m_showText.text = "FPS: " + m_fps.ToString("f0");
                m_showText.text += "\nTimeScale: " + Time.timeScale.ToString("f2");
            }
        }
	}
}
