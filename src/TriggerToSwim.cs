/*
 * On entry, puts a controllable player into the water at this trigger's Y position, then shows the
 * room's teacher and hides the letterbox. While the player stays inside but is not swimming, it
 * retries DropInWater each time the stay timer reaches half a second. m_player remembers the last
 * character that entered, so the stay handler acts only after an entry.
 */
using UnityEngine;

public class TriggerToSwim : MonoBehaviour {
    protected CharacterBase m_player;
    protected float m_stayTimer;

    [SerializeField] private float m_diveMultiplier = 1;
	
	//--------------------------------------------------------------------------
	// Private Method
	//--------------------------------------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.CompareTag("Player"))
		{
			CharacterBase character = collider.gameObject.GetComponentInParent<CharacterBase>();
			if(character) {
                // Stored before the dead check, so a dead player still becomes m_player; the stay
                // handler then skips it for as long as it stays dead.
                m_player = character;
                if(m_player.IsDead() || m_player.IsNotControl()) {
                    return;
                }

				character.DropInWater(gameObject.transform.position.y, m_diveMultiplier);
				
				RoomBase room = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as RoomBase;
				if(room) {
					room.ShowTeacher();
					SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();
				}
			}
		}
	}

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            if(m_player) {
                if (m_player.IsDead() || m_player.IsNotControl())
                {
                    return;
                }

                if (m_player.GetState() != CharacterBase.eCharacterState.STATE_SWIMMING)
                {
                    // The timer is cleared only at the threshold, not on exit, so 0.3 s on one
                    // visit and 0.2 s on the next add up to a retry.
                    m_stayTimer += Time.deltaTime;
                    if (m_stayTimer >= 0.5f)
                    {
                        m_stayTimer = 0;
                        m_player.DropInWater(gameObject.transform.position.y, m_diveMultiplier);
                    }
                }
            }
        }
    }
}
