// The prefabs of the scene objects, VFX and coins.
using UnityEngine;

public static class SceneObjectPrefabs
{
    public static void Provide()
    {
    }
}
