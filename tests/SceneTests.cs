/*
 * Exercises the game's Unity scene components on a frame-stepped world: each test starts with
 * StandIn.Reset, builds objects through small helpers, drives frames, screen size, mouse and keys
 * through StandIn, and checks transforms, materials and Lua globals. The day and night tests share
 * BuildScene, whose night data, tags and cameras Switch, StaticBatching and the light-map setters
 * then act on. Further tests cover camera fitting and shaking, input reaching Lua, UV and
 * sprite-sheet animation, followers and facers, tamper-checking number holders, and helpers for
 * paths, strings and reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.engine;
using com.game.scene;
using LuaFramework;
using UnityEngine;
using Xunit;
using DN = SceneDayAndNight;
using Info = SceneDayAndNight.DayAndNightSceneData.RendererInfo;
using RU = SimpleJson.ReflectionUtils;

namespace Game.Tests
{
    /// <summary>
    /// Tests touch static state such as LightmapSettings, SceneParser.Instance and DebugConsts, so
    /// each one resets StandIn first, directly or through BuildScene.
    /// </summary>
    public class SceneTests
    {
        /// <summary>
        /// With a null parent the object stays at the scene root.
        /// </summary>
        static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// Each call makes a new material, so two renderers share one only where a test assigns it.
        /// </summary>
        static Material Mat()
        {
            return new Material(Shader.Find("Diffuse"));
        }

        /// <summary>
        /// lightmapIndex 0 marks a light-mapped renderer; tests pass -1 for one that is not.
        /// </summary>
        static MeshRenderer Rend(string name, Transform parent, int lightmapIndex = 0)
        {
            var r = Child(name, parent).AddComponent<MeshRenderer>();
            r.sharedMaterial = Mat();
            r.lightmapIndex = lightmapIndex;
            return r;
        }

        /// <summary>
        /// Only names are filled in and the renderer fields stay null, which is what CheckData
        /// compares and what ExportDayData binds by name.
        /// </summary>
        static DN.DayAndNightSceneData Side(params string[] names)
        {
            var d = new DN.DayAndNightSceneData();
            foreach (var n in names)
            {
                d.rendererInfoList.Add(new Info { rendererName = n });
            }
            return d;
        }

        /// <summary>
        /// Naming a camera Main Camera also gives it the MainCamera tag, so lookups by tag find it.
        /// </summary>
        static Camera Cam(string name, int depth = 0)
        {
            var go = new GameObject(name);
            var cam = go.AddComponent<Camera>();
            cam.depth = depth;
            if (name == "Main Camera")
            {
                go.tag = "MainCamera";
            }
            return cam;
        }

        // CheckData: both sides present, same count, same names in order.
        [Fact]
        public void DayNightCheckData()
        {
            StandIn.Reset();
            var d = new DN.DayDayAndNightData { dayData = Side("a", "b") };
            // No night side: false.
            Assert.False(d.CheckData());
            d.nightData = Side("a");
            // Counts differ, 2 against 1: false.
            Assert.False(d.CheckData());
            d.nightData = Side("a", "c");
            // Same count, but the second name differs: false.
            Assert.False(d.CheckData());
            d.nightData = Side("a", "b");
            Assert.True(d.CheckData());
        }

        // ExportDayData replaces mapdata/day_and_night and rebinds renderers from `map`.
        [Fact]
        public void DayNightExportRebindsFromMap()
        {
            StandIn.Reset();
            var map = new GameObject("map").transform;
            var a = Rend("a", map);
            Rend("e", Child("Effect", map).transform);
            var b1 = Rend("b1", Child("b", map).transform);
            // The hidden object is inactive and not under map, yet its TagDealVisiable ends up in
            // the tag lists of both sides.
            var hidden = Child("hidden", null);
            var tag = hidden.AddComponent<TagDealVisiable>();
            hidden.SetActive(false);
            // A day_and_night already under mapdata is destroyed and replaced by the export.
            var old = Child("day_and_night", new GameObject("mapdata").transform).AddComponent<DN>();
            old.data = new DN.DayDayAndNightData { dayData = Side(), nightData = Side() };
            // A renderer already set on an entry is kept rather than looked up again by name.
            var keep = Rend("keep", null);

            var src = new DN.DayDayAndNightData { name = "m1", dayData = Side("a", "b1"), nightData = Side("a", "b1", "x") };
            src.nightData.rendererInfoList[0].renderer = keep;
            src.ExportDayData();

            // Unity's equality reports a destroyed component as null.
            Assert.True(old == null);
            var dn = GameObject.Find("mapdata/day_and_night").GetComponent<DN>();
            Assert.Equal("m1", dn.data.name);
            Assert.Equal(DayAndNightType.day, dn.type);
            // b1 sits under map/b, so the lookup reaches nested renderers; x has no renderer under
            // map and stays null.
            Assert.Same(a, dn.data.dayData.rendererInfoList[0].renderer);
            Assert.Same(b1, dn.data.dayData.rendererInfoList[1].renderer);
            Assert.Same(keep, dn.data.nightData.rendererInfoList[0].renderer);
            Assert.Null(dn.data.nightData.rendererInfoList[1].renderer);
            Assert.Contains(tag, dn.data.dayData.tagComs);
            Assert.Contains(tag, dn.data.nightData.tagComs);
        }

        /// <summary>
        /// Holds what BuildScene makes so each test can reach the renderers, textures, tags and
        /// cameras.
        /// </summary>
        class Scene
        {
            public DN dn;
            public Transform world;
            public MeshRenderer lit, unlit, swapped;
            public Material nightMat;
            public Texture2D lm0, lm1;
            public TagDealGlow glow;
            public Camera glowCam, main;
            public GameObject glowing, visible;
            public TagDealRotate rotate;
        }

        /// <summary>
        /// Builds a main camera of depth 5, a world at x = 10 with a light-mapped and an unlit
        /// renderer, and night data with two light maps, a material swap, a glow tag, a rotate tag
        /// and a visibility tag; the day side starts empty. The data is named m1, which the scene's
        /// AssetsId must match before Switch acts.
        /// </summary>
        static Scene BuildScene()
        {
            StandIn.Reset();
            var s = new Scene();
            s.main = Cam("Main Camera", 5);
            s.world = new GameObject("world").transform;
            s.world.position = new Vector3(10, 0, 0);
            s.lit = Rend("lit", s.world);
            s.unlit = Rend("unlit", s.world, -1);
            s.lm0 = new Texture2D(1, 1);
            s.lm1 = new Texture2D(1, 1);
            var night = new DN.DayAndNightSceneData
            {
                lightMapList = new List<Texture2D> { s.lm0, s.lm1 },
                lightMapPathList = new List<string> { "lm/n0", "lm/n1" },
                lightProbesPath = "lp/n",
                ambientColor = Color.red,
                ambientIntensity = 0.5f,
                reflectionIntensity = 0.25f,
            };
            // lit gets index 1 and an offset-scale at night; unlit keeps its own index -1 after
            // the switch even though its entry asks for 1.
            night.rendererInfoList.Add(new Info { renderer = s.lit, lightmapIndex = 1, lightmapOffsetScale = new Vector4(1, 2, 3, 4), rendererName = "lit" });
            night.rendererInfoList.Add(new Info { renderer = s.unlit, lightmapIndex = 1, rendererName = "unlit" });

            // material swap, loading its texture from a bundle in PersistentDataPath
            s.swapped = Rend("swap", null);
            var swap = s.swapped.gameObject.AddComponent<TagDealChangeMaterial>();
            s.nightMat = Mat();
            swap.nightMat = s.nightMat;
            swap.dayMat = Mat();
            swap.nightTexPath = "Tex/Night";
            Directory.CreateDirectory(GameConsts.PersistentDataPath + "tex");
            // The swap's texture path Tex/Night is found at the lower-cased tex/night.ab; the file
            // names one Texture2D, night, which becomes the night material's main texture.
            File.WriteAllText(GameConsts.PersistentDataPath + "tex/night.ab", "Texture2D night\n");

            // glow: set up inactive so Awake sees the list
            var holder = new GameObject("glowTag");
            holder.SetActive(false);
            s.glow = holder.AddComponent<TagDealGlow>();
            s.glowCam = Cam("glowCam");
            s.glow.glow_com = s.glowCam.gameObject.AddComponent<Glow11.Glow11>();
            s.glowing = new GameObject("glowing");
            // Layer 3 is what the glow tag puts back on day; at night it becomes 9.
            s.glowing.layer = 3;
            s.glow.obj_list.Add(s.glowing);
            holder.SetActive(true);

            s.rotate = new GameObject("rot").AddComponent<TagDealRotate>();
            s.visible = new GameObject("vis");
            var vis = s.visible.AddComponent<TagDealVisiable>();

            s.dn = new GameObject("day_and_night").AddComponent<DN>();
            s.dn.data = new DN.DayDayAndNightData { name = "m1", dayData = new DN.DayAndNightSceneData(), nightData = night };
            // The list is assigned to the night side already held by data, so the switch sees all
            // four tags.
            night.tagComs = new List<BaseTagDeal> { swap, s.glow, s.rotate, vis };
            return s;
        }

        // Switch(night) for the loaded scene sets lighting, runs the tags and calls back.
        [Fact]
        public void DayNightSwitchAppliesNightData()
        {
            var s = BuildScene();
            // The glow tag's Awake has already switched its camera off.
            Assert.False(s.glowCam.gameObject.activeSelf);
            int calls = 0;
            // AssetsId m2 does not match the data name m1, so Switch changes nothing and never
            // calls back: index, visibility and material stay as built.
            SceneParser.Instance.AssetsId = "m2";
            s.dn.Switch(DayAndNightType.night, () => calls++);
            Assert.Equal(0, calls);
            Assert.Equal(0, s.lit.lightmapIndex);
            Assert.True(s.visible.activeSelf);
            Assert.NotSame(s.nightMat, s.swapped.sharedMaterial);

            SceneParser.Instance.AssetsId = "m1";
            // With a matching id the night side applies light maps, renderer indices and offsets,
            // ambient settings and the tags, and the callback runs once.
            s.dn.Switch(DayAndNightType.night, () => calls++);
            Assert.Equal(1, calls);
            Assert.Equal(DayAndNightType.night, s.dn.type);
            // LightmapSettings gets one entry per texture in lightMapList, each as lightmapFar.
            Assert.Same(s.lm1, LightmapSettings.lightmaps[1].lightmapFar);
            Assert.Equal(2, LightmapSettings.lightmaps.Length);
            Assert.Equal(1, s.lit.lightmapIndex);
            Assert.Equal(new Vector4(1, 2, 3, 4), s.lit.lightmapScaleOffset);
            Assert.Equal(-1, s.unlit.lightmapIndex);
            Assert.Equal(Color.red, RenderSettings.ambientLight);
            Assert.Equal(0.5f, RenderSettings.ambientIntensity);
            Assert.Equal(0.25f, RenderSettings.reflectionIntensity);
            Assert.Same(s.nightMat, s.swapped.sharedMaterial);
            // The night texture comes from the bundle some frames later, so the test waits for it.
            Assert.True(StandIn.RunUntil(() => s.nightMat.mainTexture != null));
            Assert.Equal("night", s.nightMat.mainTexture.name);
            // At night the glow camera comes on with a SameCamera component and depth 3, and the
            // glowing object moves from layer 3 to 9.
            Assert.True(s.glowCam.gameObject.activeSelf);
            Assert.NotNull(s.glowCam.GetComponent<Glow11.SameCamera>());
            Assert.Equal(3f, s.glowCam.depth);
            Assert.Equal(9, s.glowing.layer);
            // The rotate tag disables the Rotate component and the visibility tag hides its
            // object.
            Assert.False(s.rotate.GetComponent<Rotate>().enabled);
            Assert.False(s.visible.activeSelf);

            // back to day: the glow objects get their layers back and its camera goes off
            s.dn.data.dayData.tagComs = new List<BaseTagDeal> { s.glow, s.rotate };
            s.dn.Switch(DayAndNightType.day, () => calls++);
            // The day switch gives the second callback.
            Assert.Equal(2, calls);
            Assert.Equal(3, s.glowing.layer);
            Assert.False(s.glowCam.gameObject.activeSelf);
            Assert.True(s.rotate.GetComponent<Rotate>().enabled);
        }

        // The lit single-material renderers move under static_batch, which follows their root.
        [Fact]
        public void DayNightStaticBatchingAndLightData()
        {
            var s = BuildScene();
            SceneParser.Instance.AssetsId = "m1";
            s.dn.Switch(DayAndNightType.night, null);
            // Only lit moves under the new static_batch; unlit, at index -1, stays under world.
            s.dn.StaticBatching();
            var batch = GameObject.Find("static_batch").transform;
            Assert.Same(batch, s.lit.transform.parent);
            Assert.Same(s.world, s.unlit.transform.parent);
            // static_batch takes world's position, 10, while lit reads 0 in world space after the
            // move.
            Assert.Equal(new Vector3(10, 0, 0), batch.position);
            Assert.Equal(Vector3.zero, s.lit.transform.position);
            s.world.position = new Vector3(20, 0, 0);
            // Each frame static_batch copies world's position: moving world to 20 puts the batch
            // at 20 and lit, shifted by the same 10, at 10.
            StandIn.Frame();
            Assert.Equal(new Vector3(20, 0, 0), batch.position);
            Assert.Equal(new Vector3(10, 0, 0), s.lit.transform.position);

            var t = new Texture2D(1, 1);
            // An entry that is not a Texture2D becomes null; the second call finds the day list
            // filled and leaves it, as does the night call with its two prefilled maps.
            s.dn.SetLightMap(DayAndNightType.day, new ArrayList { t, "not a texture" });
            s.dn.SetLightMap(DayAndNightType.day, new ArrayList { s.lm0 });
            Assert.Equal(new List<Texture2D> { t, null }, s.dn.data.dayData.lightMapList);
            s.dn.SetLightMap(DayAndNightType.night, new ArrayList { t });
            Assert.Equal(2, s.dn.data.nightData.lightMapList.Count);

            var probes = new LightProbes();
            // SetLightProbes stores a copy of the probes, and a later call on a side that already
            // has probes keeps the first copy.
            s.dn.SetLightProbes(DayAndNightType.day, probes);
            var kept = s.dn.data.dayData.lightProbes;
            Assert.NotNull(kept);
            Assert.NotSame(probes, kept);
            s.dn.SetLightProbes(DayAndNightType.day, new LightProbes());
            Assert.Same(kept, s.dn.data.dayData.lightProbes);

            // GetLightMapPathList hands out a copy: clearing it leaves the two stored paths.
            var paths = s.dn.GetLightMapPathList(DayAndNightType.night);
            Assert.Equal(new[] { "lm/n0", "lm/n1" }, paths);
            paths.Clear();
            Assert.Equal(2, s.dn.GetLightMapPathList(DayAndNightType.night).Count);
            Assert.Equal("lp/n", s.dn.GetLightProbesPath(DayAndNightType.night));
            // A side without a probe path gives an empty string.
            Assert.Equal("", s.dn.GetLightProbesPath(DayAndNightType.day));

            // After ReleaseLightMap the list still has its two slots.
            s.dn.ReleaseLightMap(DayAndNightType.night);
            Assert.Equal(2, s.dn.data.nightData.lightMapList.Count);
        }

        // The viewport and UIRoot fit flags for a tall, a wide and a 16:9 screen.
        [Theory]
        [InlineData(1024, 768, 0f, 0.125f, 1f, 0.75f, false)]
        [InlineData(2000, 800, 0.0669f, 0f, 0.8661f, 1f, false)]
        [InlineData(1280, 720, 0f, 0f, 1f, 1f, true)]
        public void CameraAdaptationFitsScreen(int w, int h, float x, float y, float rw, float rh, bool fitWidth)
        {
            // 1024×768 is taller than 16:9: width stays 1, height is 1024×9/16 = 576 of 768 =
            // 0.75, centred with y = (1 − 0.75)/2 = 0.125. 2000×800 is wider: width shrinks to
            // 0.8661, centred with x = (1 − 0.8661)/2 ≈ 0.0669. 1280×720 fills the screen and is
            // the one case that sets fitWidth; fitHeight is set in all three.
            StandIn.Reset();
            StandIn.screenWidth = w;
            StandIn.screenHeight = h;
            var root = new GameObject("UIRoot").AddComponent<UIRoot>();
            var cam = Cam("Main Camera");
            cam.gameObject.AddComponent<CameraAdaptation>();
            // The rect and the UIRoot flags are in place after one frame.
            StandIn.Frame();
            Assert.Equal(x, cam.rect.x, 3);
            Assert.Equal(y, cam.rect.y, 3);
            Assert.Equal(rw, cam.rect.width, 3);
            Assert.Equal(rh, cam.rect.height, 3);
            Assert.True(root.fitHeight);
            Assert.Equal(fitWidth, root.fitWidth);
        }

        // CameraMgr finds the cameras; CameraShake shakes along its axis, restores and calls Lua once.
        [Fact]
        public void CameraMgrAndShake()
        {
            StandIn.Reset();
            var main = Cam("Main Camera");
            // The main camera draws every layer but 8 and the UI camera only layer 8; after one
            // frame CameraMgr holds both.
            main.cullingMask = ~(1 << 8);
            var ui = Cam("UICamera");
            ui.cullingMask = 1 << 8;
            var mgr = new GameObject("mgr").AddComponent<CameraMgr>();
            StandIn.Frame();
            // CameraMgr sets its static Instance to itself.
            Assert.Same(mgr, CameraMgr.Instance);
            Assert.Same(main, mgr.MainCamera);
            Assert.Same(ui, mgr.UICamera);

            var lua = TestWorld.Lua("shakes = 0 function onShake() shakes = shakes + 1 end");
            var shake = main.gameObject.AddComponent<CameraShake>();
            // A freshly added CameraShake starts disabled; enabling it starts the shake.
            Assert.False(shake.enabled);
            main.transform.localPosition = new Vector3(1, 2, 3);
            // dirType 1 shakes along x only, for totalFrame 10 frames, and the Lua onShake
            // function is called when it ends.
            shake.dirType = 1;
            shake.totalFrame = 10;
            shake.callback = lua.lua.GetFunction("onShake");
            shake.enabled = true;
            var seen = new List<Vector3>();
            for (int i = 0; i < 8; i++)
            {
                StandIn.Frame();
                seen.Add(main.transform.localPosition);
            }
            Assert.Contains(seen, p => p.x != 1f);
            // During the first 8 frames x stays within 0.081 of its start, 1, while y and z stay 2
            // and 3.
            Assert.True(seen.TrueForAll(p => p.y == 2f && p.z == 3f && Mathf.Abs(p.x - 1f) <= 0.081f));
            StandIn.Frames(10);
            // After the 10 frames the position is put back, the component turns itself off, and
            // onShake has run exactly once.
            Assert.Equal(new Vector3(1, 2, 3), main.transform.localPosition);
            Assert.False(shake.enabled);
            Assert.Equal(1.0, System.Convert.ToDouble(lua.lua["shakes"]));
        }

        // A world click reaches Lua with the hit, a click over the UI does not, a key press does.
        [Fact]
        public void InputEventsReachLua()
        {
            StandIn.Reset();
            var main = Cam("Main Camera");
            main.cullingMask = ~(1 << 8);
            // The main camera at z = -10 looks along +z at a unit box at the origin, so a ray
            // through the screen centre hits the box's near face at z = -0.5.
            main.transform.position = new Vector3(0, 0, -10);
            var box = new GameObject("box");
            box.AddComponent<BoxCollider>();
            var lua = TestWorld.Lua("InputEvent = {} function InputEvent.LeftMouseDownNotUI(hit) InputEvent.hit = hit end "
                + "function InputEvent.KeyboardDown(key) InputEvent.key = key end");
            new GameObject("input").AddComponent<com.game.InputEventHandler>();

            StandIn.mousePosition = new Vector3(StandIn.screenWidth / 2, StandIn.screenHeight / 2, 0);
            // Pressing for a frame and then releasing sends the hit to
            // InputEvent.LeftMouseDownNotUI.
            StandIn.SetMouseButton(0, true);
            StandIn.Frame();
            StandIn.SetMouseButton(0, false);
            StandIn.Frame();
            // The Lua indexer follows the dotted path through the stored hit.
            Assert.Same(box.transform, lua.lua["InputEvent.hit.transform"]);
            Assert.Equal(-0.5, (double)lua.lua["InputEvent.hit.point.z"], 3);

            lua.DoString("InputEvent.hit = nil");
            // An orthographic UI camera at x = 1000 draws only layer 8, where a 10×10 button lies
            // under the cursor; the click lands on it and the world handler is not called.
            var uiCam = Cam("UICamera");
            uiCam.cullingMask = 1 << 8;
            uiCam.orthographic = true;
            uiCam.transform.position = new Vector3(1000, 0, -10);
            var button = new GameObject("button");
            button.layer = 8;
            button.transform.position = new Vector3(1000, 0, 0);
            button.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
            StandIn.SetMouseButton(0, true);
            StandIn.Frame();
            StandIn.SetMouseButton(0, false);
            Assert.Null(lua.lua["InputEvent.hit"]);

            // A key press reaches InputEvent.KeyboardDown with the KeyCode.
            StandIn.SetKey(KeyCode.Space, true);
            StandIn.Frame();
            StandIn.SetKey(KeyCode.Space, false);
            Assert.Equal(KeyCode.Space, lua.lua["InputEvent.key"]);
        }

        // The offset scrolls and wraps within (-1, 1).
        [Fact]
        public void MatUVChangeScrollsAndWraps()
        {
            StandIn.Reset();
            var r = Rend("water", null);
            var uv = r.gameObject.AddComponent<LorbeVik.MatUVChange>();
            // After 60 frames x has run past 1 and wrapped to 0.2, and y past -1 to -0.2.
            uv.vct_speed = new Vector2(0.6f, -0.6f);
            StandIn.Frames(60);
            Assert.Equal(0.2f, r.sharedMaterial.mainTextureOffset.x, 3);
            Assert.Equal(-0.2f, r.sharedMaterial.mainTextureOffset.y, 3);
            // With is_move off the offset holds.
            uv.is_move = false;
            StandIn.Frames(5);
            Assert.Equal(0.2f, r.sharedMaterial.mainTextureOffset.x, 3);
        }

        // _Rotation turns the UVs about the centre: the centre stays, a corner goes round.
        [Fact]
        public void RotateUVTurnsAboutCentre()
        {
            StandIn.Reset();
            var r = Rend("uv", null);
            var rot = r.gameObject.AddComponent<RotateUV>();
            rot.mfSpeed = 90;
            // Frames step until at least one second has passed; a is the angle reached, in
            // radians, at 90 degrees per second.
            StandIn.RunUntil(() => Time.time >= 1f);
            float a = Time.time * 90 * (float)Math.PI / 180;
            var m = r.sharedMaterial.GetMatrix("_Rotation");
            // Applies the _Rotation matrix's 2D rows to a UV point: x and y terms plus the
            // translation column.
            Func<float, float, Vector2> uv = (x, y) => new Vector2(m.m00 * x + m.m01 * y + m.m03, m.m10 * x + m.m11 * y + m.m13);
            var c = uv(0.5f, 0.5f);
            Assert.Equal(0.5f, c.x, 4);
            Assert.Equal(0.5f, c.y, 4);
            // (1, 0.5), half a unit right of the centre, lands at angle a on a circle of radius
            // 0.5 about it.
            var p = uv(1f, 0.5f);
            Assert.Equal(0.5f + 0.5f * Mathf.Cos(a), p.x, 4);
            Assert.Equal(0.5f + 0.5f * Mathf.Sin(a), p.y, 4);
        }

        // Frames step through the sheet; Once stops on frame 0, OnceAndHide hides.
        [Fact]
        public void SpriteSheetAnimationModes()
        {
            StandIn.Reset();
            var r = Rend("fx", null);
            var anim = r.gameObject.AddComponent<SimpleSpriteAnimation>();
            // A 4×2 sheet gives each frame a scale of 0.25 by 0.5.
            anim.divisionCountX = 4;
            anim.divisionCountY = 2;
            anim.speed = 12;
            anim.playMode = SimpleSpriteAnimation.PlayMode.Once;
            StandIn.Frame();
            var mat = r.sharedMaterial;
            Assert.Equal(new Vector2(0.25f, 0.5f), mat.mainTextureScale);
            Assert.True(StandIn.RunUntil(() => anim.index == 5));
            // Frame 5 is column 5 % 4 = 1 and row 5 / 4 = 1; rows count down from the top, so the
            // offset is (0.25, 0).
            Assert.Equal(new Vector2(0.25f, 0f), mat.mainTextureOffset);
            // Once wraps back to frame 0, offset (0, 0.5), and stays there for the following 20
            // frames.
            Assert.True(StandIn.RunUntil(() => anim.index == 0));
            Assert.Equal(new Vector2(0f, 0.5f), mat.mainTextureOffset);
            StandIn.Frames(20);
            Assert.Equal(0f, anim.index);

            anim.playMode = SimpleSpriteAnimation.PlayMode.OnceAndHide;
            // Re-activating the object at frame 6 under OnceAndHide plays on to the end, hides the
            // object and leaves index at 0.
            anim.index = 6;
            anim.gameObject.SetActive(false);
            anim.gameObject.SetActive(true);
            Assert.True(StandIn.RunUntil(() => !anim.gameObject.activeSelf));
            Assert.Equal(0f, anim.index);
        }

        // An unshared material is the renderer's own copy: the other renderer on the material keeps its frame.
        [Fact]
        public void SpriteSheetOwnMaterialLeavesTheSharedOne()
        {
            StandIn.Reset();
            var r = Rend("fx", null);
            var other = Rend("other", null);
            other.sharedMaterial = r.sharedMaterial;
            var anim = r.gameObject.AddComponent<SimpleSpriteAnimation>();
            // With isShareMat false the renderer works on its own copy of the material; speed 0
            // holds frame 3 of 4, x offset 3 × 0.25 = 0.75, while the shared material keeps 0.
            anim.isShareMat = false;
            anim.divisionCountX = 4;
            anim.speed = 0;
            anim.index = 3;
            StandIn.Frame();
            Assert.NotSame(other.sharedMaterial, r.sharedMaterial);
            Assert.Equal(0.75f, r.sharedMaterial.mainTextureOffset.x);
            Assert.Equal(0f, other.sharedMaterial.mainTextureOffset.x);
        }

        // FollowTarget with and without relative offset, and an inactive target.
        [Fact]
        public void FollowTargetFollows()
        {
            StandIn.Reset();
            var target = new GameObject("t").transform;
            target.position = new Vector3(1, 0, 0);
            var parent = new GameObject("p").transform;
            parent.position = new Vector3(0, 5, 0);
            var f = Child("f", parent).AddComponent<FollowTarget>();
            f.transform.position = new Vector3(3, 3, 3);
            // With the relative flag the offset is the follower's position minus the target's: (3,
            // 3, 3) − (1, 0, 0) = (2, 3, 3); after the target moves to (2, 0, 0) the follower sits
            // at (4, 3, 3).
            f.SetTarget(target, true);
            Assert.Equal(new Vector3(2, 3, 3), f.offset);
            target.position = new Vector3(2, 0, 0);
            StandIn.Frame();
            Assert.Equal(new Vector3(4, 3, 3), f.transform.position);
            // Without the flag the follower jumps onto the target.
            f.SetTarget(target);
            Assert.Equal(new Vector3(2, 0, 0), f.transform.position);
            // With the target inactive the follower goes to its parent's position, (0, 5, 0).
            target.gameObject.SetActive(false);
            StandIn.Frame();
            Assert.Equal(new Vector3(0, 5, 0), f.transform.position);
        }

        /// <summary>
        /// Compares vectors within 0.001, since rotations carry float error.
        /// </summary>
        static void Near(Vector3 want, Vector3 got)
        {
            Assert.True((want - got).magnitude < 1e-3f, $"want {want} got {got}");
        }

        // FaceToCamera in world and self space with each locked axis, and copying the rotation.
        [Fact]
        public void FaceToCameraAims()
        {
            StandIn.Reset();
            var target = new GameObject("cam").transform;
            target.position = new Vector3(3, 4, 5);
            var face = new GameObject("face").AddComponent<FaceToCamera>();
            face.target = target;
            face.space = Space.World;
            // Each locked axis zeroes that component of the direction from the face, at the
            // origin, to the target at (3, 4, 5).
            var dirs = new Dictionary<FaceToCamera.LockAxis, Vector3>
            {
                { FaceToCamera.LockAxis.NONE, new Vector3(3, 4, 5) },
                { FaceToCamera.LockAxis.X, new Vector3(0, 4, 5) },
                { FaceToCamera.LockAxis.Y, new Vector3(3, 0, 5) },
                { FaceToCamera.LockAxis.Z, new Vector3(3, 4, 0) },
            };
            foreach (var d in dirs)
            {
                face.transform.rotation = Quaternion.identity;
                face.lockAxis = d.Key;
                StandIn.Frame();
                Near(d.Value.normalized, face.transform.forward);
            }

            // self space: the aim keeps to the object's own plane (here turned 90 degrees about z)
            face.space = Space.Self;
            face.lockAxis = FaceToCamera.LockAxis.Y;
            // Turned 90 degrees about z, the object's own y points along world -x, so locking Y in
            // self space drops the x part: (0, 4, 5).
            face.transform.rotation = Quaternion.Euler(0, 0, 90);
            StandIn.Frame();
            Near(new Vector3(0, 4, 5).normalized, face.transform.forward);

            // With lookAt off the face copies the target's rotation, and locking Z clears the z
            // angle: (10, 20, 30) becomes (10, 20, 0).
            face.lookAt = false;
            face.lockAxis = FaceToCamera.LockAxis.Z;
            target.eulerAngles = new Vector3(10, 20, 30);
            StandIn.Frame();
            Near(new Vector3(10, 20, 0), face.transform.eulerAngles);
        }

        // LerpMove eases toward its target and turns toward its rotation; DrawAxis draws three lines.
        [Fact]
        public void LerpMoveAndDrawAxis()
        {
            StandIn.Reset();
            var target = new GameObject("t").transform;
            target.position = new Vector3(30, 0, 0);
            target.rotation = Quaternion.Euler(0, 90, 0);
            var mover = new GameObject("m").AddComponent<LerpMove>();
            mover.target = target;
            mover.targetRota = target;
            mover.moveSpeed = 3;
            // After one frame the mover has covered 3 of the 30 units; 200 more frames bring it
            // onto the target and turn its forward to the target's, which the 90 degree yaw points
            // along +x.
            StandIn.Frame();
            Assert.Equal(3f, mover.transform.position.x, 3);
            StandIn.Frames(200);
            Near(target.position, mover.transform.position);
            Near(target.forward, mover.transform.forward);

            mover.gameObject.AddComponent<Assets.Scripts.com.engine.tools.DrawAxis>();
            StandIn.Frame();
            // DrawAxis adds three drawn lines in that frame.
            Assert.Equal(3, StandIn.drawnLines);
        }

        // The value set comes back, also a large one; a tampered store reads as 0.
        [Fact]
        public void MixersDetectTampering()
        {
            StandIn.Reset();
            // The value round-trips at int.MaxValue and at a negative number, and UintMixer at
            // uint.MaxValue.
            var i = new IntMixer { Value = int.MaxValue };
            Assert.Equal(int.MaxValue, i.Value);
            i.Value = -12345;
            Assert.Equal(-12345, i.Value);
            var u = new UintMixer(uint.MaxValue);
            Assert.Equal(uint.MaxValue, u.Value);
            u.Value = 7;
            Assert.Equal(7u, u.Value);

            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Writing the private _value directly no longer passes the holder's check, and Value
            // then reads 0.
            typeof(IntMixer).GetField("_value", flags).SetValue(i, 999);
            Assert.Equal(0, i.Value);
            typeof(UintMixer).GetField("_value", flags).SetValue(u, 8u);
            Assert.Equal(0u, u.Value);
        }

        // The scene helpers.
        [Fact]
        public void ToolsHelpers()
        {
            StandIn.Reset();
            var root = new GameObject("root");
            root.layer = 8;
            var a = Child("a", root.transform);
            var b = Child("b", a.transform);
            b.SetActive(false);
            var box = b.AddComponent<BoxCollider>();
            // FindChild follows a slash path from the given root and finds b even though b is
            // inactive; a bare b is not a direct child and gives null.
            Assert.Same(b, Tools.FindChild(root, "a/b"));
            Assert.Null(Tools.FindChild(root, "b"));
            Assert.Same(box, root.FindInChild<BoxCollider>("a/b"));
            // With no path, FindInChild gives null here, where root itself has no BoxCollider.
            Assert.Null(root.FindInChild<BoxCollider>());

            root.transform.position = new Vector3(1, 2, 3);
            // addChild parents a new object to root, copies root's layer 8 and places it at root's
            // position.
            var c = Tools.addChild(root);
            Assert.Same(root.transform, c.transform.parent);
            Assert.Equal(8, c.layer);
            Assert.Equal(new Vector3(1, 2, 3), c.transform.position);
            var prefab = new GameObject("prefab");
            prefab.transform.position = new Vector3(9, 9, 9);
            Child("inner", prefab.transform);
            // With a prefab, addChild clones it with its children and places the copy at root, not
            // at the prefab's (9, 9, 9); with a null parent the copy lands at the origin.
            var copy = Tools.addChild(root, prefab);
            Assert.NotSame(prefab, copy);
            Assert.Same(root.transform, copy.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
            Assert.NotNull(copy.transform.Find("inner"));
            Assert.Equal(Vector3.zero, Tools.addChild(null, prefab).transform.position);

            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(1, 0, 0);
            var child = new GameObject("child");
            child.transform.position = new Vector3(5, 0, 0);
            // Relation keeps the child's position as a local offset: 5 under a parent at 1 gives
            // 6.
            Tools.Relation(child, parent);
            Assert.Equal(new Vector3(6, 0, 0), child.transform.position);

            // To3D puts y into z; To2D keeps x and z.
            Assert.Equal(new Vector3(1, 0, 2), new Vector2(1, 2).To3D());
            Assert.Equal(new Vector2(1, 3), new Vector3(1, 2, 3).To2D());

            // A null Animation gives an empty clip list.
            Assert.Empty(Tools.GetAnimationClips(null));
            var anim = root.AddComponent<Animation>();
            var clip = new AnimationClip();
            anim.AddClip(clip, "run");
            Assert.Equal(new[] { clip }, Tools.GetAnimationClips(anim));
            Assert.Equal("run", Tools.GetAnimationStates(anim)[0].name);

            // Destroying takes effect after the frame, when a, c and the copy are all gone.
            Tools.DestroyAllChilds(root.transform);
            StandIn.Frame();
            Assert.Equal(0, root.transform.childCount);
        }

        // StringPlus appends to the same builder; UrlHelp picks the texture folder per language.
        [Fact]
        public void StringPlusAndUrlHelp()
        {
            StandIn.Reset();
            // A string converts implicitly to StringPlus, and + appends to the same instance and
            // returns it, so a reads xy3.
            StringPlus a = "x";
            var b = a + "y" + 3;
            Assert.Same(a, b);
            Assert.Equal("xy3", (string)a);

            Assert.Equal("scene/m1|config/c|view/v|XML/x|XML/mapdata/d|UI/Atlas/a", string.Join("|", UrlHelp.GetMapUrl("m1"),
                UrlHelp.GetConfigUrl("c"), UrlHelp.GetViewUrl("v"), UrlHelp.GetXMLUrl("x"), UrlHelp.GetMapDataUrl("d"), UrlHelp.GetAtlasUrl("a")));
            // DebugConsts.LanguageVersion is static, so the finally block restores it for other
            // tests; versions 1, 2 and 3 pick the Simple, Traditional and English texture folders.
            int saved = DebugConsts.LanguageVersion;
            try
            {
                DebugConsts.LanguageVersion = 1;
                Assert.Equal("UI/Simple/Texture/Dynamic/t", UrlHelp.GetTextureUrl("t"));
                DebugConsts.LanguageVersion = 2;
                Assert.Equal("UI/Traditional/Texture/Dynamic/t", UrlHelp.GetTextureUrl("t"));
                DebugConsts.LanguageVersion = 3;
                Assert.Equal("UI/English/Texture/Dynamic/t", UrlHelp.GetTextureUrl("t"));
            }
            finally
            {
                DebugConsts.LanguageVersion = saved;
            }
        }

        // ReflectionUtils' type tests and conversions; SafeDictionary keeps the first value.
        [Fact]
        public void ReflectionUtilsAndSafeDictionary()
        {
            StandIn.Reset();
            // FactAttribute carries AttributeUsage, SceneTests carries no Obsolete, and the member
            // overload finds this test's Fact.
            Assert.NotNull(RU.GetAttribute(typeof(Xunit.FactAttribute), typeof(System.AttributeUsageAttribute)));
            Assert.Null(RU.GetAttribute(typeof(SceneTests), typeof(System.ObsoleteAttribute)));
            var m = typeof(SceneTests).GetMethod(nameof(ReflectionUtilsAndSafeDictionary));
            Assert.IsType<Xunit.FactAttribute>(RU.GetAttribute(m, typeof(Xunit.FactAttribute)));
            Assert.True(RU.IsNullableType(typeof(int?)));
            Assert.False(RU.IsNullableType(typeof(int)));
            // Hashtable and IDictionary<,> count as dictionaries and List<int> does not; the
            // interface IEnumerable<int> counts as a generic collection interface but the concrete
            // List<int> does not.
            Assert.True(RU.IsTypeDictionary(typeof(Hashtable)));
            Assert.True(RU.IsTypeDictionary(typeof(IDictionary<string, int>)));
            Assert.False(RU.IsTypeDictionary(typeof(List<int>)));
            Assert.True(RU.IsTypeGenericeCollectionInterface(typeof(IEnumerable<int>)));
            Assert.False(RU.IsTypeGenericeCollectionInterface(typeof(List<int>)));
            // ToNullableType parses 1.5 as a double and passes null through.
            Assert.Equal(1.5, RU.ToNullableType("1.5", typeof(double?)));
            Assert.Null(RU.ToNullableType(null, typeof(double?)));

            var d = new SimpleJson.SafeDictionary<string, int>();
            d.Add("a", 1);
            // A second Add on the same key is ignored without an exception, so a keeps 1 and the
            // enumerator yields that single pair.
            d.Add("a", 2);
            Assert.Equal(1, d["a"]);
            Assert.False(d.TryGetValue("b", out _));
            var e = d.GetEnumerator();
            Assert.True(e.MoveNext() && e.Current.Value == 1 && !e.MoveNext());
        }
    }
}
