// Stands in for UnityEngine.AnimationCurve: keys by time, evaluated by straight lines between them (clamped at the ends).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_keys;

        public AnimationCurve() { m_keys = new Keyframe[0]; }

        public float Evaluate(float time)
        {
            Keyframe[] keys = m_keys;
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            int last = keys.Length - 1;
            if (time >= keys[last].time) return keys[last].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    if (span <= 0f) return b.value;
                    // Straight-line blend here; Unity interpolates through each key's tangents, so
                    // values between keys differ.
                    return a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[last].value;
        }
    }
}
