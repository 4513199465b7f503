/*
 * Boosts the speed of the zipline hook when a Player-tagged object enters, and plays the boost's
 * active animation.
 */
using UnityEngine;

public class ZiplineBoost : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The entering collider may be the hook itself, which ZiplineHookTrigger tags Player,
            // or part of the character, whose hook is fetched instead.
            ZiplineHook hook = other.gameObject.GetComponent<ZiplineHook>();
            if (hook != null)
            {
                hook.BoostSpeed();
            }
            else
            {
                CharacterBase playerBase = other.gameObject.GetComponentInParent<CharacterBase>();
                if (playerBase != null)
                {
                    hook = playerBase.GetZiplineHook();
                    if (hook != null)
                    {
                        hook.BoostSpeed();
                    }
                }
            }
            // The animation plays even when no hook was found.
            m_animator.Play("ziplineBoostActive");
        }
    }
}
