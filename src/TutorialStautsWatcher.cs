using System;
using UnityEngine;

/// <summary>
/// Forwards this object's Unity lifecycle messages to delegates set from outside, tagged with an
/// id. AddWatcher attaches the component and names it, and the caller then assigns the callbacks.
/// Setting IsDone to true destroys the component, which in turn raises onDestroy.
/// </summary>
public class TutorialStautsWatcher : MonoBehaviour {

    /// <summary>
    /// GameObject.OnEnable의 Watcher
    /// </summary>
    public Action<TutorialStautsWatcher> onEnable = null;
    
    /// <summary>
    /// GameObject.Update의 Watcher
    /// </summary>
    public Action<TutorialStautsWatcher> onUpdate = null;

    /// <summary>
    /// GameObject.OnDisable의 Watcher
    /// </summary>
    public Action<TutorialStautsWatcher> onDisable = null;

    /// <summary>
    /// GameObject.OnDestroy의 Watcher
    /// </summary>
    public Action<TutorialStautsWatcher> onDestroy = null;

    public string id = null;

    private bool m_isDone = false;

    public bool IsDone
    {
        get { return this.m_isDone; }
        set
        {
            this.m_isDone = value;
            // Setting false only clears the flag.
            if (this.m_isDone)
                Destroy(this);
        }
    }

    public static TutorialStautsWatcher AddWatcher(GameObject target, string name)
    {
        // Adding to an active object raises OnEnable inside AddComponent, before any callback can
        // be assigned.
        var watcher = target.AddComponent<TutorialStautsWatcher>();
        watcher.id = name;
        return watcher;
    }

    void Start()
    {
        this.m_isDone = false;
        // onEnable is raised here too, so a callback set right after AddWatcher still gets its
        // first enable event.
        if (this.onEnable != null)
            this.onEnable(this);
    }

    void OnEnable()
    {
        if (this.onEnable != null)
            this.onEnable(this);
    }

    void Update()
    {
        if (this.onUpdate != null)
            this.onUpdate(this);
    }

    void OnDisable()
    {
        if (this.onDisable != null)
            this.onDisable(this);
    }

    void OnDestroy()
    {
        if (this.onDestroy != null)
            this.onDestroy(this);
    }
}
