using UnityEngine;

// 奖励房间: comes after a speed-up (transition) room. No hazards to speak of, coins whose level
// grows with the speed-ups of the run; not counted in the room order or the coin-group missions.
public class RewardRoom : RoomBase
{
    public override int GetRoomID()
    {
        return -1;
    }

    protected override int GetCoinLevel()
    {
        int level = 1 + SingletonBehaviour<RoomLoader>.Instance().GetTransitionRoomLoadedCount();
        return Mathf.Clamp(level, 1, RoomManager.MAX_ROOM_LEVEL);
    }
}
