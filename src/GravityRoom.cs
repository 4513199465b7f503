using UnityEngine;

// 重力实验室: the prop (gravity device) drops when the character passes TriggerToDropProp; from then
// on a tap flips the gravity, until the action zone ends; a character left upside down there (or, if
// it was still turning, at the room's exit) goes on the right way up.
public class GravityRoom : RoomBase
{
    [SerializeField]
    private Rigidbody2D m_prop;

    private bool m_canFlip = false;

    public void DropTheProp()
    {
        if (m_prop != null)
        {
            m_prop.isKinematic = false;
        }
        m_canFlip = true;
        ShowTeacher();
    }

    public override void OnTouch(Vector3 position)
    {
        if (!m_canFlip)
        {
            return;
        }
        base.OnTouch(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character && !character.IsNotControl())
        {
            character.ReverseGravity();
            BeginClick();
        }
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();
        m_canFlip = false;
        RightWayUp();
    }

    public override void OnExitRoom()
    {
        base.OnExitRoom();
        RightWayUp();
    }

    // ReverseGravity is ignored while the character still turns from a flip
    void RightWayUp()
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character && character.CRigidbody.gravityScale < 0f)
        {
            character.ReverseGravity();
        }
    }

    public override void Reset()
    {
        m_canFlip = false;
        if (m_prop != null)
        {
            m_prop.isKinematic = true;
        }
        base.Reset();
    }
}
