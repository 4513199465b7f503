/*
 * Moves an object up and down between m_moveMin and m_moveMax at m_speed units per second. The
 * collider height is taken into account, so the top edge stops at the maximum and the bottom at
 * the minimum. SetMoveMinAndMax clamps the current position into the range and picks a direction.
 * Update reverses direction at each limit.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class JellyFish : MonoBehaviour {
    public enum eDirection
    {
        FROM_TOP = 0,
        FROM_BOTTOM,
    }
    
    [SerializeField] private float m_moveMin;
    [SerializeField] private float m_moveMax;
    public eDirection m_curDirection = eDirection.FROM_BOTTOM;
    public float m_speed = 1.0f;
    private float m_height;

    private void Start()
    {
        if (GetComponent<Renderer>())
        {
            GetComponent<Renderer>().sortingLayerName = "FGObjects";
            // m_height stays 0 when there is no Renderer.
            m_height = GetComponent<Renderer>().GetComponent<Collider2D>().bounds.size.y;
        }
        
        // Reapplies the stored range, so a range set before Start, while m_height was still 0, is
        // clamped again using the real height.
        SetMoveMinAndMax(m_moveMin, m_moveMax);
    }

    public void SetMoveMinAndMax(float min, float max)
    {
        m_moveMin = min;
        m_moveMax = max;
        Vector3 p = transform.position;
        // A position too high is moved down and sent downward, e.g. max 5, height 1 and y 4.5 give
        // y 4; one below the minimum is raised to it and sent upward.
        if (p.y + m_height >= m_moveMax)
        {
            p.y = m_moveMax - m_height;
            m_curDirection = eDirection.FROM_TOP;
        } else if (p.y <= m_moveMin) {
            p.y = m_moveMin;
            m_curDirection = eDirection.FROM_BOTTOM;
        }

        transform.position = p;
    }

    void Update()
    {
        if (m_curDirection == eDirection.FROM_TOP)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + (-m_speed * Time.deltaTime), transform.position.z);
            if (transform.position.y <= m_moveMin) {
                m_curDirection = eDirection.FROM_BOTTOM;
            }
        }
        else if (m_curDirection == eDirection.FROM_BOTTOM)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + (m_speed * Time.deltaTime), transform.position.z);
            if (transform.position.y + m_height >= m_moveMax) {
                m_curDirection = eDirection.FROM_TOP;
            }
        }
    }
}
