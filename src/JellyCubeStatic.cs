/*
 * SetDistanceSpace pushes m_up and m_down apart vertically by the given total, half each way. For
 * example, 2 moves m_up up 1 and m_down down 1. Offsets add up over repeated calls.
 */
using UnityEngine;

//移動果凍格子
public class JellyCubeStatic : MonoBehaviour 
{
	[SerializeField]
	private Transform m_up;

	[SerializeField]
	private Transform m_down;

	private float m_radiusMoving;

	void Update () 
	{
		
	}

	public void SetDistanceSpace(float distance)
	{
		float interval = distance / 2;
		Vector3 pos = m_up.position;
		pos.y += interval;
		m_up.position = pos;

		pos = m_down.position;
		pos.y -= interval;
		m_down.position = pos;
	}

	public void SetMoveRadius(float radius)
	{		
	}
}
