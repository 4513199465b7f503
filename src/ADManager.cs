using System;
using UnityEngine;

// Reward videos through the Yodo1 bridge: HasVideoAd asks whether one is loaded, ShowVideoAd plays
// one and answers its caller once the video is closed (true when it was watched to the end) or
// failed. The answer goes to the caller only while its owner still exists.
public class ADManager : Singleton<ADManager>
{
    MonoBehaviour m_owner;
    Action<bool> m_callback;
    bool m_isFinished;

    private ADManager()
    {
    }

    public bool HasVideoAd()
    {
        return Yodo1U3dAdvert.VideoIsReady();
    }

    public void ShowVideoAd(MonoBehaviour owner, Action<bool> callback)
    {
        // a video still waiting for its result is given up
        if (m_callback != null)
        {
            Answer(false);
        }

        m_owner = owner;
        m_callback = callback;
        m_isFinished = false;
        Yodo1U3dAdvert.SetRewardVideoDelegate(OnRewardVideoEvent);
        Yodo1U3dAdvert.ShowRewardVideo();
    }

    void OnRewardVideoEvent(Yodo1U3dConstants.AdEvent adEvent)
    {
        switch (adEvent)
        {
        case Yodo1U3dConstants.AdEvent.AdEventFinish:
            m_isFinished = true;
            break;
        case Yodo1U3dConstants.AdEvent.AdEventClose:
            Answer(m_isFinished);
            break;
        case Yodo1U3dConstants.AdEvent.AdEventShowFail:
        case Yodo1U3dConstants.AdEvent.AdEventLoadFail:
            Answer(false);
            break;
        }
    }

    void Answer(bool isFinished)
    {
        Action<bool> callback = m_callback;
        MonoBehaviour owner = m_owner;
        m_callback = null;
        m_owner = null;
        Yodo1U3dAdvert.SetRewardVideoDelegate(null);

        if (callback != null && owner != null)
        {
            callback(isFinished);
        }
    }
}
