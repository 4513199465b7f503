/*
 * Forwards each frame event tag to the subscribed callback, if any.
 */
using System;
using UnityEngine;

public class FrameEventListener : MonoBehaviour {

    public Action<string> onFrameEvent;

    public void OnFrameEvent(string tag) {
        if (onFrameEvent != null) {
            onFrameEvent(tag);
        }
    }
}
