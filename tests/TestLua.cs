using LuaFramework;
using UnityEngine;

// The Lua manager registered as Engine registers it, for the tests that run Lua.
static class TestLua
{
    internal static LuaManager Register(string chunk = null)
    {
        LuaManager mgr = new GameObject("Engine").AddComponent<LuaManager>();
        AppFacade.Instance.AddManager("LuaScriptMgr", mgr);
        if (chunk != null)
            mgr.DoString(chunk);
        return mgr;
    }
}
