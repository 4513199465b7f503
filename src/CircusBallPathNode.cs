/*
 * An empty component whose Awake and gizmo drawing callbacks do nothing.
 */
using UnityEngine;

public class CircusBallPathNode : MonoBehaviour
{
    void Awake()
    {

    }

    private void OnDrawGizmos()
    {

    }
}
