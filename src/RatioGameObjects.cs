/*
 * Picks one of several configured GameObjects at random, weighted by integer ratios. Awake builds
 * a weight list that runs parallel to m_ratios. Get() rebuilds that list whenever its count no
 * longer matches the array, then lets Ratio.GetRandomIndex choose an index. Get(int) ignores the
 * weights and reads the entry directly.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public struct RatioGameObject
{
    [SerializeField]
    private int m_ratio;
    [SerializeField]
    private GameObject m_target;

    public int Ratio { get { return m_ratio; } set { m_ratio = value; } }
    public GameObject Target { get { return m_target; } }
}

/// <summary>
/// Ratio, create gameobject.
/// </summary>
public class RatioGameObjects : MonoBehaviour
{
    [SerializeField]
    private RatioGameObject[] m_ratios;
    /// <summary>
    /// Holds the boxed ratio values in the same order as m_ratios.
    /// </summary>
    private ArrayList         m_probability = new ArrayList();

    public RatioGameObject[] Ratios { get { return m_ratios; } set { m_ratios = value; } }

    /// <summary>
    /// Create based on the probabilities.
    /// </summary>
    public GameObject Get()
    {
        // This catches a Ratios array whose length was changed through the setter after Awake.
        if (m_probability.Count != m_ratios.Length) CheckRatios();
        if (m_probability.Count <= 0)
        {
            Debug.LogError("RatioGameObjects, Create Error: " + this.gameObject.name);
            return null;
        }
        int index = Ratio.GetRandomIndex(m_probability, 0);
        // A negative index falls back to the first entry.
        if (index < 0) index = 0;
        return m_ratios[index].Target;
    }

    /// <summary>
    /// Create by specifing the probability.
    /// </summary>
    /// <param name="givenIndex"> which index value to get.</param>
    public GameObject Get(int givenIndex)
    {
        // Only indexes at or above the length are rejected with null.
        if(givenIndex >= m_ratios.Length)
        {
            Debug.LogError("index higher than ratio length");
            return null;
        }
        return m_ratios[givenIndex].Target;
    }

    void Awake()
    {
        CheckRatios();
    }

    private void CheckRatios()
    {
        m_probability.Clear();
        
        bool hasZeroRatio = false;
        for(int i = 0; i < m_ratios.Length; i ++)
        {
            // A single zero ratio anywhere causes every entry to be reassigned, including the
            // nonzero ones.
            if (m_ratios[i].Ratio == 0)
            {
                hasZeroRatio = true;
                break;
            }
        }

        // An empty array leaves hasZeroRatio false, so the division below is only reached when
        // there is at least one entry.
        if(hasZeroRatio)
        {
            // This splits 100 evenly and gives the remainder to the first entries. With 3 entries,
            // ratio is 33 and remainder is 1, which gives 34, 33, 33.
            int ratio = 100 / m_ratios.Length;
            int remainder = 100 % m_ratios.Length;

            for(int i = 0; i < m_ratios.Length; i ++)
            {
                if(remainder > 0)
                {
                    m_ratios[i].Ratio = ratio + 1;
                    remainder--;
                }
                else
                {
                    m_ratios[i].Ratio = ratio;
                }

                m_probability.Add(m_ratios[i].Ratio);
            }
        }
        else
        {
            for(int i = 0; i < m_ratios.Length; i ++)
            {
                m_probability.Add(m_ratios[i].Ratio);
            }
        }
    }
}
