/*
 * Fades a sprite's alpha between a minimum and a maximum through a small state machine that Update
 * advances each frame. Enabling the object sets alpha to the minimum and, with auto fade-in,
 * starts fading in. Once alpha reaches the maximum the state becomes hold, and with auto fade-out,
 * hold switches straight to fading out. Show and Hide change the state from outside. When fading
 * out reaches the minimum, the object destroys itself if auto-destroy is set.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FadeInOut : MonoBehaviour
{
    [SerializeField]
    private bool m_autoFadeIn = false;

    [SerializeField]
    private bool m_autoFadeOut = false;

    [SerializeField]
    private bool m_autoDestroy = true;

    public float m_minAlpha = 0f;

    public float m_maxAlpha = 0.8f;

    public float m_fadeInTime = 0.5f;

    public float m_fadeOutTime = 0.5f;
    private FadeStatus m_fadeStatus = FadeStatus.FADEHOLD;

    protected Color m_curColor;
    protected SpriteRenderer m_render;
    protected float m_timer = 0;

    void Awake()
    {
        m_render = GetComponent<SpriteRenderer>();
    }
    void Init()
    {
        m_curColor = m_render.color;
        m_curColor.a = m_minAlpha;
        m_render.color = m_curColor;
        m_timer = 0;
        if (m_autoFadeIn)
        {
            SetState(FadeStatus.FADEIN);
        }
    }

    public void ResetRenderColor()
    {
        m_curColor = m_render.color;
        m_render.color = m_curColor;
    }

    void OnEnable()
    {
        Init();
    }

    void Update()
    {
        switch (m_fadeStatus)
        {
            case FadeStatus.FADEIN:
                FadeIn();
                break;
            case FadeStatus.FADEOUT:
                FadeOut();
                break;
            case FadeStatus.FADEHOLD:
                if (m_autoFadeOut)
                {
                    Hide();
                }
                break;
        }
    }

    void SetState(FadeStatus status)
    {
        // Asking for the current state again is ignored, so a fade already running keeps its
        // timer.
        if (status == m_fadeStatus)
        {
            return;
        }
        m_fadeStatus = status;
        m_timer = 0;
    }

    void FadeIn()
    {
        if (m_curColor.a < m_maxAlpha)
        {
            m_timer += Time.deltaTime;
            // A linear ramp from the minimum by the fraction of fade time elapsed. With min 0, max
            // 0.8 and a time of 0.5, after 0.25 s alpha is 0.4.
            float curAlpha = m_timer / m_fadeInTime * (m_maxAlpha - m_minAlpha) + m_minAlpha;
            curAlpha = curAlpha > m_maxAlpha ? m_maxAlpha : curAlpha;
            m_curColor.a = curAlpha;
            m_render.color = m_curColor;
        }
        else
        {
            SetState(FadeStatus.FADEHOLD);
        }
    }

    void FadeOut()
    {
        if (m_curColor.a > m_minAlpha)
        {
            m_timer += Time.deltaTime;
            float curAlpha = m_maxAlpha - m_timer / m_fadeOutTime * (m_maxAlpha - m_minAlpha);
            curAlpha = curAlpha < m_minAlpha ? m_minAlpha : curAlpha;
            m_curColor.a = curAlpha;
            m_render.color = m_curColor;
        }
        else
        {
            if (m_autoDestroy)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Show(float maxAlpha = 0)
    {
        if (maxAlpha > 0)
        {
            m_maxAlpha = maxAlpha;
        }
        SetState(FadeStatus.FADEIN);
    }

    public void Hide()
    {
        SetState(FadeStatus.FADEOUT);
        // Starts the fade-out timer at the point that matches the current alpha, so an interrupted
        // fade carries on from there instead of jumping to the maximum. For example, alpha 0.4 on
        // a 0 to 0.8 range gives 0.5 × 0.5 = 0.25 s.
        m_timer = Mathf.InverseLerp(m_maxAlpha, m_minAlpha, m_curColor.a) * m_fadeOutTime;
    }
    enum FadeStatus
    {
        FADEIN = 1,
        FADEOUT = 2,
        FADEHOLD = 3,
    }
}
