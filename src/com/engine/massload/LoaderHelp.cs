/*
 * A shortcut that wraps a bundle path and its callback in a LoaderItem and hands it to the shared
 * MassLoader.
 */
using System;

namespace com.engine.massload
{
    public class LoaderHelp
    {
        // 加载资源包 path（不含 .ab），完成后回调
        public static void LoadAB(string path, Action<LoaderItem> onComplete, bool isCache = false, bool unloadBundle = true,
            Action<LoaderItem> onError = null, bool loadSync = false, int priority = 200)
        {
            MassLoader.Instance.Add(LoaderItem.build(LoaderType.AssetBundle, path, onComplete, onError, isCache, unloadBundle, null, loadSync, priority));
        }
    }
}
