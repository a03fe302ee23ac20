// Stands in for the Type SDK's native bridge: each call goes to the current activity on the device, data as its JSON.
using UnityEngine;

public class Bonjour_Type_Common : Bonjour_Type_Base
{
    static AndroidJavaObject Activity(AndroidJavaClass player)
    {
        return player.GetStatic<AndroidJavaObject>("currentActivity");
    }

    static void Call(string method, params object[] args)
    {
        using (AndroidJavaClass player = new AndroidJavaClass(U3DTypeDefine.UNIYT_TO_ANDROID_CLASS))
        using (AndroidJavaObject activity = Activity(player))
        {
            activity.Call(method, args);
        }
    }

    static T Call<T>(string method, params object[] args)
    {
        using (AndroidJavaClass player = new AndroidJavaClass(U3DTypeDefine.UNIYT_TO_ANDROID_CLASS))
        using (AndroidJavaObject activity = Activity(player))
        {
            return activity.Call<T>(method, args);
        }
    }

    static U3DTypeBaseData CallData(string method)
    {
        U3DTypeBaseData data = new U3DTypeBaseData();
        data.StringToData(Call<string>(method));
        return data;
    }

    public override void initSDK() { Call("initSDK"); }
    public override void ShowLogin() { Call("ShowLogin"); }
    public override void ShowLogin(string loginType) { Call("ShowLogin", loginType); }
    public override void ShowLogout() { Call("ShowLogout"); }
    public override void ShowPersonCenter() { Call("ShowPersonCenter"); }
    public override void HidePersonCenter() { Call("HidePersonCenter"); }
    public override void ShowToolBar() { Call("ShowToolBar"); }
    public override void HideToolBar() { Call("HideToolBar"); }
    public override string PayItem(U3DTypeBaseData _in_pay) { return Call<string>("PayItem", _in_pay.DataToString()); }
    public override int LoginState() { return Call<int>("LoginState"); }
    public override void ShowShare(U3DTypeBaseData _in_share) { Call("ShowShare", _in_share.DataToString()); }
    public override void SetPlayerInfo(U3DTypeBaseData data) { Call("SetPlayerInfo", data.DataToString()); }
    public override U3DTypeBaseData GetUserData() { return CallData("GetUserData"); }
    public override U3DTypeBaseData GetPlatformData() { return CallData("GetPlatformData"); }
    public override void CopyClipboard(U3DTypeBaseData data) { Call("CopyClipboard", data.DataToString()); }
    public override bool IsHasRequest(string requestType) { return Call<bool>("IsHasRequest", requestType); }
    public override void Destory() { Call("Destory"); }
    public override void ExitGame() { Call("ExitGame"); }
    public override string DoAnyFunction(string funcName, U3DTypeBaseData _in_data) { return Call<string>("DoAnyFunction", funcName, _in_data.DataToString()); }
    public override string DoPhoneInfo() { return Call<string>("DoPhoneInfo"); }
    public override void AddLocalPush(U3DTypeBaseData _push_data) { Call("AddLocalPush", _push_data.DataToString()); }
    public override void RemoveLocalPush(string pushid) { Call("RemoveLocalPush", pushid); }
    public override void RemoveAllLocalPush() { Call("RemoveAllLocalPush"); }
    public override void GetUserFriends() { Call("GetUserFriends"); }
    public override void CallAppsFlyerEvent(string data) { Call("CallAppsFlyerEvent", data); }
}
