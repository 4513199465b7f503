// 抽卡类型: coins spin the gold gacha (pool 0), cards (tickets) spin the card gacha (pool 1).
public enum UIGachaType
{
    GoldGacha,
    CardGacha,
}
