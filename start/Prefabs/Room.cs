// The prefabs of the rooms.
using UnityEngine;

public static class RoomPrefabs
{
    public static void Provide()
    {
    }
}
