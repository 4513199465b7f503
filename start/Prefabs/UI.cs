// The prefabs of the UI screens of the boot, the tutorial, the run and its end.
using UnityEngine;

public static class UIPrefabs
{
    public static void Provide()
    {
    }
}
