// The prefabs of the meta screens and popups: rooms, gacha, characters, shop, notices.
using UnityEngine;

public static class UIMetaPrefabs
{
    public static void Provide()
    {
    }
}
