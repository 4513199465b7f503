using System;
using System.Reflection;
using UnityEngine;

// What every test does first: an empty scene with the project's prefabs handed to Resources, no saved
// data, and the plain managers made anew so that they read the cleared data again. Also the serialized
// fields that a scene or prefab sets, and the objects that several test files build as a scene or
// prefab holds them.
public static class TestWorld
{
    // saved data in a folder of this run's own: runs at the same time in one build share no files
    static TestWorld()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
    }

    // what the game logged since Fresh: the frame loop logs an exception in a message and goes on
    public static System.IO.StringWriter Log;

    public static void Fresh()
    {
        Log = new System.IO.StringWriter();
        Console.SetOut(Log);
        FrameLoop.Reset();
        Prefabs.ProvideAll();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        // no intro screen has been shown yet in a new process
        UIIntroScreen.IsOver = false;
        foreach (Type type in typeof(GameController).Assembly.GetTypes())
        {
            Type baseType = type.BaseType;
            if (baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                baseType.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
    }

    // a prefab: built under an inactive parent, so its scripts wake only in the copies made of it
    public static Transform PrefabParent()
    {
        GameObject parent = new GameObject("Prefabs");
        parent.SetActive(false);
        return parent.transform;
    }

    public static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    // the first scene's main camera, with its AudioListener and AudioSource
    public static Camera BuildCamera()
    {
        GameObject go = new GameObject("GameCamera");
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        go.AddComponent<AudioListener>();
        go.AddComponent<AudioSource>();
        return camera;
    }

    // a character as the game makes it: a copy of its prefab
    public static CharacterBase Character(int id)
    {
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        UnityEngine.Object prefab = Resources.Load(characters.GetCharacterResourcePathPrefix() + characters.GetCharacterInfo(id).m_prefabName);
        return ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<CharacterBase>();
    }

    // a trigger brought to where the character's collider moves in the next frame, which gives their contact
    public static void Meet(GameObject trigger, CharacterBase character)
    {
        Vector2 move = character.CRigidbody.velocity * Time.fixedDeltaTime;
        trigger.transform.position = character.CCollider.transform.position + new Vector3(move.x, move.y, 0f);
        FrameLoop.Step();
    }

    // a room of the room table as RoomLoader places it: a copy of its prefab at the origin, with the
    // difficulty curve's first step
    public static T Room<T>(int roomID) where T : RoomBase
    {
        RoomManager.RoomInfo info = Singleton<RoomManager>.Instance().GetRoomInfo(roomID);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Rooms/" + info.m_prefabName));
        go.SetActive(true);
        T room = go.GetComponent<T>();
        room.SetRoomInfo(info);
        room.SetRoomID(roomID);
        room.SetDifficultyCurveData(new DifficultyCurve.Data());
        return room;
    }

    public static void SetField(object target, string name, object value)
    {
        Field(target, name).SetValue(target, value);
    }

    public static T GetField<T>(object target, string name)
    {
        return (T)Field(target, name).GetValue(target);
    }

    static FieldInfo Field(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field;
            }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + name);
    }
}
