using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class of RatioValueGetterDifferent.
/// Return any element at random
/// </summary>
public class RatioValueGetter<T>
{
    protected T[] m_values;
    public RatioValueGetter (T[] v)
    {
        m_values = v;
    }
    public virtual T GetARatioValue()
    {
        if (m_values != null && m_values.Length > 0)
            return m_values[UnityEngine.Random.Range(0, m_values.Length)];
        else return default(T);
    }
}

/// <summary>
/// RatioValueGetter that does not output the same value twice in a row
/// </summary>
public class RatioValueGetterDifferent<T> : RatioValueGetter<T>
{
    /// List remaining indexes
    private List<int> m_indexes;
    /// The next index with be returned
    private int m_nextIndex;

    public RatioValueGetterDifferent(T[] v) : base(v)
    {
        if (m_values == null || m_values.Length < 1)
        {
            m_nextIndex = -2;
            return;
        }
        if(m_values.Length == 1)
        {
            m_nextIndex = -1;
            return;
        }
        
        int c = m_values.Length;
        
        // Select random for beginning.
        m_nextIndex = UnityEngine.Random.Range(0, c);
        
        /// Remaining indexes.
        m_indexes = new List<int>(c - 1);

        for (int i = 0; i < c; i++)
        {            
            if (i == m_nextIndex) continue;
            
            m_indexes.Add(i);
        }
    }
    /// <summary>
    /// Get difference at each time
    /// </summary>
    public override T GetARatioValue()
    {
        if (m_nextIndex == -2) return default(T);

        if (m_nextIndex == -1) return m_values[0];

        // Return current value
        T value = m_values[m_nextIndex];

        // Get random index
        int r = UnityEngine.Random.Range(0, m_indexes.Count);

        // Save it.
        int next = m_indexes[r];

        // Set current index to list.
        m_indexes[r] = m_nextIndex;

        // next index.
        m_nextIndex = next;

        return value;        
    }
}
