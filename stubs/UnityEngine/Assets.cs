// Stands in for UnityEngine.WWW (local files only), AssetBundle (the stand-in's text format; the word "inactive" on a line makes that object inactive; one load of a content at a time), TextAsset and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Reads the whole file at once; a yielded WWW waits one frame like any other object.
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            // A file that does not exist leaves bytes empty with no error, and any other URL is
            // read as a path; Unity's WWW downloads over the network and reports failures in its
            // error text.
            if (File.Exists(path))
                bytes = File.ReadAllBytes(path);
        }

        public byte[] bytes { get; } = new byte[0];

        public string text
        {
            get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd(); }
        }

        public bool isDone
        {
            // Always true here, so nothing waits; Unity's WWW stays false until the download ends.
            get { return true; }
        }
    }

    public class TextAsset : Object
    {
        readonly string text;

        internal TextAsset(byte[] bytes)
        {
            text = new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd();
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class AssetBundle : Object
    {
        Object asset;
        string id;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("No bundle file: " + path);
                return null;
            }
            byte[] data = File.ReadAllBytes(path);
            int eol = Array.IndexOf(data, (byte)'\n');
            string[] head = Encoding.UTF8.GetString(data, 0, eol < 0 ? data.Length : eol).Trim().Split(' ', 2);
            if (head.Length < 2)
            {
                Debug.LogError("Not a bundle file: " + path);
                return null;
            }
            // As Unity does, a bundle whose content is still loaded is not loaded again until unloaded.
            string id = head[0] + " " + head[1];
            if (StandIn.objects.Exists(o => o is AssetBundle b && b.id == id))
            {
                Debug.LogError("Bundle already loaded: " + path);
                return null;
            }
            byte[] rest = eol < 0 ? new byte[0] : data[(eol + 1)..];
            AssetBundle bundle = new AssetBundle();
            bundle.id = id;
            bundle.name = Path.GetFileName(path);
            // A Texture2D bundle gives a blank 2x2 texture whatever the file holds, unlike Unity,
            // which loads the stored image.
            if (head[0] == "TextAsset")
                bundle.asset = new TextAsset(rest);
            else if (head[0] == "Texture2D")
                bundle.asset = new Texture2D(2, 2);
            else
                bundle.asset = Prefab(head[1], Encoding.UTF8.GetString(rest));
            bundle.asset.name = head[1];
            return bundle;
        }

        static GameObject Prefab(string name, string lines)
        {
            GameObject root = new GameObject(name, false);
            foreach (string line in lines.Split('\n'))
            {
                string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                Transform t = root.transform;
                if (parts[0] != ".")
                {
                    foreach (string step in parts[0].Split('/'))
                    {
                        Transform next = t.Find(step);
                        if (next == null)
                        {
                            next = new GameObject(step, false).transform;
                            next.SetParent(t, false);
                        }
                        t = next;
                    }
                }
                for (int i = 1; i < parts.Length; i++)
                {
                    if (parts[i] == "inactive")
                        t.gameObject.SetActive(false);
                    else
                        t.gameObject.AddComponent(FindType(parts[i]));
                }
            }
            return root;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found))
                return found;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t))
                        return types[name] = t;
                }
            }
            throw new ArgumentException("No component type " + name);
        }

        public Object LoadAsset(string name)
        {
            return string.Equals(name, asset.name, StringComparison.OrdinalIgnoreCase) ? asset : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                DestroyImmediate(asset);
            DestroyImmediate(this);
        }
    }

    public static class Resources
    {
        // Frees an asset's memory in Unity; the object stays valid, and no memory is held here.
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return StandIn.objects.FindAll(o => o is T).ConvertAll(o => (T)o).ToArray();
        }
    }
}
