/*
 * Rewrites only x each frame, leaving y and z as they are. m_time grows only while IsMoving, so a
 * stop and restart resumes the same phase, and it starts at the center.
 */
using UnityEngine;

// 左右正弦摆动: x swings around PositionCenter by RadiusMove, SpeedMove radians a second.
public class MovePingPongLRSin : MonoBehaviour
{
    public Vector3 PositionCenter;
    public float RadiusMove = 1f;
    public float SpeedMove = 1f;
    public bool IsMoving = false;

    private float m_time = 0f;

    void Update()
    {
        if (!IsMoving)
        {
            return;
        }
        m_time += Time.deltaTime;
        Vector3 position = transform.position;
        position.x = PositionCenter.x + Mathf.Sin(m_time * SpeedMove) * RadiusMove;
        transform.position = position;
    }
}
