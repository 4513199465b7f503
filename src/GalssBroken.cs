/*
 * Plays the shatter effect, sound and a camera shake when the player touches the glass, and hides
 * the effect and stops the sound whenever the object is disabled, so it starts clean when reused.
 */
using UnityEngine;

public class GalssBroken : MonoBehaviour {
    [SerializeField]
    ParticleSystem m_vfx;

    [SerializeField]
    AudioClip _SFX;

    [SerializeField]
    AudioSource m_audioSource;

	void OnDisable()
	{
		Reset ();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.CompareTag ("Player")) {
			if (m_vfx != null) {
				m_vfx.gameObject.SetActive (true);
				m_vfx.Play (true);
				m_audioSource.Play ();
                // shake
                CameraFollow.Shake(CameraFollow.eShakeType.SHAKE_TYPE_GET_OUT_OF_GLASS);

            }

            // When a clip is set, it replaces the source's clip and is played as well.
            if (_SFX)
            {
                m_audioSource.clip = _SFX;
                m_audioSource.Play();
            }
        }
    }

    public void Reset()
    {
        if (m_vfx != null)
        {
            m_vfx.gameObject.SetActive(false);
        }

        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }
    }
}
