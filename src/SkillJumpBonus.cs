/*
 * A combo skill where each jump advances the combo through OnCombo, and only laser, ice and art
 * gallery rooms count as effective next rooms.
 */
using System;
using System.Collections.Generic;

public class SkillJumpBonus : SkillCombo
{
    protected List<RoomManager.RoomType> m_effectiveRooms;


    public SkillJumpBonus()
    {
        List<RoomManager.RoomType> roomTypes = new List<RoomManager.RoomType>();
        roomTypes.Add(RoomManager.RoomType.LASER_ROOM);
        roomTypes.Add(RoomManager.RoomType.ICE_ROOM);
        roomTypes.Add(RoomManager.RoomType.ART_GALLERY_ROOM);

        m_effectiveRooms = roomTypes;
    }

    public void OnJump()
    {
        OnCombo();
    }

    /// <summary>
    /// Checks the given room type against the list built in the constructor, so any other room type
    /// returns false.
    /// </summary>
    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if (m_effectiveRooms.Contains(roomType))
        {
            return true;
        }

        return false;
    }
}
