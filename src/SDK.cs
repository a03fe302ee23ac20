/*
 * A singleton facade that chooses the platform SDK from Application.platform on every call. It
 * forwards Init and GetChannel to that SDK. The PlayerInfo is created once, and the same object is
 * returned each time.
 */
using UnityEngine;

/// <summary>
/// 平台SDK入口：按运行平台交给 SDKAndroid、SDKIOS 或 SDKPC。编辑器按安卓处理（不调原生，渠道为 null）。
/// </summary>
public class SDK
{
    public static SDK Instance = new SDK();

    PlayerInfo playerInfo = new PlayerInfo();

    SDKSuper Platform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                return SDKAndroid.Instance;
            case RuntimePlatform.IPhonePlayer:
                return SDKIOS.Instance;
            // Every other platform, Windows player included, goes to SDKPC.
            default:
                return SDKPC.Instance;
        }
    }

    public void Init(GameObject go)
    {
        Platform().Init(go);
    }

    public string GetChannel()
    {
        return Platform().GetChannel();
    }

    public PlayerInfo GetPlayerInfo()
    {
        return playerInfo;
    }
}
