/*
 * Once a living player character's x reaches this object's x, assigns the character as the
 * Follower's target, then stops checking until Reset.
 */
using UnityEngine;

public class SetFollowerTarget : MonoBehaviour
{

    [SerializeField]
    private Follower m_follower = null;
    private bool m_isTriggered = false;

    /// <summary>
    /// Only re-arms the trigger; the follower's current target is left unchanged.
    /// </summary>
    public void Reset()
    {

        m_isTriggered = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isTriggered)
            return;

        if (m_follower)
        {
            GameController gameController = SingletonBehaviour<GameController>.Instance();

            if (gameController != null)
            {

                CharacterBase character = gameController.GetCharacter();
                if (character && !character.IsDead()) //player position x が自分に追いついたら
                {
                    // Uses >=, so a character spawned at or past this x triggers on the first
                    // frame.
                    if (character.transform.position.x >= transform.position.x)
                    {
                        m_follower.Target = (character.transform);
                        m_isTriggered = true;
                    }
                }
            }
        }
    }
}
