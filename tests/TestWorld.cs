using System;
using System.Reflection;
using UnityEngine;

// What every test does first: an empty scene, no saved data, and the plain managers made anew so
// that they read the cleared data again. Also the serialized fields that a scene or prefab sets.
public static class TestWorld
{
    public static void Fresh()
    {
        FrameLoop.Reset();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        foreach (Type type in typeof(GameController).Assembly.GetTypes())
        {
            Type baseType = type.BaseType;
            if (baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                baseType.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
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
