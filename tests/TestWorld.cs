using LuaFramework;
using UnityEngine;

// Shared setup: the scene the host builds, and the Lua manager registered as Engine registers it.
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
}
