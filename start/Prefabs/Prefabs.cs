// The project's prefabs, built in code in their plainest working form and handed to Resources under the
// paths the game loads them by. Art stays a blank placeholder.
public static class Prefabs
{
    public static void ProvideAll()
    {
        UIPrefabs.Provide();
        UIMetaPrefabs.Provide();
        SceneObjectPrefabs.Provide();
        CharacterPrefabs.Provide();
        RoomPrefabs.Provide();
        UIMetaPrefabs.ProvideDoorsScreen();
    }
}
