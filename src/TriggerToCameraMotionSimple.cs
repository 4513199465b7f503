/*
 * Multiplies the global time scale by a serialized factor whenever the Player-tagged object enters
 * this 2D trigger, keeping the previous value.
 */
using UnityEngine;

public class TriggerToCameraMotionSimple : MonoBehaviour, Resettable {
    #region Member Variables

    [SerializeField]
    float	m_gameSpeedMultiplier = 1.0f;

	float	m_timeScaleBefore = 1.0f;

    #endregion

    #region Unity Methods

    void Start () {
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
		{
			m_timeScaleBefore = Time.timeScale;
			// A factor of 0.5 on a scale of 1 gives 0.5, and each later entry multiplies again, so
			// a second entry gives 0.25.
			Time.timeScale = m_timeScaleBefore * m_gameSpeedMultiplier;
        }
    }

    #endregion

    #region Resettable

    public void Reset() {
	}

    #endregion
}
