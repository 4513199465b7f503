/*
 * Lazily creates one shared T on the first Instance call; non-public constructors are allowed too.
 */
using System;

public class Singleton<T> where T : class
{
    private static T m_instance;

    public static T Instance()
    {
        if (m_instance == null)
        {
            m_instance = (T)Activator.CreateInstance(typeof(T), true);
        }
        return m_instance;
    }
}
