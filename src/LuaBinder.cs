/*
 * Registers the wraps with a Lua state in one pass. Eight go into the global table. MTween,
 * DynamicShadowProjector and UILabel are each a module nested in the global one, opened, given one
 * wrap and closed. LuaManager.Awake calls this once for each new state.
 */
using LuaInterface;

/// <summary>
/// 把所有 *Wrap 注册到 Lua：各自的模块下（MTween、DynamicShadowProjector、UILabel），其余在全局
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        FollowTargetWrap.Register(L);
        InterActiveWrap.Register(L);
        LanguageDataWrap.Register(L);
        LoadTexItemWrap.Register(L);
        LoadTexMgrWrap.Register(L);
        MacroDefinitionWrap.Register(L);
        ManagerWrap.Register(L);
        UIModelWrap.Register(L);
        L.BeginModule("MTween");
        MTween_ValueTweenerWrap.Register(L);
        L.EndModule();
        L.BeginModule("DynamicShadowProjector");
        DynamicShadowProjector_DrawTargetObjectWrap.Register(L);
        L.EndModule();
        L.BeginModule("UILabel");
        UILabel_EffectWrap.Register(L);
        L.EndModule();
        L.EndModule();
    }
}
