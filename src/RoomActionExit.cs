/*
 * Passes the other object's tag to Triggering when a 2D trigger overlap or a collision contact
 * ends.
 */
using UnityEngine;

public class RoomActionExit : RoomAction
{
	void OnTriggerExit2D(Collider2D other)
	{
		Triggering (other.tag);
	}

	void OnCollisionExit2D(Collision2D other) {
		Debug.Log ("Collision");
        Triggering (other.gameObject.tag);
	}
}
