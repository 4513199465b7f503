/*
 * Plays the Spine animation named in m_animationName once, without looping, when the
 * GameController's character comes closer than m_distance. Reset clears the played flag and
 * returns the skeleton to its setup pose so the animation can fire again.
 */
using UnityEngine;

public class AniPlayerBaseDistance : MonoBehaviour, Resettable
{
    [SerializeField]
    private float m_distance;
    [SerializeField]
    private string m_animationName;

    private Spine.Unity.SkeletonAnimation m_skeletonAnimation;
    /// <summary>
    /// Once set, Update skips all checks until Reset clears it.
    /// </summary>
    private bool m_isPlayed;

    public AniPlayerBaseDistance()
    {
    }

    public void Reset()
    {
        m_isPlayed = false;

        if (m_skeletonAnimation)
        {
            m_skeletonAnimation.skeleton.SetToSetupPose();
        }
    }

    private void Start()
    {
        if (m_skeletonAnimation == null)
        {
            m_skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
        }

        m_isPlayed = false;
    }

    private void Update()
    {
        if (m_isPlayed)
            return;
        if (null == GameController.Instance())
            return;
        CharacterBase character = GameController.Instance().GetCharacter();
        if (character)
        {
            float distance = Vector3.Distance(character.transform.position, transform.position);
            // The comparison is strict, so with m_distance 3 a distance of exactly 3 does not
            // trigger.
            if (distance < m_distance)
            {
                // Setting the animation on track 0 replaces whatever that track was playing.
                m_skeletonAnimation.state.SetAnimation(0, m_animationName, false);
                m_isPlayed = true;
            }
        }
    }
}
