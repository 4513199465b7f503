/*
 * Sends this slime projectile straight down once StartDrop is called.
 */
using UnityEngine;

public class SlimeDrip : SlimeProjectile
{
    public void StartDrop()
    {
        SetTrajectory(new Vector2(0, -1));
    }
}
