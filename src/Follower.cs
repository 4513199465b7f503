/*
 * Makes this object track a target's world X and/or Y each frame, copying only the axes whose flag
 * is set and leaving the others unchanged. Reset puts it back at the local position recorded in
 * Start.
 */
using UnityEngine;

public class Follower : MonoBehaviour, Resettable
{
	[SerializeField]
	private Transform m_target;
	[SerializeField]
	private bool m_fixedX;
	[SerializeField]
	private bool m_fixedY;

	private Vector3 m_initLocalPos;

	public void Reset ()
	{
		transform.localPosition = m_initLocalPos;
	}

	public Transform Target {
		get {
			return m_target;
		}
		set { 

			if (m_target != value) {
				m_target = value;
			}
		}
	}
	public bool FixedX {

		get {
			return m_fixedX;
		}
		set {
			m_fixedX = value;
		}
	}

	public bool FixedY {
		get {
			return m_fixedY;
		}
		set {
			m_fixedY = value;
		}
	}

	void Start ()
	{
		// Reset called before Start would restore the default zero vector.
		m_initLocalPos = transform.localPosition;
	}

	void Update ()
	{
		if (m_target) {
			
			Vector3 temp = transform.position;
			if (m_fixedX) {
				temp.x = m_target.position.x;
			}
			if (m_fixedY) {
				temp.y = m_target.position.y;
			}

			transform.position = temp;
		}
	}
}
