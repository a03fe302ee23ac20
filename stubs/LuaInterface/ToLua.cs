// Stands in for ToLua's ToLua class: reading C# values off the Lua stack and pushing them on it.
using System;
using System.Collections;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new LuaException(string.Format("{0} arguments given, {1} expected", n, count));
        }

        // The C# object of a userdata this runtime pushed; null for anything else.
        public static object ToObject(IntPtr L, int pos)
        {
            Lua l;
            LuaState st = LuaState.Of(L, out l);
            return st.ToObject(l, l.AbsIndex(pos));
        }

        public static object CheckObject<T>(IntPtr L, int pos)
        {
            return CheckObject(L, pos, typeof(T));
        }

        // nil gives null; any other value must hold an object of the type.
        public static object CheckObject(IntPtr L, int pos, Type type)
        {
            Lua l = LuaDLL.S(L);
            if (l.IsNil(pos)) return null;
            object o = ToObject(L, pos);
            if (!type.IsInstanceOfType(o)) throw ArgError(L, pos, type.FullName);
            return o;
        }

        public static string CheckString(IntPtr L, int pos)
        {
            Lua l = LuaDLL.S(L);
            if (l.IsNil(pos)) return null;
            if (l.Type(pos) != LuaType.String) throw ArgError(L, pos, "string");
            return l.ToString(pos, false);
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
        {
            return (LuaFunction)CheckRef(L, pos, LuaType.Function, "function");
        }

        public static LuaTable CheckLuaTable(IntPtr L, int pos)
        {
            return (LuaTable)CheckRef(L, pos, LuaType.Table, "table");
        }

        // A delegate pushed from C#, or a Lua function turned into one.
        public static Delegate CheckDelegate<T>(IntPtr L, int pos) where T : Delegate
        {
            Lua l = LuaDLL.S(L);
            if (l.Type(pos) == LuaType.Function) return DelegateTraits<T>.Create(CheckLuaFunction(L, pos));
            return (Delegate)CheckObject(L, pos, typeof(T));
        }

        public static T[] CheckNumberArray<T>(IntPtr L, int pos)
        {
            bool whole = typeof(T) != typeof(float) && typeof(T) != typeof(double);
            return CheckArray<T>(L, pos, (l, i) =>
            {
                double? d = l.ToNumberX(i);
                if (d == null) throw ArgError(L, pos, typeof(T[]).FullName);
                return (T)Convert.ChangeType(whole ? Math.Truncate(d.Value) : d.Value, typeof(T));
            });
        }

        public static T[] CheckStructArray<T>(IntPtr L, int pos)
        {
            return CheckArray<T>(L, pos, (l, i) =>
            {
                object o = ToObject(L, i);
                if (!(o is T)) throw ArgError(L, pos, typeof(T[]).FullName);
                return (T)o;
            });
        }

        public static UnityEngine.Vector3 ToVector3(IntPtr L, int pos)
        {
            Lua l = LuaDLL.S(L);
            if (l.Type(pos) != LuaType.Table) throw ArgError(L, pos, "Vector3");
            pos = l.AbsIndex(pos);
            float[] v = new float[3];
            string[] names = { "x", "y", "z" };
            for (int i = 0; i < 3; i++)
            {
                l.PushString(names[i]);
                l.RawGet(pos);
                v[i] = (float)l.ToNumber(-1);
                l.Pop(1);
            }
            return new UnityEngine.Vector3(v[0], v[1], v[2]);
        }

        public static UnityEngine.LayerMask ToLayerMask(IntPtr L, int pos)
        {
            UnityEngine.LayerMask mask = new UnityEngine.LayerMask();
            mask.value = (int)LuaDLL.luaL_checknumber(L, pos);
            return mask;
        }

        public static void PushLayerMask(IntPtr L, UnityEngine.LayerMask mask)
        {
            LuaDLL.lua_pushinteger(L, mask.value);
        }

        // nil for null and for a destroyed object (Unity's ==).
        public static void Push(IntPtr L, UnityEngine.Object o)
        {
            PushAny(L, o);
        }

        public static void Push(IntPtr L, UnityEngine.Vector3 v)
        {
            PushAny(L, v);
        }

        public static void Push(IntPtr L, Enum e)
        {
            PushAny(L, e);
        }

        public static void Push(IntPtr L, Delegate d)
        {
            PushAny(L, d);
        }

        public static void Push(IntPtr L, Array a)
        {
            PushAny(L, a);
        }

        public static void PushSealed<T>(IntPtr L, T o)
        {
            PushAny(L, o);
        }

        public static void PushObject(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }

        internal static LuaException ArgError(IntPtr L, int pos, string expected)
        {
            Lua l = LuaDLL.S(L);
            object o = l.Type(pos) == LuaType.UserData ? ToObject(L, pos) : null;
            string got = o != null ? o.GetType().FullName : l.TypeName(pos);
            return new LuaException(string.Format("argument {0}: {1} wanted, {2} given", pos, expected, got));
        }

        // The runtime's default __eq: Equals of the two objects.
        internal static int Equal(IntPtr L)
        {
            object a = ToObject(L, 1);
            LuaDLL.lua_pushboolean(L, a != null && a.Equals(ToObject(L, 2)));
            return 1;
        }

        // __index and __len of objects with no class of their own: lists and arrays by 0-based index, dictionaries by key.
        internal static int IndexList(IntPtr L)
        {
            Lua l = LuaDLL.S(L);
            object o = ToObject(L, 1);
            if (l.Type(2) == LuaType.Number && o is IList)
            {
                PushAny(L, ((IList)o)[(int)l.ToNumber(2)]);
            }
            else if (l.Type(2) == LuaType.String && o is IDictionary && ((IDictionary)o).Contains(l.ToString(2, false)))
            {
                PushAny(L, ((IDictionary)o)[l.ToString(2, false)]);
            }
            else
            {
                l.PushNil();
            }
            return 1;
        }

        internal static int LengthOfList(IntPtr L)
        {
            ICollection c = ToObject(L, 1) as ICollection;
            LuaDLL.lua_pushinteger(L, c != null ? c.Count : 0);
            return 1;
        }

        static void PushAny(IntPtr L, object o)
        {
            Lua l;
            LuaState.Of(L, out l).Push(l, o);
        }

        static object CheckRef(IntPtr L, int pos, LuaType type, string name)
        {
            Lua l;
            LuaState st = LuaState.Of(L, out l);
            if (l.IsNil(pos)) return null;
            if (l.Type(pos) != type) throw ArgError(L, pos, name);
            return st.ToVar(l, pos);
        }

        // A Lua sequence (1..n) read by element, or a C# array pushed before.
        static T[] CheckArray<T>(IntPtr L, int pos, Func<Lua, int, T> read)
        {
            Lua l = LuaDLL.S(L);
            if (l.IsNil(pos)) return null;
            if (l.Type(pos) != LuaType.Table) return (T[])CheckObject(L, pos, typeof(T[]));
            pos = l.AbsIndex(pos);
            T[] r = new T[l.RawLen(pos)];
            for (int i = 0; i < r.Length; i++)
            {
                l.RawGetInteger(pos, i + 1);
                r[i] = read(l, l.GetTop());
                l.Pop(1);
            }
            return r;
        }
    }
}
