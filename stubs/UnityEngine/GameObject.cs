// Stands in for UnityEngine.GameObject: components, activation, Find, tree cloning.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list and registers every object and component in
    /// StandIn's shared lists, so Find and other StandIn code can walk them. Activation flows down
    /// the transform tree: SetActive, AddComponent and CloneTree call Refresh or Activate once the
    /// object is live. CloneTree first copies the tree with empty components, recording each
    /// original against its copy. It then fills the fields, so references inside the tree point at
    /// the copies.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;
        Transform tr;

        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            StandIn.gameObjects.Add(this);
            tr = new Transform();
            Attach(tr);
        }

        public Transform transform
        {
            get { return tr; }
        }

        public int layer { get; set; }

        /// <summary>
        /// A new object's tag is the empty string here, unlike Unity, where it starts as
        /// "Untagged".
        /// </summary>
        public string tag { get; set; } = "";

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        internal bool live
        {
            get { return inScene && !destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Refresh();
        }

        // Brings every component of the tree in line with its activation: Awake/OnEnable or OnDisable.
        internal void Refresh()
        {
            bool on = live;
            foreach (Component c in components.ToArray())
            {
                if (on)
                    c.Activate();
                else
                    c.Deactivate(true);
            }
            foreach (Transform child in tr.children.ToArray())
                child.gameObject.Refresh();
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            StandIn.components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.required) == null)
                    AddComponent(r.required);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (live)
                c.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, true, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool deep, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                    list.Add(t);
            }
            if (deep)
            {
                foreach (Transform child in tr.children)
                    child.gameObject.Collect(list, true, includeInactive);
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in StandIn.gameObjects.ToArray())
            {
                if (go.name != parts[0] || !go.live)
                    continue;
                Transform t = go.tr;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in tr.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
                c.Deactivate(true);
            foreach (Component c in components.ToArray())
                c.DestroyNow();
            if (tr.parent != null)
                tr.parent.children.Remove(tr);
            StandIn.gameObjects.Remove(this);
            base.DestroyNow();
        }

        internal static GameObject CloneTree(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Copy(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                    pair.Value.CloneFields(c, map);
                if (pair.Key is Behaviour b)
                    ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
            }
            root.Refresh();
            return root;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.active = src.active;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.CopyLocal(src.tr, parent);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.tr.children)
                Copy(child.gameObject, go.tr, map);
            return go;
        }
    }
}
