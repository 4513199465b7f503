/*
 * Forwards purchase, subscription query, restore and verification requests to a native payment
 * class through a static handle resolved on first use. None of the methods returns anything;
 * results can only come back through the GameObject name and method name passed with each request.
 * Off Android, or when the class lookup failed, every call returns silently.
 */
using UnityEngine;

public class Yodo1U3dPaymentForAndroidLocal {
    private static AndroidJavaClass androidCall;

    static Yodo1U3dPaymentForAndroidLocal() {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            try {
                // A failed lookup leaves the handle null and is only logged, turning every later
                // call in this class into a no-op.
                androidCall = new AndroidJavaClass("com.valdedor.android.sdk.unity.local.UnityYodo1PaymentLocal");
            } catch (System.Exception) {
                Debug.LogWarning("com.valdedor.android.sdk.unity.local.UnityYodo1PaymentLocal.");
            }
        }
    }

    /**
     * 购买商品
     * 
     * @param productId      商品ID
     * @param payType        支付类型
     * @param extra          扩展参数
     * @param gameObjectName 接受数据的GameObject的名字
     * @param callbackName   接受数据的函数的名字
     */
    public static void purchase(string productId, int payType, string extra, string gameObjectName, string callbackName) {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // The Java overload is matched by argument count and types, so this five-argument
                // call and the six-argument discounted one reach different native purchase
                // methods.
                androidCall.CallStatic("purchase", productId, payType, extra, gameObjectName, callbackName);
            }
        }
    }

    /**
     * 购买商品
     * 
     * @param productId      商品ID
     * @param discount       折扣
     * @param payType        支付类型
     * @param extra          扩展参数
     * @param gameObjectName 接受数据的GameObject的名字
     * @param callbackName   接受数据的函数的名字
     */
    public static void purchase(string productId, double discount, int payType, string extra, string gameObjectName, string callbackName) {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // The discount is passed as a Java double in second position, so the native side
                // must declare a double there for this call to resolve.
                androidCall.CallStatic("purchase", productId, discount, payType, extra, gameObjectName, callbackName);
            }
        }
    }

    /**
     * 获取已经付款订阅商品列表
     * 
     * @param gameObjectName 接受数据的GameObject的名字
     * @param callbackName   接受数据的函数的名字
     */
    public static void querySubscriptions(string gameObjectName, string callbackName) {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // Only the receiver names are sent; the subscription list is not returned from
                // this call.
                androidCall.CallStatic("querySubscriptions", gameObjectName, callbackName);
            }
        }
    }

    /**
     * 恢复购买
     * 
     * @param gameObjectName 接受数据的GameObject的名字
     * @param callbackName   接受数据的函数的名字
     */
    public static void restorePurchases(string gameObjectName, string callbackName) {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // As with the other requests, nothing is returned here, and nothing happens off
                // Android or without a loaded class.
                androidCall.CallStatic("restorePurchases", gameObjectName, callbackName);
            }
        }
    }

    /// <summary>
    /// 发起google 服务器验证请求
    /// 当需要发起google服务器端验证时调用该接口
    /// </summary>
    /// <param name="gameObjectName">接受数据的GameObject的名字</param>
    /// <param name="callbackName">接受数据的函数的名字</param>
    public static void RequestGoogleCode(string gameObjectName, string callbackName) {
        //保障只有在android平台编译上线的时候才会调用
        if (Application.platform == RuntimePlatform.Android) {
            if (androidCall != null) {
                // The C# method name differs from the native one: this invokes the native
                // verifyPurchases method.
                androidCall.CallStatic("verifyPurchases", gameObjectName, callbackName);
            }
        }
    }
}
