/*
 * Reads device, channel, version, country and carrier details from a native utility class and
 * opens a review page, all as static calls through one handle resolved on first use. Each getter
 * returns the native string directly on Android, and string.Empty when off Android or when the
 * class could not be loaded. Callers therefore cannot tell an unavailable SDK from a genuinely
 * empty value.
 */
using UnityEngine;

public class Yodo1U3dUtilsForAndroidLocal {
    private static AndroidJavaClass androidCall;

    static Yodo1U3dUtilsForAndroidLocal() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            try {
                // Unlike the init and payment wrappers, this class path has no local segment.
                androidCall = new AndroidJavaClass("com.valdedor.android.sdk.unity.UnityYodo1Utils");
            } catch (System.Exception) {
                Debug.LogWarning("com.valdedor.android.sdk.unity.UnityYodo1Utils.");
            }
        }
    }

    /// <summary>
    /// 获取DeviceId
    /// </summary>
    public static string getDeviceId() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                string ret = androidCall.CallStatic<string>("getDeviceId");
                return ret;
            }
        }
        // An empty string rather than null lets callers compare or concatenate the result without
        // a null check.
        return string.Empty;
    }

    /// <summary>
    /// 获取TalkingData DeviceId
    /// </summary>
    public static string getTalkingDataDeviceId() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                string ret = androidCall.CallStatic<string>("getTalkingDataDeviceId");
                return ret;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取渠道ID
    /// </summary>
    public static string GetPublishChannelCode() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                return androidCall.CallStatic<string>("getPublishChannelCode");
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 打开应用的评论页面
    /// </summary>
    public static void openReviewPage(string url) {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // The url is passed through unchanged; nothing here checks that it is non-empty or
                // well-formed.
                androidCall.CallStatic("openReviewPage", url);
            }
        }
    }

    /// <summary>
    /// 获取App当前的VersionName
    /// </summary>
    public static string getVersionName() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // The native method is named getVersion, not getVersionName.
                return androidCall.CallStatic<string>("getVersion");
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取设备的国别码
    /// </summary>
    public static string getCountryCode() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                string ret = androidCall.CallStatic<string>("getCountryCode");
                return ret;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取SIM运营商
    /// </summary>
    public static string getSIM() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // The carrier details come back as one string; this wrapper does no parsing of it.
                string ret = androidCall.CallStatic<string>("getSIM");
                return ret;
            }
        }
        return string.Empty;
    }
}
