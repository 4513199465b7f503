/*
 * On collision, instantiates the configured effect at the first contact point plus an offset. It
 * puts the effect on the FGVFX sorting layer, tints it with m_color, plays it, and destroys it
 * after delayUntilDestroy seconds.
 */
using UnityEngine;

public class TriggerToPlayVFX : MonoBehaviour {
    [SerializeField] private GameObject m_vfx;
    [SerializeField] private float delayUntilDestroy;
    [SerializeField] private Vector2 offset;
	[SerializeField] private Color m_color = Color.white;
	
	public virtual void OnCollisionEnter2D(Collision2D other)
	{
		ContactPoint2D point = other.contacts[0];
        if (m_vfx != null)
        {
            GameObject gc = Instantiate(m_vfx);
            if (gc != null)
            {
                // For example, a contact at (3, 1) with an offset of (0, 0.5) places the effect at
                // (3, 1.5).
                Vector2 newpoint = new Vector2(point.point.x + offset.x, point.point.y + offset.y);
                gc.transform.position = newpoint;
				gc.GetComponent<Renderer>().sortingLayerName = "FGVFX";
				gc.GetComponent<ParticleSystem>().startColor = m_color;
				gc.GetComponent<ParticleSystem>().Play();
				Destroy(gc, delayUntilDestroy);
			}
		}
	}
}
