using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.engine.massload
{
    /// <summary>
    /// 资源包加载：同步请求立即完成，异步请求按优先级（大者先）每帧加载一个
    /// </summary>
    public class MassLoader : MonoBehaviour
    {
        private static MassLoader _instance;
        private List<LoaderItem> pending = new List<LoaderItem>();

        public static MassLoader Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("MassLoader");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<MassLoader>();
                }
                return _instance;
            }
        }

        // 已解压到可读写目录的资源包从那里读，否则从包内目录读
        public string getAssetBundleLoaderPath(string path)
        {
            if (File.Exists(GameConsts.PersistentDataPath + path.ToLower() + ".ab"))
            {
                return GameConsts.PersistentDataPath;
            }
            return GameConsts.StreamingAssetsUrl;
        }

        public void Add(LoaderItem item)
        {
            if (item.loadSync && item.loadAssetSync)
            {
                Load(item);
                return;
            }
            pending.Add(item);
        }

        void Update()
        {
            if (pending.Count == 0)
            {
                return;
            }
            LoaderItem next = pending[0];
            foreach (LoaderItem item in pending)
            {
                if (item.priority > next.priority)
                {
                    next = item;
                }
            }
            pending.Remove(next);
            Load(next);
        }

        void Load(LoaderItem item)
        {
            string file = getAssetBundleLoaderPath(item.path) + item.path.ToLower() + ".ab";
            AssetBundle ab = AssetBundle.LoadFromFile(file);
            if (ab == null)
            {
                Debug.LogError("资源包不存在：" + file);
                if (item.onError != null)
                {
                    item.onError(item);
                }
                return;
            }
            item.asset = ab.LoadAsset(Path.GetFileName(item.path));
            if (item.unloadBundle)
            {
                ab.Unload(false);
            }
            if (item.onComplete != null)
            {
                item.onComplete(item);
            }
        }
    }
}
