/*
 * Keeps one ad listener per ad type in static fields and routes each native result to the matching
 * listener. Each setter replaces the stored listener rather than adding to it, so only the last
 * one registered for a type receives events. Callback picks the listener by the type code in flag,
 * converts resultCode with getAdEvent, and invokes it only when one is set. OnDestroy clears every
 * listener, so later results are dropped until the setters are called again.
 */
using UnityEngine;

public class Yodo1U3dAdvertDelegate
{

    public delegate void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent);
    public delegate void BannerdDelegate(Yodo1U3dConstants.AdEvent adEvent);
    public delegate void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent);
    public delegate void SplashAdvertDelegate(Yodo1U3dConstants.AdEvent adEvent);
    public delegate void IapInterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent);
    public delegate void NativeAdDelegate(Yodo1U3dConstants.AdEvent adEvent);

    /// <summary>
    /// Type codes arriving as flag in Callback, each selecting one listener field; a flag outside
    /// 1001 to 1006 matches no case and the result is silently ignored.
    /// </summary>
    public const int Yodo1U3dSDK_ResulType_Banner = 1001;       ///< banner
    public const int Yodo1U3dSDK_ResulType_Interstitial = 1002; ///< interstitial
    public const int Yodo1U3dSDK_ResulType_Video = 1003;        ///< video  
    public const int Yodo1U3dSDK_ResulType_IapInterstitial = 1004; ///< iap interstitial
    public const int Yodo1U3dSDK_ResulType_Native = 1005;
    public const int Yodo1U3dSDK_ResulType_Splash = 1006;

    /// <summary>
    /// Static, so these listeners are shared by all callers and stay registered until a setter
    /// replaces them or OnDestroy clears them.
    /// </summary>
    static InterstitialAdDelegate _interstitialAdDelegate;  ///< InterstitialAd delegate
    static BannerdDelegate _bannerdDelegate;                ///< Banner delegate
    static RewardVideoDelegate _rewardVideoDelegate;        ///< RewardVideo delegate
    static SplashAdvertDelegate _splashAdvertDelegate;      ///< Splash delegate
    static IapInterstitialAdDelegate _iapInterstitialAdDelegate;    ///< Iap interstitial delegate
    static NativeAdDelegate _nativeAdDelegate;              ///< Native delegate

    /// <summary>
    /// Plain assignment overwrites any earlier listener for this type, and passing null unregisters
    /// it; the other five setters follow the same rule.
    /// </summary>
    public static void setInterstitialAdDelegate(InterstitialAdDelegate action)
    {
        Yodo1U3dAdvertDelegate._interstitialAdDelegate = action;
    }
    public static void setBannerdDelegate(BannerdDelegate action)
    {
        Yodo1U3dAdvertDelegate._bannerdDelegate = action;
    }

    public static void setRewardVideoDelegate(RewardVideoDelegate action)
    {
        Yodo1U3dAdvertDelegate._rewardVideoDelegate = action;
    }

    public static void setSplashAdvertDelegate(SplashAdvertDelegate action)
    {
        Yodo1U3dAdvertDelegate._splashAdvertDelegate = action;
    }

    public static void setIapInterstitialAdDelegate(IapInterstitialAdDelegate action)
    {
        Yodo1U3dAdvertDelegate._iapInterstitialAdDelegate = action;
    }

    public static void setNativeAdDelegate(NativeAdDelegate action)
    {
        Yodo1U3dAdvertDelegate._nativeAdDelegate = action;
    }

    
    /// <summary>
    /// Remove listeners for restore program.
    /// </summary>
    public static void OnDestroy()
    {
        // All six fields are reset, including splash, so no stale listener keeps receiving results
        // after teardown.
        _interstitialAdDelegate = null;
        _bannerdDelegate = null;
        _rewardVideoDelegate = null;
        _iapInterstitialAdDelegate = null;
        _nativeAdDelegate = null;
        _splashAdvertDelegate = null;
    }

  
    /// <summary>
    /// flag selects the ad type and resultCode the event; for example Callback(1003, 1) invokes the
    /// reward video listener with AdEventFinish, while a result for a type with no listener set is
    /// dropped.
    /// </summary>
    public static void Callback(int flag, int resultCode)
    {
        switch (flag)
        {
            case Yodo1U3dSDK_ResulType_Interstitial:
                 if (_interstitialAdDelegate != null)
                    {
                        _interstitialAdDelegate(Yodo1U3dAdvertDelegate.getAdEvent(resultCode));
                    }
                break;
            case Yodo1U3dSDK_ResulType_Banner:
                if (_bannerdDelegate != null)
                    {
                        _bannerdDelegate(Yodo1U3dAdvertDelegate.getAdEvent(resultCode));
                    }
                break;
            case Yodo1U3dSDK_ResulType_Video:
                if (_rewardVideoDelegate != null)
                    {
                        _rewardVideoDelegate(Yodo1U3dAdvertDelegate.getAdEvent(resultCode));
                    }
                break;
            case Yodo1U3dSDK_ResulType_IapInterstitial:
                if (Yodo1U3dAdvertDelegate._iapInterstitialAdDelegate != null)
                    {
                       Yodo1U3dAdvertDelegate. _iapInterstitialAdDelegate(Yodo1U3dAdvertDelegate.getAdEvent(resultCode));
                    }
                break;
            case Yodo1U3dSDK_ResulType_Native:
                if (_nativeAdDelegate != null)
                {
                        _nativeAdDelegate(Yodo1U3dAdvertDelegate.getAdEvent(resultCode));
                    }
                break;

            case Yodo1U3dSDK_ResulType_Splash:
                if (_splashAdvertDelegate != null)
                {
                    _splashAdvertDelegate(Yodo1U3dAdvertDelegate.getAdEvent(resultCode));
                }
                break;
        }
    }

    /// <summary>
    /// Codes 0 to 6 map to distinct events; -1 and any other unlisted value, such as 7 or -5, fall
    /// through to AdEventLoadFail, so an unknown code reaches the listener as a load failure.
    /// </summary>
    public static Yodo1U3dConstants.AdEvent getAdEvent(int value)
    {
        switch (value)
        {
            case 0:
                return Yodo1U3dConstants.AdEvent.AdEventClose;
            case 1:
                return Yodo1U3dConstants.AdEvent.AdEventFinish;
            case 2:
                return Yodo1U3dConstants.AdEvent.AdEventClick;
            case 3:
                return Yodo1U3dConstants.AdEvent.AdEventLoaded;
            case 4:
                return Yodo1U3dConstants.AdEvent.AdEventShowSuccess;
            case 5:
                return Yodo1U3dConstants.AdEvent.AdEventShowFail;
            case 6:
                return Yodo1U3dConstants.AdEvent.AdEventPurchase;
            case -1:
            default:
                return Yodo1U3dConstants.AdEvent.AdEventLoadFail;
        }
    }

}
