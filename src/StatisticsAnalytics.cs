/*
 * Static wrappers that pass payment, virtual-currency and level events to the Yodo1SDK analytics
 * calls. Level events turn a positive level ID into its room's English name through the
 * RoomManager singleton, or into a label built from the ID. They report nothing for IDs of zero or
 * below. ChargeRequest also keeps the last order's details in static fields, and CustomEvent
 * normalises the event ID before sending it.
 */
using UnityEngine;  
using System.Text;
public class StatisticsAnalytics : MonoBehaviour {
    
	/// <summary>
	/// Details of the most recent ChargeRequest call; each new call overwrites them.
	/// </summary>
	private static string orderIda;
	private static string iapIda;
	private static double currencyAmounta;
	private static string currencyTypea;
   
    //包括支付宝网银等方式
    public enum PaySource
    {
        GooglePlay = 1,
        支付宝 = 2,
        网银 = 3,
        财付通 = 4,
        移动 = 5, 
        联通 = 6, 
        电信 = 7,
        Paypal  = 8,
    }
    
    /// <summary>
    /// 用于统计游戏内充值项
    /// </summary>
    /// <param name="orderId">CP系统的订单ID</param>
    /// <param name="iapId">充值项名称</param>
    /// <param name="currencyAmount">本次充值的货币数量</param>
    /// <param name="currencyType">货币种类（人民币：CNY）</param>
    /// <param name="virtualCurrencyAmount">本次充值获得的虚拟币数量</param>
    public static void ChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount){			
        Yodo1SDK.ChargeRequestAnalytics(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount);	
        orderIda = orderId;
        iapIda = iapId;
        currencyAmounta = currencyAmount;
        currencyTypea = currencyType;
    }


    /// <param name="orderId">CP系统的订单ID</param>
    public static void ChargeSuccess(string orderId){
        Yodo1SDK.ChargeSuccessAnalytics(orderId);
    }

    /// <summary>
    ///用于统计游戏内非现金类虚拟物品的消耗情况
    /// </summary>
    /// <param name="item">游戏内道具名称</param>
    /// <param name="amount">本次消耗的数量</param>
    /// <param name="price">消耗数量的金币支付情况</param>

    public static void Buy(string item , int amount , double price) {
        Yodo1SDK.BuyAnalytics (item , amount , price);
    }

    /// <summary>
    ///  用于统计游戏内非现金类虚拟物品的消费情况
    /// </summary>
    /// <param name="item">游戏内道具名称</param>
    /// <param name="amount">本次消耗的数量</param>
    /// <param name="price">消耗数量的金币支付情况</param>
    public static void Use(string item , int amount ,double price) {
        // The amount is sent as its absolute value, so a consumed quantity may be passed as
        // negative: -3 and 3 are both reported as 3.
        Yodo1SDK.UseAnalytics (item , Mathf.Abs(amount) , price);
    }

    /// <summary>
    /// 用于统计玩家获得非消费获取的虚拟币情况
    /// </summary>
    /// <param name="gamecoin">奖励金币/钻石数量</param>
    /// <param name="type">类型:1金币2钻石</param>
    public static void Reward(double gamecoin ,int type) {
        Yodo1SDK.RewardAnalytics (gamecoin, type);
    }


    /// <summary>
    /// 当玩家开始一个关卡时候的时间，表示进入了一个关卡
    /// </summary>
    /// <param name="levelID">关卡ID</param>
    public static void StartLevel(int levelID) {
        // Level IDs of zero or below are skipped and nothing is reported.
        if(levelID > 0) {
            RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(levelID);
            // A level unknown to RoomManager is reported as, for example, "Unknown(12)" instead of
            // failing.
            string roomName = roomInfo != null ? roomInfo.m_enName : "Unknown(" + levelID + ")";
            Yodo1SDK.StartLevel(roomName);
        }
    }
	
    /// <summary>
    /// 当玩家在战役模式中过关的时候调用
    /// </summary>
    /// <param name="levelID">关卡ID</param>
    public static void FinishLevel(int levelID) {
        if(levelID > 0) {
            // Same name lookup and fallback as StartLevel.
            RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(levelID);
            string roomName = roomInfo != null ? roomInfo.m_enName : "Unknown(" + levelID + ")";
            Yodo1SDK.FinishLevel(roomName);
        }
    }

    /// <summary>
    /// 当玩家死亡的事件发生
    /// </summary>
    /// <param name="levelID">关卡ID</param>
    public static void FailLevel(int levelID) {
        if(levelID > 0) {
            // Same name lookup and fallback as StartLevel.
            RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(levelID);
            string roomName = roomInfo != null ? roomInfo.m_enName : "Unknown(" + levelID + ")";
            Yodo1SDK.FailLevel(roomName);
        }
    }

    /// <summary>
    /// 自定义事件
    /// </summary>
    /// <param name="eventId">事件ID</param>
    public static void CustomEvent(string eventId) {
        // Round-trips the ID through UTF-8 bytes. Unpaired surrogates become the replacement
        // character and other text is unchanged. A null ID throws here.
        eventId = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(eventId));
        // Removes spaces and question marks and turns dots and hyphens into underscores. For
        // example, "Shop open - v1.2?" becomes "Shopopen_v1_2".
        eventId = eventId.Replace(" ", string.Empty);
        eventId = eventId.Replace("?", string.Empty);
        eventId = eventId.Replace(".", "_");
        eventId = eventId.Replace("-", "_");
        Yodo1SDK.CustomEvent(eventId);   
    }

}
