using UnityEngine;

// A camera offset as a share of the half screen (of its width along X, of its height along Y),
// set in the inspector of the triggers and rooms that fix the camera.
[System.Serializable]
public class CameraFixedRatio
{
    [SerializeField] [Range(-1f, 1f)] float m_value;

    public CameraFixedRatio(float value)
    {
        m_value = value;
    }

    public float Value
    {
        get { return m_value; }
    }

    public static CameraFixedRatio zero
    {
        get { return new CameraFixedRatio(0f); }
    }
}
