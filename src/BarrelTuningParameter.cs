/// <summary>
/// Empty serializable types that let barrel tuning entries plug into the generic ratio-parameter
/// containers.
/// </summary>
public class BarrelTuningParameters : RatioParameters<BarrelTuningParameter>
{
}

[System.Serializable]
public class BarrelTuningParameter : RatioParameter
{

}
