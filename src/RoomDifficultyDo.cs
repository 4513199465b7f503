/*
 * Subclasses find their parent RoomBase in Start and run OnRoomDifficultyDo only when one is
 * found.
 */
using UnityEngine;

public abstract class RoomDifficultyDo : MonoBehaviour 
{
	protected RoomBase	m_room;

	public abstract void OnRoomDifficultyDo();

	void Start()
	{
		m_room = GetComponentInParent<RoomBase>();
		if( m_room )
		{
			OnRoomDifficultyDo ();
		}
	}
}
