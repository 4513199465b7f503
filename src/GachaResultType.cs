// What a character gacha spin gave: a new character, a level (and skin) of an owned one, or tickets
// for an owned one already at max level.
public enum GachaResultType
{
    NewCharacter,
    Upgrade,
    Card,
}
