/*
 * Calls OnExitActionZone on the parent Room the first time the GameController's character enters
 * this collider.
 */
using UnityEngine;

public class TriggerExitActionZone : Trigger
{
    Room m_room;

    void Start()
    {
        if (m_room == null)
        {
            // The Room is looked up on the direct parent only; without one, the trigger never
            // fires.
            m_room = gameObject.transform.parent.gameObject.GetComponent<Room>() as Room;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && m_isTriggered == false)
        {
            CharacterBase characterBase = other.gameObject.GetComponentInParent<CharacterBase>();

            if (characterBase == SingletonBehaviour<GameController>.Instance().GetCharacter() && m_room != null)
            {
                m_isTriggered = true;
                m_room.OnExitActionZone();
            }

        }
    }
}
