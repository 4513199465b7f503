/*
 * On any trigger or collision, whatever the other object is, plays the configured clip on this
 * object's AudioSource; each hit restarts the clip from the beginning.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TriggerToPlayAudio : MonoBehaviour {
    [SerializeField] private AudioClip audioToPlay;

	private void OnTriggerEnter2D(Collider2D other)
	{
		Triggering(other.gameObject);
	}
	
	private void OnCollisionEnter2D(Collision2D other)
	{
		Triggering(other.gameObject);	
	}

	private void Triggering(GameObject target) {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.clip = audioToPlay;
        audio.Play();
	}
}
