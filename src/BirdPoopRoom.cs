using UnityEngine;
using System.Collections.Generic;

// 鸟屎房间: birds aim at the character and drop poop; tap to jump aside.
// The birds (disabled in the prefab) start seeking when the character enters the room.
public class BirdPoopRoom : JumpRoom
{
    // 瞄准前后的等待时间
    [SerializeField]
    private float m_timeSeeking = 1f;
    [SerializeField]
    private float m_timeAcquired = 1f;

    public List<BirdPoop> GetAllPoopingBirds()
    {
        return new List<BirdPoop>(GetComponentsInChildren<BirdPoop>());
    }

    public override void OnEnterRoom()
    {
        base.OnEnterRoom();

        foreach (BirdPoop bird in GetAllPoopingBirds())
        {
            bird.Init(m_timeSeeking, m_timeAcquired);
            bird.enabled = true;
        }
    }
}
