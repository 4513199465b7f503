/*
 * Receives pointer clicks through IPointerClickHandler but takes no action on them, nor in Awake
 * or Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class KAIScreen : MonoBehaviour, IPointerClickHandler 
{
    public void OnPointerClick(PointerEventData peData)
    {
    }

    void Awake()
    {
    }

	// Use this for initialization
	void Start () 
    {
    }
}
