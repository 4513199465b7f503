using UnityEngine;
using IxteZa;

public class Yodo1U3dAdvert
{
    public Yodo1U3dAdvert()
    {
        //constructor
    }

    #region   Setting delegate method

    /// <summary>
    /// Callback delegate when advert event was changed.
    /// </summary>
    /// <param name="action">delegate</param>
    public static void SetInterstitialAdDelegate(Yodo1U3dAdvertDelegate.InterstitialAdDelegate action)
    {
        Yodo1U3dAdvertDelegate.setInterstitialAdDelegate(action);
    }

    /// <summary>
    /// Callback delegate when banner event was changed.
    /// </summary>
    /// <param name="action">delegate</param>
    public static void SetBannerdDelegate(Yodo1U3dAdvertDelegate.BannerdDelegate action)
    {
        Yodo1U3dAdvertDelegate.setBannerdDelegate(action);
    }

    /// <summary>
    /// Callback delegate when video event was changed.
    /// </summary>
    /// <param name="action">delegate</param>
    public static void SetRewardVideoDelegate(Yodo1U3dAdvertDelegate.RewardVideoDelegate action)
    {
        Yodo1U3dAdvertDelegate.setRewardVideoDelegate(action);
    }

    /// <summary>
    /// Callback delegate when splash event was changed.
    /// </summary>
    /// <param name="action">delegate</param>
    public static void SetSplashAdvertDelegate(Yodo1U3dAdvertDelegate.SplashAdvertDelegate action)
    {
        Yodo1U3dAdvertDelegate.setSplashAdvertDelegate(action);
    }

    /// <summary>
    /// Callback delegate when iap interstitial event was changed.
    /// </summary>
    /// <param name="action">delegate</param>
    public static void SetIapInterstitialAdDelegate(Yodo1U3dAdvertDelegate.IapInterstitialAdDelegate action)
    {
        Yodo1U3dAdvertDelegate.setIapInterstitialAdDelegate(action);
    }

    /// <summary>
    /// Callback delegate when native event was changed.
    /// </summary>
    /// <param name="action">delegate</param>
    public static void SetNativeAdDelegate(Yodo1U3dAdvertDelegate.NativeAdDelegate action)
    {
        Yodo1U3dAdvertDelegate.setNativeAdDelegate(action);
    }

    #endregion

    #region Video Advert method

    /// <summary>
    /// Show the RewardVideo of Advertise.
    /// </summary>
    public static void ShowRewardVideo()
    {
#if UNITY_ANDROID || FORCE_ANDROID
        Yodo1U3dAdvertForAndroid.showVideoAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._showRewardVideoAd(0);
#endif

    }

    /// <summary>
    /// Check the video advert state. return true or false.
    /// </summary>
    public static bool VideoIsReady()
    {
        bool isReady = false;
#if UNITY_ANDROID || FORCE_ANDROID
        isReady = Yodo1U3dAdvertForAndroid.videoAdIsLoaded();
#elif UNITY_IOS
        isReady = Yodo1U3dAdvertForiOS._rewardVideoIsReady();
#endif

        return isReady;
    }

    #endregion

    #region Interstitial Advert method

    /// <summary>
    /// Show the interstitial of Advertise.
    /// </summary>
    public static void ShowInterstitialAd()
    {
#if UNITY_ANDROID || FORCE_ANDROID
        Yodo1U3dAdvertForAndroid.showInterstitialAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._showInterstitialAd(0);
#endif

    }

    /// <summary>
    /// Check the interstitial advert state. return true or false.
    /// </summary>
    public static bool InterstitialIsReady()
    {
        bool isReady = false;
#if UNITY_ANDROID || FORCE_ANDROID
        isReady = Yodo1U3dAdvertForAndroid.interstitialIsReady();
#elif UNITY_IOS
        isReady = Yodo1U3dAdvertForiOS._interstitialIsReady();
#endif
        return isReady;
    }

    #endregion

    #region Banner Advert method

    public static void ShowBanner()
    {
#if UNITY_ANDROID || FORCE_ANDROID
        Yodo1U3dAdvertForAndroid.showBannerAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, "Yodo1U3dSDKCallBackResult");
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._showBanner();
#endif
    }

    public static void HideBanner()
    {
#if UNITY_ANDROID || FORCE_ANDROID
        Yodo1U3dAdvertForAndroid.hideBanner();
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._hideBanner();
#endif
    }

    public static void SetBannerAlign(Yodo1U3dConstants.BannerAdAlign align)
    {
#if UNITY_ANDROID
        Yodo1U3dAdvertForAndroid.SetBannerAlign(align);
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._updateBannerPosition((int)align);
#endif
    }

    public static void SetBannerOffset(float x, float y)
    {
#if UNITY_ANDROID
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._setBannerOffset(x, y);
#endif
    }

    public static void SetBannerScale(float sx, float sy)
    {
#if UNITY_ANDROID
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._setBannerScale(sx, sy);
#endif
    }

    #endregion

    #region Native Advert method

    public static void ShowNativeAd(float px, float py, float pw, float ph)
    {
#if UNITY_ANDROID || FORCE_ANDROID
        Yodo1U3dAdvertForAndroid.showNativeAd(Yodo1U3dSDK.SharedInstance.sdkGameObjectName, px, py, pw, ph, "Yodo1U3dSDKCallBackResult");
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._showNativeAd(px, py, pw, ph);
#endif
    }

    public static void RemoveNativeAd()
    {
#if UNITY_ANDROID || FORCE_ANDROID
        Yodo1U3dAdvertForAndroid.removeNativeAd();
#elif UNITY_IOS
        Yodo1U3dAdvertForiOS._hideNative();
#endif
    }

    public static bool NativeIsReady()
    {
        bool result = false;
#if UNITY_ANDROID || FORCE_ANDROID
        result = Yodo1U3dAdvertForAndroid.nativeAdIsLoaded();
#elif UNITY_IOS
        result = Yodo1U3dAdvertForiOS._nativeAdIsLoaded();
#endif
        return result;
    }

    #endregion

   
}
