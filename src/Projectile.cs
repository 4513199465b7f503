/*
 * Moves a fireball in a straight line at the speed set from outside and, on Start, loads its trail
 * effect from Resources onto m_vfxPostion. KilledTheCharacter plays an explosion just above the
 * player and a burn sound at the player.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	[SerializeField] private string m_vfxPathAndName;
	[SerializeField] private Transform m_vfxPostion;
	[SerializeField] private AudioClip m_soundBurntByFireball;
	public Vector2 Speed
	{
		set { m_speed = value; }
	}
	
	private Vector2 m_speed;
	
	private void Start()
	{
		GameObject effect = Instantiate(Resources.Load(m_vfxPathAndName)) as GameObject;
		
		//play effect
		if(effect != null)
		{
			effect.transform.parent = m_vfxPostion;
			effect.transform.localPosition = Vector2.zero;
			effect.GetComponent<Renderer>().sortingLayerName = "FGVFX";
			// Speed must be set before Start runs; a rightward speed turns the effect holder 90
			// degrees about y.
			if (m_speed.x > 0)
			{
				Vector3 rol = m_vfxPostion.localEulerAngles;
				rol.y = 90f;
				m_vfxPostion.localEulerAngles = rol;
			}
			effect.GetComponent<ParticleSystem>().Play();
		}
	}
	
	void Update ()
	{
		this.transform.Translate( (m_speed) * Time.deltaTime);
	}
	
	void KilledTheCharacter (Killer killer)
	{
		CharacterBase player = GameController.Instance().GetCharacter();
		
		if(player)
		{
			// VFX
			GameObject boomParticle = Instantiate(Resources.Load("VFX/FireBall_boom")) as GameObject;
			if(boomParticle != null)
			{
				boomParticle.transform.SetParent(TriggerToAddVFXR.VFXParent.transform);
				boomParticle.transform.position = player.transform.position + Vector3.up * 0.6f;
				
				boomParticle.GetComponent<ParticleSystem>().Play();
				
				// The lifetime is the particle duration plus its start delay, so the burst
				// finishes before it is removed.
				Destroy(boomParticle, boomParticle.GetComponent<ParticleSystem>().duration + boomParticle.GetComponent<ParticleSystem>().startDelay);
			}
			
			// sound
			AudioManager.Instance().Play(m_soundBurntByFireball, player.transform);
		}
	}
}
