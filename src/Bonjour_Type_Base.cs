/*
 * Bonjour_Type_Base is the abstract contract that a platform SDK bridge implements. It covers
 * init, login and logout, the personal centre and toolbar, payment, sharing, player info,
 * clipboard, local push, friends, AppsFlyer events and shutdown. Requests and results are passed
 * as U3DTypeBaseData bags, and some calls return strings.
 */
using UnityEngine;
using MiniJSON2;


public abstract class Bonjour_Type_Base {

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public abstract void initSDK();
    public abstract void ShowLogin();
    public abstract void ShowLogin(string loginType);
    public abstract void ShowLogout();
    public abstract void ShowPersonCenter();
    public abstract void HidePersonCenter();
    public abstract void ShowToolBar();
    public abstract void HideToolBar();
    public abstract string PayItem(U3DTypeBaseData _in_pay);
    public abstract int LoginState();
    public abstract void ShowShare(U3DTypeBaseData _in_share);
    public abstract void SetPlayerInfo(U3DTypeBaseData data);
    public abstract U3DTypeBaseData GetUserData();
    public abstract U3DTypeBaseData GetPlatformData();
    public abstract void CopyClipboard(U3DTypeBaseData data);
    public abstract bool IsHasRequest(string requestType);
    /// <summary>
    /// 释放SDK资源
    /// </summary>
    public abstract void Destory();
    public abstract void ExitGame();
    /// <summary>
    /// This is a generic entry point that selects an operation by name and returns its result as a
    /// string.
    /// </summary>
    public abstract string DoAnyFunction(string funcName,U3DTypeBaseData _in_data);
    public abstract string DoPhoneInfo();
    public abstract void AddLocalPush(U3DTypeBaseData _push_data);
    public abstract void RemoveLocalPush(string pushid);
    public abstract void RemoveAllLocalPush();

    //拉取好友列表
    public abstract void GetUserFriends();

    //传AF统计
    public abstract void CallAppsFlyerEvent(string data);

}

/// <summary>
/// TypeBonjour adds no members of its own to Bonjour_Type_Common.
/// </summary>
public class TypeBonjour : Bonjour_Type_Common {

}
