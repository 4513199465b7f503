/*
 * When an object tagged Player enters by trigger or collision, tells CameraFollow to fix the
 * camera's Z rotation to a set angle, using this object's position and the configured ratio
 * setting.
 */
using UnityEngine;

public class TriggerToCameraFixedEulerAngleZ : MonoBehaviour {
	[SerializeField] private float m_eulerAngleZ;
	[SerializeField] private CameraFixedRatio m_ratioX;
	
	private void OnCollisionEnter2D(Collision2D other) {
		Check(other.gameObject.tag);
	}
	
	private void OnTriggerEnter2D(Collider2D other) {
		Check(other.tag);
	}
	
	private void Check(string player) {
		if("Player" == player) {
			Triggering();
		}
	}
	
	public void Triggering() {
		CameraFollow.SetFixedEulerAngleZ(transform.position, m_eulerAngleZ, m_ratioX);
	}

}
