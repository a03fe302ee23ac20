/*
 * Desktop bridge that reports channel "101" and turns login, pay, exit, account-switch and player
 * events into no-ops. Init, LoginOut, CallBind and GetHasExitFun keep SDKSuper's behaviour.
 */
using UnityEngine;

public class SDKPC : SDKSuper {


    public static SDKPC Instance = new SDKPC();

    public override void Login()
    {

    }


    public override void Pay(PayParam param)
    {

    }

    public override void OnCreateRole(PlayerInfo info)
    {

    }

    public override void OnEnterGame(PlayerInfo info)
    {

    }


    public override void OnExit()
    {

    }

    public override void OnSwitchAccount()
    {

    }

    public override void OnLvUp(PlayerInfo info)
    {

    }

    public override string GetChannel()
    {
        // Fixed value, so no Java lookup is made.
        return "101";
    }

}
