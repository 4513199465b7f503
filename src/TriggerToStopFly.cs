/*
 * When the player enters, clears the static TriggerToFly.CanFly flag and stops the character
 * flying. In the room with ID 4, it also ends the player character's SkillRepelSlime.
 */
using UnityEngine;

public class TriggerToStopFly : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
			// Cleared before the CharacterBase lookup, so it stays false even when no character is
			// found.
			TriggerToFly.CanFly = false;
            CharacterBase character = collider.gameObject.GetComponentInParent<CharacterBase>();
			
			if(character) {
				character.StopFly();

				CharacterBase myCharacter = SingletonBehaviour<GameController>.Instance().GetCharacter();
				if(myCharacter) {
					SkillRepelSlime skill = myCharacter.GetComponentInChildren<SkillRepelSlime>();
					if(skill != null && SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetRoomID() == 4)
						skill.EndActive();
				}
            }
        }
    }
}
