/*
 * Gives one shared component of type T: the first Instance call finds one in the scene, or else
 * makes a new object named after T.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;

    public static T Instance()
    {
        if (m_instance == null)
        {
            m_instance = Object.FindObjectOfType<T>();
            if (m_instance == null)
            {
                m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }
        return m_instance;
    }
}
