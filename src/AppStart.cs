/*
 * Bootstraps the app once: it sets global time, screen and frame-rate settings, initialises the
 * SDK, and attaches per-channel service components to this object. It then creates or finds the
 * Engine object and initialises it. The component removes itself after this single pass.
 */
using UnityEngine;
using LuaInterface;
using LuaFramework;

public class AppStart : MonoBehaviour 
{
    void Start() 
    {

        Init();
        // Destroy(this) removes only this component; the game object and every component added in
        // Init stay alive.
        Destroy(this);
    }


    void Init()
    {
        PrintPath();
        Time.timeScale = 1.0f;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
        Application.runInBackground = true;

        Debugger.useLog = DebugConsts.PrintLog;
        
        
        // Keeps the parent object, and with it this object and its added components, alive across
        // scene loads; the object must have a parent.
        DontDestroyOnLoad(this.transform.parent.gameObject);

        // SDK.Instance.Init runs before the channel checks below, which read the channel from the
        // SDK.
        SDK.Instance.Init(this.gameObject);
        this.gameObject.AddComponent<SDKCallback>();
        if (SDK.Instance.GetChannel() != "10101")
        {
            this.gameObject.AddComponent<BuglyMgr>();
        }
        else
        {
            NGUITools.AddMissingComponent<ShowFPS>(this.gameObject);
        }

        if (SDK.Instance.GetChannel() == "105" ||
            SDK.Instance.GetChannel() == "106" ||
            SDK.Instance.GetChannel() == "109" ||
            SDK.Instance.GetChannel() == "110")
        {
            this.gameObject.AddComponent<AppsFlyerMgr>();
        }

        this.gameObject.AddComponent<TalkingDataMgr>();
        this.gameObject.AddComponent<CameraMgr>().Init();

        // 初始化引擎
        EngineInit();
    }

    void EngineInit()
    {
        GameObject gameObject = GameObject.Find("Engine");
        if (gameObject == null)
        {
            gameObject = new GameObject();
            gameObject.name = "Engine";
        }
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<Engine>();
        Engine.instance.Init();
    }

    void PrintPath()
    {
        print(Application.platform);
        print("dataPath---" + Application.dataPath);
        print("streamingAssetsPath---" + Application.streamingAssetsPath);
        print("persistentDataPath---" + Application.persistentDataPath);
        print("temporaryCachePath---" + Application.temporaryCachePath);
        print("--------------------------" );
    }
}
