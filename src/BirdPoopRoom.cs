using UnityEngine;
using System.Collections.Generic;

// 鸟屎房间: birds aim at the character and drop poop; tap to jump aside.
public class BirdPoopRoom : JumpRoom
{
    public List<BirdPoop> GetAllPoopingBirds()
    {
        return new List<BirdPoop>(GetComponentsInChildren<BirdPoop>());
    }
}
