// Sorting layers of the rooms' parallax. Rooms placed one after another alternate between two pairs
// of layers, so the parallax of a room never sorts into its neighbour's; a transition room starts
// again from the first pair.
public static class SortingLayerName
{
    private static readonly string[] s_parallaxNear = { "ParallaxNear1", "ParallaxNear2" };
    private static readonly string[] s_parallaxFar = { "ParallaxFar1", "ParallaxFar2" };
    private static int s_index = 0;

    public static string SortingLayerNameParallaxNear
    {
        get { return s_parallaxNear[s_index]; }
    }

    public static string SortingLayerNameParallaxFar
    {
        get { return s_parallaxFar[s_index]; }
    }

    public static void ResetSortingLayerNameParallax()
    {
        s_index = 0;
    }

    public static void MoveToNextSortingLayerNameParallax()
    {
        s_index = (s_index + 1) % s_parallaxNear.Length;
    }
}
