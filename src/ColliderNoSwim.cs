/*
 * Shared flag that turns swimming off once a Player-tagged collision hits any such zone, ending a
 * swim already in progress; it stays off for all instances until the static Reset.
 */
using UnityEngine;

public class ColliderNoSwim : MonoBehaviour
{
    private static bool m_canSwim = true;

	public static bool CanSwim()
	{
		return m_canSwim;
	}
	
	public static void Reset()
	{
		m_canSwim = true;
	}


    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            m_canSwim = false;
            CharacterBase player = SingletonBehaviour<GameController>.Instance().GetCharacter();
            if (player && player.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING)
            {
                player.StopSwimDive();
            }
        }
    }
}
