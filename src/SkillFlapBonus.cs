/*
 * Combo skill where each flap runs the base combo step; it counts as effective only for ghost or
 * slime next rooms.
 */
using System.Collections.Generic;

public class SkillFlapBonus : SkillCombo
{
    /// <summary>
    /// Filled once by the constructor; IsEffectiveNextRoom checks membership in it.
    /// </summary>
    protected List<RoomManager.RoomType> m_effectiveRooms;

    public SkillFlapBonus()
        :base()
    {
        List<RoomManager.RoomType> roomTypes = new List<RoomManager.RoomType>();
        roomTypes.Add(RoomManager.RoomType.GHOST_ROOM);
        roomTypes.Add(RoomManager.RoomType.SLIME_ROOM);

        m_effectiveRooms = roomTypes;
    }

    public void OnFlap()
    {
        OnCombo();
    }

    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        //  effective in Ghost and Slime rooms
        if (m_effectiveRooms.Contains(roomType)) {
            return true;
        }
        return false;
    }
}
