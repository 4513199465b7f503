/*
 * Deactivates itself in Awake, so other code must activate it first. Once active, it sets its flag
 * once, when the character that GameController reports as the player's enters; other Player-tagged
 * objects are ignored.
 */
using UnityEngine;

public class TriggerToLoadNextRoom : Trigger {
	private void Awake() {
		m_isTriggered = false;
		gameObject.SetActive(false);
	}
	
	private void OnTriggerEnter2D( Collider2D other ) {
		if( (other.gameObject.CompareTag("Player")) && ! m_isTriggered ) {
			CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();

			if(character == SingletonBehaviour<GameController>.Instance().GetCharacter()) {
				m_isTriggered = true;
			}
		}
	}

}
