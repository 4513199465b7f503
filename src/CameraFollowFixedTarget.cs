/*
 * Snaps the camera onto a target, then lets each axis that is not fixed follow the tracked target
 * with an offset scaled from the view's half-size. SetFixedTarget must run before TrackTarget.
 */
using UnityEngine;

public class CameraFollowFixedTarget : CameraFollowPolicy
{
    CameraFollow m_cf;
    Transform m_transform;

    bool m_isFixedX;
    bool m_isFixedY;
    CameraFixedRatio m_ratioX;
    CameraFixedRatio m_ratioY;

    public CameraFollowFixedTarget(CameraFollow cameraFollow)
    {
        m_cf = cameraFollow;
        m_transform = m_cf.transform;
    }

    public void SetFixedTarget(Transform target, bool isFixedX, CameraFixedRatio ratioX, bool isFixedY, CameraFixedRatio ratioY)
    {
        // Copies all three components, including z, at once.
        m_transform.position = target.position;
        m_isFixedX = isFixedX;
        m_isFixedY = isFixedY;
        m_ratioX = ratioX;
        m_ratioY = ratioY;
    }

    public override void TrackTarget()
    {
        if (m_cf.m_trackTarget == null)
            return;

        float l_orthographicSize = Camera.main.orthographicSize;

        Vector3 l_targetPosition = m_transform.position;
        if (!m_isFixedX)
            l_targetPosition.x = m_cf.m_trackTarget.position.x + l_orthographicSize * m_ratioX.Value * Camera.main.aspect;
        if (!m_isFixedY)
            l_targetPosition.y = m_cf.m_trackTarget.position.y + l_orthographicSize * m_ratioY.Value;

        // Clamping applies even when y is fixed, so a fixed y outside the allowed band is still
        // moved back into it.
        l_targetPosition.y = Mathf.Clamp(l_targetPosition.y, m_cf.PositionYMin + l_orthographicSize, m_cf.PositionYMax - l_orthographicSize);
        m_transform.position = l_targetPosition;
    }
}
