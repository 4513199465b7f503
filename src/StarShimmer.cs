/*
 * Pulses the tiled sprite's alpha between 0.3 and 0.6 and back every two seconds, keeping its
 * colour white.
 */
using UnityEngine;

public class StarShimmer : MonoBehaviour
{
    [SerializeField]
    private tk2dTiledSprite m_sprite;
	
	// Update is called once per frame
	void Update ()
    {
	    if(m_sprite)
        {
            Color newColor = Color.white;
            newColor.a = Mathf.Lerp(0.3f, 0.6f, Mathf.PingPong(Time.time, 1));
            m_sprite.color = newColor;
        }
	}
}
