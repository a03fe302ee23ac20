/*
 * This is a process-wide registry of Manager components by name. Engine.Init registers the
 * LuaManager as "LuaScriptMgr", and LuaManager and Util look it up under that name.
 */
using System.Collections.Generic;

namespace LuaFramework
{
    /// <summary>
    /// 按名字登记和取得管理器
    /// </summary>
    public class AppFacade
    {
        static readonly AppFacade instance = new AppFacade();
        readonly Dictionary<string, Manager> managers = new Dictionary<string, Manager>();

        public static AppFacade Instance
        {
            get { return instance; }
        }

        // 同名的新管理器替换旧的
        public void AddManager(string name, Manager mgr)
        {
            managers[name] = mgr;
        }

        // 没有登记或已销毁时为 null
        public T GetManager<T>(string name) where T : Manager
        {
            Manager mgr;
            // Unity's overloaded equality makes a destroyed component count as missing here.
            if (!managers.TryGetValue(name, out mgr) || mgr == null)
            {
                return null;
            }
            // A manager registered under this name but of another type also gives null.
            return mgr as T;
        }
    }
}
