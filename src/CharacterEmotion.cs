using UnityEngine;

/// <summary>
/// The skill icon shown over a character while its skill acts (SkillBase.CreateVfxBG): it fades in,
/// shows the uses left in m_textSkillNum for counting skills, and fades out after m_destroyTimer
/// seconds or when DestroySelf is called.
/// </summary>
public class CharacterEmotion : MonoBehaviour
{
    public TextMesh m_textSkillNum;
    public FadeInOut m_fadeInOut;
    public int m_destroyTimer = 2;

    private float m_timer;
    private bool m_destroying = false;

    public void Init(int characterID)
    {
        m_timer = m_destroyTimer;
        m_destroying = false;
        if (m_fadeInOut != null)
        {
            m_fadeInOut.Show();
        }
    }

    public void DestroySelf()
    {
        if (m_destroying)
        {
            return;
        }
        m_destroying = true;
        float fadeTime = 0f;
        if (m_fadeInOut != null)
        {
            m_fadeInOut.Hide();
            fadeTime = m_fadeInOut.m_fadeOutTime;
        }
        Destroy(gameObject, fadeTime);
    }

    void Update()
    {
        if (m_destroying)
        {
            return;
        }
        m_timer -= Time.deltaTime;
        if (m_timer <= 0f)
        {
            DestroySelf();
        }
    }
}
