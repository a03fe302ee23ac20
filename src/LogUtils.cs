using UnityEngine;

/// <summary>
/// 日志输出，DebugConsts.PrintLog 为 false 时不输出
/// </summary>
public class LogUtils
{
    public static void Log(string message, string tag = "")
    {
        if (DebugConsts.PrintLog)
        {
            Debug.Log(tag + message);
        }
    }
}
