using UnityEngine;

// 重力实验室: the prop (gravity device) drops when the character passes TriggerToDropProp; from then
// on a tap flips the gravity, until the action zone ends.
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
