/*
 * A SlimePillar variant that starts dripping on its first trigger entry: after a random initial
 * delay, it spawns the drip prefab at the drip point every m_dripInterval seconds from then on.
 */
using UnityEngine;

public class SlimePillarDripper : SlimePillar {
    bool m_isDripping = false;

    [SerializeField]
    GameObject m_dripPrefab =null;
    [SerializeField]
    Transform m_dripPosition = null;

    float m_dripTimer = 0f;

    [SerializeField]
    float m_dripInterval = 1.5f;

    [SerializeField]
    float m_dripSpeed = 8f;

    [SerializeField]
    float m_initialDelayMin = 0.1f;

    [SerializeField]
    float m_initialDelayMax = 0.5f;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the first entry starts the timer; later entries do not restart it.
        if (m_isDripping == false)
        {
            m_isDripping = true;

            // The first drip comes after 0.1 to 0.5 seconds with the default values.
            m_dripTimer = UnityEngine.Random.Range(m_initialDelayMin, m_initialDelayMax);
        }
    }

    protected override void Update()
    {
        // The base pillar update runs before the drip timer.
        base.Update();

        if (m_isDripping)
        {
            m_dripTimer -= UnityEngine.Time.deltaTime;
            if (m_dripTimer <= 0f)
            {
                GameObject drip = (GameObject)GameObject.Instantiate(m_dripPrefab);
                drip.transform.position = m_dripPosition.position;
                // The timer is set back to the full interval rather than adding it, so time lost
                // past zero in a frame is dropped.
                m_dripTimer = m_dripInterval;
            }
        }
    }

}
