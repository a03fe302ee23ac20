/*
 * Routes each SDK operation by channel string: "103" goes to GameSdkController, "105" and "109" go
 * to U3DTypeSDK, "101" mostly does nothing, and any other channel falls back to SDKSuper's Java
 * calls. Every method reads the channel afresh through Instance.GetChannel(). This class does not
 * override GetChannel, so the value comes from SDKSuper's static Java call. In the editor that
 * call returns null, and a null switch value takes the default branch. Init must run before the
 * other "103" branches, since it is what attaches the controller they reach.
 */
using UnityEngine;
using System;

public class SDKAndroid : SDKSuper
{
    /// <summary>
    /// Shared instance whose GetChannel result drives every switch below, including the switches
    /// running on other instances.
    /// </summary>
    public static SDKAndroid Instance = new SDKAndroid();



    public override void Init(GameObject go)
    {
        switch (Instance.GetChannel())
        {
            case "103":
                // Adds the controller as a component of the passed object; the later "103"
                // branches reach it through GameSdkController.getInstance().
                go.AddComponent<GameSdkController>();
                break;
            // "101" takes no action here, nor in Login, LoginOut, Pay or the three player-event
            // methods.
            case "101":
                break;
            case "105":
            case "109":
                // "105" and "109" share every branch in this class and hand initialisation to
                // U3DTypeSDK.
                U3DTypeSDK.Instance.InitSDK();
                break;
            default:
                base.Init(go);
                break;
        }
    }

    /// <summary>
    /// 登陆
    /// </summary>
    public override void Login()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().login();
                break;
            case "101":
                break;
            case "105":
            case "109":
                U3DTypeSDK.Instance.Login();
                break;

            default:
                base.Login();
                break;
        }
    }

    /// <summary>
    /// 登出
    /// </summary>
    public override void LoginOut()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().logout();
                break;
            case "101":
                break;
            case "105":
            case "109":
                U3DTypeSDK.Instance.Logout();
                break;
            default:
                base.LoginOut();
                break;
        }
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="param"></param>
    public override void Pay(PayParam param)
    {
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().Pay(param);
                break;
            case "101":
                break;
            case "105":
            case "109":
                // Logs the id, price and oderId at error level, then hands the whole PayParam to
                // U3DTypeSDK.
                Debug.LogError("Type SDK pay: " + param.id + " price " + param.price + " param.oderId:" + param.oderId);
                U3DTypeSDK.Instance.ActionPayCurrentOrder(param);
                break;
            default:
                base.Pay(param);
                break;
        }
    }

    public override void OnEnterGame(PlayerInfo info)
    {
        switch (Instance.GetChannel())
        {
            case "103":
                // The three player events differ only in the PLAYEROPERATION value passed with the
                // same PlayerInfo.
                GameSdkController.getInstance().submitLoginGameRole(info, GameSdkController.PLAYEROPERATION.ENTERGAME);
                break;
            case "101":
                break;
            case "105":
            case "109":
                // These channels report no enter-game event, and they do not fall through to the
                // base Java call either.
                break;
            default:
                base.OnEnterGame(info);
                break;
        }
    }

    public override void OnCreateRole(PlayerInfo info)
    {
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().submitLoginGameRole(info, GameSdkController.PLAYEROPERATION.CREATEROLE);
                break;
            case "101":
                break;
            case "105":
            case "109":
                break;
            default:
                base.OnCreateRole(info);
                break;
        }
    }

    public override void OnLvUp(PlayerInfo info)
    {
        switch (Instance.GetChannel())
        {
            case "103":
                #region
                GameSdkController.getInstance().submitLoginGameRole(info, GameSdkController.PLAYEROPERATION.LVUP);
                #endregion
                break;
            case "101":
                break;
            case "105":
            case "109":
                break;
            default:
                base.OnLvUp(info);
                break;
        }
    }

    public override void OnExit()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                // For "103" the exit event is submitted with the player info from SDK.Instance,
                // and this happens before the controller's OnExit runs.
                GameSdkController.getInstance().submitLoginGameRole(SDK.Instance.GetPlayerInfo(), GameSdkController.PLAYEROPERATION.EXIT);
                GameSdkController.getInstance().OnExit();
                break;
            case "105":
            case "109":
                // base.OnExit only quits the application. The default branch's OnCallExit first
                // calls the Java "Exit" method and then quits. "10101" joins "101".
                base.OnExit();
                break;
            case "101":
            case "10101":
                base.OnExit();
                break;
            default:
                base.OnCallExit();
                break;
        }
    }

    /// <summary>
    /// 是否拥有退出框
    /// </summary>
    /// <returns></returns>
    public override bool GetHasExitFun()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                // Only "103" asks its controller. Every other case returns the base result, which
                // is false in SDKSuper.
                return GameSdkController.getInstance().GetHasExitFun();
            case "105":
            case "109":
                return base.GetHasExitFun();
            case "101":
            case "10101":
                return base.GetHasExitFun();
            default:
                return base.GetHasExitFun();
        }
    }

    public override void OnSwitchAccount()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                // Only "103" acts on an account switch; the base method is empty.
                GameSdkController.getInstance().OnSwitchAccount();
                break;
            case "105":
            case "109":
                base.OnSwitchAccount();
                break;
            case "101":
            case "10101":
                base.OnSwitchAccount();
                break;
            default:
                base.OnSwitchAccount();
                break;
        }
    }

    public override void CallBind()
    {
        switch (Instance.GetChannel())
        {
            case "105":
            case "109":
                // "101" and unknown channels fall to the base CallBind, which is empty.
                U3DTypeSDK.Instance.CallBind();
                break;
            case "101":
            default:
                base.CallBind();
                break;
        }
    }


}
