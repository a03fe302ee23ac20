/*
 * Receives login results and forwards them to the Lua LoginCtrl, keeping the last LoginData for
 * later reads. The static instance is set in Awake, so getInstance returns null until a component
 * has awoken, and the most recent Awake wins.
 */
using UnityEngine;

public class SDKCallback : MonoBehaviour
{


    static SDKCallback mSDKCallback;

    void Awake()
    {
        mSDKCallback = this;
    }

    public static SDKCallback getInstance()
    {
        return mSDKCallback;
    }


    private LoginData mlogindata;

    /// <summary>
    /// 登陆回调
    /// </summary>
    public void LoginCallback(string param)
    {

        LogUtils.Log("登录返回", string.Empty);


        // The account, token, extra and login_type go to LoginCtrl.ReqVerify in that order.
        LoginData data = SimpleJson.SimpleJson.DeserializeObject<LoginData>(param);


        // Kept so that LoginData() can return the last result.
        mlogindata = data;

        LuaFramework.Util.CallMethod("LoginCtrl", "ReqVerify"
                   , data.account
                   , data.token
                   , data.extra
                   , data.login_type);

        
    }


    /// <summary>
    /// 苹果登录回调
    /// </summary>
    /// <param name="data"></param>
    public void IOSLoginCallck(LoginData data)
    {
        // Same path as LoginCallback, but it takes an already parsed LoginData instead of a JSON
        // string.
        mlogindata = data;
        LuaFramework.Util.CallMethod("LoginCtrl", "ReqVerify"
                   , data.account
                   , data.token
                   , data.extra
                   , data.login_type);
	}



	/// <summary>
	/// 跳回登录界面回调
	/// </summary>
	public void ReturnLoginCallback()
	{
		// Called with no arguments, unlike the verify calls.
		LuaFramework.Util.CallMethod("LoginCtrl", "OnReturnLogin");

	}


	public LoginData LoginData()
	{
		return mlogindata;
	}


}
