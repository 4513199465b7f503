using UnityEngine;

// 按钮点击音效: a button with this plays its own click sound instead of InputMonitor's default.
public class InputMonitorParams : MonoBehaviour
{
    public AudioClip clickAudioClip;
}
