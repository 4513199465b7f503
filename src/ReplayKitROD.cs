/*
 * Static screen-recording wrapper that forwards the support check and the start of recording to
 * Yodo1SDK. The enableMicrophone argument is not passed on. Stop and Discard have empty bodies,
 * the status queries return false, and Preview only writes a log line.
 */
using UnityEngine;

///Control RelayKit to record screen.
public class ReplayKitROD
{
    /// Check if RelayKit is avaliable.
    public static bool IsSupported()
    {
        return Yodo1SDK.IsCaptureSupported();
    }

    /// Start recording
    public static void StartRecording(bool enableMicrophone = false)
    {
        Yodo1SDK.BeginRecordVideo();
    }

    public static void StopRecording()
    {
    }

    public static bool IsRecording()
    {
        return false;
    }

    public static bool IsRecordingAvailable()
    {
        return false;
    }

    public static void Preview()
    {
        Debug.Log("ReplayKit, Preview Recording");
    }

    public static void Discard()
    {
    }
}
