/*
 * Stops a configured AudioSource when anything triggers or collides with this object, whatever its
 * tag; if no source is set, nothing happens.
 */
using UnityEngine;

public class TriggerToStopAudio : MonoBehaviour {
    [SerializeField] private AudioSource m_stopAudioTarget;

	private void OnTriggerEnter2D(Collider2D other)
	{
		Triggering(other.gameObject);
	}
	
	private void OnCollisionEnter2D(Collision2D other)
	{
		Triggering(other.gameObject);	
	}

	private void Triggering(GameObject target) {
        if (m_stopAudioTarget != null)
        {
            m_stopAudioTarget.Stop();
        }
	}
}
