/*
 * Moves the object vertically toward a target Y at a fixed speed once SetMoveTargetY is called,
 * and Reset stops the motion and sets the local height to zero.
 */
using UnityEngine;

public class DogRoomCoinMovement : MonoBehaviour
{
	private float m_targetY;
	private bool isTargetSet;
	const float MOVE_Y_SPEED = (5f);

	public void Reset()
	{
		isTargetSet = false;
		m_targetY = 0;
		Vector3 localPos = transform.localPosition;
		localPos.y = 0;
		transform.localPosition = localPos;
	}

	public void SetMoveTargetY(float givenY)
	{
		m_targetY = givenY;
		isTargetSet = true;
	}
	
	void Update()
	{
		if(isTargetSet){
			//move toward the target
			Vector3 originalPos = transform.position;
			Vector3 targetPos = originalPos;
			targetPos.y = m_targetY;
			// The step is limited to 5 units per second of frame time and never goes past the
			// target.
			Vector3 newPos = Vector3.MoveTowards(originalPos, targetPos, MOVE_Y_SPEED * Time.deltaTime);
			transform.position = newPos;
		}
	}
}
