/*
 * A lazily created singleton that survives scene loads. Add loads an item at once only when both
 * sync flags are set. Otherwise it queues the item, and Update loads one queued item per frame.
 * Load reads the extracted copy in the persistent folder if there is one, else the bundled copy.
 * It takes the asset named after the path's last segment, unloads the bundle and calls onComplete.
 * A missing bundle is only logged, and its callback never runs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.engine.massload
{
    /// <summary>
    /// 资源包加载：同步请求立即完成，异步请求按加入顺序每帧加载一个；加载后卸载资源包
    /// </summary>
    public class MassLoader : MonoBehaviour
    {
        private static MassLoader _instance;
        private Queue<LoaderItem> pending = new Queue<LoaderItem>();

        public static MassLoader Instance
        {
            get
            {
                // Unity's null check also recreates the loader after its object has been
                // destroyed.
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
            // For example, path "UI/Login" looks for "<persistent>/Windows/ui/login.ab".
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
            pending.Enqueue(item);
        }

        void Update()
        {
            if (pending.Count > 0)
            {
                // With three items queued, the last one loads on the third frame.
                Load(pending.Dequeue());
            }
        }

        void Load(LoaderItem item)
        {
            string file = getAssetBundleLoaderPath(item.path) + item.path.ToLower() + ".ab";
            AssetBundle ab = AssetBundle.LoadFromFile(file);
            if (ab == null)
            {
                Debug.LogError("资源包不存在：" + file);
                return;
            }
            // The asset name keeps the path's case, so "UI/Login" loads the asset "Login".
            item.asset = ab.LoadAsset(Path.GetFileName(item.path));
            // Passing false frees the bundle but keeps the loaded asset usable.
            ab.Unload(false);
            item.onComplete(item);
        }
    }
}
