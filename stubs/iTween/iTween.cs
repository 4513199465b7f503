// Stand-in for the iTween tweening plugin: MoveTo and ValueTo run linearly over "time" after "delay",
// sending "onupdate" with the value and "oncomplete" at the end by message, as the plugin does.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none }
    public enum EaseType { linear }

    Hashtable m_args;
    bool m_isMove;
    Vector3 m_fromPosition;
    float m_elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, bool isMove)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_args = args;
        tween.m_isMove = isMove;
        tween.m_fromPosition = target.transform.position;
        tween.m_elapsed = -Number(args, "delay", 0f);
    }

    static float Number(Hashtable args, string key, float defaultValue)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : defaultValue;
    }

    void Update()
    {
        if (m_args == null)
        {
            return;
        }
        if (m_elapsed < 0f)
        {
            m_fromPosition = transform.position;
        }
        m_elapsed += Time.deltaTime;
        if (m_elapsed < 0f)
        {
            return;
        }
        float duration = Number(m_args, "time", 1f);
        // The curve is always linear here and any "easetype" or "looptype" argument is ignored,
        // unlike the iTween plugin, which eases with easeOutExpo unless told otherwise and can
        // loop.
        float t = duration > 0f ? Mathf.Clamp01(m_elapsed / duration) : 1f;

        if (m_isMove)
        {
            // Only a "position" target is read here, while the plugin's MoveTo also takes "x",
            // "y", "z" or a "path".
            transform.position = Vector3.Lerp(m_fromPosition, (Vector3)m_args["position"], t);
        }
        else if (m_args.ContainsKey("onupdate"))
        {
            object from = m_args["from"];
            object to = m_args["to"];
            object value = from is Color
                ? (object)Color.Lerp((Color)from, (Color)to, t)
                : Mathf.Lerp(System.Convert.ToSingle(from), System.Convert.ToSingle(to), t);
            Target("onupdatetarget").SendMessage((string)m_args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
        }

        if (t >= 1f)
        {
            GameObject completeTarget = Target("oncompletetarget");
            Destroy(this);
            if (m_args.ContainsKey("oncomplete"))
            {
                completeTarget.SendMessage((string)m_args["oncomplete"], SendMessageOptions.DontRequireReceiver);
            }
            m_args = null;
        }
    }

    GameObject Target(string key)
    {
        return m_args.ContainsKey(key) ? (GameObject)m_args[key] : gameObject;
    }
}
