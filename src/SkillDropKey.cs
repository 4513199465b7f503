/*
 * Rolls against m_ratio and, on success, queues a key drop with the room manager, stored as an
 * offset from the tail room's origin.
 */
using UnityEngine;

public class SkillDropKey : SkillBase
{
	/// <summary>
	/// Chance from 0 to 1; at 1 every call passes, because the roll never exceeds 1.
	/// </summary>
	public float m_ratio = 1.0f;

	protected DropItem.DropItemID m_itemID = DropItem.DropItemID.DropItemKey;

	public void DropObject()
	{
		float ratio = Random.Range(0.0f, 1.0f);
		if (ratio > m_ratio) return;

		Room activeRoom = Helper.GetGameController().GetTailRoom();
		if (activeRoom != null)
		{
			Vector3 pos = this.transform.position - activeRoom.transform.position; 
			
			DropItem dropItem = new DropItem();
			dropItem.m_roomID = activeRoom.GetRoomID();
			dropItem.m_itemID = m_itemID;
			dropItem.m_pos = pos;
			
			RoomManager roomMgr = Helper.GetRoomManager();
			if (roomMgr != null)
			{
				roomMgr.AddDropItem(dropItem);
			}
		}
	}
}
