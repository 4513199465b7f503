// Stand-in for Yodo1U3dSDK (the Yodo1 bridge): the game object that receives the service's results. The native
// side sends Yodo1U3dSDKCallBackResult a JSON string {"resulType": <type>, "code": <code>}; ad results
// (types 1001 to 1006) go on to Yodo1U3dAdvertDelegate.Callback(type, code). That half of the bridge is in the
// game's code, which this assembly cannot name, so it is found by name, as the engine finds scripts' methods.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class Yodo1U3dSDK : MonoBehaviour
{
    const int TypeFirstAd = 1001, TypeLastAd = 1006;

    static Yodo1U3dSDK s_sharedInstance;
    static MethodInfo s_adCallback;

    // The one in the scene, or a new one on its own object when there is none.
    public static Yodo1U3dSDK SharedInstance
    {
        get
        {
            if (s_sharedInstance == null)
            {
                s_sharedInstance = FindObjectOfType<Yodo1U3dSDK>();
                if (s_sharedInstance == null)
                {
                    var go = new GameObject("Yodo1U3dSDK");
                    DontDestroyOnLoad(go);
                    s_sharedInstance = go.AddComponent<Yodo1U3dSDK>();
                }
            }
            return s_sharedInstance;
        }
    }

    public string sdkGameObjectName { get { return gameObject.name; } }

    void Awake()
    {
        if (s_sharedInstance == null) s_sharedInstance = this;
    }

    public void Yodo1U3dSDKCallBackResult(string result)
    {
        var dict = Yodo1JSON.JSONObject.Deserialize(result) as Dictionary<string, object>;
        if (dict == null || !dict.ContainsKey("resulType") || !dict.ContainsKey("code"))
        {
            Debug.LogWarning("Yodo1U3dSDK: unreadable result " + result);
            return;
        }
        int flag = Convert.ToInt32(dict["resulType"]);
        int code = Convert.ToInt32(dict["code"]);
        if (flag >= TypeFirstAd && flag <= TypeLastAd)
        {
            MethodInfo callback = AdCallback();
            if (callback == null)
            {
                Debug.LogWarning("Yodo1U3dSDK: no Yodo1U3dAdvertDelegate.Callback for result " + result);
                return;
            }
            try { callback.Invoke(null, new object[] { flag, code }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
        }
    }

    // Yodo1U3dAdvertDelegate.Callback(int flag, int resultCode), in whichever loaded assembly holds it.
    static MethodInfo AdCallback()
    {
        if (s_adCallback != null) return s_adCallback;
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType("Yodo1U3dAdvertDelegate", false);
            if (type == null) continue;
            s_adCallback = type.GetMethod("Callback", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int), typeof(int) }, null);
            if (s_adCallback != null) break;
        }
        return s_adCallback;
    }
}
