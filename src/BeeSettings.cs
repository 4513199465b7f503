/*
 * Sets up a bee's horizontal run and links it to its BeeQueen. Awake parks the Moving2D at the
 * start end of RangeX with its x speed pointing the right way, and stops it; Start puts the queen
 * in idle, routes direction changes to it and flips the facing to match the type. When Moving2D
 * reports the ping-pong point, the mover is snapped to the far end, stopped again, and the queen
 * dashes.
 */
using UnityEngine;

public class BeeSettings : MonoBehaviour, Moving2DMessageListener {
	
	public enum eBeeType {
		MOVING_LEFT,
		MOVING_RIGHT,
		MOVING_PINGPONG,
		MOVING_ROTATION
	}
	
	[SerializeField] private eBeeType m_beeType;
	[SerializeField] private Moving2D m_moving;
	
	private UpdateFaceDirection m_direcion;
	private BeeQueen m_beeQueen;
	
	void Awake ()
	{
		resetMoving();
	}
	
	// Use this for initialization
	void Start () 
	{
		m_direcion = GetComponentInChildren<UpdateFaceDirection>();
		m_beeQueen = GetComponentInChildren<BeeQueen>();
		if(m_direcion)
		{
			if(m_beeQueen)
			{
				m_beeQueen.Idle();
				m_direcion.OnChangeDirection += m_beeQueen.OnChangeDirection;
			}
			if((m_beeType == eBeeType.MOVING_LEFT && !m_direcion.IsFaceLeft)
				|| (m_beeType == eBeeType.MOVING_RIGHT && m_direcion.IsFaceLeft))
			{
				m_direcion.ChangeDirection();
			}
		}
	}
	
	void resetMoving()
	{
		if(m_moving == null)
		{
			return;
		}
		
		Vector2 movingPos = m_moving.transform.localPosition;
		// Example: RangeX from -3 to 3 and speed x -2 with MOVING_RIGHT gives x -3 and speed x 2.
		if(m_beeType == eBeeType.MOVING_RIGHT)
		{
			movingPos.x = (float) m_moving.RangeX.Min;
			Vector2 speed = m_moving.Speed;
			speed.x = Mathf.Abs(speed.x);
			m_moving.Speed = speed;
		}
		else if(m_beeType == eBeeType.MOVING_LEFT)
		{
			movingPos.x = (float) m_moving.RangeX.Max;
			Vector2 speed = m_moving.Speed;
			speed.x = -Mathf.Abs(speed.x);
			m_moving.Speed = speed;
		}
		// PINGPONG and ROTATION keep their position and are only stopped.
		m_moving.transform.localPosition = movingPos;
		m_moving.IsMoving = false;
	}
	
	public void OnMovingToPingPongPoint (GameObject sender)
	{
		if(m_moving == null)
		{
			return;
		}
		
		Vector2 movingPos = m_moving.transform.localPosition;
		if(m_beeType == eBeeType.MOVING_RIGHT)
		{
			movingPos.x = (float) m_moving.RangeX.Max;
		}
		else if(m_beeType == eBeeType.MOVING_LEFT)
		{
			movingPos.x = (float)m_moving.RangeX.Min;
		}
		m_moving.transform.localPosition = movingPos;
		m_moving.IsMoving = false;
		
		if(m_beeQueen)
		{
			m_beeQueen.Dashing();
		}
	}
	
}
