// Stand-in for Yodo1U3dConstants (the Yodo1 bridge): the enums of the bridge. AdEvent in the order of the result
// codes Yodo1U3dAdvertDelegate.getAdEvent maps; the others are named by src/ only as types.
public class Yodo1U3dConstants
{
    public enum AdEvent
    {
        AdEventClose = 0,
        AdEventFinish = 1,
        AdEventClick = 2,
        AdEventLoaded = 3,
        AdEventShowSuccess = 4,
        AdEventShowFail = 5,
        AdEventPurchase = 6,
        AdEventLoadFail = -1,
    }

    public enum BannerAdAlign { }

    public enum ChannelOrientation { }

    public enum LoginType { }

    public enum UCEnvironment { }
}
