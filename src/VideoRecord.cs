/*
 * Drives screen recording through ReplayKitROD from a record button and mirrors its state in
 * Global.VideoRecording. Enabling discards any recording this component marked as on and resets
 * the look. OnClick starts recording only when supported and not already on, and FinishVideo stops
 * it. While recording, UpdateAnimation dims the icon and shows the record marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRecord : MonoBehaviour {
    bool isVideoOn = false;

    public Image img;
    public tk2dSprite iconSprite;
    public tk2dBaseSprite recordSprite;

    bool IsVideoOn
    {
        get
        {
            return isVideoOn;
        }

        set
        {
            // Writing through this property keeps Global.VideoRecording in step, which a direct
            // field write would not.
            isVideoOn = value;
            Global.VideoRecording = isVideoOn;
        }
    }

    void Start()
    {

    }

    void OnEnable()
    {
        if(IsVideoOn)
        {
            ReplayKitROD.StopRecording();
            ReplayKitROD.Discard();
        }

        IsVideoOn = false;
        UpdateAnimation();

    }

    public void OnClick()
    {
        if(!ReplayKitROD.IsSupported()) { return; }

        if(!isVideoOn && gameObject.activeSelf)
        {
            StartVideo();
            UpdateAnimation();
        }
    }

    void UpdateAnimation()
    {
        if(IsVideoOn)
        {
            img.enabled = false;
            iconSprite.color = new Color(iconSprite.color.r, iconSprite.color.g, iconSprite.color.b, 0.2f);
            recordSprite.gameObject.SetActive(true);
        }
        else
        {
            img.enabled = true;
            iconSprite.color = new Color(iconSprite.color.r, iconSprite.color.g, iconSprite.color.b, 1f);
            recordSprite.gameObject.SetActive(false);
        }
    }

    public void StartVideo()
    {
        // Reached from OnClick only while the flag is false, so this sets it true.
        IsVideoOn = !isVideoOn;

        if(ReplayKitROD.IsSupported())
        {
            // A recording already running is stopped and discarded before the new one starts.
            if(ReplayKitROD.IsRecording()) 
            {
                ReplayKitROD.StopRecording();
                ReplayKitROD.Discard();
            }

            ReplayKitROD.StartRecording(true); 
        }
    }

    public void FinishVideo()
    {
        ReplayKitROD.StopRecording();

        IsVideoOn = false;
        UpdateAnimation();
    }
}
