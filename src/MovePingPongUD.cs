/*
 * Bobs the object up and down in local space, with y = sin(angle)·m_pingPongRadius. The angle
 * grows by m_angleVeclocity radians per second, and x and z are left as they are.
 */
using UnityEngine;

public class MovePingPongUD : MonoBehaviour 
{
    public float m_pingPongRadius = 1f;						//摆动半径
    public float m_angleVeclocity = 2f;						//角速度
    float m_angle;											//当前角度

    void Update()
    {
        m_angle += m_angleVeclocity * Time.deltaTime;

        Vector3 pos = transform.localPosition;
        // y is overwritten, not offset, so it swings between -radius and +radius around the
        // parent's origin. At velocity 2 one full swing takes about 3.14 s.
        pos.y = Mathf.Sin(m_angle) * m_pingPongRadius;

        transform.localPosition = pos;
    }
}
