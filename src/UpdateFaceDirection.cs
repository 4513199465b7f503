/*
 * Tracks whether an object faces left from its horizontal movement and raises OnChangeDirection
 * with the new value on each flip. Update compares x with the last recorded position, flips when
 * the movement opposes the current facing, and records the position on any change in x.
 * ChangeDirection forces a flip from outside.
 */
using UnityEngine;

public class UpdateFaceDirection : MonoBehaviour
{
    private Transform m_transform;
    private Vector2 m_lastPos;
    /// <summary>
    /// Starts false, so the object counts as facing right until it moves left.
    /// </summary>
    private bool m_isFaceLeft;

    public event DelegateVB OnChangeDirection;

    public bool IsFaceLeft
    {
        get{ return m_isFaceLeft; }
    }

    void Awake()
    {
        m_transform = transform;
        m_lastPos = m_transform.position;
    }

    public void ChangeDirection()
    {
        DoChangeDirection();
        
        // Refreshing m_lastPos means Update judges only the movement made after the forced flip.
        if (!m_lastPos.Equals(m_transform.position))
        {
            m_lastPos = m_transform.position;
        }

    }

    private void DoChangeDirection()
    {
        m_isFaceLeft = !m_isFaceLeft;

        if (OnChangeDirection != null)
        {
            OnChangeDirection(m_isFaceLeft);
        }
    }

	// Update is called once per frame
	void Update () {
        if (m_transform.position.x > m_lastPos.x)
        {
            if (m_isFaceLeft){
                DoChangeDirection();
            }
            m_lastPos = m_transform.position;
        }
        else if (m_transform.position.x < m_lastPos.x)
        {
            if (!m_isFaceLeft){
                DoChangeDirection();
            }
            m_lastPos = m_transform.position;
        }
	}
}
