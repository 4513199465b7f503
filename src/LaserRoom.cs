using UnityEngine;

// 激光室 (the tutorial room): tap to jump over the lasers once TriggerStartJump allows it.
public class LaserRoom : RoomBase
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

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.Jump();
            BeginClick();
        }
    }

    public override void OnRelease(Vector3 position)
    {
        base.OnRelease(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.StopJump();
        }
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();
        m_isTouchAvailable = false;
        SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
    }
}
