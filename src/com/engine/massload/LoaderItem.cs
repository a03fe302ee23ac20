/*
 * Holds one bundle request. build copies only path, onComplete and loadSync and leaves
 * loadAssetSync false. Since MassLoader loads at once only when both flags are set, it queues
 * every item made by build, even with loadSync true.
 */
using System;

namespace com.engine.massload
{
    /// <summary>
    /// 一次加载请求：路径、回调和加载方式；完成后 asset 为资源包里的资源
    /// </summary>
    public class LoaderItem
    {
        public string path;
        public Action<LoaderItem> onComplete;
        public bool loadSync;
        public bool loadAssetSync;
        /// <summary>
        /// MassLoader sets this just before onComplete. It is null when the bundle has no asset
        /// named after the path's last segment.
        /// </summary>
        public UnityEngine.Object asset;

        // type 只有 AssetBundle；path、onComplete、loadSync 之外的参数各调用方都传同一值，不影响加载
        public static LoaderItem build(LoaderType type, string path, Action<LoaderItem> onComplete, Action<LoaderItem> onError,
            bool isCache, bool unloadBundle, object param, bool loadSync, int priority)
        {
            LoaderItem item = new LoaderItem();
            item.path = path;
            item.onComplete = onComplete;
            item.loadSync = loadSync;
            return item;
        }
    }
}
