/*
 * Plays a click sound when a mouse press or first touch begins over UI and the selected object has
 * a Button; the clip comes from that object's InputMonitorParams if one is set, otherwise from
 * m_soundButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class InputMonitor : MonoBehaviour {

    public AudioClip m_soundButtonClicked;

    private GameObject oAudioSrc_;
    private AudioSource audioSrc_;

    void Awake()
    {
        // A child object holds the AudioSource, and PlayOneShot lets clips overlap.
        oAudioSrc_ = new GameObject();
        audioSrc_ = oAudioSrc_.AddComponent<AudioSource>();
        oAudioSrc_.transform.SetParent(this.transform);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Monitor();
            }
        }

        // Only touch 0 is checked, and its fingerId lets the pointer test use that touch rather
        // than the mouse.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                //手指触控到UI物体(在此表现为Button对象会被触发)
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    Monitor();
                }
            }
        }
    }

    private void Monitor()
    {
        GameObject oSelect = EventSystem.current.currentSelectedGameObject;
        if (oSelect != null && null != oSelect.GetComponent<Button>())
        {
            InputMonitorParams m_oParam = oSelect.GetComponent<InputMonitorParams>();
            
            if (m_oParam != null && m_oParam.clickAudioClip != null)
            {
                audioSrc_.PlayOneShot(m_oParam.clickAudioClip);
            }
            else
            {
                audioSrc_.PlayOneShot(m_soundButtonClicked);
            }
        }
    }
}
