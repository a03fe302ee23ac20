using System;
using UnityEngine;

/// <summary>
/// 平台判断
/// </summary>
public class MacroDefinition
{
    public static bool IsEditor()
    {
        return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
    }

    public static bool IsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// iOS on a screen of iPhone X proportions (long side / short side about 2.16).
    /// </summary>
    public static bool IsIPX()
    {
        float ratio = (float)Math.Max(Screen.width, Screen.height) / Math.Min(Screen.width, Screen.height);
        return IsIOS() && Math.Abs(ratio - 2.16f) < 0.03f;
    }
}
