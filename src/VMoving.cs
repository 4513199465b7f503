/*
 * Moves this object back and forth along one axis between a fixed origin and origin ± m_distance,
 * at m_speed units per second. Start turns m_direction into a start position, a stored origin and
 * a first leg kept in m_curDirection. The INIT_MIDDLE values start halfway along the span and are
 * rewritten to plain FROM_TOP or FROM_BOTTOM, the only vertical cases Update handles. Each frame,
 * Update moves along the current leg and flips m_curDirection once the position reaches the far
 * end or the origin. Because Start reads m_direction and m_distance, set them before it runs.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class VMoving : MonoBehaviour
{
    public enum eDirection
    {
        FROM_TOP = 0,
        FROM_BOTTOM = 1,
        FROM_TOP_INIT_MIDDLE = 2,
        FROM_BOTTOM_INIT_MIDDLE = 3,
        FROM_LEFT = 4,
        FROM_RIGHT = 5
    }

    [SerializeField]
    public eDirection m_direction;

    /// <summary>
    /// This is the leg now being travelled: FROM_TOP moves down, FROM_BOTTOM moves up, FROM_LEFT
    /// moves right and FROM_RIGHT moves left.
    /// </summary>
    private eDirection m_curDirection;

    /// <summary>
    /// This is the upper end of the span for FROM_TOP and the lower end for FROM_BOTTOM; it is set
    /// once in Start.
    /// </summary>
    private float m_originPositionY;

    /// <summary>
    /// This is the left end of the span for FROM_LEFT and the right end for FROM_RIGHT.
    /// </summary>
    private float m_originPositionX;

    [SerializeField]
    public float m_distance = 1.0f;

    [SerializeField]
    public float m_speed = 1.0f;

    // Use this for initialization
    private void Start()
    {
        // The placed y becomes the bottom, and the first leg goes up.
        if (m_direction == eDirection.FROM_BOTTOM)
        {
            m_curDirection = eDirection.FROM_BOTTOM;
            m_originPositionY = this.transform.position.y;
        }
        else if (m_direction == eDirection.FROM_TOP)
        {
            m_curDirection = eDirection.FROM_TOP;
            // The object is lifted by m_distance and that height becomes the top, so it descends
            // back to its placed y. Placed at y 2 with a distance of 3, it starts at 5 and swings
            // between 5 and 2.
            m_originPositionY = this.transform.position.y + m_distance;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_distance, this.transform.position.z);
        }
        else if (m_direction == eDirection.FROM_TOP_INIT_MIDDLE)
        {
            // The direction is rewritten to FROM_TOP so Update takes that branch. The top is still
            // y + distance, but the object starts halfway: with y 2 and a distance of 3, the top
            // is 5, it starts at 3.5 and moves down first.
            m_direction = eDirection.FROM_TOP;
            m_curDirection = eDirection.FROM_TOP;
            m_originPositionY = this.transform.position.y + m_distance;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_distance / 2.0f, this.transform.position.z);
        }
        else if (m_direction == eDirection.FROM_BOTTOM_INIT_MIDDLE)
        {
            // The direction is rewritten to FROM_BOTTOM, the origin stays at the placed y, and the
            // object starts at y + distance/2 moving up toward y + distance.
            m_direction = eDirection.FROM_BOTTOM;
            m_curDirection = eDirection.FROM_BOTTOM;
            m_originPositionY = this.transform.position.y;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_distance / 2.0f, this.transform.position.z);
        }
        else if (m_direction == eDirection.FROM_LEFT)
        {
            // The placed x becomes the left end, and the first leg moves right.
            m_curDirection = eDirection.FROM_LEFT;
            m_originPositionX = this.transform.position.x;
        }
        else if (m_direction == eDirection.FROM_RIGHT)
        {
            m_curDirection = eDirection.FROM_RIGHT;
            m_originPositionX = this.transform.position.x + m_distance;
            // The object is shifted right by m_distance and that x becomes the right end, so it
            // swings between the shifted x and its placed x, moving left first.
            this.transform.position = new Vector3(this.transform.position.x + m_distance, this.transform.position.y, this.transform.position.z);
        }
    }
    // Update is called once per frame
    private void Update()
    {
        // Each frame moves by m_speed * deltaTime. Ends are tested with <= and >= after the move,
        // so the object can pass an end by up to one step before turning; a speed of 0 never moves
        // it.
        if (m_direction == eDirection.FROM_TOP)
        {
            if (m_curDirection == eDirection.FROM_TOP)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + -m_speed * Time.deltaTime, this.transform.position.z);
                // The FROM_TOP span is origin - distance up to origin.
                if (this.transform.position.y <= m_originPositionY - m_distance)
                {
                    m_curDirection = eDirection.FROM_BOTTOM;
                }
            }
            else if (m_curDirection == eDirection.FROM_BOTTOM)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_speed * Time.deltaTime, this.transform.position.z);
                if (this.transform.position.y >= m_originPositionY)
                {
                    m_curDirection = eDirection.FROM_TOP;
                }
            }
        }
        else if (m_direction == eDirection.FROM_BOTTOM)
        {
            // The FROM_BOTTOM span is origin up to origin + distance.
            if (m_curDirection == eDirection.FROM_TOP)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + -m_speed * Time.deltaTime, this.transform.position.z);
                if (this.transform.position.y <= m_originPositionY)
                {
                    m_curDirection = eDirection.FROM_BOTTOM;
                }
            }
            else if (m_curDirection == eDirection.FROM_BOTTOM)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_speed * Time.deltaTime, this.transform.position.z);
                if (this.transform.position.y >= m_originPositionY + m_distance)
                {
                    m_curDirection = eDirection.FROM_TOP;
                }
            }
        }
        else if (m_direction == eDirection.FROM_LEFT)
        {
            if (m_curDirection == eDirection.FROM_LEFT)
            {
                this.transform.position = new Vector3(this.transform.position.x + m_speed * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                // The FROM_LEFT span is origin up to origin + distance.
                if (this.transform.position.x >= m_originPositionX + m_distance)
                {
                    m_curDirection = eDirection.FROM_RIGHT;
                }
            }
            else if (m_curDirection == eDirection.FROM_RIGHT)
            {
                this.transform.position = new Vector3(this.transform.position.x + -m_speed * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                if (this.transform.position.x <= m_originPositionX)
                {
                    m_curDirection = eDirection.FROM_LEFT;
                }
            }
        }
        else if (m_direction == eDirection.FROM_RIGHT)
        {
            if (m_curDirection == eDirection.FROM_LEFT)
            {
                this.transform.position = new Vector3(this.transform.position.x + m_speed * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                if (this.transform.position.x >= m_originPositionX)
                {
                    m_curDirection = eDirection.FROM_RIGHT;
                }
            }
            else if (m_curDirection == eDirection.FROM_RIGHT)
            {
                this.transform.position = new Vector3(this.transform.position.x + -m_speed * Time.deltaTime, this.transform.position.y, this.transform.position.z);
                // The FROM_RIGHT span is origin - distance up to origin.
                if (this.transform.position.x <= m_originPositionX - m_distance)
                {
                    m_curDirection = eDirection.FROM_LEFT;
                }
            }
        }
    }
}
