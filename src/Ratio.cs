using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Weighted random index. The static GetRandomIndex picks from a list of weights (ints or floats);
// a Ratio also keeps its own weights (as a prefab sets them) to draw from without putting back.
[Serializable]
public class Ratio
{
    // index of an entry among those a weight list was built from
    public class RatioIndex
    {
        public int m_index;
    }

    [SerializeField]
    private List<float> m_ratios = new List<float>();

    // Index picked with a chance in proportion to its weight, weights counted to the given number of
    // decimals; -1 when no weight is above zero.
    public static int GetRandomIndex(ArrayList ratios, int decimals = 0)
    {
        if (ratios == null || ratios.Count == 0)
        {
            return -1;
        }

        double scale = Math.Pow(10, decimals);
        long[] weights = new long[ratios.Count];
        long total = 0;
        for (int i = 0; i < ratios.Count; i++)
        {
            long weight = (long)Math.Round(Convert.ToDouble(ratios[i]) * scale);
            weights[i] = weight > 0 ? weight : 0;
            total += weights[i];
        }
        if (total <= 0)
        {
            return -1;
        }

        long pick = (long)(UnityEngine.Random.value * total);
        if (pick >= total)
        {
            pick = total - 1;
        }
        for (int i = 0; i < weights.Length; i++)
        {
            if (pick < weights[i])
            {
                return i;
            }
            pick -= weights[i];
        }
        return -1;
    }

    // an index of this ratio's own weights
    public int GetRandomIndex()
    {
        return GetRandomIndex(new ArrayList(m_ratios), 3);
    }

    public Ratio Duplicate()
    {
        Ratio copy = new Ratio();
        copy.m_ratios = new List<float>(m_ratios);
        return copy;
    }

    // picks an index by weight and removes it, so the indexes after it move down by one
    public int GetRandomIndexAndDelete()
    {
        int index = GetRandomIndex();
        if (index >= 0)
        {
            m_ratios.RemoveAt(index);
        }
        return index;
    }
}
