/*
 * Plays the attached particle system and, half a second later, hands this GameObject to the
 * callback passed to Play.
 */
using UnityEngine;

public class UIGameOverScoreFX : MonoBehaviour {
    private System.Action<GameObject> callback;

    public void Play(System.Action<GameObject> callback) {
        this.callback = callback;

        var ps = GetComponent<ParticleSystem>();
        ps.Play();

        // Invoke looks up PlayOver by name, so the method must keep that name.
        Invoke("PlayOver", 0.5f);
    }

    public void PlayOver() {
        if (callback != null) {
            callback(gameObject);
        }
    }
}
