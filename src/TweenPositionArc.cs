/*
 * Moves this object along an arc from a source point to a target point over m_movingTime seconds
 * counted from Start, then removes only this component. Both endpoints and their offsets are
 * recalculated every frame, so moving transforms are followed; a missing transform leaves just its
 * offset.
 */
using UnityEngine;

public class TweenPositionArc : MonoBehaviour {
	
	[SerializeField] private Transform m_source;
	private Vector3 m_offsetSource = Vector3.zero;
	
	public Transform Source
	{
		set{ m_source = value; }
	}
	
	public Vector3 OffsetSource
	{
		set{ m_offsetSource = value; }
	}
	
	[SerializeField] private Transform m_target;
	private Vector3 m_offsetTarget = Vector3.zero;
	
	public Transform Target
	{
		set{ m_target = value; }
	}
	
	public Vector3 OffsetTarget
	{
		set{ m_offsetTarget = value; }
	}
	
	[SerializeField] private float m_movingTime = 1f;
	public float MovingTime
	{
		set
		{ 
			m_movingTime = value;
			// The floor keeps the division in Update from dividing by zero.
			if(m_movingTime < 0.001f)
			{
				m_movingTime = 0.001f;
			}
		}
	}
	
	[SerializeField] private Vector3 m_offset = Vector3.zero;
	public Vector3 Offset
	{
		set{ m_offset = value; }
	}
	
	float startTime;
	
	void Start ()
	{
		startTime = Time.time;
	}
	
	void Update ()
	{
		// calculate target position with offset
		Vector3 targetPosition = m_offsetTarget;
		if(m_target)
		{
			targetPosition += m_target.position;
		}
		// calculate source position with offset
		Vector3 sourcePosition = m_offsetSource;
		if(m_source)
		{
			sourcePosition += m_source.position;
		}
		// The arc turns about the midpoint minus m_offset: source (0,0,0), target (4,0,0) and
		// offset (0,2,0) give the centre (2,-2,0), and halfway the object sits near (2,0.83,0),
		// above the straight line.
		Vector3 halfPosition = (sourcePosition + targetPosition) * 0.5f;
		halfPosition -= m_offset;
		Vector3 sourceArcPosition = sourcePosition - halfPosition;
		Vector3 targetArcPosition = targetPosition - halfPosition;
		// Vector3.Slerp clamps this fraction, so the object rests on the target until the frame
		// the fraction passes 1.
		float moved = (Time.time - startTime) / m_movingTime;
		transform.position = Vector3.Slerp(sourceArcPosition, targetArcPosition, moved);
		transform.position += halfPosition;
		
		if(moved > 1f)
		{
			Destroy(this);
		}
	}
}
