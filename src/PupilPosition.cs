/*
 * Moves a pupil within an ellipse around its parent's origin so it points at a target, which
 * defaults to the player character.
 */
using UnityEngine;

public class PupilPosition : MonoBehaviour {
    [SerializeField]
    private Transform m_lookAtTarget = null;
    /// <summary>
    /// Looks up the character lazily and caches it once found; until then it returns null and
    /// Update does nothing.
    /// </summary>
    public Transform LookAtTarget
    {
        get
        {
            if (m_lookAtTarget == null)
            {
                CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
                if (character != null)
                {
                    m_lookAtTarget = character.transform;
                }
            }

            return m_lookAtTarget;
        }
    }

    [SerializeField]
    private float m_offsetRatioX = 0f, m_offsetRatioY = 0f;

    private Transform m_transform = null;
    void Start () {
	    m_transform = transform;
    }
	
	// Update is called once per frame
	void Update () {
        if (LookAtTarget == null)
            return;

        // Resets to the eye's centre first so the direction is measured from there, not from last
        // frame's offset.
        m_transform.localPosition = Vector2.zero;
        Vector2 dif = LookAtTarget.position - m_transform.position;

        float rad = Mathf.Atan2(dif.y, dif.x);
        // The offset lies on an ellipse with radii m_offsetRatioX and m_offsetRatioY; a target
        // straight right gives (m_offsetRatioX, 0), and one straight up gives (0, m_offsetRatioY).
        m_transform.localPosition = new Vector2(m_offsetRatioX * Mathf.Cos(rad), m_offsetRatioY * Mathf.Sin(rad));
	}
}
