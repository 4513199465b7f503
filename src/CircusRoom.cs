/*
 * Tracks how far and which way the character falls while this is the active room. LateUpdate
 * raises the peak height each frame and keeps the last nonzero horizontal direction. Entering the
 * room and landing on ground or a trampoline reset the peak to the current height, so
 * IsDropFromHighHeight measures only the drop since the last landing. Entering also hands every
 * ball the room's path nodes, and each tap goes to every ball before the click is begun.
 */
using UnityEngine;
using System.Collections.Generic;

// 马戏团: the character rides a ball along its path; a tap winds the ball back. When the character
// falls off, the ground and trampolines push it the way it fell (DropType); a fall from high up kills.
public class CircusRoom : RoomBase
{
    public enum eDropType
    {
        kForward = 0,
        kBackward,
    }

    [SerializeField]
    private float m_highHeight = 4f;

    private float m_highestY = float.NegativeInfinity;
    private eDropType m_dropType = eDropType.kForward;

    public eDropType DropType
    {
        get { return m_dropType; }
    }

    public bool IsDropFromHighHeight()
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character == null)
        {
            return false;
        }
        // Peak minus current height: with a peak of 10, a current y of 5.5 and m_highHeight of 4,
        // the drop is 4.5, so this returns true.
        return m_highestY - character.transform.position.y >= m_highHeight;
    }

    public void HandleTouchGround()
    {
        ResetDrop();
    }

    public void HandleTouchTrampoline()
    {
        ResetDrop();
    }

    public override void OnEnterRoom()
    {
        ResetDrop();
        // 球沿着路径点走 (the room's CircusBallPathNode children, in order)
        CircusBall[] balls = GetComponentsInChildren<CircusBall>();
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].SetPath(new List<Transform>(System.Array.ConvertAll(GetComponentsInChildren<CircusBallPathNode>(), node => node.transform)));
        }
        base.OnEnterRoom();
    }

    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        CircusBall[] balls = GetComponentsInChildren<CircusBall>();
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].OnTouch();
        }
        BeginClick();
    }

    private void ResetDrop()
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        // With no character the peak becomes negative infinity, so the first tracked height
        // replaces it.
        m_highestY = character != null ? character.transform.position.y : float.NegativeInfinity;
    }

    // 记录角色落下前的最高点和方向
    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Only the active room tracks, so another room's peak and direction stay as they were.
        if (SingletonBehaviour<GameController>.Instance().GetActiveRoom() != this)
        {
            return;
        }
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character == null || character.CRigidbody == null)
        {
            return;
        }
        float y = character.transform.position.y;
        if (y > m_highestY)
        {
            m_highestY = y;
        }
        float vx = character.CRigidbody.velocity.x;
        // A vx of exactly zero keeps the previous direction.
        if (vx < 0f)
        {
            m_dropType = eDropType.kBackward;
        }
        else if (vx > 0f)
        {
            m_dropType = eDropType.kForward;
        }
    }
}
