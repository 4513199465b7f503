// Stands in for UnityEngine.Keyframe: one key (time, value) of an AnimationCurve.
namespace UnityEngine
{
    public struct Keyframe
    {
        float m_Time;
        float m_Value;

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
    }
}
