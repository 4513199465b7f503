using System;
using System.Collections.Generic;
using UnityEngine;

// Buys a product of ProductData through the Yodo1 payment bridge. The request names this object
// as the receiver of the payment service's answer ({"code": ...}, code 1 when paid); the caller gets
// true only for that answer. An unknown product, a second purchase while one is waiting, or no
// answer within kTimeout real seconds count as unpaid.
public class IAPurchaser : MonoBehaviour
{
    const string kCallbackName = "OnPurchaseResult";
    const int kPayType = 0;
    const int kCodePaid = 1;
    const float kTimeout = 30f;

    static IAPurchaser s_instance;

    string m_productId;
    Action<bool> m_callback;
    float m_timer;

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

        purchaser.m_productId = productId;
        purchaser.m_callback = callback;
        purchaser.m_timer = kTimeout;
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
            // an answer about another product pays nothing for this one
            if (answer.ContainsKey("product_id") && answer["product_id"].ToString() != m_productId)
            {
                isPaid = false;
            }
        }
        Answer(isPaid);
    }

    void Update()
    {
        if (m_callback == null)
        {
            return;
        }
        m_timer -= Time.unscaledDeltaTime;
        if (m_timer <= 0f)
        {
            Debug.LogWarning("IAPurchaser: no answer for " + m_productId);
            Answer(false);
        }
    }

    void Answer(bool isPaid)
    {
        Action<bool> callback = m_callback;
        m_callback = null;
        m_productId = null;
        if (callback != null)
        {
            callback(isPaid);
        }
    }
}
