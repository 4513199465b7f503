/*
 * Creates one instance of every prefab in m_ratioGameObjects, ignoring the ratios. Each is placed
 * at this transform and parented here, and their transforms are returned in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class HazardCreaterAll : HazardCreater
{
    protected override Transform[] OnCreate()
    {
        int count = m_ratioGameObjects.Ratios.Length;
        List<Transform> tfList = new List<Transform>(count);
        for (int i = 0; i < count; i++)
        {
            var prefab = m_ratioGameObjects.Ratios[i].Target;
            var gObject = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
            gObject.transform.SetParent(transform);
            tfList.Add(gObject.transform);
        }
        return tfList.ToArray();
    }       
}
