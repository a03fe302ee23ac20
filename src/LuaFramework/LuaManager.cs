/*
 * Each component owns one Lua state. Awake creates it and binds the wraps through LuaBinder, and
 * OnDestroy disposes it. StartMain puts the persistent lua folder first on package.path, runs
 * Main.lua when present and then calls the global Main. DoDESFile, StartMain and CallFunction log
 * errors and go on. DoString lets Lua errors through to its caller.
 */
using System;
using System.IO;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 持有 Lua 虚拟机，绑定 C# 类，执行配置表和 Main.lua
    /// </summary>
    public class LuaManager : Manager
    {
        public LuaState lua;

        void Awake()
        {
            lua = new LuaState();
            LuaBinder.Bind(lua);
        }

        void OnDestroy()
        {
            lua.Dispose();
        }

        // Lua 出错时抛出 LuaException
        public void DoString(string chunk)
        {
            lua.DoString(chunk, "LuaManager.DoString");
        }

        /// <summary>
        /// 解密并执行配置文件，返回的表存为 TableConfig[name]（TableConfig 由调用方先建好）；出错只记日志
        /// </summary>
        public void DoDESFile(string name, string path)
        {
            try
            {
                // A missing file, a failed decryption and a Lua error all end up in the catch
                // below. The chunk is named after the table, so Lua messages mention it.
                string text = ConfigUpdate.DecryptDES(File.ReadAllText(path), ConfigUpdate.EncryptKey);
                object[] result = lua.DoString(text, name);
                ((LuaTable)lua["TableConfig"])[name] = result.Length > 0 ? result[0] : null;
            }
            catch (Exception e)
            {
                Debug.LogError("配置 " + name + " 执行失败：" + e.Message);
            }
        }

        /// <summary>
        /// 执行可读写目录下的 lua/Main.lua（存在时），然后调用 Main
        /// </summary>
        public void StartMain()
        {
            string dir = GameConsts.PersistentDataPath + "lua/";
            string path = (string)lua["package.path"];
            // The prefix check stops a repeated StartMain from adding the folder twice. For
            // example, "./?.lua" becomes "<persistent>/Windows/lua/?.lua;./?.lua".
            if (!path.StartsWith(dir))
            {
                lua["package.path"] = dir + "?.lua;" + path;
            }
            try
            {
                // A missing Main.lua is not an error, and Main is still called afterwards.
                if (File.Exists(dir + "Main.lua"))
                {
                    lua.DoString(File.ReadAllText(dir + "Main.lua"), "Main.lua");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Main.lua: " + e.Message);
                // If Main.lua fails, Main is not called at all.
                return;
            }
            CallFunction("Main");
        }

        /// <summary>
        /// 按带点的名字调用 Lua 函数；函数不存在时为 null，出错时记日志并返回 null
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            LuaFunction func = lua.GetFunction(funcName);
            if (func == null)
            {
                return null;
            }
            try
            {
                // Only LuaException is caught here, so any other exception reaches the caller.
                return func.Call(args);
            }
            catch (LuaException e)
            {
                Debug.LogError(funcName + ": " + e.Message);
                return null;
            }
        }
    }
}
