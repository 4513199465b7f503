/*
 * Hides its own object delay seconds after each enable.
 */
using UnityEngine;

public class ImageSplash : MonoBehaviour {
    public float delay = 1.2f;

    void OnEnable()
    {
        Invoke("Hide", delay);
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
