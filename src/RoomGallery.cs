using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The room gallery of the main room: the game's rooms in a scroll. The tutorial locks it, hears
/// when a move stops and looks a room's place up by its name.
/// </summary>
public class RoomGallery : MonoBehaviour
{
    public class Scroll
    {
        public System.Action onScrollMoveStop;
    }

    public Scroll m_scroll = new Scroll();

    public bool IsLockScroll { get; set; }

    public void SetToTube(int roomIndex)
    {
        if (IsLockScroll)
        {
            return;
        }
        if (m_scroll.onScrollMoveStop != null)
        {
            m_scroll.onScrollMoveStop();
        }
    }

    public int GetRoomIndexByName(string roomName)
    {
        List<RoomManager.RoomInfo> rooms = Singleton<RoomManager>.Instance().GetRoomList();
        return rooms.FindIndex(room => room.m_name == roomName || room.m_prefabName == roomName);
    }
}
