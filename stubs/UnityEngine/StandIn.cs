// The engine stand-in's own API (not Unity's): world reset, settings Unity has no setter for, the frame loop, input, records.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<Object> objects = new List<Object>();
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<int, string> layers = new Dictionary<int, string>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<int> buttons = new List<int>(), lastButtons = new List<int>(), buttonsDown = new List<int>();
        internal static readonly List<KeyCode> keys = new List<KeyCode>(), lastKeys = new List<KeyCode>(), keysDown = new List<KeyCode>();
        internal static double time;
        internal static float deltaTime;
        internal static int frameCount;
        static readonly string tempRoot = Path.Combine(Path.GetTempPath(), "standin_" + Environment.ProcessId + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));

        public static string dataPath, persistentDataPath, temporaryCachePath;
        public static RuntimePlatform platform;
        public static int screenWidth, screenHeight;
        public static bool quit;
        public static Vector3 mousePosition;
        public static List<Touch> touches = new List<Touch>();
        public static List<string> deviceCalls = new List<string>();
        public static Dictionary<string, object> deviceAnswers = new Dictionary<string, object>();
        public static List<string> openedUrls = new List<string>();
        public static List<string> guiBoxes = new List<string>();
        public static int drawnLines;

        static StandIn()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                if (Directory.Exists(tempRoot))
                    Directory.Delete(tempRoot, true);
            };
            Reset();
        }

        public static void Reset()
        {
            DestroyAll();
            coroutines.Clear();
            time = 0;
            deltaTime = 0;
            frameCount = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            Application.runInBackground = false;
            Screen.sleepTimeout = 0;
            mousePosition = Vector3.zero;
            foreach (var list in new[] { buttons, lastButtons, buttonsDown })
                list.Clear();
            foreach (var list in new[] { keys, lastKeys, keysDown })
                list.Clear();
            touches = new List<Touch>();
            deviceCalls = new List<string>();
            deviceAnswers = new Dictionary<string, object>();
            openedUrls = new List<string>();
            guiBoxes = new List<string>();
            drawnLines = 0;
            quit = false;
            platform = RuntimePlatform.WindowsPlayer;
            screenWidth = 1136;
            screenHeight = 640;
            layers.Clear();
            SetLayer(8, "NGUI");
            SetLayer(9, "Glow11");
            if (dataPath == null)
                dataPath = RepoSrc();
            // Emptied on every Reset, so saved files and PlayerPrefs never carry over between
            // resets or runs, unlike a Unity player's persistent data path.
            persistentDataPath = Fresh(Path.Combine(tempRoot, "persistent"));
            temporaryCachePath = Fresh(Path.Combine(tempRoot, "cache"));
            PlayerPrefs.Load();
        }

        // What a player's quit does: every object is destroyed, so OnDestroy runs.
        static void DestroyAll()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                    go.DestroyNow();
            }
            foreach (Object o in objects.ToArray())
                o.DestroyNow();
        }

        static string Fresh(string dir)
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir.Replace('\\', '/');
        }

        // The repository's src, found from where this file was compiled (stubs/UnityEngine).
        static string RepoSrc([CallerFilePath] string path = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src")).Replace('\\', '/');
        }

        public static void SetLayer(int layer, string name)
        {
            layers[layer] = name;
        }

        public static void SetMouseButton(int button, bool down)
        {
            Set(buttons, button, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Set(keys, key, down);
        }

        static void Set<T>(List<T> held, T item, bool down)
        {
            if (!down)
                held.Remove(item);
            else if (!held.Contains(item))
                held.Add(item);
        }

        static void Edges<T>(List<T> held, List<T> last, List<T> down)
        {
            down.Clear();
            down.AddRange(held.FindAll(x => !last.Contains(x)));
            last.Clear();
            last.AddRange(held);
        }

        // Components active this moment, in creation order: Behaviours only when enabled.
        internal static List<T> Active<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed && c.go.live && c.isOn)
                    list.Add(t);
            }
            return list;
        }

        public static void Frame()
        {
            frameCount++;
            // Unity measures each frame's real duration; here a frame is timeScale divided by
            // targetFrameRate, or by 30 when no rate is set, so timeScale 0.5 at the default gives
            // 1/60 s however long the frame took.
            deltaTime = Time.timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            time += deltaTime;
            Edges(buttons, lastButtons, buttonsDown);
            Edges(keys, lastKeys, keysDown);
            drawnLines = 0;

            Component[] all = components.ToArray();
            foreach (Component c in all)
            {
                if (c.enabledState && !c.started && !c.destroyed)
                {
                    c.started = true;
                    c.Send("Start");
                }
            }
            Send(all, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.ready)
                    co.Step();
            }
            Send(all, "LateUpdate");
            // Destroyed after the update loop, before OnGUI and the end-of-frame coroutines.
            foreach (Object o in objects.ToArray())
            {
                if (o.destroyPending && !o.destroyed)
                    o.DestroyNow();
            }

            guiBoxes.Clear();
            List<Event> events = new List<Event>();
            foreach (KeyCode k in keysDown)
                events.Add(new Event { type = EventType.KeyDown, keyCode = k });
            // Unity sends its own Layout event before every other GUI event and also sends mouse
            // events; here the key presses come first, then a single Layout and a Repaint.
            events.Add(new Event { type = EventType.Layout });
            events.Add(new Event { type = EventType.Repaint });
            foreach (Event e in events)
            {
                Event.current = e;
                Send(components.ToArray(), "OnGUI");
            }
            Event.current = null;

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.waitEndOfFrame && !co.done)
                    co.Step();
            }
        }

        static void Send(Component[] all, string message)
        {
            foreach (Component c in all)
            {
                if (c.started && c.enabledState && !c.destroyed)
                    c.Send(message);
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                Frame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 1000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                    return true;
                Frame();
            }
            return done();
        }

        // Real-time frames until Quit or the time is up, then the quit; eachFrame runs before each frame (the host's taps and screen).
        public static void Run(double seconds, Action eachFrame = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            double next = 0;
            while (!quit && watch.Elapsed.TotalSeconds < seconds)
            {
                if (eachFrame != null)
                    eachFrame();
                Frame();
                next += 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
                double wait = next - watch.Elapsed.TotalSeconds;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            DestroyAll();
        }
    }
}
