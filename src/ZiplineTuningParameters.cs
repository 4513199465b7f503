/*
 * Zipline tuning entry with a side flag and a speed, plus a RatioParameters collection typed to
 * it.
 */
using UnityEngine;

[System.Serializable]
public class ZiplineTuningParameter : RatioParameter
{
    public bool appearLeft;
    public float speed;
}

public class ZiplineTuningParameters : RatioParameters<ZiplineTuningParameter>
{
}
