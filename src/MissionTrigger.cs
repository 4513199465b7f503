/*
 * Checks whether a trigger entrant is tagged Player, and takes no action in that branch or in its
 * lifecycle methods.
 */
using UnityEngine;

public class MissionTrigger : MonoBehaviour {

    // Use this for initialization
    void Awake () {
    
    }

    void Start () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
        }
    }
}
