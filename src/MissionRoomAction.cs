// 房间里的任务动作 (MissionEvent.RoomAction with MissionRoomActionData)
public enum MissionRoomAction
{
    /// <summary>
    /// Values count up from zero in declaration order, so inserting a member shifts every later
    /// value.
    /// </summary>
    DonbleJumpArt = 0,
    FlapSlimeBulletOff,
    JumpWithMinecart,
    JumpOverMineCart,
    BlastThroughBarrels,
    BlastBackIntoSameBarrel,
    SurvivePunch,
    TouchGlove,
    PassGreenSpider,
    SeeEggsHatchs,
    PassJellyfish,
    SuckInGhost,
}
