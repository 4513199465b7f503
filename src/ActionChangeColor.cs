/*
 * Cycles an Image through a serialized list of colours at a fixed interval, using Unity's
 * repeating invoke by method name. Play starts the repeat and can restart it from the first
 * colour. Stop cancels it and, by default, puts the initial colour back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionChangeColor : MonoBehaviour 
{
    /// <summary>
    /// This must match the ChangeColor method's name, because InvokeRepeating and CancelInvoke look
    /// the method up by this string.
    /// </summary>
    private const string FUN_NAME_CHANGE_COLOR = "ChangeColor";

    [SerializeField]
    private Color[] m_colors;

	[SerializeField]
	private float m_interval;

	private int m_index = 0;
    [SerializeField]
    private Image m_image;

    [SerializeField]
    private Color m_initColor = Color.white;

    public void Stop(bool idle = true)
    {
        if (idle && m_image)
        {
            m_image.color = m_initColor;
        }
        CancelInvoke(FUN_NAME_CHANGE_COLOR);
    }

    public void Play(bool anew = false)
    {
		// With an empty list no repeat is scheduled at all.
		if (m_colors.Length < 1) { return; }

		if (anew)
        {
            m_index = 0;
        }
        InvokeRepeating(FUN_NAME_CHANGE_COLOR, m_interval, m_interval);
    }

    void ChangeColor()
    {
        if (m_colors.Length < 1) return;

        // This wraps around before indexing. With 3 colours the index goes 0, 1, 2, then resets to
        // 0 on the fourth tick.
        if (m_index >= m_colors.Length)
        {
            m_index = 0;
        }

        if (m_image)
        {
            m_image.color = m_colors[m_index];
        }
        m_index++;
    }
}
