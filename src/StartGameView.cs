/*
 * Drives the startup screen through a lazily created singleton: status text, progress bar, version
 * label, a download or retry dialog, and a hidden entrance for choosing the static server URL.
 * InitGui loads the atlas, font and view bundles and instantiates the view. It then starts
 * InitHidenEntrance, which reads config.txt into cfgData and sets DebugConsts.StaServerUrl from
 * PlayerPrefs or that config. EnterNext waits at least 1.8 s and until continueTime, which the
 * hidden-entrance taps move forward. Reconnect stops Engine's startup coroutine and offers to
 * restart it or quit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using com.engine.massload;



public class StartGameView
{
    public GameObject go;
    private GameObject prefab;
    private UILabel txt;
    private UITexture bgTexture;
    private GameObject downloadObj;
    private UILabel downloadTxt;
    private bool isOpen = false;
    private static StartGameView _instance;
    private bool isInitedhd = false;
    private List<UnityEngine.Object> assets = new List<UnityEngine.Object>();
    /// <summary>
    /// Filled by LoadLocalCfg; values are bool, string or Dictionary&lt;string, string&gt;.
    /// </summary>
    Dictionary<string, object> cfgData = new Dictionary<string, object>();

    UIEventTrigger trigger;
    bool isTapHidenEntrance = false;
    /// <summary>
    /// Time that EnterNext waits past. Taps move it forward, and Back2Login moves it into the past.
    /// </summary>
    float continueTime;
    int tapCount = 0;

    Transform heDialog;
    Transform verifyPanel;
    Transform selUrlPanel;

    UIInput inputVerify;
    UIPopupList serverList;
    UILabel tipLabel;

    /// <summary>
    /// Wrong password attempts; at three the dialog closes.
    /// </summary>
    int errorNum = 0;

    public static StartGameView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StartGameView();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Unload(false) frees the previously loaded bundles but keeps objects already created from
    /// them.
    /// </summary>
    public void InitGui()
    {
        for (int i = 0; i < assets.Count; ++i)
            (assets[i] as AssetBundle).Unload(false);
        assets = new List<UnityEngine.Object>();

        string urlAtlas = MassLoader.Instance.getAssetBundleLoaderPath("ui/atlas/common_v2/atlas_common_v2") + "ui/atlas/common_v2/atlas_common_v2.ab";
        AssetBundle ab1 = AssetBundle.LoadFromFile(urlAtlas);

        AssetBundle ab2;
        // Picks the font bundle by language; unknown languages use the simplified font.
        switch (DebugConsts.LanguageVersion)
        {
            case (int)DebugConsts.LanguageType.Simplified:
                string urlFontS =  MassLoader.Instance.getAssetBundleLoaderPath("ui/simple/font/fzcyjt") + "ui/simple/font/fzcyjt.ab";
                ab2 = AssetBundle.LoadFromFile(urlFontS);
                break;
              case (int)DebugConsts.LanguageType.Traditional:
                string urlFontC =  MassLoader.Instance.getAssetBundleLoaderPath("ui/traditional/font/msyh") + "ui/traditional/font/msyh.ab";
                ab2 = AssetBundle.LoadFromFile(urlFontC);
                break;
            case (int)DebugConsts.LanguageType.English:
                string urlFontE = MassLoader.Instance.getAssetBundleLoaderPath("ui/english/font/fzcyjt") + "ui/english/font/fzcyjt.ab";
                ab2 = AssetBundle.LoadFromFile(urlFontE);
                break;
            default:
                string urlFontS_ =  MassLoader.Instance.getAssetBundleLoaderPath("ui/simple/font/fzcyjt") + "ui/simple/font/fzcyjt.ab";
                ab2= AssetBundle.LoadFromFile(urlFontS_);
                break;
        }

        string urlView = MassLoader.Instance.getAssetBundleLoaderPath("view/startgame") + "view/startgame.ab";
        AssetBundle ab3 = AssetBundle.LoadFromFile(urlView);
        prefab = ab3.LoadAsset("startgame") as GameObject;
        assets.Add(ab1);
        assets.Add(ab2);
        assets.Add(ab3);

        string objName = "StartGame";
        // If the view already exists, it returns before the lookups below, so txt, downloadObj and
        // isOpen keep whatever an earlier call set.
        go = GameObject.Find(objName);
        if (go != null)
        {
            return;
        }
        go = UnityEngine.Object.Instantiate(prefab);
        go.name = "StartGame";
        go.transform.parent = GameObject.Find("UIRoot/Container_Main").transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        txt = go.transform.FindChild("ui_pbBar/ui_text").GetComponent<UILabel>();

        Engine.instance.StartCoroutine(InitHidenEntrance());

        //设置下载
        downloadObj = go.transform.FindChild("download").gameObject;
        downloadObj.SetActive(false);

        // With a version result, the first element is shown and copied to Util.version; with null
        // the label is blank.
        string[] result = ClientUpdate.GetVersion(ClientUpdate.outVerFile);
        if (result != null)
        {
            go.transform.FindChild("ui_pbBar/ui_version").GetComponent<UILabel>().text = result[0];
            LuaFramework.Util.version = result[0];
        }
        else
            go.transform.FindChild("ui_pbBar/ui_version").GetComponent<UILabel>().text = string.Empty;
      
        isOpen = true;

        TalkingDataMgr.OnEvent("10127", null);
    }

    /// <summary>
    /// Example: started at t=0 with a first hidden tap at t=1, continueTime becomes 6, so this
    /// finishes at about 6 s rather than 1.8 s.
    /// </summary>
    public IEnumerator EnterNext()
    {
        yield return new WaitForSeconds(1.8f);

        while (Time.time < continueTime)
        {
            yield return null;
        }
    }

    IEnumerator InitHidenEntrance()
    {
        // The flag keeps click handlers from being added twice when InitGui runs again.
        if (isInitedhd) yield break;
        isInitedhd = true;

        trigger = go.transform.FindChild("hideentrance").GetComponent<UIEventTrigger>();
        heDialog = go.transform.FindChild("login");
        verifyPanel = heDialog.FindChild("verify");
        selUrlPanel = heDialog.FindChild("selurl");

        verifyPanel.FindChild("btn_back").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(Back2Login));
        verifyPanel.FindChild("btn_enter").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnTapVerifyBtn));

        selUrlPanel.FindChild("btn_back").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(Back2Login));
        selUrlPanel.FindChild("btn_enter").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnTapLoginSelUrl));

        trigger.onClick.Add(new EventDelegate(OnTapHidenEntrance));

        inputVerify = verifyPanel.FindChild("inp_psw").GetComponent<UIInput>();
        serverList = selUrlPanel.FindChild("popdown").GetComponent<UIPopupList>();
        tipLabel = verifyPanel.FindChild("txt_tip").GetComponent<UILabel>();

        // Runs LoadLocalCfg to completion as a nested coroutine before the server list is built.
        yield return LoadLocalCfg();

        // Without a readable config the popup stays unfilled and the entrance cannot choose a
        // server.
        if (cfgData.Count == 0) yield break;

        // Requires a "serverurlList" object in the config; its name and URL pairs become the
        // popup's items and data.
        Dictionary<string, string> dataList = cfgData["serverurlList"] as Dictionary<string, string>;
        serverList.items.Clear();
        foreach (KeyValuePair<string, string> item in dataList)
        {
            serverList.AddItem(item.Key, item.Value);
        }
        serverList.value = serverList.items[0];
        // Holds EnterNext for another half second after setup.
        continueTime = Time.time + 0.5f;
        yield return null;
    }

    /// <summary>
    /// Reads config.txt from streaming assets. Only bool, object and string values are kept; others
    /// such as numbers are dropped. It then sets the static server URL.
    /// </summary>
    public IEnumerator LoadLocalCfg()
    {
        string path = GameConsts.StreamingAssetsUrl + "config.txt";
        WWW www = new WWW(path);
        yield return www;
        string jsonTxt = string.Empty;
        if (www.isDone)
        {
            jsonTxt = www.text;
        }

        if (string.IsNullOrEmpty(jsonTxt))
        {
            Debug.Log("读取配置文件失败");
            yield break;
        }

        JsonObject data = SimpleJson.SimpleJson.DeserializeObject(jsonTxt) as JsonObject;
        foreach (KeyValuePair<string, object> item in data)
        {
            if (item.Value.GetType() == typeof(bool))
            {
                cfgData[item.Key] = Convert.ToBoolean(item.Value);
            }
            else if (item.Value.GetType() == typeof(JsonObject))
            {
                Dictionary<string, string> urls = new Dictionary<string, string>();
                foreach (KeyValuePair<string, object> it in (JsonObject)item.Value)
                {
                    urls.Add(it.Key, Convert.ToString(it.Value));
                }
                cfgData[item.Key] = urls;
            }
            else if (item.Value.GetType() == typeof(string))
            {
                cfgData[item.Key] = Convert.ToString(item.Value);
            }

        }

        // A saved PlayerPrefs value takes priority; GetString returns an empty string when none is
        // saved.
        DebugConsts.StaServerUrl = PlayerPrefs.GetString("staServerUrl");

        if (string.IsNullOrEmpty(DebugConsts.StaServerUrl))
        {
            // Requires a staServerUrl key in the config when nothing is saved, and stores it for
            // later launches.
            DebugConsts.StaServerUrl = (string)cfgData["staServerUrl"];
            SaveStaticServerUrl(DebugConsts.StaServerUrl);
        }

        yield return null;
    }

    public void SaveStaticServerUrl(string url)
    {

        // An empty URL is ignored, so this never clears a saved value.
        if (string.IsNullOrEmpty(url))
            return;
        PlayerPrefs.SetString("staServerUrl", url);
    }

    /// <summary>
    /// The first tap arms the entrance and holds startup for 5 s. Each later tap counts, so the
    /// eleventh tap in total reaches 10 and opens the dialog. It also pushes continueTime far
    /// enough ahead that startup waits until Back2Login.
    /// </summary>
    void OnTapHidenEntrance()
    {
        Debug.Log("点击了隐藏入口");
        if (!isTapHidenEntrance)
        {
            isTapHidenEntrance = true;
            continueTime = Time.time + 5f;
        }
        else
        {
            tapCount++;
            Debug.Log(tapCount);
            if (tapCount >= 10)
            {
                continueTime = Time.time + 10000000;
                heDialog.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the dialog, resets the tap state and sets continueTime into the past so EnterNext can
    /// return immediately.
    /// </summary>
    void Back2Login()
    {
        heDialog.gameObject.SetActive(false);
        verifyPanel.gameObject.SetActive(true);
        selUrlPanel.gameObject.SetActive(false);
        isTapHidenEntrance = false;
        tapCount = 0;
        continueTime = Time.time - 1;
    }

    /// <summary>
    /// A match opens server selection. Otherwise it counts: after the first error the tip shows 2
    /// chances left, and at the third error it returns to the normal flow.
    /// </summary>
    void OnTapVerifyBtn()
    {
        if (inputVerify.value == "<VERIFY_PASSWORD>")
        {
            tipLabel.text = "认证成功";
            verifyPanel.gameObject.SetActive(false);
            selUrlPanel.gameObject.SetActive(true);
        }
        else
        {
            errorNum++;
            if (errorNum >= 3)
            {
                Debug.Log("输入密码错误三次, 即将按照正常流程登陆");
                Back2Login();
            }
            else
            {
                tipLabel.text = "密码错误，还有" + (3 - errorNum) + "次机会";
            }
        }
    }

    /// <summary>
    /// Uses the data of the selected popup item, which is the URL from the config's list. Saving it
    /// means LoadLocalCfg uses it on later launches.
    /// </summary>
    void OnTapLoginSelUrl()
    {
        Debug.Log(serverList.data);
        cfgData["staServerUrl"] = serverList.data;
        DebugConsts.StaServerUrl = serverList.data.ToString();
        SaveStaticServerUrl(DebugConsts.StaServerUrl);
        Back2Login();
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    /// <summary>
    /// 设置进度条和 显示txt
    /// </summary>
    /// <param name="text"></param>
    /// <param name="val">10-进度</param>
    public void SetLoading(string text , float val)
    {
        // Null or empty text keeps the current label and updates only the progress.
        if (!String.IsNullOrEmpty(text))
        {
            SetText(text);
        }
        SetProgess(val);
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="val">10-进度</param>
    public void SetProgess(float val)
    {
        // val is a fraction: 0.456 shows "45%" and sets the slider to 0.456.
        go.transform.FindChild("ui_pbBar/ui_progress").GetComponent<UILabel>().text = Math.Floor(val * 100f) + "%";
        go.transform.FindChild("ui_pbBar").GetComponent<UISlider>().value = val;
    }

    /// <summary>
    /// 文字提示修改
    /// </summary>
    /// <param name="text"></param>
    public void SetText(string text)
    {
        txt.text = text;
    }

    /// <summary>
    /// Handlers are assigned rather than added, so each call replaces the previous OK and cancel
    /// actions.
    /// </summary>
    public void InitDownload(String content, UIEventListener.VoidDelegate okCB, UIEventListener.VoidDelegate cancalCB)
    {
        downloadObj.SetActive(true);
        downloadTxt = go.transform.FindChild("download/ui_tipsContent").GetComponent<UILabel>();
        downloadTxt.text = content;

        UIEventListener okButton = go.transform.FindChild("download/ok").GetComponent<UIEventListener>();
        okButton.onClick = okCB;
        UIEventListener canaclButton = go.transform.FindChild("download/cancal").GetComponent<UIEventListener>();
        canaclButton.onClick = cancalCB;

    }

    /// <summary>
    /// Stops the running startup coroutine and shows a localized retry prompt. OK restarts
    /// Engine.StartGame and stores the new handle so a later Reconnect can stop it. Cancel quits
    /// the application.
    /// </summary>
    public void Reconnect()
    {
        string str = string.Empty;
        switch (DebugConsts.LanguageVersion)
        {
            case (int)DebugConsts.LanguageType.Traditional:
                str = "網絡錯誤，是否重試？";
                break;
            case (int)DebugConsts.LanguageType.English:
                str = "Network Error,Try again?";
                break;
            default:
                str = "网络错误，是否重试？";
                break;
        }

        Engine.instance.StopCoroutine(Engine.instance.startGameCoroutine);
        InitDownload(str, delegate(GameObject obj)
        {
            Engine.instance.startGameCoroutine = Engine.instance.StartCoroutine(Engine.instance.StartGame());
            CloseDownload();
        }, OnCancel);
    }

	/// <summary>
    /// 强制更新按钮
    /// </summary>
    /// <param name="go"></param>
    public static void OnOk(GameObject go)
    {
        // Opens the URL from ServerCfg, which is empty unless its request succeeded.
        Application.OpenURL(ServerCfg.apkFroceUpdateUrl);
    }

    public static void OnCancel(GameObject go)
    {
        Application.Quit();
    }

    public void CloseDownload()
    {
        downloadObj.SetActive(false);
    }

    /// <summary>
    /// 销毁界面
    /// </summary>
    public void Unload()
    {
        // Destroys the view and unloads every bundle along with the assets loaded from it.
        UnityEngine.Object.Destroy(go);
        for (int i = 0; i < assets.Count; ++i)
            (assets[i] as AssetBundle).Unload(true);
    }


}
