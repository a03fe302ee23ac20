using System.Collections.Generic;
using DynamicShadowProjector;
using LuaFramework;
using MTween;
using UnityEngine;
using Xunit;

// The Lua bindings, through the LuaManager registered as Engine does.
public class BindingTests
{
    static LuaManager NewLua()
    {
        // Resetting first clears the objects, input and prefs an earlier test left behind; static
        // game fields such as LanguageData.mLanguageData survive it.
        StandIn.Reset();
        LuaManager m = TestWorld.Lua();
        m.gameObject.AddComponent<Engine>();
        return m;
    }

    // The message pcall sees for the statement, or null when it runs.
    static string Err(LuaManager m, string statement)
    {
        // When ok is true, "not ok and e" is false and "or nil" leaves err nil; when it is false,
        // err is the message e. The global err is overwritten on every call.
        m.DoString("local ok, e = pcall(function() " + statement + " end) err = not ok and e or nil");
        return (string)m.lua["err"];
    }

    static double N(LuaManager m, string name)
    {
        // Numbers come back from the bridge as double; a nil global unboxes from null and throws
        // NullReferenceException.
        return (double)m.lua[name];
    }

    static Renderer NewRenderer(string name)
    {
        GameObject go = new GameObject(name);
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        return r;
    }

    [Fact]
    public void FollowTargetSetsTargetAndOffset()
    {
        LuaManager m = NewLua();
        FollowTarget ft = new GameObject("follower").AddComponent<FollowTarget>();
        ft.transform.position = new Vector3(1, 2, 3);
        Transform target = new GameObject("target").transform;
        target.position = new Vector3(0, 2, 0);
        m.lua["ft"] = ft;
        m.lua["tgt"] = target;

        // A bare SetTarget leaves a zero offset and puts the follower on the target at (0, 2, 0)
        // without any frame running.
        m.DoString("ft:SetTarget(tgt) same = ft.Target == tgt local o = ft.offset zero = o.x + o.y + o.z");
        Assert.True((bool)m.lua["same"]);
        Assert.Equal(0, N(m, "zero"));
        Assert.Equal(new Vector3(0, 2, 0), ft.transform.position);

        target.position = Vector3.zero;
        // With true, the offset keeps the current gap, follower (0, 2, 0) minus target (0, 0, 0),
        // so its y is 2; the Lua table is then converted to the Vector3 the field holds.
        m.DoString("ft:SetTarget(tgt, true) rel = ft.offset.y ft.offset = {x = 1, y = 0, z = 5}");
        Assert.Equal(2, N(m, "rel"));
        Assert.Equal(new Vector3(1, 0, 5), ft.offset);

        // Target can be read from Lua but not written, so the assignment fails and the target set
        // earlier stays.
        Assert.EndsWith("Target cannot be assigned: no setter of that name", Err(m, "ft.Target = tgt"));
        Assert.Same(target, ft.Target);
        Assert.Equal("invalid arguments to method: FollowTarget.SetTarget", Err(m, "ft:SetTarget()"));
        // offset is an instance field, so reading it through the type table fails as an index on
        // nil.
        Assert.Equal("attempt to index offset on a nil value", Err(m, "return FollowTarget.offset"));
    }

    [Fact]
    public void InterActiveFindsTheGroundBelow()
    {
        LuaManager m = NewLua();
        InterActive ia = new GameObject("hero").AddComponent<InterActive>();
        ia.transform.position = new Vector3(0, 4, 0);
        // The box keeps the default size 1, so placed at y 1 it spans y 0.5 to 1.5.
        new GameObject("ground").AddComponent<BoxCollider>().transform.position = new Vector3(0, 1, 0);
        m.lua["ia"] = ia;

        // The default distance 3 reaches the ground's top at 1.5; a distance of 1 does not, and the own height comes back.
        m.DoString("near = ia:checkGround() short = ia:checkGround(1)");
        Assert.Equal(1.5, N(m, "near"), 4);
        Assert.Equal(4, N(m, "short"), 4);
        Assert.Equal("invalid arguments to method: InterActive.checkGround", Err(m, "ia:checkGround(1, 2)"));
    }

    [Fact]
    public void LanguageDataLooksUpTexts()
    {
        LuaManager m = NewLua();
        // "a\\nb" holds a backslash and an n; GetText gives back a real line break, as the first
        // check below shows.
        Dictionary<string, string> table = new Dictionary<string, string> { { "hi", "a\\nb" }, { "k", "v" } };
        Dictionary<string, string> other = new Dictionary<string, string> { { "x", "y" } };
        LanguageData.mLanguageData = table;
        m.lua["other"] = other;

        m.DoString(@"t = LanguageData.GetText('hi') miss = LanguageData.GetText('no key')
            c = LanguageData.GetConentByID('@@k@@') idx = LanguageData.GetIndex('a@@@b@@')
            n = #idx second = idx[1] v = LanguageData.mLanguageData.k
            LanguageData.mLanguageData = other");
        Assert.Equal("a\nb", m.lua["t"]);
        Assert.Equal("no key", m.lua["miss"]);
        Assert.Equal("v", m.lua["c"]);
        // "@@" starts at indexes 1, 2 and 5 of 'a@@@b@@' when overlaps are counted, which is the
        // list expected; Lua's # gives its count, 3.
        Assert.Equal(new List<int> { 1, 2, 5 }, (List<int>)m.lua["idx"]);
        Assert.Equal(3, N(m, "n"));
        // idx[1] is the second entry because C# lists are indexed from 0 in Lua.
        Assert.Equal(2, N(m, "second"));
        Assert.Equal("v", m.lua["v"]);
        Assert.Same(other, LanguageData.mLanguageData);

        Assert.Equal("0 arguments given, 1 expected", Err(m, "LanguageData.GetText()"));
        // A number cannot be converted to the field's Dictionary type.
        Assert.StartsWith("argument 2: ", Err(m, "LanguageData.mLanguageData = 5"));
        // The field is static and Reset does not touch it, so it is emptied here for later tests.
        LanguageData.mLanguageData = new Dictionary<string, string>();
    }

    [Fact]
    public void LoadTexItemShowsAndReleasesTexture()
    {
        LuaManager m = NewLua();
        Renderer r1 = NewRenderer("a"), r2 = NewRenderer("b");
        List<LoadTex> texList = new List<LoadTex> { r1.gameObject.AddComponent<LoadTex>(), r2.gameObject.AddComponent<LoadTex>() };
        Texture2D tex = new Texture2D(4, 4);
        m.lua["texList"] = texList;
        m.lua["tex"] = tex;

        // item.list takes the C# list itself, not a copy, as the Same check shows; SetTex turns
        // isLoaded from false to true.
        m.DoString(@"item = LoadTexItem.New() item.path = 'tex/a' item.minDistance = 2.5 item.list = texList
            before = item.isLoaded item:SetTex(tex) loaded = item.isLoaded");
        LoadTexItem item = (LoadTexItem)m.lua["item"];
        Assert.Equal("tex/a", item.path);
        Assert.Equal(2.5f, item.minDistance);
        Assert.Same(texList, item.list);
        Assert.False((bool)m.lua["before"]);
        Assert.True((bool)m.lua["loaded"]);
        Assert.Same(tex, r1.sharedMaterial.mainTexture);
        Assert.Same(tex, r2.sharedMaterial.mainTexture);

        // ReleaseTex clears both textures and isLoaded but leaves path, minDistance and the
        // two-entry list as they were; isLoaded can also be written from Lua.
        m.DoString("item:ReleaseTex() after = item.isLoaded p = item.path d = item.minDistance n = #item.list");
        Assert.Null(r1.sharedMaterial.mainTexture);
        Assert.Null(r2.sharedMaterial.mainTexture);
        Assert.False((bool)m.lua["after"]);
        Assert.Equal("tex/a", m.lua["p"]);
        Assert.Equal(2.5, N(m, "d"));
        Assert.Equal(2, N(m, "n"));
        m.DoString("item.isLoaded = true");
        Assert.True(item.isLoaded);

        Assert.Equal("invalid arguments to ctor method: LoadTexItem.New", Err(m, "LoadTexItem.New(1)"));
        // In the colon call item is argument 1, so the wrong list is argument 2.
        Assert.StartsWith("argument 2: UnityEngine.Texture2D wanted", Err(m, "item:SetTex(texList)"));
    }

    /// <summary>
    /// Builds an item whose LoadTex objects all take its path as their GameObject name and sit on
    /// the x axis at the given positions, in order.
    /// </summary>
    static LoadTexItem Item(string path, params float[] xs)
    {
        LoadTexItem item = new LoadTexItem();
        item.path = path;
        foreach (float x in xs)
        {
            LoadTex t = new GameObject(path).AddComponent<LoadTex>();
            t.transform.position = new Vector3(x, 0, 0);
            item.list.Add(t);
        }
        return item;
    }

    [Fact]
    public void LoadTexMgrFindsItemsAndSortsNearestFirst()
    {
        LuaManager m = NewLua();
        LoadTexMgr mgr = new GameObject("texmgr").AddComponent<LoadTexMgr>();
        // far has one texture at x 10, near has two at x -20 and 1, and mid has one at x -5.
        LoadTexItem far = Item("far", 10), near = Item("near", -20, 1), mid = Item("mid", -5);
        mgr.list.AddRange(new[] { far, near, mid });

        // The manager is found from its GameObject's name 'texmgr' and the item from its path; a
        // name or path that matches nothing gives nil.
        m.DoString(@"mgr = LoadTexMgr.GetLoadTexMgrCompoent('texmgr') none = LoadTexMgr.GetLoadTexMgrCompoent('nothing')
            it = mgr:GetLoadTexItem('mid') noItem = mgr:GetLoadTexItem('x')
            mgr:Sort({x = 0, y = 0, z = 0}) first = mgr.list[0].path");
        Assert.Same(mgr, m.lua["mgr"]);
        Assert.Null(m.lua["none"]);
        Assert.Same(mid, m.lua["it"]);
        Assert.Null(m.lua["noItem"]);
        // Sorting from the origin gives each item the distance to its nearest texture, near
        // min(20, 1) = 1, mid 5 and far 10, and orders the items by it; Lua's list[0] is the first
        // entry.
        Assert.Equal(new[] { near, mid, far }, mgr.list);
        Assert.Equal(new[] { 1f, 5f, 10f }, mgr.list.ConvertAll(i => i.minDistance));
        Assert.Equal("near", m.lua["first"]);

        // A table converts to Vector3 but a number does not.
        Assert.Equal("argument 2: Vector3 wanted, number given", Err(m, "mgr:Sort(5)"));
    }

    [Fact]
    public void MacroDefinitionTellsThePlatform()
    {
        LuaManager m = NewLua();
        var cases = new (RuntimePlatform, int, int, string)[]
        {
            (RuntimePlatform.WindowsEditor, 1136, 640, "E"), (RuntimePlatform.OSXEditor, 1136, 640, "E"),
            (RuntimePlatform.WindowsPlayer, 1136, 640, ""), (RuntimePlatform.Android, 2436, 1125, "A"),
            (RuntimePlatform.IPhonePlayer, 1136, 640, "I"), (RuntimePlatform.IPhonePlayer, 1125, 2436, "IX"),
        };
        // Platform and screen size are written straight into StandIn between runs of the same
        // chunk, with no reset.
        foreach (var (platform, w, h, expected) in cases)
        {
            StandIn.platform = platform;
            StandIn.screenWidth = w;
            StandIn.screenHeight = h;
            m.DoString(@"r = (MacroDefinition.IsEditor() and 'E' or '') .. (MacroDefinition.IsAndroid() and 'A' or '')
                .. (MacroDefinition.IsIOS() and 'I' or '') .. (MacroDefinition.IsIPX() and 'X' or '')");
            Assert.Equal(expected, m.lua["r"]);
        }
        m.DoString("o = MacroDefinition.New()");
        Assert.IsType<MacroDefinition>(m.lua["o"]);

        // The colon passes the MacroDefinition table as an argument to a static method that takes
        // none.
        Assert.Equal("1 arguments given, 0 expected", Err(m, "MacroDefinition:IsIOS()"));
        Assert.Equal("invalid arguments to ctor method: MacroDefinition.New", Err(m, "MacroDefinition.New(1)"));
    }

    [Fact]
    public void ManagerComparesLikeUnityObjects()
    {
        LuaManager m = NewLua();
        Manager other = new GameObject("other").AddComponent<Manager>();
        Manager third = new GameObject("third").AddComponent<Manager>();
        m.lua["a"] = m;
        // b is the same LuaManager fetched back through AppFacade under the name LuaScriptMgr, so
        // a == b compares one object with itself.
        m.lua["b"] = AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr");
        m.lua["o"] = other;
        m.lua["t"] = third;

        m.DoString("same = a == b diff = a == o s = tostring(a)");
        Assert.True((bool)m.lua["same"]);
        Assert.False((bool)m.lua["diff"]);
        Assert.Contains("Engine", (string)m.lua["s"]);

        // The GameObjects are destroyed immediately, while the C# references other and third stay
        // non-null.
        Object.DestroyImmediate(other.gameObject);
        Object.DestroyImmediate(third.gameObject);
        m.lua["gone"] = other;
        // From Lua both behave like destroyed Unity objects: each equals nil, and the two equal
        // each other, just as Object's == treats any two destroyed objects as equal.
        m.DoString("goneNil = gone == nil bothGone = o == t");
        Assert.True((bool)m.lua["goneNil"]);
        Assert.True((bool)m.lua["bothGone"]);

        // Calling __eq directly with one operand is checked against its two parameters.
        Assert.Equal("1 arguments given, 2 expected", Err(m, "return Manager.__eq(a)"));
    }

    [Fact]
    public void ValueTweenerRunsFromLua()
    {
        LuaManager m = NewLua();
        Transform tr = new GameObject("tweened").transform;
        m.lua["tr"] = tr;
        m.lua["pingPong"] = EN_TweenerPlayMode.LimitNumberPingPong;

        // old is created first with the extra false argument, then t on the same transform; t's
        // fields are set from Lua, one taking a Lua function wrapped as EventValueChange and
        // start_call_back a plain function.
        m.DoString(@"vals = {}
            f = MTween.ValueTweener.EventValueChange(function(v) vals[#vals + 1] = v end)
            old = MTween.ValueTweener.CreateValueTweener(tr, 1, f, false)
            t = MTween.ValueTweener.CreateValueTweener(tr, 0.5, f)
            t.startValue = 10 t.speed = 2 t.addSpeed = 0 t.duration = 0.5 t.startDelay = 0.1 t.overStay = 0.2
            t.play_mode = pingPong t.limit_number = 2 t.ignore_time_scale = false t.OnValueChange = f
            t.start_call_back = function() started = #vals end
            read = string.format('%g %g %g %g %g %g %d %s %s %s', t.startValue, t.speed, t.addSpeed, t.duration, t.startDelay,
                t.overStay, t.limit_number, t.ignore_time_scale, t.play_mode == pingPong, t.OnValueChange == f)
            t:Open()");
        // %g prints six significant digits, so the float fields read back as 0.5, 0.1 and 0.2
        // rather than in their widened double forms.
        Assert.Equal("10 2 0 0.5 0.1 0.2 2 false true true", m.lua["read"]);
        ValueTweener t = (ValueTweener)m.lua["t"];
        Assert.Equal(EN_TweenerPlayMode.LimitNumberPingPong, t.play_mode);

        // The newer tweener cleared the older one; the start came after the delay, before any value, and the values reach Lua.
        StandIn.Frames(6);
        // At 30 frames a second, six frames are 0.2 s, past the 0.1 s start delay; started holds
        // #vals at the start call, which is 0, and the first value lies between startValue 10 and
        // 11.
        Assert.Equal(new[] { t }, tr.GetComponents<ValueTweener>());
        m.DoString("first = vals[1]");
        Assert.Equal(0, N(m, "started"));
        Assert.InRange(N(m, "first"), 10, 11);

        m.DoString("t:Kill()");
        // One frame runs before the check, which is enough for any Object.Destroy mark to take
        // effect, since StandIn.Frame removes marked objects after LateUpdate.
        StandIn.Frame();
        Assert.Empty(tr.GetComponents<ValueTweener>());

        Assert.Equal("invalid arguments to method: MTween.ValueTweener.CreateValueTweener", Err(m, "MTween.ValueTweener.CreateValueTweener(tr)"));
        Assert.Equal("attempt to index speed on a nil value", Err(m, "return MTween.ValueTweener.speed"));
    }

    [Fact]
    public void LabelEffectEnum()
    {
        LuaManager m = NewLua();
        // The enum's members are read through the UILabel.Effect table, and IntToEnum turns an
        // integer into a value that compares with them.
        m.DoString(@"e = UILabel.Effect a, b, c, d = e.None, e.Shadow, e.Outline, e.Outline8
            same = e.IntToEnum(2) == e.Outline other = e.IntToEnum(1) == e.Outline");
        Assert.Equal(new object[] { UILabel.Effect.None, UILabel.Effect.Shadow, UILabel.Effect.Outline, UILabel.Effect.Outline8 },
            new[] { m.lua["a"], m.lua["b"], m.lua["c"], m.lua["d"] });
        Assert.True((bool)m.lua["same"]);
        Assert.False((bool)m.lua["other"]);
        // Neither a field of an enum value nor an enum member can be assigned from Lua.
        Assert.EndsWith("x cannot be assigned: no setter of that name", Err(m, "UILabel.Effect.None.x = 1"));
        Assert.EndsWith("None cannot be assigned: no setter of that name", Err(m, "UILabel.Effect.None = 5"));
        // Reading the member again after the refused write still gives the enum value.
        m.DoString("a = UILabel.Effect.None");
        Assert.Equal(UILabel.Effect.None, m.lua["a"]);
    }

    [Fact]
    public void UIModelFollowsPanelOrder()
    {
        LuaManager m = NewLua();
        UIPanel panel = new GameObject("panel").AddComponent<UIPanel>();
        panel.sortingOrder = 10;
        UIModel model = new GameObject("model").AddComponent<UIModel>();
        List<Renderer> list = new List<Renderer> { NewRenderer("r1"), NewRenderer("r2") };
        m.lua["model"] = model;
        m.lua["panel"] = panel;
        m.lua["list"] = list;

        // The Lua table {1, 3} becomes the int array field; UpdateDrawCall adds each entry to the
        // panel's sortingOrder of 10, which gives the renderers 11 and 13. sortOrders[1] is 3
        // because arrays are indexed from 0 in Lua.
        m.DoString("model.mrList = list model.sortOrders = {1, 3} model:UpdateDrawCall(panel) n = #model.mrList so = model.sortOrders[1]");
        Assert.Same(list, model.mrList);
        Assert.Equal(new[] { 1, 3 }, model.sortOrders);
        Assert.Equal(11, list[0].sortingOrder);
        Assert.Equal(13, list[1].sortingOrder);
        Assert.Equal(2, N(m, "n"));
        Assert.Equal(3, N(m, "so"));

        // The colon makes model argument 1, so the model passed where a UIPanel is wanted is
        // argument 2.
        Assert.Equal("argument 2: UIPanel wanted, UIModel given", Err(m, "model:UpdateDrawCall(model)"));
    }

    [Fact]
    public void DrawTargetObjectVariablesAndMethods()
    {
        LuaManager m = NewLua();
        DrawTargetObject d = new GameObject("shadow").AddComponent<DrawTargetObject>();
        Transform body = new GameObject("hero").transform;
        Transform dir = new GameObject("dir").transform;
        Material mat = new Material(Shader.Find("Shadow"));
        mat.name = "shadowMat";
        DrawTargetObject.ReplaceShader[] shaders = new DrawTargetObject.ReplaceShader[2];
        m.lua["d"] = d;
        m.lua["tgt"] = body;
        m.lua["dir"] = dir;
        m.lua["mat"] = mat;
        m.lua["shaders"] = shaders;
        m.lua["axis"] = (DrawTargetObject.TextureAlignment)2;
        m.lua["late"] = (DrawTargetObject.UpdateFunction)1;

        // layerMask accepts the plain number 257 and converts it, unlike the enum fields, which
        // reject a number, as the error at the end shows. A three-entry Lua table then replaces
        // the array with a new one of length 3.
        m.DoString(@"d.target = tgt d.targetDirection = dir d.renderChildren = true d.layerMask = 257
            d.textureAlignment = axis d.updateFunction = late d.followTarget = true d.shadowShader = mat
            d.replacementShaders = shaders same = d.replacementShaders == shaders
            read = string.format('%s %s %s %s %s %s %s %s', d.target == tgt, d.targetDirection == dir, d.renderChildren,
                d.layerMask, d.textureAlignment == axis, d.updateFunction == late, d.followTarget, d.shadowShader == mat)
            d.replacementShaders = {shaders[0], shaders[1], shaders[0]} n = #d.replacementShaders");
        // same was read before the table replaced the array, so it shows that the C# array
        // assigned from Lua reads back equal to itself.
        Assert.True((bool)m.lua["same"]);
        Assert.Equal(3, N(m, "n"));
        Assert.Equal(3, d.replacementShaders.Length);
        Assert.Equal("true true true 257 true true true true", m.lua["read"]);
        Assert.Equal(257, d.layerMask.value);
        Assert.Equal((DrawTargetObject.TextureAlignment)2, d.textureAlignment);
        Assert.Equal((DrawTargetObject.UpdateFunction)1, d.updateFunction);

        m.DoString("d:SetCommandBufferDirty() d:UpdateCommandBuffer() d:UpdateMaterial(mat) d:UpdateTransform()");
        // calls records each method in the order it ran, with UpdateMaterial adding the material's
        // name.
        Assert.Equal(new[] { "SetCommandBufferDirty", "UpdateCommandBuffer", "UpdateMaterial shadowMat", "UpdateTransform" }, d.calls);

        // For an instance method the count includes self: d and 1 are given where only d is
        // expected, unlike the static MacroDefinition:IsIOS() above, which expects 0.
        Assert.Equal("2 arguments given, 1 expected", Err(m, "d:UpdateTransform(1)"));
        Assert.StartsWith("argument 2: DynamicShadowProjector.DrawTargetObject+TextureAlignment wanted", Err(m, "d.textureAlignment = 1"));
        Assert.Equal("attempt to index layerMask on a nil value", Err(m, "return DynamicShadowProjector.DrawTargetObject.layerMask"));
    }
}
