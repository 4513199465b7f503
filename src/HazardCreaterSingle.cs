/*
 * Picks one prefab by ratio, creates it under this transform at this position and returns it as a
 * one-element array. When there is no ratio set or no prefab is picked, it returns an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

public class HazardCreaterSingle : HazardCreater 
{
    protected override Transform[] OnCreate()
    {
        var list = new List<Transform>(0);
        if (m_ratioGameObjects)
        {            
            GameObject prefab = m_ratioGameObjects.Get();
            if (prefab)
            {
                GameObject obj = (GameObject)Instantiate(prefab);
                obj.transform.SetParentE(transform);
                // Position is set after parenting, so the object lands exactly on the creator's
                // world position.
                obj.transform.position = transform.position;

                list.Add(obj.transform);
            }
        }
        return list.ToArray();
    }
}
