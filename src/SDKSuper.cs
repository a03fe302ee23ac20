/*
 * Maps each virtual operation to a named Java method, serialising payloads to JSON strings. In the
 * macOS and Windows editors every helper skips Java and returns null or default. Subclasses
 * override per channel.
 */
using UnityEngine;
using SimpleJson;
/// <summary>
/// Base for the platform bridges. By default it calls methods on the current Android activity or
/// static methods on com.lantezo.common.Main.
/// </summary>
public abstract class SDKSuper : MonoBehaviour
{

    public virtual void Call(string funcName, params object[] param)
    {
        // Only the two editors are excluded; on any other platform the UnityPlayer class and its
        // currentActivity are looked up.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // The using blocks release both Java references once the call returns.
            using (AndroidJavaClass android = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {


                using (AndroidJavaObject currentActivity = android.GetStatic<AndroidJavaObject>("currentActivity"))
                {
					LogUtils.Log("-------2---------");
                    currentActivity.Call(funcName, param);
                }
            }
        }
    }

    public virtual T Call<T>(string funcName, params object[] param) where T : class
    {
        // T is limited to reference types so that null can be returned in the editor.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass android = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = android.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return currentActivity.Call<T>(funcName, param);
                }
            }
        }
        else { return null; }
    }

    public virtual T CommonCallStatic<T>(string funcName, params object[] param)
    {
        // Unconstrained, so the editor result is default(T): null for string, 0 for float, false
        // for bool.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass android = new AndroidJavaClass("com.lantezo.common.Main"))
            {
                return android.CallStatic<T>(funcName, param);
            }
        }
        else { return default(T); }
    }

    protected SDKSuper()
    {
    }

    public virtual void Init(GameObject go)
    {

    }


    public virtual void Login()
    {
		LogUtils.Log("--------1-----------");
        Call("login");
    }

    public virtual void LoginOut()
    {
		LogUtils.Log("--------1-----------");
           Call("loginOut");
    }

    public virtual void Pay(PayParam param)
    {
        // The PayParam becomes one JSON string argument; the player-event methods below do the
        // same with PlayerInfo.
        Call("pay", SimpleJson.SimpleJson.SerializeObject(param));
    }

    public virtual void OnEnterGame(PlayerInfo info)
    {

        Call("EnterGame", SimpleJson.SimpleJson.SerializeObject(info));
    }

    public virtual void OnCreateRole(PlayerInfo info)
    {
        Call("CreateRole", SimpleJson.SimpleJson.SerializeObject(info));
    }

    public virtual void OnLvUp(PlayerInfo info)
    {
        Call("LvUp", SimpleJson.SimpleJson.SerializeObject(info));
    }

    public virtual void OnExit()
    {
        Exit();


    }

    public virtual void OnSwitchAccount()
    {

    }

    public virtual void OnCallExit()
    {
        // The Java side is told "Exit" before the quit, whereas OnExit only quits.
        Call("Exit");
        Exit();
    }

    void Exit()
    {
        Application.Quit();
    }


    public virtual string GetChannel()
    {
        // Returns null in the editor, so channel switches in subclasses take their default branch
        // there.
        return CommonCallStatic<string>("GetChannel");
    }

    public virtual float GetPhoneCurrentEnergy()
    {

        return CommonCallStatic<float>("GetPhoneCurrentEnergy");


    }

    public virtual void CopyTextToClipboard(string str)
    {
        // The boolean result is discarded.
        CommonCallStatic<bool>("copyTextToClipboard", str);
    }

    public virtual bool GetHasExitFun()
    {
        return false;
    }


	public virtual void CallBind()
	{
	}
}
