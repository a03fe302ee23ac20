/*
 * TalkingDataMgr forwards game analytics calls to TalkingData Game Analytics through static
 * helpers. These cover account, level, server, charge, item, mission and custom events. When the
 * component starts, it maps the SDK channel code to a channel label, picks the AppID and starts
 * the session. OnDestroy ends the session. SetAccountID must run before SetAccount or SetLevel,
 * because those two use the static account without a null check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//行迹分析
public class TalkingDataMgr : MonoBehaviour {
    /// <summary>
    /// account is assigned only in SetAccountID, and the other account helpers share it.
    /// </summary>
    private static TDGAAccount account;

    //按玩家依次数量显示行迹分析
    public static void SetAccount(string accountId, string userName, int level) {
        // A null userName leaves the name untouched, but the level is always applied.
        if (userName != null)
            account.SetAccountName(userName);
        account.SetLevel(level);
    }

    //升级时级别
    public static void SetLevel(int level) {
        account.SetLevel(level);
    }

    static bool hasSetAcctount = false;
    /// <summary>
    /// The tracked id starts at "0", so calling SetAccountID("0") first does not create an account.
    /// </summary>
    static string acctountid = "0";

    public static void SetAccountID(string accountId) {
        // A new TDGAAccount is requested only when the id differs from the last one, so repeated
        // calls with the same id do nothing.
        if (acctountid != accountId) {
            hasSetAcctount = true;
            acctountid = accountId;
            account = TDGAAccount.SetAccount(accountId);
        }
    }

    public static void SetGameServer(string value) {
        // Unlike SetLevel, this call is guarded and does nothing before an account exists.
        if (account != null)
            account.SetGameServer(value);
    }


    /// <summary>
    /// Channels 105/106 and 109/110 replace this AppID in Start; every other channel keeps it.
    /// </summary>
    static string AppID = "YOUR_TALKINGDATA_APP_ID";
    static string Channel_id = "102";

    void Start() {
        // The default "102" is overwritten by the SDK's channel before the mapping runs.
        Channel_id = SDK.Instance.GetChannel();

        // The raw code maps to a label, e.g. "10201" becomes "Taptap" with the default AppID,
        // "106" switches to the Google AppID with label "Typesdk", and an unknown code becomes
        // "01".
        switch (Channel_id) {
            case "102"://测试服渠道
                Channel_id = "GF";
                break;
            case "10202":
                Channel_id = "JYS";
                break;
            case "10201":
                Channel_id = "Taptap";
                break;
            case "111":
                Channel_id = "Panda";
                break;
            case "105":
            case "106":    //老SDK的Google渠道
                AppID = "YOUR_TALKINGDATA_GOOGLE_APP_ID";
                Channel_id = "Typesdk";
                break;
            case "110":
            case "109":     //老SDK的IOS渠道
                AppID = "YOUR_TALKINGDATA_IOS_APP_ID";
                Channel_id = "Typesdk";
                break;
            case "103":
                // Channel 103 is resolved one level further through the game SDK's own channel
                // code; any unmatched code is labelled "anysdk".
                string gameSdkChannel = GameSdkController.getInstance().GetGameSdkChannel();
                switch (gameSdkChannel) {
                    case "000255":
                        Channel_id = "UC";
                        break;
                    case "000066":
                        Channel_id = "xiaomi";
                        break;
                    case "160136":
                        Channel_id = "yyb";
                        break;
                    case "000368":
                        Channel_id = "vivo";
                        break;
                    case "000020":
                        Channel_id = "oppo";
                        break;
                    case "000023":
                        Channel_id = "360";
                        break;
                    case "160160":
                        Channel_id = "huawei";
                        break;
                    case "000442":
                        Channel_id = "aiqiyi";
                        break;
                    default:
                        Channel_id = "anysdk";
                        break;
                }
                break;
            default:
                Channel_id = "01";
                break;
        }

        // The session starts only after the mapping, so AppID and Channel_id hold their final
        // values here.
        TalkingDataGA.OnStart(AppID, Channel_id);
        Debug.Log("talkingdata init:" + AppID + " channlID:" + Channel_id);
    }

    void Update() {

    }

    void OnDestroy() {
        // This closes the session opened in Start when the component is destroyed.
        TalkingDataGA.OnEnd();
    }

    private void OnGUI() {
    }

    //消费订单记录
    //充值请求
    ///<summary>
    ///游戏运营平台告知要充值金额,并下发订单号charge reason
    ///</summary>
    ///<param name="orderId">订单号</param>
    ///<param name="iapId">充值的货币的账户，用来统计具体充值点</param>
    ///<param name="currencyAmount">充值金额，单位是元</param>
    ///<param name="virtualCurrencyAmount">玩家当前充值账户虚拟币的数额</param>
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, double virtualCurrencyAmount) {
        // The English version reports the amount in USD and all others in CNY. The virtual currency
        // type is "PT" in both cases.
        if (DebugConsts.LanguageVersion == LanguageConsts.English) {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, "USD", virtualCurrencyAmount, "PT");
        } else {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, "CNY", virtualCurrencyAmount, "PT");
        }
    }
    //充值成功
    public static void OnChargeSuccess(string orderId) {
        // orderId is expected to match the id earlier passed to OnChargeRequest.
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

    ///<summary>
    ///购买物品
    ///</summary>
    ///<param name="item">物品号，用来统计具体物品</param>
    ///<param name="itemNumber">购买物品的个数</param>
    ///<param name="priceInVirtualCurrency">购买物品的单价，为币值虚拟币数额</param>
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    ///<summary>
    ///使用item.
    ///</summary>
    ///<param name="item">物品号，用来统计具体物品</param>
    ///<param name="itemNumber">使用物品的个数</param>
    public static void OnUse(string item, int itemNumber) {
        // This logs through MonoBehaviour.print, which is available to the static method.
        print("use ......................................................................." + item + " itemNumber:" + itemNumber);
        TDGAItem.OnUse(item, itemNumber);
    }

    ///<summary>
    ///任务开始
    ///</summary>
    ///<param name="missionId">任务的唯一标识</param>
    public static void OnBegin(string missionId) {
        TDGAMission.OnBegin(missionId);
    }

    ///<summary>
    ///任务完成 
    ///</summary>
    /// <param name="missionId">任务的唯一标识</param>
    public static void OnCompleted(string missionId) {
        TDGAMission.OnCompleted(missionId);
    }

    ///<summary>
    ///任务失败
    ///</summary>
    ///<param name="missionId">任务的唯一标识</param>
    ///<param name="cause">任务失败的原因描述</param>
    public static void OnFailed(string missionId, string cause) {
        TDGAMission.OnFailed(missionId, cause);
    }

    ///言语自定义事件
    ///<summary>
    ///事件带参数
    ///</summary>
    ///<param name="eventId">自定义的事件ID,最多256个字符</param>
    ///<param name="table">需要跟踪的事件的属性信息，该参数可以为null(不传递属性即为null)，最多10个字段，每个字段最多256个字符</param>
    public static void OnEvent(string eventId, LuaInterface.LuaTable table) {
        // Every Lua key is converted with ToString, so Lua keys 1 and "1" collide and
        // Dictionary.Add throws an ArgumentException on the second one.
        Dictionary<string, System.Object> map = new Dictionary<string, System.Object>();
        Debug.Log("eventId:" + eventId);

        if (table != null) {
            LuaInterface.LuaDictTable dict = table.ToDictTable();

            var itor = dict.GetEnumerator();

            while (itor.MoveNext()) {
                LuaInterface.Debugger.Log("map item, k,v is {0}:{1}", itor.Current.Key, itor.Current.Value);
                map.Add(itor.Current.Key.ToString(), itor.Current.Value);
            }
        }

        // A null table still sends the event, with an empty property map.
        TalkingDataGA.OnEvent(eventId, map);     
    }        
}
