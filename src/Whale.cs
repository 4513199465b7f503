/*
 * Navigate stores a target and starts the swim animation; from then on Update moves the whale each
 * frame toward a point offset from that target, at most m_speed units per second and without
 * overshooting it.
 */
using UnityEngine;

// 鲸鱼: once the character passes its trigger it swims along beside it (WhaleTrigger).
public class Whale : MonoBehaviour
{
    [SerializeField]
    private float m_speed = 6f;
    [SerializeField]
    private Vector2 m_offset = new Vector2(-3f, -1.5f);
    [SerializeField]
    private Animator m_animator;

    private Transform m_target;

    public void Navigate(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        m_target = target.transform;
        if (m_animator != null)
        {
            m_animator.Play("swim");
        }
    }

    void Update()
    {
        if (m_target == null)
        {
            return;
        }
        Vector3 destination = m_target.position + (Vector3)m_offset;
        // Keeps the whale's own z so only x and y follow; e.g. a target at (10, 2) with the
        // default offset gives (7, 0.5).
        destination.z = transform.position.z;
        transform.position = Vector3.MoveTowards(transform.position, destination, m_speed * Time.deltaTime);
    }
}
