using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// A room's settings for one difficulty, as the room prefab holds them: the hazard creator to copy,
// the distance between hazards, and named attributes (speeds, counts, configs) kept as text.
[Serializable]
public class Difficulty
{
    [Serializable]
    public class Attribute
    {
        public string m_key;
        public string m_value;
    }

    public GameObject m_hazardCreater;
    public MinMax m_distance;
    public List<Attribute> m_attributes = new List<Attribute>();

    public GameObject HazardCreater
    {
        get { return m_hazardCreater; }
        set { m_hazardCreater = value; }
    }

    public MinMax Distance
    {
        get { return m_distance; }
    }

    // the attribute's text; empty (and an error logged) when the room has no such attribute
    public string Value(string key)
    {
        if (m_attributes != null)
        {
            for (int i = 0; i < m_attributes.Count; i++)
            {
                if (m_attributes[i] != null && m_attributes[i].m_key == key)
                {
                    return m_attributes[i].m_value;
                }
            }
        }
        Debug.LogError("Difficulty: no attribute " + key);
        return string.Empty;
    }

    public int ValueInt(string key)
    {
        int value;
        int.TryParse(Value(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public float ValueFloat(string key)
    {
        float value;
        float.TryParse(Value(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }
}
