// Stands in for the TalkingData game analytics SDK: each report is recorded in TalkingDataGA.calls and logged.
using System.Collections.Generic;
using System.Linq;

public static class TalkingDataGA
{
    public static List<string> calls = new List<string>();

    /// <summary>
    /// Each report is only recorded and logged here; the TalkingData SDK sends it on to
    /// TalkingData's analytics service.
    /// </summary>
    internal static void Record(string call, params object[] args)
    {
        string line = call + "(" + string.Join(",", args) + ")";
        calls.Add(line);
        UnityEngine.Debug.Log("TalkingData: " + line);
    }

    public static void OnStart(string appId, string channelId) { Record("OnStart", appId, channelId); }
    public static void OnEnd() { Record("OnEnd"); }

    public static void OnEvent(string eventId, Dictionary<string, object> eventData)
    {
        Record("OnEvent", eventId, string.Join(";", eventData.OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value)));
    }
}

public class TDGAAccount
{
    string id;

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("SetAccount", accountId);
        return new TDGAAccount { id = accountId };
    }

    public void SetAccountName(string accountName) { TalkingDataGA.Record("SetAccountName", id, accountName); }
    public void SetLevel(int level) { TalkingDataGA.Record("SetLevel", id, level); }
    public void SetGameServer(string gameServer) { TalkingDataGA.Record("SetGameServer", id, gameServer); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Record("OnChargeSuccess", orderId); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Record("OnPurchase", item, itemNumber, priceInVirtualCurrency); }
    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Record("OnUse", item, itemNumber); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Record("OnBegin", missionId); }
    public static void OnCompleted(string missionId) { TalkingDataGA.Record("OnCompleted", missionId); }
    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("OnFailed", missionId, cause); }
}
