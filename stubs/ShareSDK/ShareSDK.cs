// Stands in for ShareSDK's Unity plug-in (cn.sharesdk.unity3d): records each share request; the result comes back through shareHandler.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChat,
        WeChatMoments,
        SinaWeibo,
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel,
    }

    public class ShareContent
    {
        internal string imagePath;
        internal int shareType;

        public void SetImagePath(string path) { imagePath = path; }
        public void SetShareType(int type) { shareType = type; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public static List<string> calls = new List<string>();

        public EventHandler shareHandler;

        /// <summary>
        /// Only records the request; ShareSDK itself shows a platform menu and answers through
        /// shareHandler, which is never called here.
        /// </summary>
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            calls.Add("ShowPlatformList(" + string.Join("|", platforms) + "," + content.imagePath + "," + content.shareType + "," + x + "," + y + ")");
        }
    }
}
