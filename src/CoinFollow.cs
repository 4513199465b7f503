/*
 * Locks onto the first SkillImproveCoin region it touches and moves toward that region's transform
 * each frame. Clearing the target, by ResetTarget or on disable, stops the coin where it is.
 */
using UnityEngine;

// 金币吸附: a coin touched by a coin-skill region (SkillImproveCoin) flies to the character until picked up.
public class CoinFollow : MonoBehaviour
{
    [SerializeField]
    private float m_speed = 15f;

    private Transform m_target;

    public bool IsFollowingCoin
    {
        get { return m_target != null; }
    }

    public void ResetTarget()
    {
        m_target = null;
    }

    void OnDisable()
    {
        m_target = null;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (m_target != null)
        {
            return;
        }
        SkillImproveCoin skill = other.GetComponentInParent<SkillImproveCoin>();
        if (skill != null)
        {
            m_target = skill.transform;
        }
    }

    void Update()
    {
        if (m_target == null)
        {
            return;
        }
        // MoveTowards never overshoots the target; at 15 units a second and 60 frames a second,
        // the coin moves 0.25 units a frame.
        transform.position = Vector3.MoveTowards(transform.position, m_target.position, m_speed * Time.deltaTime);
    }
}
