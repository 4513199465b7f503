// Stand-in for the native (Android) side of the Yodo1 service answering the game: as UnitySendMessage does, each
// answer is a string sent to a method of a game object, delivered on a later frame by the frame loop.
using System.Collections.Generic;
using UnityEngine;

internal class Yodo1NativeSide : MonoBehaviour
{
    struct Answer
    {
        public int frame;
        public string gameObjectName;
        public GameObject target;
        public string methodName;
        public string message;
    }

    static Yodo1NativeSide s_instance;
    readonly List<Answer> m_answers = new List<Answer>();

    // To the game object of that name, found when the answer is delivered.
    public static void SendMessage(string gameObjectName, string methodName, string message)
    {
        Instance().m_answers.Add(new Answer { frame = Time.frameCount, gameObjectName = gameObjectName, methodName = methodName, message = message });
    }

    public static void SendMessage(GameObject target, string methodName, string message)
    {
        Instance().m_answers.Add(new Answer { frame = Time.frameCount, target = target, methodName = methodName, message = message });
    }

    static Yodo1NativeSide Instance()
    {
        if (s_instance == null)
        {
            var go = new GameObject("Yodo1NativeSide");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<Yodo1NativeSide>();
        }
        return s_instance;
    }

    void Update()
    {
        var due = m_answers.FindAll(a => a.frame < Time.frameCount);
        m_answers.RemoveAll(a => a.frame < Time.frameCount);
        foreach (Answer a in due)
        {
            GameObject target = a.target != null ? a.target : (a.gameObjectName == null ? null : GameObject.Find(a.gameObjectName));
            if (target == null)
            {
                Debug.LogWarning("Yodo1: no game object " + (a.gameObjectName ?? "") + " to receive " + a.methodName);
                continue;
            }
            target.SendMessage(a.methodName, a.message);
        }
    }
}
