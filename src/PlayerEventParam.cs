// a player event and its values (PlayerEventMgr.SendEvent)
public class PlayerEventParam
{
    public RoDPlayerEvent pe;
    // count or amount (coins, score...)
    public int paramN;
    // position or time
    public float paramF;
    // character id
    public int chaid;
    // room id
    public int roomid;
}
