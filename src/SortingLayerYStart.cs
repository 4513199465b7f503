/*
 * Sets the renderer's sorting order once at start from its height, so y 2.35 gives order 235.
 */
using UnityEngine;


[ExecuteInEditMode]
public class SortingLayerYStart : MonoBehaviour {
    	
	void Start()
	{
	    if ( GetComponent<Renderer>() )
	    {
            GetComponent<Renderer>().sortingOrder = (int)(100f*transform.position.y);
        }
	}
}
