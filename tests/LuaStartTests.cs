using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LuaStartTests
    {
        // The LuaManager as Engine.Init registers it.
        static LuaManager Lua()
        {
            StandIn.Reset();
            return TestWorld.Lua();
        }

        static string WriteLua(string name, string text)
        {
            string path = GameConsts.PersistentDataPath + "lua/" + name;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        // StartMain runs lua/Main.lua of the persistent folder (which can require its neighbours) and calls Main.
        [Fact]
        public void StartMainRunsMainLuaAndCallsMain()
        {
            LuaManager mgr = Lua();
            WriteLua("Login.lua", "return { title = '登录' }");
            WriteLua("Main.lua", "local login = require 'Login'\nfunction Main() started = login.title end");
            mgr.StartMain();
            Assert.Equal("登录", mgr.lua["started"]);
        }

        // Util.CallMethod hands a string, a number, a GameObject, a RaycastHit and a KeyCode to M.f; a missing
        // function or module gives null.
        [Fact]
        public void CallMethodPassesArgumentsAndSkipsMissingFunctions()
        {
            LuaManager mgr = Lua();
            GameObject wall = new GameObject("wall");
            wall.AddComponent<BoxCollider>();
            wall.transform.position = new Vector3(0, 0, 5);
            RaycastHit hit;
            Assert.True(Physics.Raycast(new Ray(Vector3.zero, Vector3.forward), out hit));
            GameObject player = new GameObject("player");
            mgr.DoString(@"M = {}
                function M.f(s, n, go, hit, key)
                    got = { s = s, n = n, go = go, z = hit.point.z, collider = hit.collider, key = tostring(key) }
                    return 'done'
                end");

            object[] result = Util.CallMethod("M", "f", "text", 7, player, hit, KeyCode.Space);

            Assert.Equal(new object[] { "done" }, result);
            LuaTable got = (LuaTable)mgr.lua["got"];
            Assert.Equal("text", got["s"]);
            Assert.Equal(7.0, got["n"]);
            Assert.Same(player, got["go"]);
            Assert.Equal(4.5, (double)got["z"], 3);
            Assert.Same(hit.collider, got["collider"]);
            Assert.Equal("Space", got["key"]);
            Assert.Null(Util.CallMethod("M", "missing", 1));
            Assert.Null(Util.CallMethod("Nobody", "f"));
        }

        // A Lua error, at run time or in Main.lua itself, is logged and goes no further.
        [Fact]
        public void LuaErrorsAreLoggedNotThrown()
        {
            LuaManager mgr = Lua();
            mgr.DoString("M = {} function M.bad() error('broken rule') end");
            object[] result = new object[0];
            WriteLua("Main.lua", "function Main( started = true");

            string log = TestWorld.ErrorLog(() =>
            {
                result = Util.CallMethod("M", "bad");
                mgr.StartMain();
            });

            Assert.Null(result);
            Assert.Contains("broken rule", log);
            Assert.Contains("Main.lua", log);
            Assert.Null(mgr.lua["started"]);
        }

        // A broken encrypted config is logged and leaves no TableConfig entry (the config-update test reads good ones).
        [Fact]
        public void DoDESFileLogsBrokenConfigs()
        {
            LuaManager mgr = Lua();
            string bad = WriteLua("sta_skill.lua", ConfigUpdate.EncryptDES("return {", ConfigUpdate.EncryptKey));
            mgr.DoString("TableConfig = {}");

            string log = TestWorld.ErrorLog(() => mgr.DoDESFile("skill", bad));

            Assert.Null(mgr.lua.DoString("return TableConfig.skill")[0]);
            Assert.Contains("skill", log);
        }
    }
}
