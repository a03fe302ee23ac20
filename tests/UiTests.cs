/*
 * Tests the joystick, UIFold, IPXAdaptation, UISliderSprites and ShowFPS. Each test calls
 * StandIn.Reset and builds its objects directly. It then drives them by setting StandIn's touches,
 * platform or screen size and stepping frames. Finally it checks positions, anchors, sprite names,
 * or the text that StandIn.guiBoxes collected.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class UiTests
{
    /// <summary>
    /// Checks within 0.01 but prints only x and y on failure, so a mismatch in z, as in a direction
    /// vector, shows no difference in the message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected.x + "," + expected.y + " got " + actual.x + "," + actual.y);
    }

    /// <summary>
    /// Replaces all touches with one finger-0 touch and steps a single frame so the joystick sees
    /// it.
    /// </summary>
    static void Touch(float x, float y, TouchPhase phase)
    {
        StandIn.touches.Clear();
        StandIn.touches.Add(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
        StandIn.Frame();
    }

    /// <summary>
    /// Layer 8 matches the joystick test camera's culling mask 1 &lt;&lt; 8.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.layer = 8;
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // Screen 1136x640 seen 1:1 by the UI camera, so UI units are screen pixels minus (568, 320).
    [Fact]
    public void JoystickFollowsTheTouchInItsAreaOnly()
    {
        StandIn.Reset();
        // These statics outlive a test, so they are cleared before use.
        MeMoveControl.direction = Vector3.zero;
        MeMoveControl.isCanMove = false;
        NGUIJoystick.IsPressed = false;
        Camera cam = new GameObject("UICamera").AddComponent<Camera>();
        cam.orthographic = true;
        // Size 320 makes the 640-pixel height span 640 units, the 1:1 mapping the comment above
        // relies on.
        cam.orthographicSize = 320;
        cam.nearClipPlane = -10;
        cam.farClipPlane = 10;
        cam.cullingMask = 1 << 8;
        GameObject rocker = Ui("rocker", null, -400, -180);
        rocker.AddComponent<UISprite>().width = 200;
        GameObject thumb = Ui("thumb", rocker.transform, 0, 0);
        thumb.AddComponent<UISprite>().width = 124;
        thumb.AddComponent<BoxCollider>().size = new Vector3(124, 124, 1);
        NGUIJoystick stick = thumb.AddComponent<NGUIJoystick>();
        stick.rockerTr = rocker.transform;
        Ui("button", null, -300, 100).AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        StandIn.Frame();

        // (170, 140) maps to (-398, -180), inside the 124-unit collider centred on the thumb at
        // (-400, -180).
        Touch(170, 140, TouchPhase.Began);               // on the thumb's own collider
        Assert.True(NGUIJoystick.IsPressed);
        // (330, 260) maps to (-238, -60), about 202 units from the base at (-400, -180), so the
        // base moves to the touch.
        Touch(330, 260, TouchPhase.Moved);               // farther than the radius (100): the base jumps there
        Near(new Vector3(-238, -60, 0), rocker.transform.localPosition);
        // (390, 340) maps to (-178, 20), which is (60, 80) from the base, length 100. The thumb is
        // scaled to length 50, giving (30, 40). The direction is (60, 80) / 100, with y placed in
        // z.
        Touch(390, 340, TouchPhase.Moved);               // 100 px away: travel capped at (200 - 100) / 2
        Near(new Vector3(30, 40, 0), thumb.transform.localPosition);
        Near(new Vector3(0.6f, 0, 0.8f), MeMoveControl.direction);
        Assert.True(MeMoveControl.isCanMove);

        Touch(390, 340, TouchPhase.Ended);
        Assert.False(NGUIJoystick.IsPressed);
        Near(Vector3.zero, thumb.transform.localPosition);
        Near(new Vector3(-400, -180, 0), rocker.transform.localPosition);
        Near(Vector3.zero, MeMoveControl.direction);

        // (268, 420) maps to (-300, 100), the centre of the button's 100-unit collider, so the
        // press goes to the button and the later move is ignored.
        Touch(268, 420, TouchPhase.Began);               // inside the area, but on the button
        Touch(300, 400, TouchPhase.Moved);
        Assert.False(NGUIJoystick.IsPressed);
        Near(Vector3.zero, MeMoveControl.direction);
        Near(Vector3.zero, thumb.transform.localPosition);
        // Cleared so later tests start with no touch.
        StandIn.touches.Clear();
    }

    [Fact]
    public void FoldMovesAnchorsBothWaysAndCallsBackOnce()
    {
        StandIn.Reset();
        GameObject panel = new GameObject("panel");
        UIWidget frame = panel.AddComponent<UIWidget>();
        frame.width = 400;
        frame.height = 200;
        GameObject child = new GameObject("child");
        child.transform.parent = panel.transform;
        UISprite sprite = child.AddComponent<UISprite>();
        // Inside the 400 x 200 panel these insets give a 380 x 180 sprite.
        sprite.leftAnchor.absolute = 10;
        sprite.rightAnchor.absolute = -10;
        sprite.topAnchor.absolute = -10;
        sprite.bottomAnchor.absolute = 10;
        GameObject holder = new GameObject("fold");
        // The holder stays inactive while data is added, so OnEnable runs after the data exists.
        holder.SetActive(false);
        UIFold fold = holder.AddComponent<UIFold>();
        fold.datas.Add(new UIFold.FoldData { widget = sprite, offset = new Vector2(100, 50) });
        holder.SetActive(true);                          // OnEnable takes the anchors as the normal ones
        int calls = 0;

        fold.SetCallBack(() => calls++);
        fold.FoldOpen();
        // Four frames leave the left anchor between its end values, with the callback not yet run.
        StandIn.Frames(4);
        Assert.InRange(sprite.leftAnchor.absolute, 11, 109);
        Assert.Equal(0, calls);
        StandIn.Frames(20);
        // Each anchor moves by the offset: left 10 + 100 = 110, right -10 + 100 = 90, top -10 + 50
        // = 40, bottom 10 + 50 = 60. So the sprite shifts by (100, 50) and keeps its 380 x 180
        // size.
        Assert.Equal(new[] { 110, 90, 40, 60 }, new[] { sprite.leftAnchor.absolute, sprite.rightAnchor.absolute, sprite.topAnchor.absolute, sprite.bottomAnchor.absolute });
        Near(new Vector3(100, 50, 0), child.transform.localPosition);
        Assert.Equal(380, sprite.width);
        Assert.Equal(180, sprite.height);
        Assert.Equal(1, calls);

        fold.FoldResume();                               // the callback was used up
        StandIn.Frames(20);
        Assert.Equal(10, sprite.leftAnchor.absolute);
        Assert.Equal(10, sprite.bottomAnchor.absolute);
        Near(Vector3.zero, child.transform.localPosition);
        Assert.Equal(1, calls);

        // Set again because the earlier callback was used up.
        fold.SetCallBack(() => calls++);
        fold.FoldOpenReversed();                         // jumps to folded without calling back, then opens
        Assert.Equal(110, sprite.leftAnchor.absolute);
        Assert.Equal(1, calls);
        StandIn.Frames(20);
        Assert.Equal(10, sprite.leftAnchor.absolute);
        Assert.Equal(2, calls);

        // Unscaled time counts from FoldOpen, so the delay holds however long the fold stood still.
        fold.ignoreTimeScale = true;
        fold.delayTime = 0.3f;
        // 400 ms is longer than the 0.3 s delay, so the unmoved anchor one frame after FoldOpen
        // shows the delay started there.
        System.Threading.Thread.Sleep(400);
        fold.FoldOpen();
        StandIn.Frame();
        Assert.Equal(10, sprite.leftAnchor.absolute);
    }

    static UIWidget ShiftedWidget(IPXAdaptation.AnchorType type)
    {
        GameObject go = new GameObject("w");
        // Inactive while the anchors and type are set, so the shift applied on activation sees
        // them.
        go.SetActive(false);
        UIWidget w = go.AddComponent<UIWidget>();
        w.leftAnchor.absolute = 20;
        w.rightAnchor.absolute = -20;
        go.AddComponent<IPXAdaptation>().anchorType = type;
        go.SetActive(true);
        return w;
    }

    [Fact]
    public void IphoneXShiftsBothAnchorsOnce()
    {
        StandIn.Reset();
        StandIn.platform = RuntimePlatform.IPhonePlayer;
        StandIn.screenWidth = 2436;
        StandIn.screenHeight = 1125;
        UIWidget left = ShiftedWidget(IPXAdaptation.AnchorType.LEFT);
        // On this screen LEFT moves both anchors by 70: 20 to 90 and -20 to 50. RIGHT moves both
        // by -70.
        Assert.Equal(new[] { 90, 50 }, new[] { left.leftAnchor.absolute, left.rightAnchor.absolute });
        // Re-enabling must not shift the anchors again.
        left.gameObject.SetActive(false);
        left.gameObject.SetActive(true);
        Assert.Equal(new[] { 90, 50 }, new[] { left.leftAnchor.absolute, left.rightAnchor.absolute });
        UIWidget right = ShiftedWidget(IPXAdaptation.AnchorType.RIGHT);
        Assert.Equal(new[] { -50, -90 }, new[] { right.leftAnchor.absolute, right.rightAnchor.absolute });

        StandIn.screenWidth = 1136;                      // iOS, but not iPhone X proportions
        StandIn.screenHeight = 640;
        Assert.Equal(20, ShiftedWidget(IPXAdaptation.AnchorType.LEFT).leftAnchor.absolute);
        StandIn.Reset();                                 // iPhone X proportions, but a desktop player
        StandIn.screenWidth = 2436;
        StandIn.screenHeight = 1125;
        Assert.Equal(20, ShiftedWidget(IPXAdaptation.AnchorType.LEFT).leftAnchor.absolute);
    }

    [Fact]
    public void SliderSpritesPickTheSpriteForTheRange()
    {
        StandIn.Reset();
        GameObject bar = new GameObject("bar");
        UISlider slider = bar.AddComponent<UISlider>();
        UISliderSprites sprites = bar.AddComponent<UISliderSprites>();
        sprites.sprite = new GameObject("fg").AddComponent<UISprite>();
        sprites.spriteName = new[] { "red", "yellow", "green" };
        sprites.range = new[] { 0.3f, 0.7f };
        List<string> seen = new List<string>();
        // With thresholds 0.3 and 0.7, a value equal to a threshold keeps the lower sprite: 0.2
        // and 0.3 give red, 0.5 yellow, 0.9 green. A frame runs after each change so the sprite
        // updates.
        foreach (float v in new[] { 0.2f, 0.3f, 0.5f, 0.9f })
        {
            slider.value = v;
            StandIn.Frame();
            seen.Add(sprites.sprite.spriteName);
        }
        Assert.Equal(new[] { "red", "red", "yellow", "green" }, seen);
    }

    [Fact]
    public void ShowFpsShowsTheSmoothedFrameTime()
    {
        StandIn.Reset();
        new GameObject("fps").AddComponent<ShowFPS>();
        // After 120 frames the smoothed time has settled at 33.3 ms, shown with the matching rate
        // of 30.
        StandIn.Frames(120);
        Assert.Contains("：33.3 ms (30 帧每秒)", StandIn.guiBoxes);

        Application.targetFrameRate = 60;
        StandIn.Frames(11);                              // shown at least once since, still on the way down
        // Reads back the shown ms and rate. 17..33 lies strictly between the two settled values,
        // so it catches the smoothing midway, and the rate must agree with 1000 / ms to within
        // one.
        Match m = Regex.Match(string.Join("|", StandIn.guiBoxes), "：([0-9.]+) ms \\(([0-9]+) 帧每秒\\)");
        float ms = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
        Assert.InRange(ms, 17f, 33f);
        Assert.InRange(float.Parse(m.Groups[2].Value), 1000 / ms - 1, 1000 / ms + 1);
        // 120 more frames settle at 16.7 ms and 60.
        StandIn.Frames(120);
        Assert.Contains("：16.7 ms (60 帧每秒)", StandIn.guiBoxes);
    }
}
