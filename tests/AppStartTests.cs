using UnityEngine;
using Xunit;

public class AppStartTests
{
    // AppStart on a desktop player (channel 101) in the scene the host builds.
    [Fact]
    public void AppStart_SetsUpTheGame()
    {
        StandIn.Reset();
        Camera[] cameras = TestWorld.Scene();
        GameObject app = new GameObject("AppStart");
        app.transform.parent = new GameObject("App").transform;
        app.AddComponent<AppStart>();
        // Set away from 1, so the check after the frame shows that AppStart restored it.
        Time.timeScale = 0.5f;

        StandIn.Frame();

        Assert.Equal("101", SDK.Instance.GetChannel());
        Assert.NotNull(app.GetComponent<SDKCallback>());
        Assert.NotNull(app.GetComponent<BuglyMgr>());
        Assert.Null(app.GetComponent<ShowFPS>());
        Assert.NotNull(app.GetComponent<TalkingDataMgr>());
        Assert.Same(cameras[0], CameraMgr.Instance.MainCamera);
        Assert.Same(cameras[1], CameraMgr.Instance.UICamera);
        Assert.NotNull(GameObject.Find("Engine").GetComponent<Engine>());
        Assert.Same(GameObject.Find("Engine").GetComponent<Engine>(), Engine.instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Null(app.GetComponent<AppStart>());

        // The quit destroys everything: TalkingDataMgr ends its session.
        TalkingDataGA.calls.Clear();
        Application.Quit();
        StandIn.Run(1);
        Assert.Equal(new[] { "OnEnd()" }, TalkingDataGA.calls);
    }
}
