// Stand-in for the native (Android) side of the Yodo1 payment service, which the first commit's
// Yodo1U3dPaymentForAndroidLocal reaches through AndroidJavaClass. Billing answers unpaid: a purchase
// fails, and on a later frame the game object named gameObjectName gets, in its method callbackName,
// the result {"code": 0, "product_id": "<productId>"} (code 1 would be paid; it is never sent).
internal static class Yodo1PaymentNativeSide
{
    public const string ClassName = "UnityYodo1PaymentLocal";

    // a purchase call, in either of its Java overloads: product id first, answer object and method last
    public static void Purchase(object[] args)
    {
        string productId = (string)args[0];
        string gameObjectName = (string)args[args.Length - 2];
        string callbackName = (string)args[args.Length - 1];
        var result = new System.Collections.Generic.Dictionary<string, object> { { "code", 0 }, { "product_id", productId } };
        Yodo1NativeSide.SendMessage(gameObjectName, callbackName, Yodo1JSON.JSONObject.Serialize(result));
    }
}
