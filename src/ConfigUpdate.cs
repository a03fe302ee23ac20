/*
 * Brings the configuration Lua files up to date at startup and records which ones to load. On
 * Start, if the local md5 list under the persistent data path is missing, it first copies that
 * list and every file it names out of streaming assets. It then runs CheckFileList, which fetches
 * the server's list and queues each file whose value differs from the local entry, has no local
 * entry, or has no file on disk. DownAllAssets downloads the queued files one at a time.
 * Downloaded saves the server list as the new local list and fires Callback once. DoLuaFiles reads
 * configLuaFiles, so it must run after the list has been processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LuaFramework;

public class ConfigUpdate:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static ConfigUpdate Instance;

    /// <summary>
    /// Taken from the StartGameView singleton in Awake; all progress text and retry prompts go
    /// through it.
    /// </summary>
    public StartGameView view;

    /// <summary>
    /// Invoked by Downloaded after the update finishes, then cleared so it runs at most once.
    /// </summary>
    public Action Callback;

    /// <summary>
    /// Local copy of the md5 list; its folder also marks the boundary that IsInConfigFolder
    /// enforces.
    /// </summary>
    static string outFile =  GameConsts.PersistentDataPath + UrlHelp.GetConfigUrl("md5list.txt");

    List<String> needUpdateFileList;

    public static string EncryptKey = "<DESKEY>";//DES算法加解密密钥
    static string IVKeys = "<DES_IV>";//DES算法初始化向量，长度8位

    /// <summary>
    /// Maps a short name to a file's persistent path, for example "sta_item.lua" becomes "item".
    /// Filled in OnRequestFilesFinished and read by DoLuaFiles.
    /// </summary>
    public Dictionary<string, string> configLuaFiles; 

    /// <summary>
    /// Server list text, kept so Downloaded can write it to outFile after all downloads succeed.
    /// </summary>
    string fileText;

    void Awake()
    {
        Instance = this;
        view = StartGameView.Instance;
    }

    /// <summary>
    /// Shows the check message at full progress, then chooses between a first-run copy and a direct
    /// server check.
    /// </summary>
    void Start()
    {

        switch (DebugConsts.LanguageVersion)
        {
            case (int)DebugConsts.LanguageType.Traditional:
                view.SetLoading("正在檢查配置更新",1);
                break;
            case (int)DebugConsts.LanguageType.English:
                view.SetLoading("Checking update",1);
                break;
            default:
                view.SetLoading("正在检查配置更新",1);
                break;
        }

        
        // Created before either path below runs, because OnRequestFilesFinished adds to it.
        configLuaFiles= new Dictionary<string,string>();
        // A missing local list means nothing has been released yet, so the bundled files are
        // copied first.
        if (!File.Exists(outFile))
        {
            StartCoroutine(CopyConfigFromStreamingAssets());
            return ;
        }

        StartCoroutine(CheckFileList());
    }

    void Update()
    {

    }

    /// <summary>
    /// Copies the bundled md5 list, then each file it names, to persistent storage, and waits on
    /// completion flags set by the copy callbacks. It then hands over to CheckFileList, so only
    /// files that differ from the server are downloaded.
    /// </summary>
    IEnumerator CopyConfigFromStreamingAssets()
    {

        string fileUrl = GameConsts.StreamingAssetsUrl + UrlHelp.GetConfigUrl("md5list.txt");
        //释放覆盖配置文件
        CreatFileDirtor(outFile);
        bool copeyFinish = false;
        StartCoroutine(ClientUpdate.CopyAppFileToPeristent(fileUrl, outFile, () =>
        {
            copeyFinish = true;
        }));
        // Polls once per frame until the list copy signals completion; the file lines below read
        // the copied result.
        while (!copeyFinish)
            yield return null;
        yield return new WaitForEndOfFrame();
        //依次释放配置文件
        string[] localFiles = File.ReadAllLines(outFile);
        Dictionary<string, string> dicLocalFiles = Util.ToDictionary(localFiles, false);

        copeyFinish = false;
        //将配置复制到外围存储
        int copyTotaNum = dicLocalFiles.Count;
        // Each copy callback increments copyNum, and the flag is set only when the count reaches
        // the total. For example, with 3 files the third callback sets the flag.
        int copyNum = 0;
        foreach (KeyValuePair<string, string> item in dicLocalFiles)
        {
            string copyLocalfile = GameConsts.PersistentDataPath + UrlHelp.GetConfigUrl(item.Key);
            CreatFileDirtor(copyLocalfile);
            StartCoroutine(ClientUpdate.CopyAppFileToPeristent(GameConsts.StreamingAssetsUrl + UrlHelp.GetConfigUrl(item.Key), copyLocalfile, () =>
            {
                copyNum++;
                if (copyNum == copyTotaNum)
                {
                    copeyFinish = true;
                }
            }));
        }
        // With an empty list no callback fires, so the count check stops this loop from waiting
        // forever.
        while (!copeyFinish && copyTotaNum > 0)
            yield return null;

        yield return new WaitForEndOfFrame();
        StartCoroutine(CheckFileList());
        
    }

    /// <summary>
    /// Requests the md5 list from the static server and waits for it on Engine's coroutine runner.
    /// A success goes on to the comparison. Any other outcome shows a localized error and the
    /// Reconnect retry dialog.
    /// </summary>
    public IEnumerator CheckFileList()
    {

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(DebugConsts.StaServerUrl + "/" + UrlHelp.GetConfigUrl("md5list.txt")), BestHTTP.HTTPMethods.Get, (req, resp) =>
        {
            
        });
        request.Send();
        yield return Engine.instance.StartCoroutine(request);

        if (request.Response != null && request.Response.IsSuccess)
        {
            OnRequestFilesFinished(request, request.Response);
        }
        else
        {
            switch (DebugConsts.LanguageVersion)
            {
                case (int)DebugConsts.LanguageType.Traditional:
                    StartGameView.Instance.SetText("網絡錯誤");
                    break;
                case (int)DebugConsts.LanguageType.English:
                    StartGameView.Instance.SetText("Network Error");
                    break;
                default:
                    StartGameView.Instance.SetText("网络错误");
                    break;
            }
           
            StartGameView.Instance.Reconnect();
        }
    }

    /// <summary>
    /// Builds needUpdateFileList and configLuaFiles from the server list, then either downloads or
    /// finishes at once.
    /// </summary>
    private void OnRequestFilesFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        if (NetError(request))
            return;
        fileText = response.DataAsText;
        // Splitting on both CR and LF and dropping empty entries lets CRLF line endings work
        // without producing blank lines.
        string[] nowFiles = fileText.Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
        string[] localFiles;
        // With no local list every server entry is treated as new, so every file is queued.
        if (File.Exists(outFile))
        {
            //读配置文件
            localFiles = File.ReadAllLines(outFile);
        }
        else
        {
            //本地没有配置文件,认为全部下载
            localFiles = new string[0];
        }
        Dictionary<string, string> dicNowFiles = Util.ToDictionary(nowFiles, false);
        Dictionary<string, string> dicLocalFiles = Util.ToDictionary(localFiles, false);

        needUpdateFileList = new List<string>();

        foreach (KeyValuePair<string, string> item in dicNowFiles)
        {
            string llurl = GameConsts.PersistentDataPath + UrlHelp.GetConfigUrl(item.Key);
            // An entry whose resolved path falls outside the config folder is neither downloaded
            // nor loaded.
            if (!IsInConfigFolder(llurl))
            {
                Debug.Log("忽略配置文件：" + item.Key);
                continue;
            }

            // Example: local a.lua=x and server a.lua=y queues a.lua. If the values match but the
            // file was deleted, the check further down queues it. The Contains checks keep each
            // key in the list once.
            if (dicLocalFiles.ContainsKey(item.Key))
            {
                if (item.Value != dicLocalFiles[item.Key] && !needUpdateFileList.Contains(item.Key))
                {
                    needUpdateFileList.Add(item.Key);
                }
            }
            else if (!needUpdateFileList.Contains(item.Key))
            {
                needUpdateFileList.Add(item.Key);
            }

            // Replace removes every occurrence of ".lua" and "sta_", not only a prefix or suffix.
            string llname = item.Key.Replace(".lua", string.Empty).Replace("sta_", string.Empty);
            if (!File.Exists(llurl) && !needUpdateFileList.Contains(item.Key))
            {
                needUpdateFileList.Add(item.Key);
            }

            // Every accepted entry is recorded, changed or not. Dictionary.Add throws if two
            // entries reduce to the same name.
            configLuaFiles.Add(llname, llurl);
        }
        // Nothing to download, so it finishes straight away and still saves the server list.
        if (needUpdateFileList.Count > 0)
        {
            StartCoroutine(DownAllAssets(needUpdateFileList));
        }
        else
        {
            Downloaded();
        }
    }

    /// <summary>
    /// Downloads each queued file in order from UpdateUrl's config folder and writes the response
    /// text to its persistent path as UTF-8. Progress before file i is i/count, so 4 files show 0,
    /// 0.25, 0.5 and 0.75. Downloaded then sets it to 1.
    /// </summary>
    IEnumerator DownAllAssets(List<string> files)
    {
        //读完配置文件,开始下载
        for (int i = 0; i < files.Count(); i++)
        {
            string fileUrl = DebugConsts.UpdateUrl + "/config/" + files[i];
            string localfile = GameConsts.PersistentDataPath + UrlHelp.GetConfigUrl(files[i]);
            string localFileDir = Path.GetDirectoryName(localfile);
            BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(fileUrl), BestHTTP.HTTPMethods.Get);
            request.Send();
            Debug.Log("正在下载：" + fileUrl);
            switch (DebugConsts.LanguageVersion)
            {
                case (int)DebugConsts.LanguageType.Traditional:
                    view.SetLoading("正在下載....", i * 1.0f / files.Count());
                    break;
                case (int)DebugConsts.LanguageType.English:
                    view.SetLoading("Downloading....", i * 1.0f / files.Count());
                    break;
                default:
                    view.SetLoading("正在下载....", i * 1.0f / files.Count());
                    break;
            }

            yield return StartCoroutine(request);

            // A failure stops the whole loop before Downloaded. The local md5 list therefore keeps
            // its old values, and the remaining files are queued again on the next check.
            if (NetError(request))
                yield break;

            if (!Directory.Exists(localFileDir))
            {
                Directory.CreateDirectory(localFileDir);
            }
        //保存文件
            String encryStr = request.Response.DataAsText;
            File.WriteAllBytes(localfile, System.Text.Encoding.UTF8.GetBytes(encryStr));
            
            yield return new UnityEngine.WaitForEndOfFrame();
        } 

        
        yield return new UnityEngine.WaitForEndOfFrame();
        Downloaded();
    }

    /// <summary>
    /// Encrypts with DES using the UTF-8 bytes of the key's first 8 characters and IVKeys, and
    /// returns Base64. Any exception, such as a key shorter than 8 characters making Substring
    /// throw, returns the input unchanged.
    /// </summary>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = Encoding.UTF8.GetBytes(IVKeys);
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream,
                dCSP.CreateEncryptor(rgbKey, rgbIV),
                CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }

    /// <summary>  
    /// DES解密字符串  
    /// </summary>  
    /// <param name="decryptString">待解密的字符串</param>  
    /// <param name="decryptKey">解密密钥,要求为8位,和加密密钥相同</param>  
    /// <returns>解密成功返回解密后的字符串，失败返源串</returns>  
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            // Unlike EncryptDES, this uses the whole key, so the key must encode to exactly 8
            // bytes. Otherwise, or on bad Base64 or bad padding, the catch returns the input
            // unchanged.
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Encoding.UTF8.GetBytes(IVKeys);
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream,
                DCSP.CreateDecryptor(rgbKey, rgbIV),
                CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }

    /// <summary>
    /// All files download finished
    /// </summary>
    void Downloaded()
    {
        // Saving only here means the local list records new values only after every queued file
        // was written.
        SaveFile(fileText);
        switch (DebugConsts.LanguageVersion)
        {
            case (int)DebugConsts.LanguageType.Traditional:
                view.SetLoading("配置更新完成", 1);
                break;
            case (int)DebugConsts.LanguageType.English:
                view.SetLoading("config update finish", 1);
                break;
            default:
                view.SetLoading("配置更新完成", 1);
                break;
        }

        if (Callback != null)
        {
            Callback();
            Callback = null;
        }
    }

    /// <summary>
    /// Returns true for any failed request. A 404 shows the address with UpdateUrl stripped and
    /// offers no retry. Error or timeout states, or an unsuccessful response, show a localized
    /// message and open the Reconnect dialog.
    /// </summary>
    private bool NetError(BestHTTP.HTTPRequest request)
    {

        if (request.Response != null && request.Response.StatusCode == 404)
        {
            view.SetText("地址不存在：" + request.Uri.ToString().Replace(DebugConsts.UpdateUrl, string.Empty));
            return true;
        }
        else if (request.State == BestHTTP.HTTPRequestStates.Error || request.State == BestHTTP.HTTPRequestStates.TimedOut || request.State == BestHTTP.HTTPRequestStates.ConnectionTimedOut || (request.Response != null && !request.Response.IsSuccess))
        {
            switch (DebugConsts.LanguageVersion)
            {
                case (int)DebugConsts.LanguageType.Traditional:
                    view.SetText("網絡錯誤，請檢查網絡連接");
                    break;
                case (int)DebugConsts.LanguageType.English:
                    view.SetText("Unable to detect internet connection.Please check your network connection");
                    break;
                default:
                    view.SetText("网络错误，请检查网络连接");
                    break;
            }
           
            StartGameView.Instance.Reconnect();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Creates the folder if needed and overwrites outFile with the given text; the result is
    /// always true.
    /// </summary>
    bool SaveFile(string fileText)
    {

        string localFileDir = Path.GetDirectoryName(outFile);
        if (!Directory.Exists(localFileDir))
        {
            Directory.CreateDirectory(localFileDir);
        }
        StreamWriter sw = new StreamWriter(outFile);

        sw.Write(fileText);
        sw.Flush();
        sw.Close();
        return true;
    }

    /// <summary>
    /// Compares full paths against the md5 list's folder with an ordinal, case-sensitive prefix
    /// match. The appended separator stops a sibling folder whose name merely starts with the same
    /// text from matching. A key such as "../x.lua" resolves outside the folder and returns false.
    /// </summary>
    private static bool IsInConfigFolder(string path)
    {
        string baseDir = Path.GetFullPath(Path.GetDirectoryName(outFile)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.Ordinal);
    }

    /// <summary>
    /// Ensures the folder exists, then creates or truncates the file and closes the handle so a
    /// later write can open it.
    /// </summary>
    private void CreatFileDirtor(string fileName)
    {
        string fileDirtory = Path.GetDirectoryName(fileName);
        if (!Directory.Exists(fileDirtory)) 
        {
            Directory.CreateDirectory(fileDirtory);
        }

        FileStream _file = File.Create(fileName);
        _file.Close();
    }

    /// <summary>
    /// 加载lua文件
    /// </summary>
    public void DoLuaFiles()
    {
        LuaManager _luaMgr = AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr");
        // Resets the Lua TableConfig table before the files load. Each file is then run through
        // DoDESFile with its short name and path.
        _luaMgr.DoString("TableConfig = {}");
        foreach (KeyValuePair<string, string> item in configLuaFiles)
        {
            _luaMgr.DoDESFile(item.Key, item.Value);
        }
    }

    
}
