// The host: does Unity's part for the game's scripts (paths, platform, screen, layers, the start scene,
// the frame loop), turns each stdin line into a touch and prints the screen whenever it changes.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        double seconds = 60;
        int at = Array.IndexOf(args, "--seconds");
        if (at >= 0) seconds = double.Parse(args[at + 1], CultureInfo.InvariantCulture);

        // Reset points Application.dataPath at the repository's src, so streamingAssetsPath is src/StreamingAssets.
        StandIn.Reset();
        StandIn.persistentDataPath = Path.GetFullPath("persistent");
        Directory.CreateDirectory(StandIn.persistentDataPath);
        StandIn.platform = RuntimePlatform.WindowsPlayer;
        StandIn.screenWidth = 1136;
        StandIn.screenHeight = 640;
        StandIn.SetLayer(8, "NGUI");
        StandIn.SetLayer(9, "Glow11");
        Transform container = BuildScene();

        var taps = new ConcurrentQueue<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) taps.Enqueue(l.Trim()); }) { IsBackground = true }.Start();

        string shown = null;
        StandIn.Run(seconds, () =>
        {
            string tap;
            while (taps.TryDequeue(out tap)) Touch(container, tap);
            string screen = ScreenText();
            if (screen != shown)
            {
                Console.WriteLine("==== screen ====\n" + screen + "================");
                shown = screen;
            }
        });
    }

    // The scene Unity would load: UIRoot/Container_Main, the UI camera, Main Camera and AppStart under a parent.
    static Transform BuildScene()
    {
        GameObject root = new GameObject("UIRoot");
        root.layer = 8;
        root.AddComponent<UIRoot>();
        GameObject container = new GameObject("Container_Main");
        container.layer = 8;
        container.transform.parent = root.transform;
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.layer = 8;
        uiCamera.transform.parent = root.transform;
        Camera camera = uiCamera.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 1;
        camera.nearClipPlane = -10;
        camera.farClipPlane = 10;
        camera.cullingMask = 1 << 8;
        camera.depth = 1;
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>().cullingMask = ~(1 << 8);
        GameObject app = new GameObject("App");
        GameObject start = new GameObject("AppStart");
        start.transform.parent = app.transform;
        start.AddComponent<AppStart>();
        return container.transform;
    }

    // `path` clicks the object at that path under UIRoot/Container_Main, `path=text` sets its UIInput.
    static void Touch(Transform container, string tap)
    {
        if (tap.Length == 0) return;
        int eq = tap.IndexOf('=');
        string path = eq < 0 ? tap : tap.Substring(0, eq);
        Transform target = container.Find(path);
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            Console.WriteLine("(nothing to touch at " + path + ")");
            return;
        }
        UIInput input = target.GetComponent<UIInput>();
        if (eq < 0) UICamera.Notify(target.gameObject, "OnClick", null);
        else if (input == null) Console.WriteLine("(no input field at " + path + ")");
        else input.value = tap.Substring(eq + 1);
    }

    // The text of each active UILabel and of each GUILayout box of the last frame.
    static string ScreenText()
    {
        StringBuilder text = new StringBuilder();
        foreach (UILabel label in Resources.FindObjectsOfTypeAll<UILabel>())
        {
            if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text))
                text.Append(label.name).Append(": ").Append(label.text).Append('\n');
        }
        foreach (string box in StandIn.guiBoxes) text.Append("[").Append(box).Append("]\n");
        return text.ToString();
    }
}
