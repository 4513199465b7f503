using System;
using System.Collections.Generic;
using UnityEngine;

// Buys a product of ProductData through the Yodo1 payment bridge. The request names this object
// as the receiver of the payment service's answer ({"code": ...}, code 1 when paid); the caller gets
// true only for that answer. An unknown product, or a second purchase while one is waiting, counts
// as unpaid.
public class IAPurchaser : MonoBehaviour
{
    const string kCallbackName = "OnPurchaseResult";
    const int kPayType = 0;
    const int kCodePaid = 1;

    static IAPurchaser s_instance;

    Action<bool> m_callback;

    static IAPurchaser Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("IAPurchaser");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<IAPurchaser>();
            }
            return s_instance;
        }
    }

    public static void Purchase(string productId, Action<bool> callback)
    {
        IAPurchaser purchaser = Instance;
        if (purchaser.m_callback != null || ProductData.FindProduct(productId) == null)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        purchaser.m_callback = callback;
        Yodo1U3dPaymentForAndroidLocal.purchase(productId, kPayType, string.Empty, purchaser.gameObject.name, kCallbackName);
    }

    void OnPurchaseResult(string result)
    {
        if (m_callback == null)
        {
            return;
        }

        bool isPaid = false;
        Dictionary<string, object> answer = Yodo1JSON.JSONObject.Deserialize(result) as Dictionary<string, object>;
        if (answer != null && answer.ContainsKey("code"))
        {
            isPaid = Convert.ToInt32(answer["code"]) == kCodePaid;
        }
        Action<bool> callback = m_callback;
        m_callback = null;
        callback(isPaid);
    }
}
