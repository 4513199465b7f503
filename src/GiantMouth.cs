/*
 * When a Player-tagged collider enters this trigger, calls SuckDone on the Giant found on this
 * object or its parents.
 */
using UnityEngine;

public class GiantMouth : MonoBehaviour
{
    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Giant giant = GetComponentInParent<Giant>();
            if (giant)
            {
                giant.SuckDone();
            }

        }
    }    
}
