// The prefabs of the characters.
using UnityEngine;

public static class CharacterPrefabs
{
    public static void Provide()
    {
    }
}
