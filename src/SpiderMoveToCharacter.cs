/*
 * Moves an object toward a target transform plus a random offset, or back to its starting local
 * position, and mirrors it by flipping the sign of its Y scale to face the way it travels.
 * SetTarget picks the offset and plays a sound, CanMove gates movement, and BackToInitPosition
 * switches to the return path until Reset. Update does nothing until a target is set, and it
 * updates facing every frame even while movement is off.
 */
using UnityEngine;

public class SpiderMoveToCharacter : MonoBehaviour, Resettable {

	[SerializeField] 
	private float m_speed;

	[SerializeField] 
	private MinMax m_offsetX;
	[SerializeField] 
	private MinMax m_offsetY;
	private Vector2 m_offset;

	private Transform m_target;

	private bool m_active = false;
	private Vector3 m_initPos;
	private bool m_back = false;

	[SerializeField] 
	private AudioClip m_soundSwarmToDeath;

	// Use this for initialization
	void Awake () {
		// Stores the local position at load, which gives Reset and the return path a fixed home.
		m_initPos = transform.localPosition;
	}

    public void BackToInitPosition() {
		m_back = true;
	}

	public void Reset() {
		m_target = null;
		m_active = false;

		m_back = false;
		transform.localPosition = m_initPos;
	}
	
	public void SetSpeed(float speed) {
		m_speed = speed;
	}
	
	public void CanMove(bool active) {
		m_active = active;
	}
	
	public void SetTarget(Transform target) {
		// Only a changed target rerolls the offset and replays the sound, so calling this every
		// frame with the same transform has no further effect.
		if (m_target != target) {
			m_target = target;
			m_offset.x = m_offsetX.RandomBetween();
			m_offset.y = m_offsetY.RandomBetween();
			
			if(m_soundSwarmToDeath) {
				SingletonBehaviour<AudioManager>.Instance().Play(m_soundSwarmToDeath, transform);
			}
		}
	}

	void Update () {
		if (m_target) {
			CheckDirection();

			if(m_active) {
				Move();
			}
		}
	}

	private void Move() {
		// The return path works in local space, while the chase works in world space on X and Y
		// only.
		if (m_back) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_initPos, m_speed * Time.deltaTime);
		}
		else {
			transform.position = Vector2.MoveTowards(transform.position, (Vector2)m_target.position + m_offset, m_speed * Time.deltaTime);
		}
	}
	
	private void CheckDirection() {
		float xDiff = transform.position.x - m_target.position.x - m_offset.x;
		if(Mathf.Abs(xDiff) < 0.0001f) {
			return;
		}
		
		Vector2 myScale = transform.localScale;
		// Facing is held in the sign of the Y scale, and the return branch uses the opposite rule
		// from the chase branch: with xDiff 2, returning makes Y positive and chasing makes it
		// negative.
		if (m_back) {
			if (xDiff > 0) {
				if (myScale.y < 0) {
					myScale.y *= -1;
				}   
			}   
			else {
				if (myScale.y > 0) {
					myScale.y *= -1;
				}
			}
		}
		else {
			if (xDiff > 0) {
				if (myScale.y > 0) {
					myScale.y *= -1;
				}
			}
			else {
				if (myScale.y < 0) {
					myScale.y *= -1;
				}   
			}
		}
		transform.localScale = myScale;
	}
}
