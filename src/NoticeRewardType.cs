// What a step of the festival notice gives: gold, gacha tickets, a ten-spin character gacha, or a
// character.
public enum NoticeRewardType
{
    RewardGold,
    RewardTicket,
    RewardGacha10,
    RewardSendCharacter,
}
