/*
 * On the iOS player only, both methods turn a MonoBehaviour and a callback delegate into two
 * strings: the name of the owning GameObject and the delegate's method name. Neither method calls
 * anything further or returns a value, and on any other platform both do nothing.
 */
using UnityEngine;

/// <summary>
/// 微信超链接
/// </summary>
public class Yodo1U3dConcernForIOS {
    /// <summary>
    /// 显示 微信关注界面
    /// </summary>
    /// <param name="obj">创建的GameObject对象</param>
    /// <param name="callbackMethod">回调方法</param>
    public static void ShowConcern(MonoBehaviour obj, Yodo1U3dCallback.onResult callbackMethod) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            string objClass = null;
            string method = null;
            // A null obj leaves both names null; the callback's name is read only when obj is
            // present, so a callback passed with a null obj is ignored.
            if (obj != null) {
                GameObject gameObject = obj.gameObject;
                objClass = gameObject.name;
                if (callbackMethod != null) {
                    method = callbackMethod.Method.Name;
                }
            }
        }
    }
    /// <summary>
    /// 跳转 微信关注界面
    /// </summary>
    /// <param name="obj">创建的GameObject对象</param>
    /// <param name="callbackMethod">回调方法</param>
    public static void GoConcerWeixin(MonoBehaviour obj, Yodo1U3dCallback.onResult callbackMethod) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            string objClass = null;
            string method = null;
            if (obj != null) {
                GameObject gameObject = obj.gameObject;
                objClass = gameObject.name;
                if (callbackMethod != null) {
                    method = callbackMethod.Method.Name;
                }
            }
        }
    }
}
