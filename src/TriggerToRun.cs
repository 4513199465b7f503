/*
 * While a player is entering or staying inside, takes the character out of the water once. The
 * m_isTriggered flag from Trigger blocks any repeat, and checking on stay also catches a character
 * that was already inside.
 */
using UnityEngine;

public class TriggerToRun : Trigger {
	private void OnTriggerEnter2D(Collider2D collider)
	{
		CheckPlayerToRun(collider.gameObject);
	}
	
	
	private void OnTriggerStay2D(Collider2D collider) 
	{
		CheckPlayerToRun(collider.gameObject);	
	}
	
	private void CheckPlayerToRun(GameObject checkObject) {
		if (m_isTriggered)
		{
			return;
		}
		
		if (checkObject.CompareTag("Player"))
		{
			CharacterBase character = checkObject.GetComponentInParent<CharacterBase>();
			if(character) {
				character.GetOutOfWater();
				m_isTriggered = true;
			}
		}
	}
}
