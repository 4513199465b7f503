// Stand-in for Spine.Unity.SkeletonExtensions (spine-unity): the skeleton's tint as an engine Color.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static Color GetColor(this Skeleton s) { return new Color(s.r, s.g, s.b, s.a); }

        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }
    }
}
