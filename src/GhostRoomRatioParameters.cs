/*
 * RatioParameters over RatioParameter whose ratio check only runs the inherited base check.
 */
using UnityEngine;

public class GhostRoomRatioParameters : RatioParameters<RatioParameter>
{
    protected override void CheckRatios()
    {
        base.CheckRatios();
    }
}
