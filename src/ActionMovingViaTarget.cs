/*
 * Shifts the object by a fraction of the target's movement each frame, so it echoes the target's
 * motion scaled by m_ratio rather than moving toward it.
 */
using UnityEngine;

public class ActionMovingViaTarget : Action 
{
    [SerializeField]
    private Transform m_target;
    /// <summary>
    /// Recording the target's position here stops its existing offset from being applied as a jump
    /// on the next frame.
    /// </summary>
    public Transform Target { set { m_target = value; m_lastPositionTarget = m_target.position; } }

    private Transform m_transform;
    private Vector3 m_lastPositionTarget;
    [SerializeField]
    private float m_ratio = 0.5f;

    void Start()
    {
        m_transform = transform;
        if (m_target)
        {
            m_lastPositionTarget = m_target.position;
        }
    }

    void Update()
    {
        // While paused the last position is not refreshed, so on resume the target's whole
        // movement during the pause is applied in one frame.
        if (!IsMoving) return;
        if (m_target == null) return;

        // Example: with ratio 0.5, a target that moves 2 units moves this object 1 unit.
        m_transform.position += (m_target.position - m_lastPositionTarget) * m_ratio;
        m_lastPositionTarget = m_target.position;
    }
}
