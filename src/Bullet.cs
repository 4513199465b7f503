/*
 * Moves a bullet in a straight line and removes it as soon as its viewport position leaves the
 * 0..1 range on x or y. Bullets given a Launcher in Init start at its position and are handed back
 * through RecoveryBullet; those without one are destroyed.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	protected Launcher m_host;
	protected Vector2 m_speed = Vector2.zero;

	protected void DestroySelf()
	{
		if(m_host != null)
		{
			m_host.RecoveryBullet(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void Update ()
	{
		transform.Translate((m_speed) * Time.deltaTime);
		
		Vector2 posPercentage = Camera.main.WorldToViewportPoint(this.transform.position);
		
		//ingore if position is not in camera
		if(posPercentage.x > 1 || posPercentage.x < 0 || posPercentage.y > 1 || posPercentage.y < 0)
		{
			DestroySelf();
		}
	}
	
	public void Init(Vector2 speed, Launcher host)
	{
		m_speed = speed;
		m_host  = host;
		
		if(m_host != null)
		{
			transform.position = m_host.gameObject.transform.position;
		}
	}

	public void SetPos(Vector2 originalPos)
	{
		transform.position = originalPos;
	}
}
