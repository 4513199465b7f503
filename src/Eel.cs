/*
 * At Start, moves this object's renderer, if it has one, to the FGObjects sorting layer.
 */
using UnityEngine;

public class Eel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		if (this.GetComponent<Renderer>())
        {
            this.GetComponent<Renderer>().sortingLayerName = "FGObjects";
        }
	}
}
