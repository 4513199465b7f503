/*
 * Tints the capsule's glass sprites: Cooldown fades them from white to magenta in a coroutine, and
 * ClearCooldown stops that fade and sets them back to white. Start must have collected the sprites
 * first, or both calls change nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainCapsule : MonoBehaviour
{
    private List<SpriteRenderer> glassRenderers = new List<SpriteRenderer>();

	// Use this for initialization
	void Start () {
        glassRenderers.Clear();

        // Checks only the children named cylinder_glass1 and cylinder_glass2; a missing child or
        // one without a SpriteRenderer is skipped.
        for (int i = 1; i < 3; i++)
        {
            Transform container = this.transform.Find(String.Format("cylinder_glass{0}", i));
            if (container != null)
            {
                SpriteRenderer glassRenderer = container.GetComponent<SpriteRenderer>();
                if (glassRenderer != null)
                {
                    glassRenderers.Add(glassRenderer);
                }
            }
        }
	}

    public void ClearCooldown()
    {
        // Stopping by the same string name that Cooldown starts it with is what halts a running
        // fade.
        StopCoroutine("lerpcolor");
        foreach (SpriteRenderer glassRenderer in glassRenderers)
        {
            glassRenderer.color = Color.white;
        }
    }

    public void Cooldown()
    {
        StartCoroutine("lerpcolor");
    }

    IEnumerator lerpcolor ()
	{
		float lerptime = 0f;
		Color lerpMagenta = Color.magenta;

        if (glassRenderers.Count > 0)
        {
            while (true)
            {
                lerpMagenta = Color.Lerp(Color.white, Color.magenta, lerptime);
                foreach (SpriteRenderer item in glassRenderers)
                {
                    item.color = lerpMagenta;
                }

                if (lerpMagenta.Equals(Color.magenta))
                {
                    break;
                }

                // Adding half the frame time per step makes the fade take about two seconds;
                // Color.Lerp clamps at 1, so the colour then equals magenta exactly and the loop
                // ends.
                lerptime += Time.deltaTime / 2;
                yield return null;
            }
        }
		yield return 0;
	}

}
