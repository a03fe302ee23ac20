/*
 * Brings the persistent copy of the resources up to date with the update server. It fetches the
 * remote version.txt and seeds the persistent files.txt and version.txt from streaming assets when
 * they are missing. It then compares the two comma-separated version fields: a change in the first
 * field opens a forced-update prompt, and a change in the second fetches files.txt. When files.txt
 * is fetched, the changed entries are downloaded, and then the new version and file list are
 * saved. The shared fields carry data between these steps: LoadFile sets downloadVer and
 * OnRequestFilesFinished sets fileText, and Downloaded writes both. Callback is invoked once,
 * either when both fields match or after the download finishes.
 */
using UnityEngine;  
  
using System.Collections;  
using System.Collections.Generic;  
using LuaFramework;  
using System.IO;
using System.Linq;
using BestHTTP;



public class ClientUpdate : MonoBehaviour {


	public static ClientUpdate Instance;


	/// <summary>
	/// Both paths are fixed when the class is first initialised, from GameConsts.PersistentDataPath
	/// at that moment.
	/// </summary>
	static string outFile = GameConsts.PersistentDataPath + "files.txt";
	public static string outVerFile = GameConsts.PersistentDataPath + "version.txt";
	
	public StartGameView view;
	
	public System.Action Callback;

	/// <summary>
	/// The down load version  
	/// </summary>
	string[] downloadVer;

	string[] localVer;

	string fileText;
	string[] streamingLocalVer;

	// Use this for initialization
	void Awake() {
		// Only the first instance sets Instance and view; a later instance leaves view unassigned.
		if(Instance == null)
		{
			Instance = this;
			view = StartGameView.Instance;
		}
	}

	public void Start()
	{
		// Clearing this means the null check in PrepareLoadFile only sees a value read during this
		// run.
		streamingLocalVer = null;
        switch (DebugConsts.LanguageVersion)
        {
            case LanguageConsts.Traditional_Chinese:
                view.SetLoading("正在檢查更新", 1);
                break;
            case LanguageConsts.English:
                view.SetLoading("Reading data files\u000B", 1);
                break;
            default:
                view.SetLoading("正在检查更新", 1);
                break;
        }
		CheckVersion();
	}


	/// <summary>
	/// 检查版本
	/// </summary>
	void CheckVersion()
	{
		LogUtils.Log("CheckVersion-" + DebugConsts.UpdateUrl, string.Empty);
		string url = DebugConsts.UpdateUrl + "/version.txt";
		HTTPRequest request = new HTTPRequest(new System.Uri(url), HTTPMethods.Get, (req, rsp) =>
		{
			Debug.Log("CheckVersion chek1");
            // The request and response are passed through unchanged, so the network result is
            // checked in LoadFile only after the local files are prepared.
            StartCoroutine(PrepareLoadFile(req , rsp));
			return;
		});
		
		request.Send();
	}
 
	IEnumerator PrepareLoadFile(HTTPRequest request, HTTPResponse response)
	{
 
		// An existing persistent files.txt means an earlier run seeded the data. If the first
		// version field bundled in streaming assets differs from the persisted one (for example
		// "2.0,5" against "1.9,7"), all PlayerPrefs are wiped.
		if(File.Exists (outFile)){
			Debug.Log ("outFile  exit.......");
			string[] perVer = GetVersion (outVerFile);
		    yield return StartCoroutine(ReadFileFromStreamingAssets(GameConsts.StreamingAssetsUrl + "version.txt"));
		    LogUtils.Log ("strVer" + streamingLocalVer, string.Empty);
		    LogUtils.Log ("perVer" + perVer, string.Empty);
		    if (this.streamingLocalVer != null && perVer != null) {
				LogUtils.Log ("PersistentPath：" + perVer [0] + "  " + perVer [1], string.Empty);
			    if (streamingLocalVer.Length == 2) {
					LogUtils.Log ("StreamingAssetsPath：" + streamingLocalVer [0] + "  " + streamingLocalVer [1], string.Empty);
			    } else {
				    LogUtils.Log ("StreamingAssetsPath is null：", string.Empty);
			    }
		    }
			if( streamingLocalVer!= null && perVer!= null&& streamingLocalVer[0].Trim() != perVer[0].Trim()){
				PlayerPrefs.DeleteAll();
			}
		}
		// This must finish before LoadFile, because LoadFile indexes localVer directly and
		// GetVersion returns null when version.txt is absent.
		yield return StartCoroutine(CopyVerFileToSD());

 		LoadFile(request, response);

	}

	void DeleteDataPathFile(){
		// The directories are collected before any files are deleted. A directory is kept when its
		// full path contains "config" anywhere, so every subdirectory is kept when the persistent
		// path itself contains that word.
		string[] dirs = Directory.GetDirectories (GameConsts.PersistentDataPath);

		string[] files = Directory.GetFiles (GameConsts.PersistentDataPath);

		foreach (string path in files) {
			if(File.Exists(path)){
				File.Delete (path);
			}
		}

		foreach (string path in dirs) {
			if(path.Contains("config")){
				continue;
			}
			if(Directory.Exists(path)){
				Directory.Delete(path,true);
			}
		}
	}
 
	void LoadFile(HTTPRequest request, HTTPResponse response)
	{
		if (NetError(request))
		{
			return;
		}

		// The version text is "first,second". For a remote "1.2,35" against a local "1.2,34", only
		// the second field differs, so files.txt is requested.
		downloadVer = response.DataAsText.Split(new char[] { ',' });
		localVer = GetVersion(outVerFile);
		LogUtils.Log("downloadVer-" + response.DataAsText, string.Empty);
		LogUtils.Log("localVer-" + localVer[0] + " " + localVer[1], string.Empty);
		if (downloadVer[0].Trim() != localVer[0].Trim())
		{
			// On this branch Callback is never invoked and nothing is saved, so start-up stays at
			// the prompt.
			StartGameView.Instance.InitDownload(string.Format(ServerCfg.apkFroceUpdateTips, downloadVer[0].Trim()), StartGameView.OnOk, StartGameView.OnCancel);
		}      
		else if (downloadVer[1].Trim() != localVer[1].Trim())
		{
			string url2 = DebugConsts.UpdateUrl + "/files.txt";
			HTTPRequest request2 = new HTTPRequest(new System.Uri(url2), HTTPMethods.Get, OnRequestFilesFinished);
		
			request2.Send();
		}
		else
        {
            if (Callback != null) {
                Callback();
                Callback = null;
            }
        }
	}
 

	void OnRequestFilesFinished(HTTPRequest request, HTTPResponse response)
	{
		if (NetError(request))
		{
				return;
		}


		fileText = response.DataAsText;

		string[] localLines = System.IO.File.ReadAllLines(outFile);
		string[] updateLines = fileText.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			 
		// Dictionaries from the remote and local lists are compared by key, and a name is queued
		// when its key is new or its value differs from the local one.
		Dictionary<string, string> netFileDic = Util.ToDictionary(updateLines, false);
		Dictionary<string, string> localFileDic = Util.ToDictionary(localLines, false);
 		List<string> needUpdateFileList = new List<string>();
 		foreach (KeyValuePair<string, string> kvp in netFileDic)
		{

			if (localFileDic.ContainsKey(kvp.Key))
			{
				if (kvp.Value != localFileDic[kvp.Key] && !needUpdateFileList.Contains(kvp.Key))
				{
					needUpdateFileList.Add(kvp.Key);
				}                    
			}
			else
			{
				if (!needUpdateFileList.Contains(kvp.Key))
				{
					needUpdateFileList.Add(kvp.Key);
				}
			}
		}

		float allsize = 0; 

		for (int i = 0; i < updateLines.Length; i++)
		{
			if (string.IsNullOrEmpty(updateLines[i]))
			{
				continue;
			}

			// Lines are "name|...|size"; the third field is parsed as an integer byte count, and
			// int.Parse throws on text that is not a number.
			string[] keyValue = updateLines[i].Split(new char[] { '|' });
			if (keyValue.Length >= 3)
			{
				if (needUpdateFileList.Contains(keyValue[0]))
				{
					allsize += int.Parse(keyValue[2]);
				}
			}

		}

		// For example, 1048576 + 524288 bytes gives 1572864, which rounds to 1.5 MB for the
		// prompt.
		double sizeMb = System.Math.Round (allsize / 1024f / 1024f, 2);

		// If the changed entries have no size field or only zero sizes, nothing is downloaded and
		// Downloaded still saves the new version and list.
		if (allsize > 0)
		{
            string downTips = string.Empty;

            switch (DebugConsts.LanguageVersion)
            {
                case LanguageConsts.Traditional_Chinese:
                    downTips = "發現新資源(" + sizeMb + "MB)，是否更新？(推薦wifi環境下進行更新)";
                    break;
                case LanguageConsts.English:
                    downTips = "New files is now available for download(" + sizeMb + "MB),ready to update?(Recommending a Wi-Fi connection to download)\u000B";
                    break;
                default:
                    downTips = "发现新资源(" + sizeMb + "MB)，是否更新？(推荐wifi环境下进行更新)";
                    break;
            }


           StartGameView.Instance.InitDownload(downTips,
				delegate (GameObject obj) {
					// Accepting starts the download and closes the dialog; cancelling goes to
					// StartGameView.OnCancel.
					this.StartCoroutine(DownAllAssets(needUpdateFileList));
				StartGameView.Instance.CloseDownload();
				}, StartGameView.OnCancel);
		}
		else
		{
			Downloaded ();
		}

	}

    IEnumerator DownAllAssets(List<string> files)
    {

		
        for (int i = 0; i < files.Count(); i++)
        { 
            string fileUrl = DebugConsts.UpdateUrl + "/" + files[i];
            string localfile = GameConsts.PersistentDataPath + files[i];
            // A name such as "../x" resolves outside the persistent folder, so it is skipped
            // rather than written.
            if (!IsUnderPersistentPath(localfile))
            {
                Debug.LogError("skip file outside persistent path: " + files[i]);
                continue;
            }
            string localFileDir = Path.GetDirectoryName(localfile);

            HTTPRequest request = new HTTPRequest(new System.Uri(fileUrl), HTTPMethods.Get);
            request.Send();
            Debug.Log("正在下载：" + fileUrl);
            string tip;
            switch (DebugConsts.LanguageVersion)
            {
                case LanguageConsts.Traditional_Chinese:
                    tip = "正在下載...";
                    break;
                case LanguageConsts.English:
                    tip = "Downloading...";
                    break;
                default:
                    tip = "正在下载...";
                    break;
            }
			// Progress is set before each file, so it reads 0 for the first file and (n-1)/n for
			// the last one.
			view.SetLoading(tip, (float)i/ files.Count());

            // The coroutine waits here on the HTTP request until it completes.
            yield return StartCoroutine(request);

            if (NetError(request))
            {
                // Stopping here skips Downloaded, so the old version and file list stay on disk
                // and the next run compares against them again; files already written are kept.
                yield break;
            }

			if (!Directory.Exists(localFileDir))
			{
				Directory.CreateDirectory(localFileDir);
			}
			System.IO.File.WriteAllBytes(localfile, request.Response.Data);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        Downloaded();
 
    }

	private static bool IsUnderPersistentPath(string localfile)
	{
		// An empty base path falls back to the current directory.
		string basePath = string.IsNullOrEmpty(GameConsts.PersistentDataPath) ? "." : GameConsts.PersistentDataPath;
		basePath = Path.GetFullPath(basePath);
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
		{
			// A trailing separator stops a sibling such as "/data/apple/x" from passing a prefix
			// test against "/data/app".
			basePath += Path.DirectorySeparatorChar;
		}
		string fullPath = Path.GetFullPath(localfile);
		return fullPath.StartsWith(basePath, System.StringComparison.Ordinal);
	}

	private void Downloaded()
	{
		// The version is saved from downloadVer and the list from fileText; both are set earlier
		// on every path that reaches this method.
		SaveVersion();
		SaveFile();

        switch (DebugConsts.LanguageVersion)
        {
            case LanguageConsts.Traditional_Chinese:
                view.SetLoading("更新完成", 1);
                break;
            case LanguageConsts.English:
                view.SetLoading("update finish", 1);
                break;
            default:
                view.SetLoading("更新完成",1);
                break;
        }


        if (Callback != null) {
            Callback();
            Callback = null;
        }
	}

	IEnumerator CopyVerFileToSD()
	{
		string outDir = Path.GetDirectoryName(outFile);
		if(!Directory.Exists(outDir)){
			Directory.CreateDirectory(outDir);
		}
		#region

		if (!File.Exists(outFile))
		{
 			// An empty file is created first and then overwritten by the copy from streaming
 			// assets.
 			FileStream fs = File.Create(outFile);
			fs.Close();
			yield return StartCoroutine(CopyAppFileToPeristent(GameConsts.StreamingAssetsUrl + "files.txt", outFile));
		}

		if (!File.Exists(outVerFile))
		{
			FileStream fs = File.Create(outVerFile);
			fs.Close();
			yield return StartCoroutine(CopyAppFileToPeristent(GameConsts.StreamingAssetsUrl + "version.txt", outVerFile));
		}

		yield return null;
		#endregion
  		   
	}

	//拷贝文件夹内的文件到指定文件
	public static IEnumerator CopyAppFileToPeristent(string infile, string outfile, System.Action callback = null)
	{  
		Debug.Log("CopyAppFileToPeristent");
		Debug.LogError("infile:"+infile);
		Debug.LogError("outfile:"+outfile);


        
		// On Android, streaming assets sit inside the application package and are read through
		// WWW; on other platforms the file is read directly from disk.
		if (Application.platform == RuntimePlatform.Android)  
		{  
			WWW request = new WWW(infile);
			yield return request;
			if (request.isDone)
			{
				File.WriteAllBytes(outfile, request.bytes);
				if (callback != null) 
				{
					callback();
				}
			}
			yield return 0;
		}  
		else  
		{  
			byte[] localFiles = File.ReadAllBytes(infile);
			File.WriteAllBytes(outfile, localFiles);
			if (callback != null) 
			{
				callback();
			}
		}  
		yield return 0;  
	}  
   
	/// <summary>  
	/// 网络错误  
	/// </summary>  
	bool NetError(HTTPRequest request)
	{  
		// A 404 is checked first, because a 404 response also fails IsSuccess. It shows the
		// missing path relative to UpdateUrl and does not call Reconnect.
		if (request.Response != null && request.Response.StatusCode == 404)
		{
            switch (DebugConsts.LanguageVersion)
            {
                case LanguageConsts.Traditional_Chinese:
                    view.SetText("地址不存在：" + request.Uri.ToString().Replace(DebugConsts.UpdateUrl, string.Empty));
                    break;
                case LanguageConsts.English:
                    view.SetText("can't not find：" + request.Uri.ToString().Replace(DebugConsts.UpdateUrl, string.Empty));
                    break;
                default:
                    view.SetText("地址不存在：" + request.Uri.ToString().Replace(DebugConsts.UpdateUrl, string.Empty));
                    break;
            }
  
			return true;
		}
        else if (request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.ConnectionTimedOut || (request.Response != null && !request.Response.IsSuccess))
        {
            switch (DebugConsts.LanguageVersion)
            {
                case LanguageConsts.Traditional_Chinese:
                    view.SetText("網絡錯誤，請檢查網絡連接");
                    break;
                case LanguageConsts.English:
                    view.SetText(" Unable to detect internet connection.Please check your network connection");
                    break;
                default:
                    view.SetText("网络错误，请检查网络连接");
                    break;
            }
			// Every other failure, timeouts included, shows a network message and hands control to
			// the view's Reconnect.
			StartGameView.Instance.Reconnect();
			return true;
		}
		return false;  
	}  
	  
	//获取文件版本号数据  
	public static string[] GetVersion(string file)
	{  
		string[] ver = null;
		if (File.Exists(file))
		{
			FileStream fs = new FileStream(file, FileMode.Open);
			StreamReader sr = new StreamReader(fs); 
			// Only the first line is read. The result is null when the file is missing or empty.
			ver = sr.ReadLine()?.Split(new char[] { ',' });
 			sr.Close();
			fs.Close();
		}
		return ver;
	}
	  
	//保存文件版本号  
	bool SaveVersion()
	{  
		Debug.Log("save version");
		// FileMode.Open needs the file to exist already; CopyVerFileToSD creates it earlier.
		FileStream fs = new FileStream(outVerFile, FileMode.Open);
		StreamWriter sw = new StreamWriter(fs);
		sw.WriteLine(downloadVer[0] + "," + downloadVer[1]);
		sw.Flush();
		sw.Close();  
		fs.Close();  
		return true;  
	}  
  
  
	bool SaveFile()
	{
		if(File.Exists(outFile)){
			File.Delete(outFile);
		}
		// The old list is deleted and fileText, the files.txt last fetched from the server,
		// becomes the new local baseline.
		return SaveFile(fileText, outFile);
	}

	bool SaveFile(string fileText, string filename)
	{
		string localFileDir = Path.GetDirectoryName(filename);
		if (!Directory.Exists(localFileDir))
		{
			Directory.CreateDirectory(localFileDir);
		}
		StreamWriter sw = new StreamWriter(filename);
		sw.Write(fileText);
		sw.Flush();
		sw.Close();
		return true;
	}

    /// <summary>
    /// 读取streaming文件指定文件的版本号
    /// </summary>
    /// <param name="infile"></param>
    /// <returns></returns>
    IEnumerator ReadFileFromStreamingAssets(string infile)
    {
		WWW request = new WWW(infile);
		yield return request;
		if (request.isDone)
		{

			Debug.Log("ReadFileFromStreamingAssets......."+request.text);
			// WWW is used so that this read also works for the packaged streaming-assets location
			// on Android.
			this.streamingLocalVer = request.text.Split (new char[] { ',' });;
		}
		yield return 0;
	}
  
}
