/*
 * At start, activates exactly one of two objects with even odds and deactivates the other.
 */
using UnityEngine;

public class RandomDeactivate : MonoBehaviour {

    public GameObject obj1;
    public GameObject obj2;
	// Use this for initialization
	void Start () {
        // The integer maximum is exclusive, so rand is 0 or 1.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            obj1.SetActive(true);
            obj2.SetActive(false);
        }
        else
        {
            obj1.SetActive(false);
            obj2.SetActive(true);
        }
	}
}
