// Stands in for ToLua's LuaDLL: the Lua C API calls the wraps make, on KeraLua; errors are handed to the trampoline, never raised here.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return S(L).GetTop();
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            S(L).PushBoolean(value);
        }

        public static void lua_pushnumber(IntPtr L, double value)
        {
            S(L).PushNumber(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            S(L).PushInteger(value);
        }

        public static void lua_pushstring(IntPtr L, string value)
        {
            Lua l = S(L);
            if (value == null) l.PushNil();
            else l.PushString(value);
        }

        public static double lua_tonumber(IntPtr L, int pos)
        {
            return S(L).ToNumber(pos);
        }

        public static double luaL_checknumber(IntPtr L, int pos)
        {
            double? d = S(L).ToNumberX(pos);
            if (d == null) throw ToLua.ArgError(L, pos, "number");
            return d.Value;
        }

        public static bool luaL_checkboolean(IntPtr L, int pos)
        {
            Lua l = S(L);
            if (l.Type(pos) != LuaType.Boolean) throw ToLua.ArgError(L, pos, "boolean");
            return l.ToBoolean(pos);
        }

        // The wrap returns this; the trampoline then has Lua raise the message.
        public static int luaL_throw(IntPtr L, string message)
        {
            LuaState.SetError(message);
            return 0;
        }

        // A nil receiver (o null or a destroyed object) gives msg when there is one, else the exception's message.
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            bool nil = o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null);
            return luaL_throw(L, msg != null && nil ? msg : e.Message);
        }

        internal static Lua S(IntPtr L)
        {
            Lua l;
            LuaState.Of(L, out l);
            return l;
        }
    }
}
