/*
 * Shows a short-lived floating label. ShowText turns the text on, colours and scales it, and
 * places it above a renderer. After that, Update counts a timer down from m_textTime while the
 * text rises and fades. The text is hidden once the timer goes below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowScore : MonoBehaviour {
    [SerializeField]
    protected Text m_textShow;
    // 显示时间
    public float m_holdTime = 3.0f;
    public float m_textTime = 1.0f;
	// 比分每增加1倍，字放大的倍数
    public float m_textScaleRatio = 1.1f;
    /// <summary>
    /// ShowText loads this with m_textTime, and TextAnimation counts it down to below zero.
    /// </summary>
    protected float m_textTimer = 0;
    protected Renderer m_render;

    void Update()
    {
        TextAnimation();
    }

    void TextAnimation()
    {
        if (m_textShow && m_textShow.IsActive())
        {
            m_textTimer -= Time.deltaTime;
            if (m_textTimer < 0.0f)
            {
                m_textShow.gameObject.SetActive(false);
            }
            else
            {
                // 文字跳动
                Vector3 pos = transform.position;
                if (m_render)
                {
                    // The anchor is read from the renderer's bounds every frame, so the text
                    // follows a moving renderer and rises 2 units over m_textTime. Without a
                    // renderer it rises only 0.2 units from this object's own position.
                    pos = new Vector3(m_render.bounds.center.x, m_render.bounds.max.y);
                    pos += Vector3.up * 2f * (m_textTime - m_textTimer) / m_textTime;
                }
                else
                {
                    pos += Vector3.up * 0.2f * (m_textTime - m_textTimer) / m_textTime;
                }
                
                m_textShow.transform.position = pos;
                // 文字变淡
                Color co = m_textShow.color;
                // Alpha stays at 1 until the timer drops below 80% of m_textTime, then falls to
                // 0.2. For example, with m_textTime 1, a timer of 0.5 gives an alpha of 0.7.
                float a = m_textTimer / m_textTime + 0.2f;
                a = a > 1.0f ? 1 : a;
                co.a = a;
                m_textShow.color = co;
            }
        }
    }
    /*
	 * 在界面上显示一个字符串
	 * text 显示的字符串
	 * kPos 显示的位置
	 * scaleLevel 显示字符串的大小
	 */
    void ShowText(string text, Vector3 kPos, int scaleLevel)
    {
        m_textTimer = m_textTime;
        m_textShow.gameObject.SetActive(true);
        Color co = new Color(0, 233 / 255f, 1);
        m_textShow.color = co;
        // With a ratio of 1.1, level 3 gives 1.331, while level 8 gives about 2.14, which is
        // capped to 2.
        float scale = Mathf.Pow(m_textScaleRatio, scaleLevel) ;
        scale = scale > 2f ? 2f : scale;
        m_textShow.transform.localScale = Vector3.one * scale;
        m_textShow.text = text;
        m_textShow.transform.position = kPos;
    }
    /// <summary>
    /// Keeps the renderer so that later frames stay anchored to it. The renderer is dereferenced at
    /// once, so it must not be null.
    /// </summary>
    public void ShowText(string text, Renderer kRenderer, int scaleLevel)
    {
        m_render = kRenderer;
        Vector2 pos = new Vector2(m_render.bounds.center.x, m_render.bounds.max.y);
        ShowText(text, pos, scaleLevel);
    }

    void AddBonus()
    {
    }
}
