// Stand-in for the Yodo1 payment service's Android side (the counterpart of the first commit's
// Yodo1U3dPaymentForAndroidLocal, whose Java class is not here). Billing answers unpaid: a purchase fails, and on a
// later frame the game object named gameObjectName gets, in its method callbackName, the result
// {"code": 0, "product_id": "<productId>"} (code 1 would be paid; it is never sent).
public class Yodo1U3dPaymentForAndroid
{
    public static void purchase(string productId, int payType, string extra, string gameObjectName, string callbackName)
    {
        var result = new System.Collections.Generic.Dictionary<string, object> { { "code", 0 }, { "product_id", productId } };
        Yodo1NativeSide.SendMessage(gameObjectName, callbackName, Yodo1JSON.JSONObject.Serialize(result));
    }
}
