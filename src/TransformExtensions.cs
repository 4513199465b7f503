/*
 * Transform helpers for reparenting without unwanted scale changes, computing an object's
 * accumulated scale, and searching descendants by name. The worldPositionStays overload of
 * SetParentE measures accumulated scale with GetLocalScaleWithParents before and after
 * reparenting, and the name search recurses depth first.
 */
using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// 修改父节点（保持本地scale和旋转值不变）
    /// </summary>
    public static void SetParentE(this Transform transform, Transform parent)
    {
        if (transform == null)
        {
            return;
        }

        // Assigning parent keeps the world transform, which would change local scale and rotation;
        // both are restored afterwards.
        Vector3 localScale = transform.localScale;
        Vector3 localEuler = transform.localEulerAngles;

        transform.parent = parent;

        transform.localScale = localScale;
        transform.localEulerAngles = localEuler;
    }

    /// <summary>
    /// 修改父节点
    /// </summary>
    public static void SetParentE(this Transform transform, Transform parent, bool worldPositionStays)
    {
        if (transform == null)
        {
            return;
        }
        // With worldPositionStays, the accumulated scale is captured so it can be kept; otherwise
        // the local scale is kept as is.
        Vector3 localScale = worldPositionStays ? GetLocalScaleWithParents(transform) : transform.localScale;


        transform.SetParent(parent, worldPositionStays);

        if (worldPositionStays && parent)
        {// 若为true，则消除父节点继承的scale
            // Dividing by the new parent's accumulated scale keeps the product unchanged. Example:
            // an accumulated scale of 2 under a parent chain of 4 gives a local scale of 0.5. A
            // zero axis is left undivided.
            Vector3 parentScale = GetLocalScaleWithParents(parent);
            if (parentScale.x != 0)
            {
                localScale.x /= parentScale.x;
            }

            if (parentScale.y != 0)
            {
                localScale.y /= parentScale.y;
            }

            if (parentScale.z != 0)
            {
                localScale.z /= parentScale.z;
            }
        }

        transform.localScale = localScale;
    }

    /// <summary>
    /// Multiplies local scales up the parent chain component by component, ignoring rotation;
    /// returns one for a null transform.
    /// </summary>
    public static Vector3 GetLocalScaleWithParents(this Transform transform)
    {
        Vector3 localScale = Vector3.one;
        if (transform)
        {
            localScale = transform.localScale;
            Transform parent = transform.parent;
            if (parent)
            {
                Vector3 parentScale = GetLocalScaleWithParents(parent);
                localScale.x *= parentScale.x; 
                localScale.y *= parentScale.y;
                localScale.z *= parentScale.z;
            }
        }

        return localScale;
    }

    public static Transform FindInChildren(this Transform transform, string name)
    {
        if (transform == null)
        {
            return null;
        }

        // The search is depth first: a direct match wins, otherwise the first child's whole
        // subtree is searched before the second's.
        Transform child = transform.Find(name);
        if (child)
        {
            return child;
        }

        for (int i = 0; i < transform.childCount; ++i)
        {
            child = FindInChildren(transform.GetChild(i), name);
            if (child)
            {
                return child;
            }
        }

        return null;
    }
}
