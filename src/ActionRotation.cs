/*
 * Spins the object while IsMoving, at m_eulerAngles degrees per second around each axis.
 */
using UnityEngine;

public class ActionRotation : Action 
{
    private Transform m_transform;

    [SerializeField]
    private Vector3 m_eulerAngles;
    public Vector3 EulerAnglesSpeed { get { return m_eulerAngles; } set { m_eulerAngles = value; } }

    void Awake()
    {
        m_transform = transform;
    }

    void Update()
    {
        if (IsMoving)
        {
            // The rotation is scaled by frame time, and Transform.Rotate uses local space by
            // default.
            m_transform.Rotate(m_eulerAngles * Time.deltaTime);
        }
    }
}
