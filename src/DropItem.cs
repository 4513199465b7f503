using UnityEngine;

/// <summary>
/// An item a skill dropped in a room (RoomManager keeps them until picked up).
/// </summary>
public class DropItem
{
    public enum DropItemID
    {
        DropItemCoinBox,
        DropItemHeart,
        DropItemRebirthFlower,
        DropItemPortal,
        DropItemKey,
    }

    public int m_roomID;
    public DropItemID m_itemID;
    /// <summary>Position relative to the room.</summary>
    public Vector3 m_pos;
    /// <summary>Coins a dropped box holds.</summary>
    public int m_coin;
}
