// killers that the enemy-changing skills act on, numbered as CharacterBase.eCharacterDeathCause
// (Killer.DeathCause is compared with these)
public static class DoatingManager
{
    public enum DeathCause
    {
        DeathCause_WhiteGhost = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GHOST,
        DeathCause_Owl = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ZIPLINE,
        DeathCause_Bee = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE,
        DeathCause_Alligator = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE,
        DeathCause_SpikeBall = (int)CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE,
    }
}
