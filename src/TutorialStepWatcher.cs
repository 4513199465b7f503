/*
 * Runs a step watcher: onStart once, then onRunning each stepInterval seconds until isDone is
 * true, then onEnd, after which the component removes itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepWatcher : MonoBehaviour {

    /// <summary>
    /// 튜토리얼Step의 동작 여부
    /// </summary>
    public bool isDone = false;

    public string id = null;
    public Action<TutorialStepWatcher> onStart = null;
    public Action<TutorialStepWatcher> onRunning = null;
    public Action<TutorialStepWatcher> onEnd = null;
    public float stepInterval = 0.1f;

    void Start()
    {
        // The flag is cleared here, so isDone set before Start is overwritten.
        this.isDone = false;
        StartCoroutine("OnWatcherRunning");
    }

    private IEnumerator OnWatcherRunning()
    {
        if (this.onStart != null)
            this.onStart(this);

        // isDone is checked only after each wait, so setting it takes effect within one interval.
        while (!this.isDone)
        {
            if (this.onRunning != null)
                this.onRunning(this);

            yield return new WaitForSeconds(this.stepInterval);
        }

        if (this.onEnd != null)
            this.onEnd(this);

        // Only this component is destroyed, not the GameObject.
        Destroy(this);
    }

}
