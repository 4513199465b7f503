/*
 * Plays an animation chosen by the tag of whatever enters or hits this object, once until
 * ResetTrigger re-arms it; when the player sets off the signboard-drop animation, the parent room
 * is told through OnTrigger.
 */
using System;
using UnityEngine;

public class TriggerToPlayAniCommon : Trigger
{

    // >>>
    // set Animation
    private const String ANI_NAME_SIGN_BOARD_DROP_TUTORIAL = "SignBoardDrop";
    // <<<

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private ValuePairs m_tagAndAnimationName;

    private RoomBase m_roomBase;

    public void ResetTrigger()
    {
        Reset();
    }

    // Use this for initialization
    private void Start()
    {
        if (m_animator == null)
        {
            m_animator = GetComponent<Animator>();
        }
        if (m_roomBase == null)
        {
            m_roomBase = transform.GetComponentInParent<RoomBase>();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Triggering(other.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        Triggering(other.gameObject);
    }

    private void Triggering(GameObject target)
    {
        if (m_isTriggered)
        {
            return;
        }

        if (m_animator)
        {
            String aniName = m_tagAndAnimationName.GetNameBaseTargetTag(target.tag);
            // A null name means the tag has no mapping, so the trigger stays armed for the next
            // contact.
            if (aniName != null)
            {
                // Root motion is turned off so the clip does not move the object's transform.
                m_animator.applyRootMotion = false;
                m_animator.Play(aniName);
                m_isTriggered = true;
                
                if (target.CompareTag("Player"))
                {
                    // Needs the room found in Start; without it the animation still plays but no
                    // room is notified.
                    if(aniName.Equals(ANI_NAME_SIGN_BOARD_DROP_TUTORIAL) && m_roomBase)
                    {
                        m_roomBase.OnTrigger(this.gameObject);
                    }
                }
            }
        }
    }
}
