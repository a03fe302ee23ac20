/*
 * These are static helpers. CallMethod reaches Lua through the LuaManager registered as
 * "LuaScriptMgr". ToDictionary parses manifest lines. ReLoadShader reassigns each material's
 * shader by its name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 版本号、调用 Lua、文件清单和重新找回着色器
    /// </summary>
    public static class Util
    {
        public static string version;

        // 调用 Lua 的 module.func；没有 Lua 管理器或函数时什么也不做，返回 null
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr");
            if (luaMgr == null)
            {
                return null;
            }
            // For example, CallMethod("Game", "Start") calls "Game.Start". The result is null when
            // the function is missing or Lua raises an error.
            return luaMgr.CallFunction(module + "." + func, args);
        }

        /// <summary>
        /// "name|md5[|size]" 的行转成 name -> md5，跳过空行；调用处都传 false，这个参数不改变结果
        /// </summary>
        public static Dictionary<string, string> ToDictionary(string[] lines, bool b)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string line in lines)
            {
                // For example, " a.ab|9f|120 " gives the key "a.ab" with value "9f", and the size
                // is dropped. A line without '|' is skipped, and a duplicate name keeps its last
                // md5.
                string[] parts = line.Trim().Split('|');
                if (parts.Length >= 2)
                {
                    dic[parts[0]] = parts[1];
                }
            }
            return dic;
        }

        // 每个渲染器的材质按着色器名字重新找一次着色器
        public static void ReLoadShader(GameObject go)
        {
            // Passing true includes renderers on inactive children.
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material m in r.sharedMaterials)
                {
                    if (m != null && m.shader != null)
                    {
                        m.shader = Shader.Find(m.shader.name);
                    }
                }
            }
        }
    }
}
