/*
 * A tap anywhere in this room makes each MineCart among its active children jump and starts the
 * click. The two setters switch every MinePath's availability and every camera clamp trigger under
 * the room, inactive ones included when asked.
 */
using UnityEngine;

// 矿车: the character boards a cart that follows the rails; a tap makes the cart jump.
public class MineCartRoom : RoomBase
{
    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        // Looked up again on every tap rather than cached.
        MineCart[] carts = GetComponentsInChildren<MineCart>();
        for (int i = 0; i < carts.Length; i++)
        {
            carts[i].Jump();
        }
        BeginClick();
    }

    public void SetAllPathsEnable(bool enable, bool includeInactive)
    {
        MinePath[] paths = GetComponentsInChildren<MinePath>(includeInactive);
        for (int i = 0; i < paths.Length; i++)
        {
            paths[i].IsAvailable = enable;
        }
    }

    public void SetAllCameraClampEnable(bool enable, bool includeInactive)
    {
        TriggerToSetCameraClampY[] clamps = GetComponentsInChildren<TriggerToSetCameraClampY>(includeInactive);
        for (int i = 0; i < clamps.Length; i++)
        {
            clamps[i].enabled = enable;
        }
    }
}
