/*
 * Implements the iOS bridge. GetChannel returns a fixed "111", so the switches take the "111" or
 * default branch. As a result, Init and the three player events do nothing beyond recording the
 * player info, and OnExit goes through OnCallExit. LoginOut falls to the base Java call. An
 * account switch sends Lua back to the login scene and starts a delayed Login. CallBind always
 * goes to U3DTypeSDK.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;

public class SDKIOS : SDKSuper
{


    public static SDKIOS Instance = new SDKIOS();


	public override void Init(GameObject go) {
		switch (Instance.GetChannel()) {
		case "106":
		case "110":
			U3DTypeSDK.Instance.InitSDK();
			break;
		case "103":
			go.AddComponent<GameSdkController>();
			break;
		default:
			break;
		}
	}

    public override void Login() {
    }


	string rescallback = "----------";

	/// <summary>
	/// Holds the player info last passed to OnCreateRole or OnLvUp, or fetched from SDK.Instance
	/// during Pay.
	/// </summary>
	private PlayerInfo playerInfo;

	
	
	public override void Pay(PayParam param)
	{

        // Only prints extendInfo and records the current player info; no payment call is made
        // here.
        MonoBehaviour.print("请求支付......:" + param.extendInfo);

		
		playerInfo = SDK.Instance.GetPlayerInfo();
    }

    public static void DoNothing() {
        
    }

	public override void LoginOut() {
		switch (Instance.GetChannel ()) {
		case "103":
			GameSdkController.getInstance().logout();
			break;
		case "101":
			break;
		case "105":
			U3DTypeSDK.Instance.Logout();
			break;
		default:
			base.LoginOut();
			break;
		}
	}

	public override string GetChannel ()
	{
        // Fixed channel. Every Instance.GetChannel() switch in this class sees "111", and no Java
        // call is made.
        return "111";
	}


    public override void OnSwitchAccount() {
        switch (Instance.GetChannel())
       {
            case "103":
                GameSdkController.getInstance().logout();
                break;

			default:
               // Default path: Lua re-enters the login scene first, then a coroutine on
               // Engine.instance waits one second before calling Login.
               LuaFramework.Util.CallMethod("LoginCtrl", "ReEnterLoginScene");
               Engine.instance.StartCoroutine(reqLogin());
               break;
        }
    }

    public IEnumerator reqLogin()
    {
        yield return new WaitForSeconds(1);
        // Calls this class's Login override, which is empty.
        Login();
    }


	public override void CallBind()
	{
		// Not channel-switched: every call goes to U3DTypeSDK.
		U3DTypeSDK.Instance.CallBind();
	}

    public override void OnEnterGame(PlayerInfo info)
    {
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().submitLoginGameRole(info, GameSdkController.PLAYEROPERATION.ENTERGAME);
                break;
            case "101":
                break;
			case "111":
				break;
			default:
                base.OnEnterGame(info);
                break;
        }
    }

    public override void OnCreateRole(PlayerInfo info)
    {
        playerInfo = info;
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().submitLoginGameRole(info, GameSdkController.PLAYEROPERATION.CREATEROLE);
                break;
            case "101":
                break;
			case "105":
				break;
			case "111":
				break;
			default:
               
                break;
        }
    }

    public override void OnLvUp(PlayerInfo info)
    {
        playerInfo = info;
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().submitLoginGameRole(info, GameSdkController.PLAYEROPERATION.LVUP);
                break;
            case "101":
                break;
			case "105":
				break;
			case "111":
				break;
			default:
                break;
        }
    }

    /// <summary>
    /// Channel "103" has no exit dialog; the others answer as the base does.
    /// </summary>
    public override bool GetHasExitFun()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                return false;
            case "105":
                return base.GetHasExitFun();
            case "101":
            case "10101":
                return base.GetHasExitFun();
            default:
                return base.GetHasExitFun();
        }
    }

    public override void OnExit()
    {
        switch (Instance.GetChannel())
        {
            case "103":
                GameSdkController.getInstance().submitLoginGameRole(SDK.Instance.GetPlayerInfo(), GameSdkController.PLAYEROPERATION.EXIT);
                GameSdkController.getInstance().OnExit();
                break;

			case "105":
				base.OnExit();
				break;
            case "101":
            case "10101":
                base.OnExit();
                break;
            default:
                // With channel "111", this branch runs: the Java "Exit" method is called, then the
                // application quits.
                base.OnCallExit();
                break;
        }
    }
}
