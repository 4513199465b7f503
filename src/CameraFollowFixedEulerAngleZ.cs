/*
 * Keeps the camera on a straight line at a fixed angle: x follows the tracked target with a
 * horizontal offset, and y is derived from that x. SetFixedEulerAngleZ must run before
 * TrackTarget, which reads the fields it sets.
 */
using UnityEngine;

public class CameraFollowFixedEulerAngleZ : CameraFollowPolicy
{
    CameraFollow m_cf;
    Transform m_transform;

    Vector2 m_initPos;
    float m_eulerAngleZ;
    CameraFixedRatio m_ratioX;

    public CameraFollowFixedEulerAngleZ(CameraFollow cameraFollow)
    {
        m_cf = cameraFollow;
        m_transform = m_cf.transform;
    }

    public void SetFixedEulerAngleZ(Vector2 initPos, float eulerAngleZ, CameraFixedRatio ratioX)
    {
        m_initPos = initPos;
        m_eulerAngleZ = eulerAngleZ;
        m_ratioX = ratioX;
    }

    public override void TrackTarget()
    {
        if (m_cf.m_trackTarget == null)
            return;

        float l_orthographicSize = Camera.main.orthographicSize;

        Vector3 l_targetPosition = m_transform.position;
        // orthographicSize times aspect is the half view width, so with size 5, aspect 1.6 and
        // ratio 0.5 the offset is 4.
        l_targetPosition.x = m_cf.m_trackTarget.position.x + l_orthographicSize * m_ratioX.Value * Camera.main.aspect;
        // At 45 degrees, moving x 3 units from the start raises y by 3.
        l_targetPosition.y = m_initPos.y + (l_targetPosition.x - m_initPos.x) * Mathf.Tan(m_eulerAngleZ * Mathf.Deg2Rad);

        // Keeps the view's vertical half-extent inside PositionYMin and PositionYMax.
        l_targetPosition.y = Mathf.Clamp(l_targetPosition.y, m_cf.PositionYMin + l_orthographicSize, m_cf.PositionYMax - l_orthographicSize);
        m_transform.position = l_targetPosition;
    }
}
