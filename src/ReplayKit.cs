/*
 * Offers a static screen-recording API. It declares native entry points but calls none of them:
 * IsSupported and StartRecording forward to Yodo1ManagerAndroid, and the other methods do nothing
 * or return false, so no state is kept between calls.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ReplayKit {

    /// <summary>
    /// "__Internal" resolves these functions from the app's own statically linked binary, not from
    /// a separate library.
    /// </summary>
    public const string LIB_NAME = "__Internal";

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitIsSupported();

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitStartRecording(bool enableMicrophone);

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitStopRecording();

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitIsRecording();

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitIsRecordingAvailable();

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitPreview();

    [DllImport (LIB_NAME)]
    private static extern bool UnityReplayKitDiscard();

    public static bool IsSupported()
    {
        return Yodo1ManagerAndroid.isCaptureSupported ();
    }

    public static void StartRecording(bool enableMicrophone = false)
    {
        Debug.Log (1);
        Yodo1ManagerAndroid.CaptureScreen();
    }

    public static void StopRecording()
    {

    }

    /// <summary>
    /// Returns false even after StartRecording, so callers never see a recording in progress.
    /// </summary>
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
