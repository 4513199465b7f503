/*
 * Controls a tentacle hazard's Spine animation and effects. Start hides every occluder and, unless
 * the object is placed UP, shows one chosen at random. Update plays the ready animation and sends
 * a close-to-tentacle player event once, when the player first comes within range.
 * KilledTheCharacter plays the grab animation, then queues a looping kill animation and shows the
 * attack object after the grab. It also pins the character to the grab target and spawns a
 * strangle effect with bubble sounds at the character.
 */
using System;
using UnityEngine;

using Spine.Unity;

public class Octopus : MonoBehaviour
{
    [SerializeField]
    private Transform[] m_occluders;
    [SerializeField]
    private SkeletonAnimation m_octopusSkeletonAnimation;
    /// <summary>
    /// The occluder picked in Start. It stays null for UP placement.
    /// </summary>
    private Transform m_occluder;

    [SerializeField]
    private Transform m_posTarget;
    [SerializeField]
    private Transform m_attackUp;
    /// <summary>
    /// The character's transform, set in KilledTheCharacter and used to position it and its effect.
    /// </summary>
    private Transform m_character;

    [SerializeField]
    private string m_animationNameKill;

    SceneObjectInfo m_sceneObjectInfo;

    /// <summary>
    /// Set once and never cleared here, so the ready animation and event fire at most once per
    /// instance.
    /// </summary>
    private bool m_isReady;
    [SerializeField]
    private string m_animationNameReady;
    [SerializeField]
    private float m_radiusToReady;

    private Transform m_transform;

    [SerializeField]
    string m_animationNameGrab;

    [SerializeField]
    private AudioClip m_soundTentacleGrab;
    [SerializeField]
    private AudioClip m_soundBubbles;

    [SerializeField]
    private string m_vfxPathAndName = "VFX/VFXTentacleStrangle";

    private void Start()
    {
        m_sceneObjectInfo = GetComponent<SceneObjectInfo>();
        
        for (int i = 0; i < m_occluders.Length; ++i)
        {
            m_occluders[i].gameObject.SetActive(false);
        }

        // An UP location leaves every occluder hidden and m_occluder null.
        if (m_sceneObjectInfo && m_sceneObjectInfo.LocationType == SceneObjectLocationType.UP)
        {
        }
        else
        {
            // The integer Range excludes its upper bound, so any index can be picked. This needs
            // at least one occluder.
            m_occluder = m_occluders[UnityEngine.Random.Range(0, m_occluders.Length)];
            m_occluder.gameObject.SetActive(true);
        }

        m_attackUp.gameObject.SetActive(false);

        m_character = null;
        m_isReady = false;
        m_transform = transform;
    }

    private void Update()
    {
        CharacterBase character = GameController.Instance().GetCharacter();
         

        // All conditions are required: a character exists, ready has not fired yet, track 0's
        // current animation is not the kill animation, and the character is within
        // m_radiusToReady.
        if (character && !m_isReady && !m_octopusSkeletonAnimation.state.GetCurrent(0).Animation.name.Equals(m_animationNameKill) &&
            Vector2.Distance(character.transform.position, m_transform.position) < m_radiusToReady)
        {
            m_isReady = true;
            m_octopusSkeletonAnimation.state.SetAnimation(0, m_animationNameReady, false);

            PlayerEventParam pep = new PlayerEventParam();
            pep.pe = RoDPlayerEvent.PE_CLOSETOTENTACLE;
            Singleton<PlayerEventMgr>.Instance().SendEvent(pep);
        }

    }

    /// <summary>
    /// Handles end events from the Spine state. When its check against the grab animation name
    /// passes, it unsubscribes itself and reveals m_attackUp.
    /// </summary>
    private void SkeletonAnimationEndEvent(Spine.AnimationState state, int trackIndex)
    {
        if (m_animationNameGrab.Equals(state.ToString()) && m_octopusSkeletonAnimation)
        {
            m_octopusSkeletonAnimation.state.End -= SkeletonAnimationEndEvent;
            m_attackUp.gameObject.SetActive(true);
        }
    }

    private void KilledTheCharacter(Killer killer)
    {
        if (m_octopusSkeletonAnimation)
        {
            // Grab plays once, and the end handler is subscribed. Then kill is queued to loop on
            // track 0 with zero delay after grab finishes.
            m_octopusSkeletonAnimation.state.SetAnimation(0, m_animationNameGrab, false);
            m_octopusSkeletonAnimation.state.End += SkeletonAnimationEndEvent;
            m_octopusSkeletonAnimation.state.AddAnimation(0, m_animationNameKill, true, 0f);
        }


        SingletonBehaviour<AudioManager>.Instance().Play(m_soundTentacleGrab, m_transform);

        m_character = GameController.Instance().GetCharacter().transform;

        if (m_character)
        {
            Vector2 posOffset = Vector2.zero;

            // For BOTTOM placement, the character is lowered by its renderer's full height. For
            // example, a target Y of 3 and a height of 2 put it at Y 1.
            if (m_sceneObjectInfo && m_sceneObjectInfo.LocationType == SceneObjectLocationType.BOTTOM)
            {
                Renderer render = m_character.GetComponent<Renderer>();

                if (render)
                {
                    posOffset.y = render.bounds.size.y;
                }
            }

            // Casting to Vector2 drops Z, so the character's Z becomes 0 when this is assigned
            // back.
            m_character.position = (Vector2)m_posTarget.position - posOffset;
        }

        GameObject vfxActor = TriggerToAddVFXR.CreateAndPlayVFX(m_vfxPathAndName, true, 0f);

        // The effect is moved to the character and the looping bubble sound is attached to it only
        // when both exist.
        if (vfxActor && m_character)
        {
            vfxActor.transform.position = m_character.position;
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundBubbles, vfxActor.transform, true);
        }
    }
}
