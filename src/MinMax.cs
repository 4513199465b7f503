using System;
using UnityEngine;

// A range [Min, Max] with random picks inside it.
[Serializable]
public struct MinMax
{
    [SerializeField]
    private float m_min;
    [SerializeField]
    private float m_max;

    public MinMax(float min, float max)
    {
        m_min = min;
        m_max = max;
    }

    public float Min { get { return m_min; } }
    public float Max { get { return m_max; } }
    public int MinInt { get { return Mathf.RoundToInt(m_min); } }
    public int MaxInt { get { return Mathf.RoundToInt(m_max); } }

    public float RandomBetween()
    {
        return UnityEngine.Random.Range(m_min, m_max);
    }

    // both ends included
    public int RandomBetweenInt()
    {
        return UnityEngine.Random.Range(MinInt, MaxInt + 1);
    }

    // x brought back into the range as if it bounced at its ends
    public float PingPong(float x)
    {
        if (m_max <= m_min)
        {
            return m_min;
        }
        return m_min + Mathf.PingPong(x - m_min, m_max - m_min);
    }
}
