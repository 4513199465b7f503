/*
 * Declares per-orientation offsets for iPhone X screens: each setting names an orientation, an
 * axis and an offset, and the component holds an array of them plus a stored initial position.
 */
using UnityEngine;

public class iPhoneXAdapter : MonoBehaviour
{
    /// <summary>
    /// setting
    /// </summary>
    public iPhoneXAdapterSetting[] settings;
    /// <summary>
    /// initial position
    /// </summary>
    private Vector3 initPosition;
}

/// <summary>
/// setting
/// </summary>
[System.Serializable]
public class iPhoneXAdapterSetting
{
    public enum Axis
    {
        x, y
    }

    public enum Orientation
    {
        All = 0, LandscapeLeft = 1, LandscapeRight = 2,
    }

    public Orientation orientation;
    public Axis axis;
    public float offset;
}
