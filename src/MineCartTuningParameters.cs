/// <summary>
/// Specializes RatioParameters with MineCartTuningParameter and adds no members of its own.
/// </summary>
public class MineCartTuningParameters : RatioParameters<MineCartTuningParameter>
{
}
