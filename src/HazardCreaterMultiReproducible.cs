/*
 * Runs the single-pick creation a random number of times (bounds 1 and 4 by default) and collects
 * the first transform of each run. Each pick is independent, so prefabs may repeat.
 */
using UnityEngine;
using System.Collections;

public class HazardCreaterMultiReproducible : HazardCreaterSingle 
{    
    [SerializeField]
    private MinMax m_randomCount = new MinMax(1, 4); 

    protected override Transform[] OnCreate()
    {
        System.Collections.ArrayList list = new System.Collections.ArrayList(); 
        int creatCount = m_randomCount.RandomBetweenInt();
        for (int i = 0; i < creatCount; i++)
        {
            var tfs = base.OnCreate();
            if(tfs != null && tfs.Length > 0)
            {
                list.Add(tfs[0]);
            }
        }
        return (list.ToArray(typeof(Transform))) as Transform[];
    }
}
