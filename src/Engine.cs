/*
 * Runs startup. Init must come after Awake has set instance. It adds the Lua manager (as
 * LuaScriptMgr) and the input handler to this object, shows the intro view and starts StartGame.
 * StartGame waits for the start view and the server config. It then runs three steps in order.
 * Each step is a fresh component that reports completion through its Callback. Last, it runs the
 * Lua files and Main. Each step is awaited in turn, so a step that never calls back holds up
 * everything after it.
 */
using System.Collections;
using UnityEngine;
using LuaFramework;
using com.game;

/// <summary>
/// 引擎：注册 Lua 管理器、输入处理，播放开场动画并执行启动流程
/// </summary>
public class Engine : MonoBehaviour
{
    public static Engine instance;

    public Camera mainCamera;

    // 启动流程的协程，StartGameView.Reconnect 停止它并重新开始
    public Coroutine startGameCoroutine;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        mainCamera = Camera.main;

        AppFacade.Instance.AddManager("LuaScriptMgr", gameObject.AddComponent<LuaManager>());
        gameObject.AddComponent<InputEventHandler>();

        StartAniView.Instance.InitGui();
        startGameCoroutine = StartCoroutine(StartGame());
    }

    /// <summary>
    /// 启动流程：开始界面、服务器配置、解压资源、资源更新、配置更新，然后启动 Lua
    /// </summary>
    public IEnumerator StartGame()
    {
        StartGameView.Instance.InitGui();
        yield return StartCoroutine(StartGameView.Instance.EnterNext());

        yield return StartCoroutine(ServerCfg.Request());
        // 不用静态配置服务器时，更新地址保持 DebugConsts 里设的值
        if (DebugConsts.isUseStaServer)
            DebugConsts.UpdateUrl = ServerCfg.intranetUpdateUrl;

        yield return Step(end => AddStep<AssetBunldDecryption>().Callback = end);
        yield return Step(end => AddStep<ClientUpdate>().Callback = end);
        yield return Step(end => AddStep<ConfigUpdate>().Callback = end);

        ConfigUpdate.Instance.DoLuaFiles();
        AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr").StartMain();
    }

    // 开始一步（add 把结束回调交给它），等到它回调
    IEnumerator Step(System.Action<System.Action> add)
    {
        bool done = false;
        add(delegate { done = true; });
        // The flag is checked once per frame. A step that calls back inside add has already set
        // done, so the wait ends without yielding a frame.
        while (!done)
        {
            yield return null;
        }
    }

    // 重试时先移除上一次的组件，新组件的 Awake 才会设置 Instance 和 view
    T AddStep<T>() where T : Component
    {
        T old = gameObject.GetComponent<T>();
        if (old != null)
        {
            DestroyImmediate(old);
        }
        return gameObject.AddComponent<T>();
    }
}
