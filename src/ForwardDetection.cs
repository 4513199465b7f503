/*
 * When a Player-tagged collider enters this trigger, m_currentTarget (this transform by default)
 * moves toward that player each frame at m_speed units per second and flips its x scale to face
 * it. ForwardTo sets the chase target directly.
 */
using UnityEngine;

[RequireComponent (typeof(Collider2D))]
public class ForwardDetection : MonoBehaviour 
{
	[SerializeField]
	private float m_speed = 2f;

	public Transform m_currentTarget;
	private GameObject m_forwardToTarget;

	public float Speed { 
		get { return m_speed;}
		set { m_speed = value;}
	}

	void Start ()
	{
		if (m_currentTarget == null) {
			m_currentTarget = this.transform;
		}
	}

	public void ForwardTo(GameObject target)
	{
		m_forwardToTarget = target;
	}

	void Update()
	{
		if (m_forwardToTarget != null) {
			float dirX = m_currentTarget.position.x - m_forwardToTarget.transform.position.x;
			if (dirX != 0f) {
				// Keeps the size of x scale but takes the sign of dirX. For example, dirX -3 gives
				// -|x|. It is skipped at 0 so there is no division by zero.
				m_currentTarget.localScale = new Vector3 (Mathf.Abs (m_currentTarget.localScale.x) * (dirX) / Mathf.Abs (dirX), m_currentTarget.localScale.y, m_currentTarget.localScale.z);
			}

			m_currentTarget.position = Vector2.MoveTowards (m_currentTarget.position, m_forwardToTarget.transform.position, m_speed * Time.deltaTime);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.CompareTag ("Player")) {
			ForwardTo (other.gameObject);
		}
	}
}
