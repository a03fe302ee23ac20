/*
 * Checks that the SDK bridge sends each game call to the right native target for the platform and
 * channel, that login and share callbacks reach the Lua controllers, and that TalkingDataMgr
 * forwards analytics with the expected formatting. Each scenario starts with Fresh, which resets
 * the StandIn world (device calls, device answers, quit flag), sets the platform and optional
 * channel answer, and clears the recorded calls of GameSdkController, TalkingDataGA and ShareSDK.
 * Assertions then compare those logs in order. CallAll drives the bridge methods in a fixed order,
 * and the expected lists mirror it. Native drops channel lookups so they cannot shift the compared
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using cn.sharesdk.unity3d;
using LuaFramework;
using LuaInterface;
using TypeDataModel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SdkTests
    {
        /// <summary>
        /// Run this before each scenario, because the call logs are static and would otherwise
        /// still hold the previous scenario's calls. With a null channel, no GetChannel answer is
        /// set, so the platform's own channel logic decides.
        /// </summary>
        static void Fresh(RuntimePlatform platform, string channel = null)
        {
            StandIn.Reset();
            StandIn.platform = platform;
            if (channel != null)
                StandIn.deviceAnswers["GetChannel"] = channel;
            GameSdkController.calls.Clear();
            TalkingDataGA.calls.Clear();
            ShareSDK.calls.Clear();
        }

        // Device calls other than the channel queries.
        static string[] Native()
        {
            // Device calls are recorded as "target.Method(args)", for example
            // "currentActivity.initSDK()". Filtering on the ".GetChannel()" suffix removes every
            // channel query, wherever the bridge makes it.
            return StandIn.deviceCalls.Where(c => !c.EndsWith(".GetChannel()")).ToArray();
        }

        /// <summary>
        /// ParamJson is the exact text expected inside pay calls. Its key order (id, price, oderId,
        /// extendInfo) and unquoted price have to match the bridge's serialization, because the
        /// Android lists compare whole strings.
        /// </summary>
        static readonly PayParam Param = new PayParam { id = "gem6", price = 6, oderId = "o1", extendInfo = "x" };
        static readonly string ParamJson = "{\"id\":\"gem6\",\"price\":6,\"oderId\":\"o1\",\"extendInfo\":\"x\"}";

        // Every bridge call, in order.
        static void CallAll(SDKSuper sdk)
        {
            // A default PlayerInfo serializes as "{}", which is why the expected role calls read
            // "EnterGame({})" and "submitLoginGameRole({},...)".
            PlayerInfo info = new PlayerInfo();
            sdk.Login();
            sdk.LoginOut();
            sdk.Pay(Param);
            sdk.OnEnterGame(info);
            sdk.OnCreateRole(info);
            sdk.OnLvUp(info);
            sdk.OnSwitchAccount();
            sdk.CallBind();
            sdk.OnExit();
        }

        [Fact]
        public void AppStart_AddsComponentsByChannel()
        {
            // Channel 10101 should get ShowFPS but no BuglyMgr or AppsFlyerMgr, and 105 the
            // reverse plus the Type SDK's initSDK call. Both get SDKCallback and TalkingDataMgr.
            foreach (string channel in new[] { "10101", "105" })
            {
                Fresh(RuntimePlatform.Android, channel);
                TestWorld.Scene();
                GameObject app = new GameObject("AppStart");
                app.transform.parent = new GameObject("Root").transform;
                app.AddComponent<AppStart>();

                // Three frames let AppStart run its start-up and remove itself. The captured log
                // must contain no "Error: " entry.
                string log = TestWorld.ErrorLog(() => StandIn.Frames(3));

                Assert.DoesNotContain("Error: ", log);
                // AppStart destroys its own component once it has added the others.
                Assert.Null(app.GetComponent<AppStart>());
                Assert.NotNull(app.GetComponent<SDKCallback>());
                Assert.NotNull(app.GetComponent<TalkingDataMgr>());
                if (channel == "10101")
                {
                    Assert.NotNull(app.GetComponent<ShowFPS>());
                    Assert.Null(app.GetComponent<BuglyMgr>());
                    Assert.Null(app.GetComponent<AppsFlyerMgr>());
                }
                else
                {
                    Assert.Null(app.GetComponent<ShowFPS>());
                    Assert.NotNull(app.GetComponent<BuglyMgr>());
                    Assert.NotNull(app.GetComponent<AppsFlyerMgr>());
                    Assert.Contains("currentActivity.initSDK()", StandIn.deviceCalls);
                }
            }
        }

        [Fact]
        public void Android_EachChannelReachesItsSdk()
        {
            // 103: GameSdkController, set up by Init; exit reports EXIT with SDK's player info first.
            Fresh(RuntimePlatform.Android, "103");
            GameObject go = new GameObject("sdk");
            SDK.Instance.Init(go);
            Assert.NotNull(go.GetComponent<GameSdkController>());
            // Once the device reports an exit function, OnExit for channel 103 goes through the
            // controller instead of quitting, so quit stays false below.
            StandIn.deviceAnswers["GetHasExitFun"] = true;
            Assert.True(SDKAndroid.Instance.GetHasExitFun());
            CallAll(SDKAndroid.Instance);
            // Skip(1) leaves out the first controller entry, recorded before Login. CallBind adds
            // nothing on this channel, and OnExit yields two entries: the EXIT role report, then
            // OnExit().
            Assert.Equal(new[] { "login()", "logout()", "Pay(" + ParamJson + ")", "submitLoginGameRole({},ENTERGAME)",
                "submitLoginGameRole({},CREATEROLE)", "submitLoginGameRole({},LVUP)", "OnSwitchAccount()",
                "submitLoginGameRole({},EXIT)", "OnExit()" }, GameSdkController.calls.Skip(1));
            Assert.False(StandIn.quit);

            // 105 (and 109): the Type SDK; exit quits with no native call.
            Fresh(RuntimePlatform.Android, "105");
            SDK.Instance.Init(new GameObject("sdk"));
            CallAll(SDKAndroid.Instance);
            // Channel 105 gives exactly five calls: initSDK from Init, login, logout, pay, then
            // CallBind through DoAnyFunction. The role, switch-account and exit calls reach
            // nothing native.
            string[] calls = Native();
            Assert.Equal(new[] { "currentActivity.initSDK()", "currentActivity.ShowLogin()", "currentActivity.ShowLogout()" }, calls.Take(3));
            // The pay payload is checked by substrings rather than whole text, because this path
            // builds its own JSON around the parameters.
            Assert.StartsWith("currentActivity.PayItem({", calls[3]);
            Assert.Contains("\"id\":\"gem6\"", calls[3]);
            Assert.Contains("\"oderId\":\"o1\"", calls[3]);
            Assert.StartsWith("currentActivity.DoAnyFunction(CallBind,{", calls[4]);
            Assert.Equal(5, calls.Length);
            Assert.True(StandIn.quit);

            // 101: nothing native, exit quits.
            Fresh(RuntimePlatform.Android, "101");
            SDK.Instance.Init(new GameObject("sdk"));
            CallAll(SDKAndroid.Instance);
            Assert.Empty(Native());
            Assert.True(StandIn.quit);

            // Any other channel: the activity's Java methods, Exit then quit.
            Fresh(RuntimePlatform.Android, "102");
            SDK.Instance.Init(new GameObject("sdk"));
            CallAll(SDKAndroid.Instance);
            // Any unlisted channel maps seven of the nine bridge calls onto same-named activity
            // methods. OnSwitchAccount and CallBind have no counterpart, and OnExit calls Exit
            // before quitting.
            Assert.Equal(new[] { "currentActivity.login()", "currentActivity.loginOut()", "currentActivity.pay(" + ParamJson + ")",
                "currentActivity.EnterGame({})", "currentActivity.CreateRole({})", "currentActivity.LvUp({})",
                "currentActivity.Exit()" }, Native());
            Assert.True(StandIn.quit);
            // Only channel 103 uses GameSdkController, so its log stays empty here.
            Assert.Empty(GameSdkController.calls);
        }

        [Fact]
        public void IosPcAndEditor()
        {
            // iOS answers 111 without asking the device, and exits through OnCallExit.
            Fresh(RuntimePlatform.IPhonePlayer);
            // No channel answer was set for this run, so "111" comes from the iOS branch itself.
            Assert.Equal("111", SDK.Instance.GetChannel());
            SDK.Instance.Init(new GameObject("sdk"));
            SDKIOS.Instance.Login();
            SDKIOS.Instance.LoginOut();
            SDKIOS.Instance.OnEnterGame(new PlayerInfo());
            SDKIOS.Instance.OnExit();
            // On iOS only LoginOut and OnExit reach the activity. Login and OnEnterGame make no
            // device call.
            Assert.Equal(new[] { "currentActivity.loginOut()", "currentActivity.Exit()" }, StandIn.deviceCalls);
            Assert.True(StandIn.quit);

            // The desktop player answers 101 and does nothing; LoginOut, not overridden, still calls the activity.
            Fresh(RuntimePlatform.WindowsPlayer);
            Assert.Equal("101", SDK.Instance.GetChannel());
            SDK.Instance.Init(new GameObject("sdk"));
            CallAll(SDKPC.Instance);
            Assert.Equal(new[] { "currentActivity.loginOut()" }, StandIn.deviceCalls);
            Assert.False(StandIn.quit);

            // The editors make no native call and have no channel.
            foreach (RuntimePlatform editor in new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.OSXEditor })
            {
                // The "102" answer is set but ignored: the editors report a null channel without
                // asking the device.
                Fresh(editor, "102");
                Assert.Null(SDK.Instance.GetChannel());
                SDK.Instance.Init(new GameObject("sdk"));
                // The Android bridge is called directly, yet in an editor it still reaches the
                // device not at all.
                CallAll(SDKAndroid.Instance);
                Assert.Empty(StandIn.deviceCalls);
            }
        }

        [Fact]
        public void LoginCallbacks_ReachLuaLoginCtrl()
        {
            Fresh(RuntimePlatform.Android);
            // ReqVerify joins its four arguments with '|', so a single global reveals both their
            // values and their order.
            LuaManager lua = TestWorld.Lua(@"LoginCtrl = {}
                function LoginCtrl.ReqVerify(a, t, e, l) verified = a .. '|' .. t .. '|' .. e .. '|' .. l end
                function LoginCtrl.OnReturnLogin() returned = (returned or 0) + 1 end");
            SDKCallback cb = new GameObject("cb").AddComponent<SDKCallback>();
            // Adding the component is enough to make it the instance that getInstance returns.
            Assert.Same(cb, SDKCallback.getInstance());
            Assert.Null(cb.LoginData());

            // The JSON fields account, token, extra and login_type become ReqVerify's arguments in
            // that order, giving "acc|tok|ex|2". The parsed data is then kept for LoginData.
            cb.LoginCallback("{\"account\":\"acc\",\"token\":\"tok\",\"extra\":\"ex\",\"login_type\":\"2\"}");
            Assert.Equal("acc|tok|ex|2", lua.lua["verified"]);
            Assert.Equal("tok", cb.LoginData().token);

            LoginData data = new LoginData { account = "ios", token = "t2", extra = "", login_type = "apple" };
            // The iOS path takes a ready LoginData and keeps that same object. An empty extra
            // shows up as nothing between two bars: "ios|t2||apple".
            cb.IOSLoginCallck(data);
            Assert.Equal("ios|t2||apple", lua.lua["verified"]);
            Assert.Same(data, cb.LoginData());

            cb.ReturnLoginCallback();
            // Lua numbers come back as doubles, hence the conversion.
            Assert.Equal(1.0, Convert.ToDouble(lua.lua["returned"]));
        }

        [Fact]
        public void TypeSdkData()
        {
            Fresh(RuntimePlatform.Android);
            U3DTypeBaseData d = new U3DTypeBaseData();
            // Every value is stored as a string. 7 then 8 under "n" leaves "8", true becomes "1",
            // false "0", and the enum Week becomes "2".
            d.SetData("name", "a");
            d.SetData("n", 7);
            d.SetData("on", true);
            d.SetData("off", false);
            d.SetData("repeat", TypePushRepeatIntervalType.Week);
            d.SetData("n", 8);
            Assert.Equal(new[] { "8", "1", "0", "2" }, new[] { d.GetData("n"), d.GetData("on"), d.GetData("off"), d.GetData("repeat") });
            Assert.True(d.GetBool("on"));
            Assert.False(d.GetBool("off"));
            // A missing key reads as an empty string, which GetInt cannot parse, so it throws
            // FormatException.
            Assert.Equal("", d.GetData("missing"));
            Assert.Throws<FormatException>(() => d.GetInt("missing"));

            U3DTypeBaseData copy = new U3DTypeBaseData();
            // Each new instance carries its own data_ins_key, so two fresh instances already
            // differ there.
            Assert.NotEqual(d.GetData("data_ins_key"), copy.GetData("data_ins_key"));
            copy.copyData(d);
            Assert.Equal(d.attMap(), copy.attMap());
            // DataToString and StringToData round-trip the map. Null or empty input leaves an
            // empty map.
            copy.StringToData(d.DataToString());
            Assert.Equal(8, copy.GetInt("n"));
            copy.StringToData(null);
            Assert.Empty(copy.attMap());
            copy.StringToData("");
            Assert.Empty(copy.attMap());

            // The values in order, data_ins_key left out; a second sign includes the first.
            U3DTypeBaseData s = new U3DTypeBaseData();
            s.SetData("k", "a");
            s.SetData("v", 7);
            // The sign is the MD5 of the values in insertion order, each followed by '|', with
            // data_ins_key left out. For k=a, v=7 that is Md5("a|7|"). The stored sign then counts
            // as a value, so the second call hashes "a|7|" + first + "|".
            s.freshSign();
            string first = Md5("a|7|");
            Assert.Equal(first, s.GetData("sign"));
            s.freshSign();
            Assert.Equal(Md5("a|7|" + first + "|"), s.GetData("sign"));

            // LocalDataLogic asks the device through U3DTypeSDK once for each.
            StandIn.deviceAnswers["GetPlatformData"] = "{\"channel\":\"gp\"}";
            LocalDataLogic logic = new GameObject("data").AddComponent<LocalDataLogic>();
            // The first platform() call asks the device and keeps the answer. The later answer
            // "other" is never read, which the single GetPlatformData call in the list confirms.
            Assert.Equal("gp", logic.platform().GetData("channel"));
            StandIn.deviceAnswers["GetPlatformData"] = "{\"channel\":\"other\"}";
            Assert.Equal("gp", logic.platform().GetData("channel"));
            Assert.Empty(logic.userInfo().attMap());
            Assert.Same(logic.userInfo(), logic.userInfo());
            Assert.Equal(new[] { "currentActivity.GetPlatformData()", "currentActivity.GetUserData()" }, StandIn.deviceCalls);
        }

        static string Md5(string s)
        {
            // Lower-case hex of the MD5 of the UTF-8 bytes, the same form the sign takes.
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
        }

        [Fact]
        public void TalkingData_ChannelsAccountChargeItemsMissionsEvents()
        {
            // 105/106 and 109/110 set the app id for the rest of the process (reset here as a fresh one), so they come last.
            var cases = new[] {
                ("102", "", "YOUR_TALKINGDATA_APP_ID,GF"), ("10202", "", "YOUR_TALKINGDATA_APP_ID,JYS"),
                ("10201", "", "YOUR_TALKINGDATA_APP_ID,Taptap"), ("999", "", "YOUR_TALKINGDATA_APP_ID,01"),
                ("103", "000066", "YOUR_TALKINGDATA_APP_ID,xiaomi"), ("103", "123", "YOUR_TALKINGDATA_APP_ID,anysdk"),
                ("111", "", "YOUR_TALKINGDATA_APP_ID,Panda"),
                ("106", "", "YOUR_TALKINGDATA_GOOGLE_APP_ID,Typesdk"), ("110", "", "YOUR_TALKINGDATA_IOS_APP_ID,Typesdk") };
            // AppID is private and static, so reflection sets it back to the base value before the
            // cases run. That way the results do not depend on which channel ran earlier in the
            // process.
            typeof(TalkingDataMgr).GetField("AppID", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "YOUR_TALKINGDATA_APP_ID");
            foreach (var (channel, gameSdk, started) in cases)
            {
                // "111" is only produced by the iOS branch, so that case runs as iPhone.
                Fresh(channel == "111" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android, channel);
                // For 103 the game SDK channel picks the label: "000066" gives xiaomi, anything
                // else gives anysdk.
                StandIn.deviceAnswers["GetGameSdkChannel"] = gameSdk;
                GameObject go = new GameObject("app");
                SDK.Instance.Init(go);
                go.AddComponent<TalkingDataMgr>();
                // One frame lets TalkingDataMgr start and call OnStart. Destroying the object and
                // running another frame has it call OnEnd.
                StandIn.Frame();
                Assert.Equal(new[] { "OnStart(" + started + ")" }, TalkingDataGA.calls);
                UnityEngine.Object.Destroy(go);
                StandIn.Frame();
                Assert.Equal("OnEnd()", TalkingDataGA.calls.Last());
            }

            Fresh(RuntimePlatform.Android);
            // A fresh random id keeps the account from matching one set earlier in the process.
            // Setting it twice records one SetAccount, so an unchanged id is not sent again.
            string id = "acc" + Guid.NewGuid().ToString("N");
            TalkingDataMgr.SetAccountID(id);
            TalkingDataMgr.SetAccountID(id);
            // With a name, SetAccount records SetAccountName then SetLevel. With a null name only
            // SetLevel is recorded. SetLevel and SetGameServer on their own reuse the stored
            // account id.
            TalkingDataMgr.SetAccount(id, "Ann", 3);
            TalkingDataMgr.SetAccount(id, null, 4);
            TalkingDataMgr.SetLevel(5);
            TalkingDataMgr.SetGameServer("s1");
            Assert.Equal(new[] { $"SetAccount({id})", $"SetAccountName({id},Ann)", $"SetLevel({id},3)",
                $"SetLevel({id},4)", $"SetLevel({id},5)", $"SetGameServer({id},s1)" }, TalkingDataGA.calls);

            TalkingDataGA.calls.Clear();
            try
            {
                // The language setting picks the currency: 3 gives USD and 1 gives CNY. The
                // finally block restores Simplified so later tests start from the default.
                DebugConsts.LanguageVersion = 3;
                TalkingDataMgr.OnChargeRequest("o1", "gem", 6, 60);
                DebugConsts.LanguageVersion = 1;
                TalkingDataMgr.OnChargeRequest("o2", "gem", 6, 60);
            }
            finally
            {
                DebugConsts.LanguageVersion = (int)DebugConsts.LanguageType.Simplified;
            }
            TalkingDataMgr.OnChargeSuccess("o2");
            TalkingDataMgr.OnPurchase("sword", 2, 10);
            TalkingDataMgr.OnUse("potion", 1);
            TalkingDataMgr.OnBegin("m1");
            TalkingDataMgr.OnCompleted("m1");
            TalkingDataMgr.OnFailed("m2", "dead");
            LuaManager lua = TestWorld.Lua("evt = {level = 3, name = 'boss'}");
            // A Lua table is flattened to key=value pairs joined by ';' ("level=3;name=boss"), and
            // a null table to empty text.
            TalkingDataMgr.OnEvent("kill", (LuaTable)lua.lua["evt"]);
            TalkingDataMgr.OnEvent("plain", null);
            Assert.Equal(new[] { "OnChargeRequest(o1,gem,6,USD,60,PT)", "OnChargeRequest(o2,gem,6,CNY,60,PT)",
                "OnChargeSuccess(o2)", "OnPurchase(sword,2,10)", "OnUse(potion,1)", "OnBegin(m1)", "OnCompleted(m1)",
                "OnFailed(m2,dead)", "OnEvent(kill,level=3;name=boss)", "OnEvent(plain,)" }, TalkingDataGA.calls);
        }

        [Fact]
        public void Share_AsksShareSdkAndReportsSuccessToLua()
        {
            Fresh(RuntimePlatform.Android);
            LuaManager lua = TestWorld.Lua("ShareCtrl = {} function ShareCtrl.ShareSucces(go) shared = go count = (count or 0) + 1 end");
            GameObject go = new GameObject("share");
            ShareSDK sdk = go.AddComponent<ShareSDK>();
            ShareMgr mgr = go.AddComponent<ShareMgr>();
            // A frame lets both components start before Share is called.
            StandIn.Frame();

            mgr.Share("/tmp/shot.png");
            // The three platforms are joined with '|', followed by the image path and the fixed
            // arguments 2, 100 and 100.
            Assert.Equal(new[] { "ShowPlatformList(WeChat|WeChatMoments|SinaWeibo,/tmp/shot.png,2,100,100)" }, ShareSDK.calls);

            // Fail and Cancel responses leave Lua untouched. Only Success calls
            // ShareCtrl.ShareSucces, passing the share GameObject.
            sdk.shareHandler(1, ResponseState.Fail, PlatformType.WeChat, null);
            sdk.shareHandler(1, ResponseState.Cancel, PlatformType.WeChat, null);
            Assert.Null(lua.lua["count"]);
            sdk.shareHandler(1, ResponseState.Success, PlatformType.WeChat, new System.Collections.Hashtable());
            Assert.Equal(1.0, Convert.ToDouble(lua.lua["count"]));
            Assert.Same(go, lua.lua["shared"]);
        }
    }
}
