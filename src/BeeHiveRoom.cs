using UnityEngine;

// 蜂巢: tap to jump over the bees.
public class BeeHiveRoom : RoomBase
{
    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.Jump();
            BeginClick();
        }
    }

    public override void OnRelease(Vector3 position)
    {
        base.OnRelease(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.StopJump();
        }
    }
}
