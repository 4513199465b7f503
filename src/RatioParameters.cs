using System.Collections;
using UnityEngine;

// A component holding weighted parameters (as its prefab sets them); Get picks one by its ratio.
public class RatioParameters<T> : MonoBehaviour where T : RatioParameter
{
    [SerializeField]
    protected T[] m_parameters;
    protected ArrayList m_probability = new ArrayList();

    protected virtual void Awake()
    {
        CheckRatios();
    }

    // rebuilds the weights from the parameters
    protected virtual void CheckRatios()
    {
        m_probability.Clear();
        if (m_parameters == null)
        {
            return;
        }
        for (int i = 0; i < m_parameters.Length; i++)
        {
            m_probability.Add(m_parameters[i] != null ? m_parameters[i].ratio : 0);
        }
    }

    public T Get()
    {
        if (m_parameters == null || m_probability.Count != m_parameters.Length)
        {
            CheckRatios();
        }
        int index = Ratio.GetRandomIndex(m_probability);
        if (index < 0)
        {
            Debug.LogError("RatioParameters, no parameter to pick: " + gameObject.name);
            return null;
        }
        return m_parameters[index];
    }
}
