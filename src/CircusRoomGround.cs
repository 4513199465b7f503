/*
 * A circus room floor that bounces the player back up a few times before acting as a Killer. Each
 * player contact is counted; below kTouchedMaxCount, and unless the room reports a high drop, an
 * impulse is applied and then weakened; otherwise the Killer handling runs and the room is told.
 * Staying in contact replays this once per second.
 */
using UnityEngine;

public class CircusRoomGround : Killer 
{
	[SerializeField] private int kTouchedMaxCount = 4;
	[SerializeField] private Vector2 m_bouncinessForce = new Vector2(2f, 3f);

	private int m_curTouchedCount;

	private CircusRoom m_room = null;
	
	private float m_stayTimer = 0f;
	
	public override void OnCollisionEnter2D(Collision2D other)
	{
		if (m_room == null)
		{
			m_room = GetComponentInParent<CircusRoom>();
		}

		if (other.gameObject.CompareTag("Player"))
		{
			m_curTouchedCount ++;

			if (m_curTouchedCount < kTouchedMaxCount && !m_room.IsDropFromHighHeight())
			{
				CharacterBase player = other.gameObject.GetComponentInParent<CharacterBase>();
				if (player != null && m_room != null)
				{
					if (m_room.DropType == CircusRoom.eDropType.kBackward)
					{
						// A backward drop pushes left while still pushing up.
						m_bouncinessForce.x = -Mathf.Abs(m_bouncinessForce.x);
						m_bouncinessForce.y = Mathf.Abs(m_bouncinessForce.y);
					}
					Rigidbody2D body2d = player.GetComponent<Rigidbody2D>();
					if (body2d)
					{
						body2d.AddForce(m_bouncinessForce, ForceMode2D.Impulse);
						// With the default 4 the force loses a quarter on each bounce: (2, 3)
						// becomes (1.5, 2.25), then (1.125, 1.6875).
						m_bouncinessForce -= m_bouncinessForce * (1f / (float)kTouchedMaxCount);
						if (m_bouncinessForce.x < 0f)
						{
							m_bouncinessForce.x = 0f;
						}
						if (m_bouncinessForce.y < 0f)
						{
							m_bouncinessForce.y = 0f;
						}
					}
				}
			}
			else
			{
				base.OnCollisionEnter2D(other);
				if (m_room)
				{
					m_room.HandleTouchGround();
				}
			}
		}
	}

	void OnCollisionStay2D(Collision2D other)
	{
		m_stayTimer += Time.deltaTime;
		if (m_stayTimer >= 1f)
		{
			m_stayTimer = 0f;
			OnCollisionEnter2D(other);
		}
	}
}
