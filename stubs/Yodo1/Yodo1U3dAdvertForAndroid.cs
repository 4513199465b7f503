// Stand-in for Yodo1U3dAdvertForAndroid (the Yodo1 bridge's Android ad side). The service serves reward videos
// only: a video is loaded (none while the environment variable YODO1_NO_VIDEO is set), and one that is shown plays
// to its end, so on a later frame the callback object gets the video result "finished" (code 1) and then "closed"
// (code 0). Any other ad is never loaded, and showing one answers "show failed" (code 5) the same way.
public class Yodo1U3dAdvertForAndroid
{
    // The result types and codes of Yodo1U3dAdvertDelegate.
    const int TypeBanner = 1001, TypeInterstitial = 1002, TypeVideo = 1003, TypeNative = 1005;
    const int CodeClose = 0, CodeFinish = 1, CodeShowFail = 5;

    static void Answer(string gameObjectName, string callbackName, int resultType, int code)
    {
        Yodo1NativeSide.SendMessage(gameObjectName, callbackName, "{\"resulType\":" + resultType + ",\"code\":" + code + "}");
    }

    public static bool videoAdIsLoaded() { return string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("YODO1_NO_VIDEO")); }

    public static void showVideoAd(string gameObjectName, string callbackName)
    {
        Answer(gameObjectName, callbackName, TypeVideo, CodeFinish);
        Answer(gameObjectName, callbackName, TypeVideo, CodeClose);
    }

    public static bool interstitialIsReady() { return false; }

    public static void showInterstitialAd(string gameObjectName, string callbackName)
    {
        Answer(gameObjectName, callbackName, TypeInterstitial, CodeShowFail);
    }

    public static void showBannerAd(string gameObjectName, string callbackName)
    {
        Answer(gameObjectName, callbackName, TypeBanner, CodeShowFail);
    }

    public static void hideBanner() { }

    public static bool nativeAdIsLoaded() { return false; }

    public static void showNativeAd(string gameObjectName, float px, float py, float pw, float ph, string callbackName)
    {
        Answer(gameObjectName, callbackName, TypeNative, CodeShowFail);
    }

    public static void removeNativeAd() { }
}
