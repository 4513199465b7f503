using UnityEngine;

// 激光室 (the tutorial room): tap to jump over the lasers once TriggerStartJump allows it.
public class LaserRoom : JumpRoom
{
    public bool m_isTouchAvailable = false;

    public override void OnEnterRoom()
    {
        m_isTouchAvailable = false;
        base.OnEnterRoom();
    }

    public override void OnTouch(Vector3 position)
    {
        if (!m_isTouchAvailable)
        {
            return;
        }
        base.OnTouch(position);
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();
        m_isTouchAvailable = false;
        SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
    }
}
