/*
 * Creates one object like the base class does. If that object has its own HazardCreater, it hands
 * over to it and returns what that creator makes; otherwise it returns the base result.
 */
using UnityEngine;

public class HazardCreaterSingleNest : HazardCreaterSingle
{
    protected override Transform[] OnCreate()
    {
        Transform[] tfs = base.OnCreate();

        if(tfs.Length == 0)
        {
            return tfs;
        }

        Transform tf = tfs[0];
        if (tf == null)
        {
            return tfs;
        }

        HazardCreater cr = tf.gameObject.GetComponent<HazardCreater>();
        if (cr == null)
        {
            return tfs;
        }

        tfs = cr.Create();
        return tfs;
    }
}
