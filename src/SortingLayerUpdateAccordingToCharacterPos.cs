/*
 * Switches this object's sorting layer each frame, depending on whether the current character is
 * above or below a reference point.
 */
using UnityEngine;

public class SortingLayerUpdateAccordingToCharacterPos : MonoBehaviour {
    private Renderer m_renderer;
    public Transform m_refPos;

    // Use this for initialization
    void Start () {
        m_renderer = GetComponent<Renderer>();
    }
	
	// Update is called once per frame
	void Update () {

        CharacterBase curCharacter = Helper.GetGameController().GetCharacter();
        if (curCharacter != null
            && m_renderer != null)
        {
            // Only the y axis counts, and a character exactly level with the reference point gets
            // the "FGObjects" layer.
            if (curCharacter.transform.position.y > m_refPos.position.y)
            {
                m_renderer.sortingLayerName = "StartPlatform";
            }
            else
            {
                m_renderer.sortingLayerName = "FGObjects";
            }
        }
        
    }
}
