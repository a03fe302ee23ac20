/*
 * Runs the whole start-up, from Engine.Init through the start screen, server settings, version
 * check, resource download and config update, against a local HTTP server. The tests then check
 * the view's labels, the files written under the persistent path and which paths the server was
 * asked for. FileServer serves a temp folder on a loopback port from a background thread,
 * recording every requested path and answering fixed status codes for chosen paths.
 * WithShippedContent fills that folder from the repo's stubs/updateserver tree and points its
 * config.json at the server. Fresh clears singletons and static settings so each Boot acts like a
 * new process, and Until advances StandIn frames until a condition holds or the frame budget runs
 * out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A static file server on 127.0.0.1 serving a temp folder; keeps the paths asked for.
    sealed class FileServer : IDisposable
    {
        /// <summary>
        /// A unique folder per server, so several servers in one test never share files. Dispose
        /// deletes it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "upd_" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        /// <summary>
        /// Appended from the serving thread, so every read goes through WasAsked under the same
        /// lock.
        /// </summary>
        public readonly List<string> Asked = new List<string>();
        /// <summary>
        /// Maps a relative path to a status code that is sent instead of the file, even when the
        /// file exists. For example, Status["lua/Main.lua"] = 500 makes that download fail.
        /// </summary>
        public readonly Dictionary<string, int> Status = new Dictionary<string, int>();
        readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// With port 0 a free port is picked. A given port lets a test start serving on the same
        /// port it first saw refuse connections.
        /// </summary>
        public FileServer(int port = 0)
        {
            Directory.CreateDirectory(Root);
            Url = "http://127.0.0.1:" + (port == 0 ? FreePort() : port);
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread, so a server that is still running does not keep the process
            // alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Binds port 0 to let the system pick a port, then releases it. The port is free at return
        /// but not reserved.
        /// </summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Dispose closes the listener, which ends the thread.
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                // Requests are recorded in the form WasAsked and Status use: "/upd/version.txt"
                // becomes "upd/version.txt", with escapes decoded.
                string rel = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
                lock (Asked) Asked.Add(rel);
                string file = Path.Combine(Root, rel);
                if (Status.TryGetValue(rel, out int status))
                {
                    ctx.Response.StatusCode = status;
                }
                else if (File.Exists(file))
                {
                    byte[] b = File.ReadAllBytes(file);
                    ctx.Response.ContentLength64 = b.Length;
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                }
                else
                {
                    ctx.Response.StatusCode = 404;
                }
                // Closing sends the reply, which matters for status-only and 404 answers as well.
                ctx.Response.Close();
            }
        }

        public bool WasAsked(string rel) { lock (Asked) return Asked.Contains(rel); }

        public void Put(string rel, string text)
        {
            string file = Path.Combine(Root, rel);
            // Parent folders are created so nested paths such as "config/md5list.txt" can be
            // written.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        // The update-server stand-in's own content, with its URLs turned to this server (or updateUrl).
        public FileServer WithShippedContent(string updateUrl = null)
        {
            string src = Path.Combine(StartUpTests.Repo, "stubs", "updateserver");
            foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                string rel = Path.GetRelativePath(src, f);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Root, rel)));
                File.Copy(f, Path.Combine(Root, rel));
            }
            // The intranetUpdateUrl entry is replaced first, with updateUrl if given. The general
            // replace then turns the remaining occurrences into this server. In the other order,
            // the first pattern would no longer match. Passing an unused port as updateUrl keeps
            // config.json served while the update step meets a refused connection.
            Put("config.json", File.ReadAllText(Path.Combine(Root, "config.json"))
                .Replace("\"intranetUpdateUrl\": \"http://127.0.0.1:8765\"", "\"intranetUpdateUrl\": \"" + (updateUrl ?? Url) + "\"")
                .Replace("http://127.0.0.1:8765", Url));
            return this;
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(Root, true);
        }
    }

    public class StartUpTests
    {
        /// <summary>
        /// The repository folder is the parent of StandIn.dataPath. Shipped resolves files under
        /// src/StreamingAssets/Windows inside it.
        /// </summary>
        public static readonly string Repo = Path.GetDirectoryName(StandIn.dataPath);

        static string Persistent { get { return GameConsts.PersistentDataPath; } }
        static string Shipped(string rel) { return Path.Combine(Repo, "src", "StreamingAssets", "Windows", rel); }

        // A fresh process: the stand-in's world, the views' singletons, the static settings and the
        // file paths ClientUpdate and ConfigUpdate take for this platform when first used.
        static void Fresh(string staServerUrl)
        {
            // dataPath is cleared before Reset, so a folder set by an earlier test's setup is not
            // carried over.
            StandIn.dataPath = null;
            StandIn.Reset();
            // With _instance cleared, the next Instance access builds a new view instead of
            // returning one from an earlier start.
            foreach (Type t in new[] { typeof(StartGameView), typeof(StartAniView) })
                t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
            // outFile is private and set through reflection, while outVerFile is public. All three
            // are rebuilt from Persistent after Reset, matching what the classes would compute on
            // first use.
            typeof(ClientUpdate).GetField("outFile", hidden).SetValue(null, Persistent + "files.txt");
            ClientUpdate.outVerFile = Persistent + "version.txt";
            typeof(ConfigUpdate).GetField("outFile", hidden).SetValue(null, Persistent + UrlHelp.GetConfigUrl("md5list.txt"));
            DebugConsts.LanguageVersion = (int)DebugConsts.LanguageType.Simplified;
            // These URLs are cleared so a value handed on in an earlier test cannot stand in for
            // this start's server.
            DebugConsts.StaServerUrl = DebugConsts.UpdateUrl = string.Empty;
            ServerCfg.intranetUpdateUrl = ServerCfg.apkFroceUpdateUrl = ServerCfg.apkFroceUpdateTips = string.Empty;
            TestWorld.Scene();
            // The saved staServerUrl takes precedence over config.txt's on start, as
            // HiddenEntrance shows, so this is how each test points the start-up at its server.
            if (staServerUrl != null)
                PlayerPrefs.SetString("staServerUrl", staServerUrl);
        }

        // What AppStart does last: the Engine object and its Init (after `before` readies the world).
        static Engine Boot(string staServerUrl, Action before = null)
        {
            // before runs after Fresh and before Engine exists, so files and settings it prepares
            // are in place when Init starts.
            Fresh(staServerUrl);
            if (before != null)
                before();
            Engine engine = new GameObject("Engine").AddComponent<Engine>();
            engine.Init();
            return engine;
        }

        static GameObject View { get { return StartGameView.Instance.go; } }
        /// <summary>
        /// Paths are relative to the start view's root object.
        /// </summary>
        static T At<T>(string path) where T : Component { return View.transform.Find(path).GetComponent<T>(); }
        static string Label(string path) { return At<UILabel>(path).text; }
        static bool Active(string path) { return View.transform.Find(path).gameObject.activeSelf; }
        /// <summary>
        /// Sends OnClick to the object through UICamera.Notify, as a real click would.
        /// </summary>
        static void Tap(string path) { UICamera.Notify(View.transform.Find(path).gameObject, "OnClick", null); }
        /// <summary>
        /// True while the start view exists and its download panel, which is used for every prompt,
        /// is shown.
        /// </summary>
        static bool Prompt() { return View != null && Active("download"); }

        static void Until(Func<bool> done, int frames = 1500)
        {
            Assert.True(StandIn.RunUntil(done, frames), "condition not reached");
        }

        [Fact]
        public void StartScreen_ShowsVersionProgressPromptAndReconnect()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                Boot(server.Url, () =>
                {
                    Directory.CreateDirectory(Persistent);
                    // The version label shows only the part before the comma, "3.2.1".
                    File.WriteAllText(Persistent + "version.txt", "3.2.1,9\n");
                });
                Assert.Same(GameObject.Find("UIRoot/Container_Main").transform, View.transform.parent);
                Assert.Equal("3.2.1", Label("ui_pbBar/ui_version"));
                Assert.False(Active("download"));

                // The progress label drops the fraction (0.456 shows "45%", not "46%"), while the
                // slider keeps the exact value. A null text leaves the previous text.
                StartGameView.Instance.SetLoading("abc", 0.456f);
                Assert.Equal("abc", Label("ui_pbBar/ui_text"));
                Assert.Equal("45%", Label("ui_pbBar/ui_progress"));
                Assert.Equal(0.456f, At<UISlider>("ui_pbBar").value);
                StartGameView.Instance.SetLoading(null, 1);
                Assert.Equal("abc", Label("ui_pbBar/ui_text"));

                string seen = "";
                StartGameView.Instance.InitDownload("tip", go => seen += "ok", go => seen += "cancel");
                Assert.True(Active("download"));
                Assert.Equal("tip", Label("download/ui_tipsContent"));
                Tap("download/ok");
                // "cancal" is the cancel button's object name. Each button runs only its own
                // callback.
                Tap("download/cancal");
                Assert.Equal("okcancel", seen);

                // Reconnect during the wait before the server settings: the start-up stops there...
                StartGameView.Instance.Reconnect();
                Assert.Equal("网络错误，是否重试？", Label("download/ui_tipsContent"));
                StandIn.Frames(150);
                Assert.False(server.WasAsked("config.json"));
                // ...and its OK starts it again from the top, which goes on to the server settings.
                Tap("download/ok");
                Assert.False(Active("download"));
                Until(() => server.WasAsked("config.json"));
            }
        }

        [Fact]
        public void HiddenEntrance_PasswordAndServerChoiceKeptForNextStart()
        {
            // Nothing answers on port 1, so the start-up never gets past the network step. This
            // test only needs the view.
            Boot("http://127.0.0.1:1");
            StandIn.Frames(3);
            Assert.False(Active("login"));
            Action open = () =>
            {
                for (int i = 0; i < 11; i++) Tap("hideentrance"); // the first tap arms, ten more open
            };
            open();
            Assert.True(Active("login"));
            UIInput psw = At<UIInput>("login/verify/inp_psw");
            psw.value = "wrong";
            Tap("login/verify/btn_enter");
            // Each wrong entry lowers the remaining attempts, 2 then 1. The third closes the login
            // panel.
            Assert.Equal("密码错误，还有2次机会", Label("login/verify/txt_tip"));
            Tap("login/verify/btn_enter");
            Assert.Equal("密码错误，还有1次机会", Label("login/verify/txt_tip"));
            Tap("login/verify/btn_enter");
            Assert.False(Active("login"));

            open();
            // The right password hides the password form and shows the server choice.
            psw.value = "<VERIFY_PASSWORD>";
            Tap("login/verify/btn_enter");
            Assert.False(Active("login/verify"));
            Assert.True(Active("login/selurl"));
            UIPopupList list = At<UIPopupList>("login/selurl/popdown");
            // Two entries are offered. Picking the second sets StaServerUrl and saves the same URL
            // in PlayerPrefs.
            Assert.Equal(new[] { "本机更新服", "本机更新服(localhost)" }, list.items);
            list.value = list.items[1];
            Tap("login/selurl/btn_enter");
            Assert.False(Active("login"));
            Assert.Equal("http://localhost:8765", DebugConsts.StaServerUrl);
            Assert.Equal("http://localhost:8765", PlayerPrefs.GetString("staServerUrl"));

            // The next start reads the choice, not config.txt's staServerUrl.
            typeof(StartGameView).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            DebugConsts.StaServerUrl = string.Empty;
            Engine.instance.StartCoroutine(StartGameView.Instance.LoadLocalCfg());
            StandIn.Frames(2);
            Assert.Equal("http://localhost:8765", DebugConsts.StaServerUrl);
        }

        [Fact]
        public void Intro_ShowsTheFramesInOrderFadesAndGoes()
        {
            Boot("http://127.0.0.1:1");
            GameObject ani = GameObject.Find("UIRoot/Container_Main/StartAni");
            UITexture tex = ani.transform.Find("ani").GetComponent<UITexture>();
            TweenAlpha fade = ani.transform.Find("black").GetComponent<TweenAlpha>();
            List<string> shown = new List<string>();
            // One texture is expected per frame for 77 frames, named nornevik_00000 to
            // nornevik_00076 and compared ignoring case.
            for (int i = 0; i < 77; i++)
            {
                shown.Add(tex.mainTexture.name);
                StandIn.Frame();
            }
            for (int i = 0; i < 77; i++)
                Assert.Equal("nornevik_000" + i.ToString("00"), shown[i], true);
            Assert.Equal(0.3f, fade.duration);
            Assert.True(fade.enabled);
            // The 0.3 s fade is running. After ten more frames the intro still exists, it is gone
            // within the next ten, and its bundle is unloaded.
            StandIn.Frames(10);
            Assert.True(ani != null);
            Until(() => ani == null, 10);
            Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<AssetBundle>(), b => b.name == "startani.ab");
        }

        [Fact]
        public void ServerSettings_ReadAndUpdateUrlHandedOn()
        {
            using (FileServer server = new FileServer())
            {
                // A config.json with the APK URL, the tips text and an update URL under /upd. The
                // later request for upd/version.txt shows the update URL was handed on to the
                // version check.
                server.Put("config.json", "{\"apkUpdate\":\"http://apk/x.apk\",\"apkFroceUpdateTips\":\"tips {0}\",\"intranetUpdateUrl\":\"" + server.Url + "/upd\"}");
                Boot(server.Url);
                Until(() => server.WasAsked("upd/version.txt"));
                Assert.Equal("http://apk/x.apk", ServerCfg.apkFroceUpdateUrl);
                Assert.Equal("tips {0}", ServerCfg.apkFroceUpdateTips);
                Assert.Equal(server.Url + "/upd", ServerCfg.intranetUpdateUrl);
                Assert.Equal(server.Url + "/upd", DebugConsts.UpdateUrl);
            }
        }

        [Fact]
        public void StaticServerOff_NotAsked_UpdateUrlKept()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                // With the static server off, config.json is skipped and the preset UpdateUrl is
                // used directly. The finally block turns the setting back on for later tests.
                Boot(server.Url, () => { DebugConsts.isUseStaServer = false; DebugConsts.UpdateUrl = server.Url; });
                try
                {
                    Until(() => server.WasAsked("version.txt"));
                    Assert.False(server.WasAsked("config.json"));
                }
                finally
                {
                    DebugConsts.isUseStaServer = true;
                }
            }
        }

        [Fact]
        public void NoServer_ShowsNetworkErrorAndRetryGoesOnOnceItRuns()
        {
            // A free port with no server yet makes the first request fail and show the error
            // prompt. Cancel quits.
            int port = FileServer.FreePort();
            Boot("http://127.0.0.1:" + port);
            Until(Prompt);
            Assert.Equal("网络错误", Label("ui_pbBar/ui_text"));
            Assert.Equal("网络错误，是否重试？", Label("download/ui_tipsContent"));
            Tap("download/cancal");
            Assert.True(StandIn.quit);

            // A server now runs on that same port, and OK restarts the start-up. UpdateUrl
            // reaching server.Url shows config.json was read, since WithShippedContent pointed its
            // update URL here.
            using (FileServer server = new FileServer(port).WithShippedContent())
            {
                Tap("download/ok");
                Until(() => DebugConsts.UpdateUrl == server.Url);
            }
        }

        [Fact]
        public void FirstStartCopiesVersionFiles_SameVersionGoesOn()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                // The server reports the shipped version, so the start-up copies the shipped
                // files.txt and version.txt, asks for no file list, shows no prompt and goes on to
                // ConfigUpdate.
                server.Put("version.txt", File.ReadAllText(Shipped("version.txt")));
                Boot(server.Url);
                Until(() => Engine.instance.GetComponent<ConfigUpdate>() != null);
                Assert.Equal(File.ReadAllText(Shipped("files.txt")), File.ReadAllText(Persistent + "files.txt"));
                Assert.Equal(File.ReadAllText(Shipped("version.txt")), File.ReadAllText(Persistent + "version.txt"));
                Assert.False(server.WasAsked("files.txt"));
                Assert.False(Prompt());
            }
        }

        [Fact]
        public void NewerApk_ForcedUpdatePrompt()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                // "9.0.0,1" is newer than the shipped app version, which forces the APK prompt. OK
                // opens the server's game.apk, and cancel quits without ever adding ConfigUpdate.
                server.Put("version.txt", "9.0.0,1");
                Boot(server.Url);
                Until(Prompt);
                Assert.Equal("发现新版本9.0.0，请下载安装", Label("download/ui_tipsContent"));
                Tap("download/ok");
                Assert.Equal(new[] { server.Url + "/game.apk" }, StandIn.openedUrls);
                Assert.False(StandIn.quit);
                Tap("download/cancal");
                Assert.True(StandIn.quit);
                Assert.Null(Engine.instance.GetComponent<ConfigUpdate>());
            }
        }

        // The whole start-up against the update-server stand-in's content: the update prompt, the
        // download of only new or changed files, the configs and Main() of the delivered Main.lua.
        [Fact]
        public void NewerResources_DownloadOnlyChanged_WholeStartReachesMain()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                // Adding "0" after the bar changes the startgame bundle's recorded hash, so only
                // that entry differs from the local list. The added line names a file outside the
                // persistent folder, and it must be neither requested nor written.
                string files = File.ReadAllText(Path.Combine(server.Root, "files.txt"))
                    .Replace("view/startgame.ab|", "view/startgame.ab|0") + "../../escape.txt|e|10\n";
                server.Put("files.txt", files);
                server.Put("view/startgame.ab", "changed");
                Boot(server.Url);
                Until(Prompt);
                // The size in the prompt is shown in whole MB, so these few bytes read as "(0MB)".
                Assert.Equal("发现新资源(0MB)，是否更新？(推荐wifi环境下进行更新)", Label("download/ui_tipsContent"));
                Tap("download/ok");
                Until(() => Engine.instance.GetComponent<ConfigUpdate>() != null);
                Assert.Equal("更新完成", Label("ui_pbBar/ui_text"));
                Assert.Equal(File.ReadAllText(Path.Combine(server.Root, "lua", "Main.lua")), File.ReadAllText(Persistent + "lua/Main.lua"));
                Assert.Equal("changed", File.ReadAllText(Persistent + "view/startgame.ab"));
                Assert.False(server.WasAsked("view/startani.ab"));
                Assert.False(server.WasAsked("escape.txt"));
                Assert.False(File.Exists(Path.GetFullPath(Persistent + "../../escape.txt")));
                // After the download the local version becomes the server's, and the served
                // files.txt is saved exactly as received.
                Assert.Equal("1.0.0,2", File.ReadAllText(Persistent + "version.txt").Trim());
                Assert.Equal(files, File.ReadAllText(Persistent + "files.txt"));

                // print is replaced so the line printed by the delivered Main.lua can be read
                // back.
                LuaMgr.DoString("printed = {} print = function(s) printed[#printed + 1] = s end");
                Until(() => Lua("printed[1]") != "nil");
                Assert.Equal("Main() reached, config item count: 2", Lua("printed[1]"));
            }
        }

        [Fact]
        public void MissingFileSays404_RefusedConnectionOffersRetry()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                File.Delete(Path.Combine(server.Root, "files.txt"));
                Boot(server.Url);
                // A missing files.txt ends in a 404, and the label names the requested path
                // without offering a retry.
                Until(() => Label("ui_pbBar/ui_text") == "地址不存在：/files.txt");
                Assert.False(Prompt());
            }
            // config.json is served, but the update URL points at a port with nothing listening,
            // so the connection is refused and a retry is offered.
            using (FileServer server = new FileServer().WithShippedContent("http://127.0.0.1:" + FileServer.FreePort()))
            {
                Boot(server.Url);
                Until(Prompt);
                Assert.Equal("网络错误，请检查网络连接", Label("ui_pbBar/ui_text"));
                Assert.Equal("网络错误，是否重试？", Label("download/ui_tipsContent"));
            }
            // A server error is no file: nothing is written, the version stays and a retry is offered.
            using (FileServer server = new FileServer().WithShippedContent())
            {
                server.Status["lua/Main.lua"] = 500;
                Boot(server.Url);
                Until(Prompt);
                Tap("download/ok");
                // The 500 reply is treated as a failed download. No Main.lua is written,
                // version.txt keeps the shipped version, and the retry prompt appears.
                Until(() => Label("download/ui_tipsContent") == "网络错误，是否重试？");
                Assert.Equal("网络错误，请检查网络连接", Label("ui_pbBar/ui_text"));
                Assert.False(File.Exists(Persistent + "lua/Main.lua"));
                Assert.Equal(File.ReadAllText(Shipped("version.txt")), File.ReadAllText(Persistent + "version.txt"));
            }
        }

        [Fact]
        public void Extraction_CopiesMissingBundlesAndManifestsOnly()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                // A data folder holding a copy of the repo's StreamingAssets, used as
                // StandIn.dataPath for this start.
                string data = Path.Combine(Path.GetTempPath(), "data_" + Guid.NewGuid().ToString("N"));
                string streaming = Path.Combine(data, "StreamingAssets");
                foreach (string f in Directory.GetFiles(Path.Combine(Repo, "src", "StreamingAssets"), "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(streaming, Path.GetRelativePath(Path.Combine(Repo, "src", "StreamingAssets"), f));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to);
                }
                File.WriteAllText(Path.Combine(streaming, "Windows", "Windows.manifest"), "m");
                // The kept file gets an extra newline so its content differs from the shipped one.
                // Had extraction overwritten it, the check below would catch it.
                string kept = File.ReadAllText(Shipped("view/startani.ab")) + "\n";
                Boot(server.Url, () =>
                {
                    StandIn.dataPath = data;
                    Directory.CreateDirectory(Persistent + "view");
                    File.WriteAllText(Persistent + "view/startani.ab", kept);
                });
                // Extraction ends before ClientUpdate is added. By then missing bundles and the
                // manifest are copied, existing files are kept, and config.txt is not copied.
                Until(() => Engine.instance.GetComponent<ClientUpdate>() != null);
                Assert.Equal(kept, File.ReadAllText(Persistent + "view/startani.ab"));
                Assert.Equal(File.ReadAllText(Shipped("view/startgame.ab")), File.ReadAllText(Persistent + "view/startgame.ab"));
                Assert.True(File.Exists(Persistent + "ui/simple/texture/dynamic/startani/nornevik_00076.ab"));
                Assert.Equal("m", File.ReadAllText(Persistent + "Windows.manifest"));
                Assert.False(File.Exists(Persistent + "config.txt"));
                // dataPath and the temp data folder are cleared by hand, because Fresh only clears
                // dataPath at the next Boot.
                StandIn.dataPath = null;
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void Configs_FirstStartCopy_ChangedMd5Downloads_OutsideNameIgnored_DoLuaFiles()
        {
            using (FileServer server = new FileServer().WithShippedContent())
            {
                server.Put("version.txt", File.ReadAllText(Shipped("version.txt")));
                // A list entry whose name leads outside the config folder is ignored and never
                // requested.
                server.Put("config/md5list.txt", File.ReadAllText(Path.Combine(server.Root, "config", "md5list.txt")) + "../../x.lua|abc\n");
                Boot(server.Url);
                Until(() => Engine.instance.GetComponent<ConfigUpdate>() != null);
                // The first start copies the shipped list and table before asking the server.
                Until(() => File.Exists(Persistent + "config/sta_item.lua"));
                Assert.Equal(File.ReadAllText(Shipped("config/sta_item.lua")), File.ReadAllText(Persistent + "config/sta_item.lua"));
                // The table loads once it defines two items. The downloaded list and table then
                // replace the copied ones, and "item" is the only config Lua file registered.
                Until(() => Lua("TableConfig and TableConfig.item and #TableConfig.item") == "2");
                Assert.Equal(File.ReadAllText(Path.Combine(server.Root, "config", "md5list.txt")), File.ReadAllText(Persistent + "config/md5list.txt"));
                Assert.Equal(File.ReadAllText(Path.Combine(server.Root, "config", "sta_item.lua")), File.ReadAllText(Persistent + "config/sta_item.lua"));
                Assert.False(server.WasAsked("x.lua"));
                Assert.Equal("配置更新完成", Label("ui_pbBar/ui_text"));
                Assert.Equal(new[] { "item" }, ConfigUpdate.Instance.configLuaFiles.Keys);
                Assert.Equal("钻石", Lua("TableConfig.item[2].name"));
            }
            // A server error on a table keeps the copied one and its list, and offers a retry.
            using (FileServer server = new FileServer().WithShippedContent())
            {
                server.Put("version.txt", File.ReadAllText(Shipped("version.txt")));
                // A 403 on the table keeps both the shipped table and the shipped md5list, so the
                // next start still compares against the old list.
                server.Status["config/sta_item.lua"] = 403;
                Boot(server.Url);
                Until(Prompt);
                Assert.Equal(File.ReadAllText(Shipped("config/sta_item.lua")), File.ReadAllText(Persistent + "config/sta_item.lua"));
                Assert.Equal(File.ReadAllText(Shipped("config/md5list.txt")), File.ReadAllText(Persistent + "config/md5list.txt"));
            }
        }

        [Fact]
        public void Des_RoundTripsWithTheCodesKey_InvalidInputUnchanged()
        {
            StandIn.Reset();
            string text = "return { [1] = { name = \"金币\" } }";
            // The round trip uses the code's own key. Input that is not base64 comes back
            // unchanged from DecryptDES, and with a too-short key EncryptDES returns the plain
            // text unchanged.
            string enc = ConfigUpdate.EncryptDES(text, ConfigUpdate.EncryptKey);
            Assert.NotEqual(text, enc);
            Assert.Equal(text, ConfigUpdate.DecryptDES(enc, ConfigUpdate.EncryptKey));
            Assert.Equal("not base64!", ConfigUpdate.DecryptDES("not base64!", ConfigUpdate.EncryptKey));
            Assert.Equal(text, ConfigUpdate.EncryptDES(text, "short"));
        }

        // A Lua value read back as text through the LuaManager that Engine registered.
        static LuaFramework.LuaManager LuaMgr
        {
            // Engine registers the Lua manager under the name "LuaScriptMgr".
            get { return LuaFramework.AppFacade.Instance.GetManager<LuaFramework.LuaManager>("LuaScriptMgr"); }
        }

        static string Lua(string expression)
        {
            // Wrapping in tostring turns nil into the text "nil", so Until conditions can wait on
            // values that are not set yet.
            return Convert.ToString(LuaMgr.lua.DoString("return tostring(" + expression + ")", "probe")[0]);
        }
    }
}
