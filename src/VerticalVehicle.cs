/*
 * Holds a host BeeHiveRoom, logs an error at start when it is unassigned, and checks trigger
 * entries for Player-tagged colliders.
 */
using UnityEngine;

public class VerticalVehicle : MonoBehaviour {
	[SerializeField]
	protected BeeHiveRoom m_room;

	private void Start () {
		if(m_room == null) Debug.LogError("host room is miss!!");
	}

	private void OnTriggerEnter2D(Collider2D other){
		if(m_room != null) 
		if(other.CompareTag("Player")){

		}
	}
}
