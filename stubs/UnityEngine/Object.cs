// Stands in for UnityEngine.Object: identity, destroyed-is-null, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal bool destroyPending;
        int id = ++nextId;
        string objName = "";

        public Object()
        {
            StandIn.objects.Add(this);
        }

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override string ToString()
        {
            // Gives the short type name followed by the object's name, unlike Unity, which gives
            // the name followed by the full type name in parentheses.
            return GetType().Name + " " + name;
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (obj)
                obj.destroyPending = true;
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
                obj.DestroyNow();
        }

        // No scene is ever unloaded here, so every object already outlives a load.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
            StandIn.objects.Remove(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
                return GameObject.CloneTree(go);
            // A Component is copied on its own here by MemberwiseClone, with its name unchanged;
            // Unity instead clones the whole GameObject the Component is on and adds "(Clone)" to
            // the copy's name.
            Object clone = (Object)original.MemberwiseClone();
            clone.id = ++nextId;
            clone.destroyPending = false;
            StandIn.objects.Add(clone);
            return clone;
        }

        internal void CloneFields(Object source, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(this, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            return v;
        }
    }
}
