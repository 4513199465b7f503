/*
 * Makes a slime eye's retina follow the player's character while keeping it inside a box
 * collider's area. Start gives the eye a random uniform scale. StartMovingEyes turns off any
 * Animator on the object and enables tracking. After that, Update steps the retina toward the
 * character each frame and clamps it to the box edges. The character is fetched from the
 * GameController lazily, so tracking starts only on the frame after it is found.
 */
using UnityEngine;

public class SlimeEye : MonoBehaviour
{
    private CharacterBase m_character;

    [SerializeField]
    private float m_minScale;

    [SerializeField]
    private float m_maxScale;

    /// <summary>
    /// Stays false until StartMovingEyes is called, so Update moves nothing before then.
    /// </summary>
    private bool m_shouldUpdateEyes = false;

    [SerializeField]
    private GameObject m_retina;

    [SerializeField]
    private BoxCollider2D m_boundaries;

    float m_leftBounds = 0f;
    float m_rightBounds = 0f;
    float m_topBounds = 0f;
    float m_bottomBounds = 0f;

    void Start()
    {
        float randomScale = Random.Range(m_minScale, m_maxScale);
        gameObject.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
    }

    public void RecalcEyeBounds()
    {
        // Without a collider the last computed edges are kept; if none were ever computed, all
        // four stay at zero.
        if (m_boundaries)
        {
            m_leftBounds = m_boundaries.bounds.center.x - m_boundaries.bounds.size.x / 2;
            m_rightBounds = m_boundaries.bounds.center.x + m_boundaries.bounds.size.x / 2;
            m_topBounds = m_boundaries.bounds.center.y + m_boundaries.bounds.size.y / 2;
            m_bottomBounds = m_boundaries.bounds.center.y - m_boundaries.bounds.size.y / 2;
        }
    }

    public void StartMovingEyes()
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.enabled = false;
        }
        m_shouldUpdateEyes = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!m_character)
        {
            m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        }
        else
        {
            if (m_shouldUpdateEyes)
            {
                Vector3 startPos = m_retina.transform.position;
                // Moves at most 0.05 world units per frame. The step is not scaled by frame time,
                // so the retina's speed follows the frame rate.
                Vector3 vPos = Vector3.MoveTowards(startPos, m_character.transform.position, 0.05f);
                // Edges are recomputed every frame so they follow the collider if the eye itself
                // moves.
                RecalcEyeBounds();

                // Each axis is clamped on its own: with a left edge of 1.0 and a stepped x of 0.8,
                // x becomes 1.0 while y is handled separately.
                if (vPos.x < m_leftBounds)
                {
                    vPos.x = m_leftBounds;
                }
                else if (vPos.x > m_rightBounds)
                {
                    vPos.x = m_rightBounds;
                }

                if(vPos.y < m_bottomBounds)
                {
                    vPos.y = m_bottomBounds;
                }
                else if(vPos.y > m_topBounds)
                {
                    vPos.y = m_topBounds;
                }

                m_retina.transform.position = vPos;
            }
        }
	}
}
