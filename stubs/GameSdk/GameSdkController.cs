// Stands in for the GameSdk (channel 103) Unity controller: records each call; its answers come from the device.
using System.Collections.Generic;
using UnityEngine;

public class GameSdkController : MonoBehaviour
{
    public enum PLAYEROPERATION
    {
        ENTERGAME,
        CREATEROLE,
        LVUP,
        EXIT,
    }

    public static List<string> calls = new List<string>();

    static GameSdkController instance;

    void Awake()
    {
        instance = this;
    }

    public static GameSdkController getInstance()
    {
        return instance;
    }

    static T Ask<T>(string method)
    {
        calls.Add(method + "()");
        using (AndroidJavaClass sdk = new AndroidJavaClass("GameSdk"))
        {
            return sdk.CallStatic<T>(method);
        }
    }

    public void login() { calls.Add("login()"); }
    public void logout() { calls.Add("logout()"); }
    public void Pay(PayParam param) { calls.Add("Pay(" + SimpleJson.SimpleJson.SerializeObject(param) + ")"); }
    public void submitLoginGameRole(PlayerInfo info, PLAYEROPERATION operation) { calls.Add("submitLoginGameRole(" + SimpleJson.SimpleJson.SerializeObject(info) + "," + operation + ")"); }
    public void OnExit() { calls.Add("OnExit()"); }
    public void OnSwitchAccount() { calls.Add("OnSwitchAccount()"); }
    public bool GetHasExitFun() { return Ask<bool>("GetHasExitFun"); }
    public string GetGameSdkChannel() { return Ask<string>("GetGameSdkChannel"); }
}
