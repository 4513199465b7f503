using UnityEngine;
using System.Collections.Generic;

// 鸟屎房间: birds aim at the character and drop poop; tap to jump aside.
public class BirdPoopRoom : RoomBase
{
    public List<BirdPoop> GetAllPoopingBirds()
    {
        return new List<BirdPoop>(GetComponentsInChildren<BirdPoop>());
    }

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
