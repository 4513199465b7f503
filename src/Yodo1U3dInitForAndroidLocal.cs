/*
 * Starts the native SDK and switches its debug mode by calling static Java methods through one
 * shared class handle. The handle is resolved once, when the type is first touched; on other
 * platforms, or if the lookup fails, it stays null and every call does nothing.
 */
using UnityEngine;

public class Yodo1U3dInitForAndroidLocal {
    private static AndroidJavaClass androidCall;

    static Yodo1U3dInitForAndroidLocal() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            try {
                // A failed lookup is only logged as a warning, so a missing Java class never stops
                // startup.
                androidCall = new AndroidJavaClass("com.valdedor.android.sdk.unity.local.UnityYodo1SDKLocal");
            } catch (System.Exception) {
                Debug.LogWarning("com.valdedor.android.sdk.unity.local.UnityYodo1SDKLocal.");
            }
        }
    }

    /**
     * SDK初始化
     */
    public static void initSdk(string config) {
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                androidCall.CallStatic("initSDK", config);
            }
        }
    }

    /// <summary>
    /// 设置是否为调试模式
    /// </summary>
    /// <param name="debug">是否为debug模式,true为调试模式，false为非调试模式，即：发布模式</param>
    public static void setDebug(bool debug) {
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                androidCall.CallStatic("setDebug", debug);
            }
        }
    }
}
