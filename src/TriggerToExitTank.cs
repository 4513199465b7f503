/*
 * When a Player-tagged collider with a CharacterBase parent leaves the trigger, takes the
 * character out of the tank and disables this trigger, so it fires once until Reset reactivates
 * it.
 */
using UnityEngine;

public class TriggerToExitTank : MonoBehaviour, Resettable {
	private void OnTriggerExit2D(Collider2D collider)
	{
		CheckPlayerToRun(collider.gameObject);
	}
	
	private void CheckPlayerToRun(GameObject checkObject) {
		if (checkObject.CompareTag("Player"))
		{
			CharacterBase character = checkObject.GetComponentInParent<CharacterBase>();
			if(character)
			{
				character.GetOutOfTank();
				gameObject.SetActive( false );
			}
		}
	}
    
	public void Reset()
    {
		gameObject.SetActive( true );
	}
}
