// Stand-in for Yodo1SDK (the Yodo1 service's calls from the game): online parameters answer as a service with no
// value set (empty); analytics, the leaderboard and video recording do nothing (capture is unsupported); cloud
// save keeps each key's data in a file under Application.persistentDataPath and LoadToCloud hands it back (empty
// when nothing was saved) to the named callback on a later frame; Message prints its text.
using System.IO;
using UnityEngine;

public class Yodo1SDK
{
    public enum LeaderBoardType
    {
        TOTAL_ROOMS,
    }

    // ---- online parameters ----

    public static string OnlineStringValue(string key) { return string.Empty; }

    // ---- leaderboards ----

    public static void UpdateScore(LeaderBoardType type, int score) { }

    // ---- analytics ----

    public static void ChargeRequestAnalytics(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount) { }

    public static void ChargeSuccessAnalytics(string orderId) { }

    public static void BuyAnalytics(string item, int amount, double price) { }

    public static void UseAnalytics(string item, int amount, double price) { }

    public static void RewardAnalytics(double gamecoin, int type) { }

    public static void StartLevel(string level) { }

    public static void FinishLevel(string level) { }

    public static void FailLevel(string level) { }

    public static void CustomEvent(string eventId) { }

    // ---- video capture ----

    public static bool IsCaptureSupported() { return false; }

    public static void BeginRecordVideo() { }

    // ---- cloud save ----

    static string CloudFile(string key)
    {
        return Path.Combine(Application.persistentDataPath, "Yodo1Cloud", key + ".json");
    }

    public static void SaveToCloud(string data, string key)
    {
        string file = CloudFile(key);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, data ?? string.Empty);
    }

    // The saved data goes, as the bridge sends it, to the method of obj's game object named like the callback.
    public static void LoadToCloud(MonoBehaviour obj, Yodo1U3dCallback.onResult callback, string key)
    {
        if (obj == null || callback == null) return;
        string file = CloudFile(key);
        string data = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        Yodo1NativeSide.SendMessage(obj.gameObject, callback.Method.Name, data);
    }

    // ---- messages ----

    public static void Message(string message) { Debug.Log(message); }
}
