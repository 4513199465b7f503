/*
 * Helpers for floats and 2D bounds: comparing floats with a tolerance, testing and scaling one
 * Bounds against another, and measuring how a value or lane overlaps a range.
 */
using UnityEngine;

public static class MathTool 
{
    public const float MIN_DISTANCE_2_FLOAT = 0.0001f;

    public static bool FloatEqual(float f1, float f2)
    {
        return Mathf.Abs(f1 - f2) < MIN_DISTANCE_2_FLOAT;
    }

    public static bool FloatLess(float f1, float f2)
    {
        // Example: FloatLess(1, 1.00005) is false because the difference is within the tolerance.
        return f1 < f2 && !FloatEqual(f1, f2);
    }

    /// <summary>
    /// Compares only x and y, ignoring z, and edges that touch count as contained.
    /// </summary>
    public static bool Contains(this Bounds a, Bounds b)
    {
        return
            a.min.x <= b.min.x &&
            a.min.y <= b.min.y &&
            a.max.x >= b.max.x &&
            a.max.y >= b.max.y;
    }

    /// Scale factor that fits b, kept at its centre, inside container; 1 when b has no width or height.
    public static float ScaleToFill(this Bounds b, Bounds container)
    {
        if (b.size.x == 0 || b.size.y == 0)
            return 1;
        // Example: b centred at (0, 0) with size (2, 2) in a container from (-4, -2) to (4, 3)
        // gives w = 8 and h = 4. The result is min(4, 2) = 2.
        float w = Mathf.Min(b.center.x - container.min.x, container.max.x - b.center.x) * 2;
        float h = Mathf.Min(b.center.y - container.min.y, container.max.y - b.center.y) * 2;
        return Mathf.Min(w / b.size.x, h / b.size.y);
    }

    /// <summary>
    /// Returns the distance from x to max when x lies strictly between min and max, and 0
    /// otherwise. Example: min 0, max 10 and x 3 give 7.
    /// </summary>
    public static float ClampToMax(float min, float max, float x)
    {
        float num;
        num = x - min;
        if (num > 0)
        {
            num = max - x;
            if (num > 0)
            {
                return num;
            }
        }

        return 0;
    }

    /// <summary>
    /// Every branch that overlaps returns max - laneMin: whether the lane spans the range, starts
    /// inside it, or ends inside it, since (max - laneMax) + (laneMax - laneMin) is the same value.
    /// Example: range 0..10 and lane -2..4 give 6 + 6 = 12. Endpoints that only touch count as
    /// outside, so a lane exactly equal to the range gives 0.
    /// </summary>
    public static float ClampToMax(float min, float max, float laneMin, float laneMax)
    {
        if (laneMin < min && laneMax > max)
        {
            return max - laneMin;
        }

        float num;
        num = ClampToMax(min, max, laneMin);
        if (num > 0)
        {
            return num;
        }

        num = ClampToMax(min, max, laneMax);
        if (num > 0)
        {
            return num + laneMax - laneMin;
        }

        return 0;
    }
}
