/*
 * Holds an inspector-set multiple, exposed read-only as AppendMultiple.
 */
using UnityEngine;

public class SkillScoreMultiple : SkillBase
{
    [SerializeField]
    private int m_appendMultiple = 1;

    public int AppendMultiple {
        get{ return m_appendMultiple; }
    }
}
