/*
 * When the player enters, turns off slow fall on the linked TriggerToFall and points the
 * character's god-mode skills to the right. It then detaches the umbrella and shows the letterbox.
 * Both SkillGodMode and GodModeBase are checked, so either kind of god mode is redirected.
 */
using UnityEngine;

public class TriggerToStopFall : MonoBehaviour
{
    [SerializeField]
    private float m_speedFall;

    [SerializeField]
    private TriggerToFall m_triggerToFall;

    //--------------------------------------------------------------------------
    // Private Method
    //--------------------------------------------------------------------------
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // The TriggerToFall link is optional; without it, only the character and the UI are
            // changed.
            if (m_triggerToFall != null) {
                m_triggerToFall.CanSlowFall = false;
            }
            
            CharacterBase character = collider.gameObject.GetComponentInParent<CharacterBase>();
            SkillGodMode god = character.GetComponent<SkillGodMode>();
            
            if (god && god.IsGod)
            {
                god.SetDirection(Vector3.right);
            }

            GodModeBase skillGodMode = character.GetComponent<GodModeBase>();

            if (skillGodMode && skillGodMode.IsGod())
            {
                skillGodMode.SetDirection(Vector3.right);
            }

            if (character != null)
            {
                character.DetachUmbrella();
            }

            SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
        }
    }
}
