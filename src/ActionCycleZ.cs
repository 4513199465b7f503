/*
 * Moves the object around an ellipse in its parent's XY plane, at x = radius.x·cos(angle) and y =
 * radius.y·sin(angle). The angle is the start angle plus a signed offset, which Update grows by
 * speed times frame time while IsMoving. Start applies the serialized start angle in degrees,
 * which places the object at once.
 */
using UnityEngine;

public class ActionCycleZ : Action
{
    [SerializeField]
    private Vector2 m_radius;
    [SerializeField]
    private float m_radianSpeed;
    [SerializeField]
    private float m_eulerInit;


    /// <summary>
    /// Start angle in radians, set only through EulerInit.
    /// </summary>
    private float m_radianInit;
    public Vector2 Radius { get { return m_radius; } set { m_radius = value; } }
    /// <summary>
    /// Total distance travelled in radians, counted whatever the direction, so it only grows while
    /// the speed is non-zero.
    /// </summary>
    private float m_radianMoved;
    /// <summary>
    /// Signed offset added to the start angle; it shrinks when the speed is negative.
    /// </summary>
    private float m_radianCurrent;

    public float SpeedEuler
    {
        get { return Mathf.Rad2Deg * m_radianSpeed; }
        set { m_radianSpeed = Mathf.Deg2Rad * value; }
    }
    public float EulerInit
    {
        // Converts degrees to radians and moves the object straight away, even when IsMoving is
        // false.
        set
        {
            m_radianInit = Mathf.Deg2Rad * value;
            UpdatePosition();
        }
    }

    public float RadianInit { get { return m_radianInit; } }
    public float RadianMoved { get { return m_radianMoved; } }
    public float RadianCurrent { get { return m_radianCurrent; } }

    void Start()
    {
        EulerInit = m_eulerInit;
    }

    void Update()
    {
        if (IsMoving)
        {
            m_radianMoved += Time.deltaTime * Mathf.Abs(m_radianSpeed);
            m_radianCurrent += Time.deltaTime * m_radianSpeed;
            UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        // Example: radius (2, 1) at angle π/2 gives cos = 0 and sin = 1, so the local position is
        // (0, 1, 0).
        float radian = m_radianCurrent + m_radianInit;
        float x = m_radius.x * Mathf.Cos(radian);
        float y = m_radius.y * Mathf.Sin(radian);

        transform.localPosition = new Vector3(x, y, 0);
    }
}
