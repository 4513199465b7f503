// Stand-in for Yodo1ManagerAndroid (the Yodo1 bridge's Android manager): screen capture, which the service does
// not support here.
public class Yodo1ManagerAndroid
{
    public static bool isCaptureSupported() { return false; }

    public static void CaptureScreen() { }
}
