/*
 * Works like the Y variant, but fires once the target's x is at least m_offset beyond this
 * object's x.
 */
using UnityEngine;

public class TriggerActionsBasePositionX : TriggerActionsBasePositionY
{

    protected override bool CanBeTriggered()
    {
        float gapX = m_target.position.x - m_transform.position.x;
        return gapX >= m_offset;
    }
}
