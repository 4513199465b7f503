/*
 * Each setter stores its number and redraws at once, so value and maxValue may be set in either
 * order. The fill's x scale is value over maxValue clamped to 0 to 1, and a maxValue of zero or
 * less shows an empty fill.
 */
using UnityEngine;
using UnityEngine.UI;

// 进度条: the fill's x scale follows value / maxValue; the optional text shows "value/maxValue".
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Transform m_fill;
    [SerializeField]
    private Text m_text;

    private float m_value;
    private float m_maxValue = 1f;

    public float value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            Refresh();
        }
    }

    public float maxValue
    {
        get { return m_maxValue; }
        set
        {
            m_maxValue = value;
            Refresh();
        }
    }

    private void Refresh()
    {
        float ratio = m_maxValue > 0f ? Mathf.Clamp01(m_value / m_maxValue) : 0f;
        if (m_fill != null)
        {
            Vector3 scale = m_fill.localScale;
            scale.x = ratio;
            m_fill.localScale = scale;
        }
        if (m_text != null)
        {
            // The text casts both numbers to int, dropping the fraction, and is not clamped. A
            // value of 7.9 with maxValue 5 shows "7/5" while the fill stays full.
            m_text.text = (int)m_value + "/" + (int)m_maxValue;
        }
    }
}
