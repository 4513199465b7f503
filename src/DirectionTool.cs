/*
 * Classifies a Direction by axis, where LEFT and RIGHT are X, and by sign, where RIGHT and UP are
 * positive.
 */
using UnityEngine;

public static class DirectionTool 
{
    public static bool isOnX(Direction direction)
    {
        return direction == Direction.LEFT || direction == Direction.RIGHT;
    }

    /// <summary>
    /// NONE is not on X, so it counts as on Y.
    /// </summary>
    public static bool isOnY(Direction direction)
    {
        return !isOnX(direction);
    }

    public static bool isPositive(Direction direction)
    {
        return direction == Direction.RIGHT || direction == Direction.UP;
    }

    /// <summary>
    /// NONE is not positive, so it counts as negative.
    /// </summary>
    public static bool isNegative(Direction direction)
    {
        return !isPositive(direction);
    }
}

public enum Direction
{
    LEFT,
    DOWN,
    RIGHT,
    UP,
    NONE,
}
