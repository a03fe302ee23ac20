using System;
using System.IO;
using LuaFramework;
using UnityEngine;

// Shared setup: the scene the host builds, the Lua manager registered as Engine registers it, and the log of a run.
static class TestWorld
{
    // UIRoot/Container_Main, the UI camera on the NGUI layer and the Main Camera; gives { main, ui }.
    internal static Camera[] Scene()
    {
        GameObject root = new GameObject("UIRoot");
        root.AddComponent<UIRoot>();
        new GameObject("Container_Main").transform.parent = root.transform;
        GameObject ui = new GameObject("Camera");
        ui.transform.parent = root.transform;
        Camera uiCamera = ui.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.cullingMask = 1 << 8;
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        Camera mainCamera = main.AddComponent<Camera>();
        mainCamera.cullingMask = ~(1 << 8);
        return new[] { mainCamera, uiCamera };
    }

    internal static LuaManager Lua(string chunk = null)
    {
        LuaManager mgr = new GameObject("Engine").AddComponent<LuaManager>();
        AppFacade.Instance.AddManager("LuaScriptMgr", mgr);
        if (chunk != null)
            mgr.DoString(chunk);
        return mgr;
    }

    // What the run writes to the console's error stream, where Debug logs.
    internal static string ErrorLog(Action run)
    {
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetError(old);
        }
        return log.ToString();
    }
}
