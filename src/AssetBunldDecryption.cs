/*
 * Copies every file under the platform folder of streaming assets whose name ends in "ab" or
 * "manifest" into the persistent data path, skipping files that already exist there. Start gathers
 * the list through the recursive GetAllFiles, which uses GetLocalFile to work out each target
 * path. StartBundleDecryption then copies one file per coroutine step, updates the loading view
 * and invokes Callback once. StartGameView.Instance must exist before Awake runs, and Callback
 * must be assigned before the copy loop ends or nothing is notified.
 */
using UnityEngine;  
  
using System.Collections;  
using System.Collections.Generic;  
using LuaFramework;  
using System.IO;
using BestHTTP;

public class AssetBunldDecryption : MonoBehaviour {


	public static AssetBunldDecryption Instance;

	public StartGameView view;

	public System.Action Callback;
	// Use this for initialization

	void Awake() {
		Instance = this;
		view = StartGameView.Instance;
	}
	void Start () {
		view.SetLoading ("正在解压资源",1);
		List<string> files = new List<string> ();
		// The list holds only files whose target copy is missing, so on a later launch with
		// everything already copied the loop is skipped and DecryptionFinish runs at once.
		GetAllFiles (GetstreamingAssetsPath (),ref files);
		StartCoroutine (StartBundleDecryption(files));
	}

	private string GetstreamingAssetsPath()
	{
		return Application.streamingAssetsPath + "/" + GameConsts.GetOS();
	}

	IEnumerator StartBundleDecryption(List<string> files)
	{
		  for(int i=0;i<files.Count;i++ ){
			string fileUrl = files[i];
			string localfile = GetLocalFile(fileUrl);
			string localFileDir = Path.GetDirectoryName(localfile);
	        if (!Directory.Exists(localFileDir)) {
	            Directory.CreateDirectory(localFileDir);
	        }
			byte[] localFiles = File.ReadAllBytes(fileUrl);
			File.WriteAllBytes(localfile, localFiles);
			// Yielding after each file spreads the copying over frames instead of blocking a
			// single frame.
			yield return new WaitForSeconds (0.0001f);
		}

		yield return new WaitForEndOfFrame ();

		DecryptionFinish ();
 	}

	private string GetLocalFile( string value)
	{
		string localPath = string.Empty;
		// Splitting on backslashes and rejoining with '/' turns a Windows path such as "C:\a\b.ab"
		// into "C:/a/b.ab", so it can match the forward-slash streaming prefix in the Replace
		// below.
		string[] paths = value.Split(new char[] { '\\'});
		for (int i = 0; i < paths.Length; i++) {
			if (i < paths.Length - 1) {
				localPath += paths [i] + "/";
			} else {
				localPath += paths [i];
			}
		}

		string localfile = localPath.Replace (GetstreamingAssetsPath (), GameConsts.PersistentDataPath);
		// Joining the persistent path to the remaining "/OS/..." part can leave a doubled slash
		// after the OS folder name, and this collapses it to one.
		localfile = localfile.Replace (GameConsts.GetOS () + "//", GameConsts.GetOS() + "/");

		return localfile;
	}

	public void GetAllFiles(string _path,ref List<string> _file_path_list){
		if (!Directory.Exists (_path))
			return;
		DirectoryInfo dir = new DirectoryInfo (_path);    //创建文件夹对象
		FileSystemInfo[] files = dir.GetFileSystemInfos();  //获取文件目录//
		for (int i = 0; i < files.Length; i++)
		{
			FileInfo file = files[i] as FileInfo;  //以文件方式读取文件，如果转换为FileInfo类型失败，则表示它是文件夹//
			if (file == null)  //如果无法读取出来，则表示它是文件夹目录
			{
				GetAllFiles(files [i].FullName,ref _file_path_list);       //递归遍历目录
			}
			else
			{
				// This is a plain suffix test, so any name ending in the letters "ab" matches, not
				// only names with an ".ab" extension.
				if(file.FullName.EndsWith("ab")  || file.FullName.EndsWith("manifest"))
				{
					string url = GetLocalFile(file.FullName);
					if(!File.Exists(url)){
						_file_path_list.Add(file.FullName);
					}
				}

			}
		}

	}

	// Update is called once per frame
	void Update () {

		}

 

	void  DecryptionFinish()
	{
		view.SetLoading ("资源解压完成",1);
		if (Callback != null) {
			Callback ();
			Callback = null;
		}
	}

	void CreatFileDirtor(string fileName)
	{
		if (!Directory.Exists (Path.GetDirectoryName (fileName))) 
		{
			Directory.CreateDirectory (Path.GetDirectoryName (fileName));
		}
		FileStream fs = File.Create(fileName);
		fs.Close(); 

	}

}
