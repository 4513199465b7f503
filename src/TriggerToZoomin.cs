/*
 * Zooms the camera in once, when the current player character leaves this trigger; other
 * player-tagged characters are ignored.
 */
using UnityEngine;

public class TriggerToZoomin : Trigger
{
    void Awake()
    {
        m_isTriggered = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && m_isTriggered == false)
        {
		    CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();
			if (character == GameController.Instance().GetCharacter()) {
				m_isTriggered = true;
				CameraFollow.ZoomIn();
			}
        }
    }
}
