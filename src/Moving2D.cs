/*
 * Moves its object in local X and Y at a constant speed each frame while IsMoving is set, bouncing
 * inside two ranges and telling every Moving2DMessageListener on itself, its parents or its
 * children at each bounce. Start records the starting local position and speed that Reset
 * restores.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Moving2D : Action, Resettable {

	[SerializeField]
	private MinMax m_rangeX;
	public MinMax RangeX{
		get{
			return m_rangeX;
		}
		set{
			m_rangeX = value;
		}
	}
	[SerializeField]
	private MinMax m_rangeY;
	public MinMax RangeY{
		get{
			return m_rangeY;
		}
		set{
			m_rangeY = value;
		}
	}
	[SerializeField]
	private Vector2 m_speed;
	public Vector2 Speed{
		get{
			return m_speed;
		}
		set{
			m_speed = value;
		}
	}


	private Vector3 m_initLocalPos;
	private Vector2 m_initSpeed;
	private List<Moving2DMessageListener> listeners;
	private Moving2DMessageListener[] parentListeners;
	private Moving2DMessageListener[] childrenListeners;

	private void Start(){
		m_initLocalPos = transform.localPosition;
		m_initSpeed = m_speed;

		parentListeners = GetComponentsInParent<Moving2DMessageListener>();
		childrenListeners = GetComponentsInChildren<Moving2DMessageListener>();
		listeners = new List<Moving2DMessageListener>();
		listeners.AddRange(parentListeners);
		listeners.AddRange(childrenListeners);
		// Components on this same object are found by both searches, so Distinct keeps each
		// listener once and it is told only once per bounce.
		listeners = listeners.Distinct().ToList();
	}

	/***** Public function *****/
	public void Reset(){
		m_speed = m_initSpeed;
		transform.localPosition = m_initLocalPos;
		IsMoving = false;
	}

	public void SetRangeX(MinMax givenRangeX){
		m_rangeX = givenRangeX;
	}

	public void SetRangeY(MinMax givenRangeY){
		m_rangeY = givenRangeY;
	}

	public void SetSpeed(Vector2 givenSpeed){
		m_speed = givenSpeed;
	}

	private void Update(){
		if(!IsMoving) return;
		var pos = transform.localPosition;
		pos.x += m_speed.x * Time.deltaTime;
		pos.y += m_speed.y * Time.deltaTime;

		transform.localPosition = new Vector3(
			m_rangeX.PingPong(pos.x),
			m_rangeY.PingPong(pos.y),
			pos.z
		);

		// Tests the unfolded position, so the flip happens only in the frame the step crosses a
		// bound: with Max 10, speed.x 2 and deltaTime 0.5, x 9.5 becomes 10.5 and speed.x turns to
		// -2.
		if(pos.x > m_rangeX.Max || pos.x < m_rangeX.Min){
			m_speed.x *= -1f;
			SendMessage();
		}
		// If both axes cross in the same frame, listeners are notified twice.
		if(pos.y > m_rangeY.Max || pos.y < m_rangeY.Min){
			m_speed.y *= -1f;
			SendMessage();
		}
	}

	private void SendMessage(){
		for(int i=0;i<listeners.Count;i++){
			var listener = listeners[i];
			listener.OnMovingToPingPongPoint(gameObject);
		}
	}
}
