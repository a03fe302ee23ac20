/*
 * Builds per-platform folder paths by appending the platform name and a slash to Unity's
 * persistent and streaming roots.
 */
using UnityEngine;

/// <summary>
/// 平台目录与路径
/// </summary>
public class GameConsts
{
    public static string GetOS()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            // Every other platform, Windows player and editors included, maps to "Windows".
            default:
                return "Windows";
        }
    }

    // 可读写目录
    public static string PersistentDataPath
    {
        // If persistentDataPath is "/data" on Android, this gives "/data/Android/".
        get { return Application.persistentDataPath + "/" + GetOS() + "/"; }
    }

    // 包内资源目录
    public static string StreamingAssetsUrl
    {
        get { return Application.streamingAssetsPath + "/" + GetOS() + "/"; }
    }
}
