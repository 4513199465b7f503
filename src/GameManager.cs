using UnityEngine;

// Holds the two objects the scene keeps for the whole game: the Global object (BGM AudioSource,
// Global, MissionManager) and the ConfigsCenter (cfgDeathEffects, cfgSounds, cfgKAI). Each is the
// scene's object of that name when there is one, else made here with those components. Also the
// Android back key: the screens that answer it call BackFunction in the frame it is pressed, and
// only the callback of the highest priority runs.
public class GameManager : Singleton<GameManager>
{
    // back priorities of screens with no PopupMenuType
    public enum BackPriority
    {
        TeachPopup = 10,
    }

    public static bool IsCheatEnable = false;

    private const string GLOBAL_NAME = "Global";
    private const string CONFIGS_CENTER_NAME = "ConfigsCenter";

    private GameObject m_global;
    private GameObject m_configsCenter;

    private System.Action m_backCallback;
    private int m_backPriority;

    private GameManager() { }

    public GameObject GetGlobal()
    {
        if (m_global == null)
        {
            m_global = FindOrCreate(GLOBAL_NAME);
            AddIfMissing<AudioSource>(m_global);
            AddIfMissing<Global>(m_global);
            AddIfMissing<MissionManager>(m_global);
        }
        return m_global;
    }

    public Global GetGlobalComponent()
    {
        return GetGlobal().GetComponent<Global>();
    }

    public GameObject GetConfigsCenter()
    {
        if (m_configsCenter == null)
        {
            m_configsCenter = FindOrCreate(CONFIGS_CENTER_NAME);
            AddIfMissing<cfgDeathEffects>(m_configsCenter);
            AddIfMissing<cfgSounds>(m_configsCenter);
            AddIfMissing<cfgKAI>(m_configsCenter);
        }
        return m_configsCenter;
    }

    public void BackFunction(PopupMenuType type, System.Action callback)
    {
        BackFunction((int)type, callback);
    }

    // offers a callback for this frame's back key; a higher priority replaces it, an equal or lower
    // one is dropped
    public void BackFunction(int priority, System.Action callback)
    {
        GetGlobal();
        if (m_backCallback == null || priority > m_backPriority)
        {
            m_backCallback = callback;
            m_backPriority = priority;
        }
    }

    // Global.LateUpdate: runs this frame's chosen callback
    public void RunBackFunction()
    {
        System.Action callback = m_backCallback;
        m_backCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    private static GameObject FindOrCreate(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            go = new GameObject(name);
        }
        UnityEngine.Object.DontDestroyOnLoad(go);
        return go;
    }

    private static void AddIfMissing<T>(GameObject go) where T : Component
    {
        if (go.GetComponent<T>() == null)
        {
            go.AddComponent<T>();
        }
    }
}
