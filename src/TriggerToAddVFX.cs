/*
 * On collision, loads a prefab from Resources by path, places it at the first contact point on the
 * FGVFX sorting layer, and plays its particle system.
 */
using UnityEngine;

public class TriggerToAddVFX : MonoBehaviour {
	[SerializeField]
	private string m_vfxPathAndName;
	
	public virtual void OnCollisionEnter2D(Collision2D other)
	{
		ContactPoint2D point = other.contacts[0];
		GameObject gc = Instantiate(Resources.Load(m_vfxPathAndName)) as GameObject;
		if (gc != null)
		{
			gc.transform.position = point.point;
			gc.GetComponent<Renderer>().sortingLayerName = "FGVFX";
			gc.GetComponent<ParticleSystem>().Play();
			// Lifetime is duration plus start delay; for example, a 2 s duration with a 0.5 s
			// delay removes the object after 2.5 s.
			Destroy(gc, gc.GetComponent<ParticleSystem>().duration + gc.GetComponent<ParticleSystem>().startDelay);
		}
	}
}
