/*
 * A coin that flies like Bullet but is destroyed when it leaves the view instead of being handed
 * back to a launcher. Touching the Player adds m_value coins with a VFX and sends a suck-in event
 * when a CoinFollow is attracting it; touching the Floor layer cancels its scripted speed and
 * bounces it.
 */
using UnityEngine;

public class BulletCoin : Bullet
{
	public float m_bounceSpeed = 6f;
	private int m_value = 1;
	
	void Update ()
	{
		transform.Translate((m_speed) * Time.deltaTime);
		
		Vector2 posPercentage = Camera.main.WorldToViewportPoint(this.transform.position);
		
		//ingore if position is not in camera
		if(posPercentage.x > 1 || posPercentage.x < 0 || posPercentage.y > 1 || posPercentage.y < 0)
		{
			Destroy(this.gameObject);
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			GameController gameController = GameController.Instance();
			if(gameController != null)
			{
				Helper.LoadVFX("VFX/VFXCoin", transform.position);
				Helper.AddCoin(m_value);
				
				// add coin to player - billboard
				gameController.GetCharacter().GetCoin(m_value);
				
				CoinFollow coinFollow = GetComponent<CoinFollow>();
                if (coinFollow != null && coinFollow.IsFollowingCoin)
                {               
                    PlayerEventParam param = new PlayerEventParam();
                    param.pe = RoDPlayerEvent.PE_SUCKINCOIN;
					param.paramN = m_value;
					param.chaid = gameController.GetCharacter().GetCharacterID();
                    Singleton<PlayerEventMgr>.Instance().SendEvent(param);
                }
			}
			Destroy(this.gameObject);
		}
		else if(LayerMask.LayerToName(other.gameObject.layer).Equals("Floor"))
		{
			Rigidbody2D body2d = GetComponent<Rigidbody2D>();
			if(body2d)
			{
				m_speed = Vector2.zero;
				// Only a falling coin is bounced, so one already moving up keeps its velocity;
				// with the default 6 it is sent up at 6 units per second.
				if(body2d.velocity.y < 0)
				{
					body2d.velocity = Vector2.up * m_bounceSpeed;
				}
			}
		}
	}
}
