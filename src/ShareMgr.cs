/*
 * Shares an image through ShareSDK's platform picker. On a successful share, it calls the Lua
 * function ShareCtrl.ShareSucces with this object. A ShareSDK component must be on the same object
 * by Start.
 */
using UnityEngine;
using System.Collections;
using LuaFramework;
using cn.sharesdk.unity3d;

public class ShareMgr : MonoBehaviour
{
    ShareSDK ssdk;

    void Start()
    {
        ssdk = this.gameObject.GetComponent<ShareSDK>();
        ssdk.shareHandler = OnShareResultHandler;
    }

    public void Share(string path)
    {
        ShareContent content = new ShareContent();

        content.SetImagePath(path);
        content.SetShareType(2);

        PlatformType[] platformList = new PlatformType[] { 
            PlatformType.WeChat, PlatformType.WeChatMoments, PlatformType.SinaWeibo
        };

        ssdk.ShowPlatformList(platformList, content, 100, 100);
    }

    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Any other response state is dropped.
        if (state == ResponseState.Success)
        {
            Util.CallMethod("ShareCtrl", "ShareSucces", this.gameObject);
        }
    }

    void Update()
    {
    }
}
