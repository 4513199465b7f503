/*
 * Starts the attached particle system and cycles its start colour through m_colorList. It switches
 * colour every m_coldTime seconds by scheduling ChangeColor again each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorChange : MonoBehaviour 
{
	public List<Color> m_colorList;
	public float m_coldTime = 1f;
	int m_colorIndex = 0;

    void Start()
	{
		// An empty list never starts the cycle.
		if (m_colorList.Count > 0)
		{
			ChangeColor();
		}
        GetComponent<ParticleSystem>().Play();
    }

	void ChangeColor()
	{
		// The modulo wraps the index: with 3 colours the order is 0, 1, 2, 0.
		Color color = m_colorList[(m_colorIndex++) % m_colorList.Count];
		GetComponent<ParticleSystem>().startColor = color;

		Invoke("ChangeColor", m_coldTime);
	}
}
