// Stands in for ToLua's LuaState: the real Lua 5.4 of KeraLua, with ToLua's modules, classes, enums and object userdata.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        // Lua side of the classes. A C# function comes back from the trampoline as (true, results...) or
        // (false, message); wrap turns the second into a Lua error, so C# never raises one itself.
        const string Boot = @"
local rawget, setmetatable, error, tostring = rawget, setmetatable, error, tostring
local G, S, B, H = {}, {}, {}, {}
local function chk(ok, ...)
  if ok then return ... end
  error((...), 0)
end
function H.wrap(f) return function(...) return chk(f(...)) end end
local function get(c, k)
  repeat
    local v = rawget(c, k)
    if v ~= nil then return v end
    local g = G[c][k]
    if g then return nil, g end
    c = B[c]
  until not c
end
local function set(c, k)
  repeat
    local s = S[c][k]
    if s then return s end
    c = B[c]
  until not c
end
function H.class(c)
  G[c], S[c] = {}, {}
  c.__index = function(o, k)
    local v, g = get(c, k)
    if g then return g(o) end
    return v
  end
  c.__newindex = function(o, k, v)
    local s = set(c, k)
    if not s then error(tostring(k) .. ' cannot be assigned: no setter of that name', 2) end
    s(o, v)
  end
  return setmetatable(c, {__index = c.__index, __newindex = c.__newindex})
end
function H.var(c, k, g, s) G[c][k] = g S[c][k] = s end
function H.base(c, b) B[c] = b end
function H.print(log)
  return function(...)
    local t = table.pack(...)
    for i = 1, t.n do t[i] = tostring(t[i]) end
    log(table.concat(t, '\t'))
  end
end
return H";

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        static readonly KeraLua.LuaFunction trampoline = Trampoline, collect = Collect;
        static string pendingError;

        internal Lua L;
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeIds = new Stack<int>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        // The base type of each class being registered.
        readonly Stack<Type> building = new Stack<Type>();
        // Every registered function stays here (kept from the GC); its index is the closure's upvalue.
        readonly List<LuaCSFunction> functions = new List<LuaCSFunction>();
        internal readonly ConcurrentQueue<int> deadRefs = new ConcurrentQueue<int>();
        readonly int helperRef, cacheRef, fallbackRef;

        public LuaState()
        {
            L = new Lua(true);
            L.Encoding = Encoding.UTF8;
            states[L.Handle] = this;
            L.LoadBuffer(Encoding.UTF8.GetBytes(Boot), "@boot");
            L.Call(0, 1);
            helperRef = L.Ref(LuaRegistry.Index);
            L.NewTable();
            L.NewTable();
            L.PushString("v");
            RawSetField("__mode");
            L.SetMetaTable(-2);
            cacheRef = L.Ref(LuaRegistry.Index);
            L.NewTable();
            SetMeta(typeof(object));
            PushFunction(ToLua.IndexList);
            RawSetField("__index");
            PushFunction(ToLua.LengthOfList);
            RawSetField("__len");
            fallbackRef = L.Ref(LuaRegistry.Index);
            Helper("print");
            PushFunction(Print);
            L.Call(1, 1);
            L.SetGlobal("print");
        }

        public object this[string name]
        {
            get
            {
                int top = L.GetTop();
                PushPath(name);
                object v = ToVar(L, -1);
                L.SetTop(top);
                return v;
            }
            set
            {
                int top = L.GetTop();
                int dot = name.LastIndexOf('.');
                L.PushGlobalTable();
                if (dot >= 0)
                {
                    foreach (string part in name.Substring(0, dot).Split('.'))
                    {
                        PushSubTable(part);
                        L.Remove(-2);
                    }
                }
                L.PushString(name.Substring(dot + 1));
                Push(L, value);
                L.RawSet(-3);
                L.SetTop(top);
            }
        }

        // Runs a chunk; gives back what it returns. A Lua error comes out as LuaException.
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            Lua l = L;
            int top = l.GetTop();
            if (l.LoadBuffer(Encoding.UTF8.GetBytes(chunk), "@" + chunkName) != LuaStatus.OK)
            {
                string msg = l.ToString(-1, false);
                l.SetTop(top);
                throw new LuaException(msg);
            }
            return PCall(top, 0);
        }

        public LuaFunction GetFunction(string name)
        {
            int top = L.GetTop();
            PushPath(name);
            // A name that holds no function gives null without a log here; ToLua's GetFunction
            // logs the miss by default.
            LuaFunction f = L.Type(-1) == LuaType.Function ? new LuaFunction(this, L.Ref(LuaRegistry.Index)) : null;
            L.SetTop(top);
            return f;
        }

        public void BeginModule(string name)
        {
            if (name == null)
            {
                L.PushGlobalTable();
                return;
            }
            PushSubTable(name);
        }

        // Pushes the field name of the table on top, made a new table when it is none.
        void PushSubTable(string name)
        {
            L.PushString(name);
            if (L.RawGet(-2) != LuaType.Table)
            {
                L.Pop(1);
                L.NewTable();
                L.PushString(name);
                L.PushCopy(-2);
                L.RawSet(-4);
            }
        }

        public void EndModule()
        {
            L.Pop(1);
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            BeginModule(name ?? t.Name);
            Helper("class");
            L.Insert(-2);
            L.Call(1, 1);
            SetMeta(t);
            L.PushCopy(-1);
            classes[t] = L.Ref(LuaRegistry.Index);
            building.Push(baseType);
        }

        public void EndClass()
        {
            Type b = building.Pop();
            while (b != null && !classes.ContainsKey(b))
            {
                b = b.BaseType;
            }
            if (b != null)
            {
                Helper("base");
                L.PushCopy(-2);
                L.RawGetInteger(LuaRegistry.Index, classes[b]);
                L.Call(2, 0);
            }
            L.Pop(1);
        }

        public void BeginEnum(Type t)
        {
            BeginClass(t, null);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void RegFunction(string name, LuaCSFunction f)
        {
            PushFunction(f);
            RawSetField(name);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            Helper("var");
            L.PushCopy(-2);
            L.PushString(name);
            PushFunction(get);
            PushFunction(set);
            L.Call(4, 0);
        }

        public void Dispose()
        {
            states.Remove(L.Handle);
            L.Close();
            L = null;
        }

        // The state of a Lua thread pointer, and the KeraLua view of that thread's stack.
        internal static LuaState Of(IntPtr p, out Lua l)
        {
            l = Lua.FromIntPtr(p);
            LuaState st;
            l.Encoding = Encoding.UTF8;
            states.TryGetValue(l.MainThread.Handle, out st);
            return st;
        }

        internal static void SetError(string message)
        {
            pendingError = message;
        }

        static int Trampoline(IntPtr p)
        {
            Lua l;
            LuaCSFunction f = Of(p, out l).functions[(int)l.ToInteger(Lua.UpValueIndex(1))];
            pendingError = null;
            int n = 0;
            string err;
            try
            {
                n = f(p);
                err = pendingError;
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            pendingError = null;
            l.CheckStack(2);
            if (err != null)
            {
                l.PushBoolean(false);
                l.PushString(err);
                return 2;
            }
            l.PushBoolean(true);
            l.Insert(-(n + 1));
            return n + 1;
        }

        static int Collect(IntPtr p)
        {
            Lua l;
            LuaState st = Of(p, out l);
            if (st != null)
            {
                int id = Marshal.ReadInt32(l.ToUserData(1));
                object o = st.objects[id];
                st.objects[id] = null;
                st.freeIds.Push(id);
                int had;
                if (o != null && st.ids.TryGetValue(o, out had) && had == id) st.ids.Remove(o);
            }
            return 0;
        }

        static int Print(IntPtr p)
        {
            UnityEngine.Debug.Log(ToLua.CheckString(p, 1));
            return 0;
        }

        // Default metamethods of a class table (the wrap may register its own after) and the mark of our userdata.
        void SetMeta(Type t)
        {
            L.PushCFunction(collect);
            RawSetField("__gc");
            PushFunction(ToLua.Equal);
            RawSetField("__eq");
            PushFunction(ToLua.op_ToString);
            RawSetField("__tostring");
            L.PushBoolean(true);
            RawSetField("__cs");
            L.PushString(t.FullName);
            RawSetField("__name");
        }

        void Helper(string name)
        {
            L.RawGetInteger(LuaRegistry.Index, helperRef);
            L.GetField(-1, name);
            L.Remove(-2);
        }

        void PushFunction(LuaCSFunction f)
        {
            if (f == null)
            {
                L.PushNil();
                return;
            }
            Helper("wrap");
            functions.Add(f);
            L.PushInteger(functions.Count - 1);
            L.PushCClosure(trampoline, 1);
            L.Call(1, 1);
        }

        // Sets the field of the table under the value on top, raw (no metamethod runs).
        void RawSetField(string key)
        {
            L.PushString(key);
            L.Insert(-2);
            L.RawSet(-3);
        }

        // Globals and dotted names, read raw so no Lua code runs.
        void PushPath(string name)
        {
            L.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (L.Type(-1) != LuaType.Table)
                {
                    L.Pop(1);
                    L.PushNil();
                    return;
                }
                L.PushString(part);
                L.RawGet(-2);
                L.Remove(-2);
            }
        }

        // Calls the function above `top` with nargs arguments above it.
        internal object[] PCall(int top, int nargs)
        {
            Lua l = L;
            int dead;
            while (deadRefs.TryDequeue(out dead))
            {
                l.Unref(LuaRegistry.Index, dead);
            }
            if (l.PCall(nargs, -1, 0) != LuaStatus.OK)
            {
                string msg = l.ToString(-1, false) ?? "Lua error without a message";
                l.SetTop(top);
                throw new LuaException(msg);
            }
            object[] r = new object[l.GetTop() - top];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = ToVar(l, top + 1 + i);
            }
            l.SetTop(top);
            return r;
        }

        internal object ToVar(Lua l, int pos)
        {
            switch (l.Type(pos))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(pos);
                case LuaType.Number:
                    return l.ToNumber(pos);
                case LuaType.String:
                    return l.ToString(pos, false);
                case LuaType.Table:
                    l.PushCopy(pos);
                    return new LuaTable(this, l.Ref(LuaRegistry.Index));
                case LuaType.Function:
                    l.PushCopy(pos);
                    return new LuaFunction(this, l.Ref(LuaRegistry.Index));
                case LuaType.UserData:
                    return ToObject(l, pos);
                default:
                    return null;
            }
        }

        internal object ToObject(Lua l, int pos)
        {
            if (l.Type(pos) != LuaType.UserData || l.GetMetaField(pos, "__cs") == LuaType.Nil) return null;
            l.Pop(1);
            return objects[Marshal.ReadInt32(l.ToUserData(pos))];
        }

        internal void Push(Lua l, object o)
        {
            l.CheckStack(4);
            if (o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null))
            {
                l.PushNil();
            }
            else if (o is string)
            {
                l.PushString((string)o);
            }
            else if (o is bool)
            {
                l.PushBoolean((bool)o);
            }
            else if (o is Enum)
            {
                PushUserData(l, o);
            }
            else if (o is int || o is long || o is short || o is sbyte || o is byte || o is ushort || o is uint)
            {
                l.PushInteger(Convert.ToInt64(o));
            }
            else if (o is float || o is double || o is decimal || o is ulong)
            {
                l.PushNumber(Convert.ToDouble(o));
            }
            else if (o is UnityEngine.Vector3)
            {
                UnityEngine.Vector3 v = (UnityEngine.Vector3)o;
                // A plain table with fields x, y and z and no metatable in this stub; ToLua gives
                // a pushed Vector3 its Lua Vector3 class as metatable.
                l.CreateTable(0, 3);
                l.PushNumber(v.x);
                l.SetField(-2, "x");
                l.PushNumber(v.y);
                l.SetField(-2, "y");
                l.PushNumber(v.z);
                l.SetField(-2, "z");
            }
            else if (o is UnityEngine.LayerMask)
            {
                l.PushInteger(((UnityEngine.LayerMask)o).value);
            }
            else if (o is UnityEngine.RaycastHit)
            {
                UnityEngine.RaycastHit hit = (UnityEngine.RaycastHit)o;
                l.CreateTable(0, 4);
                Push(l, hit.point);
                l.SetField(-2, "point");
                l.PushNumber(hit.distance);
                l.SetField(-2, "distance");
                Push(l, hit.collider);
                l.SetField(-2, "collider");
                Push(l, hit.transform);
                l.SetField(-2, "transform");
            }
            else if (o is LuaBaseRef)
            {
                l.RawGetInteger(LuaRegistry.Index, ((LuaBaseRef)o).reference);
            }
            else
            {
                PushUserData(l, o);
            }
        }

        // One userdata per live object (a weak cache); value types get a new one each time.
        void PushUserData(Lua l, object o)
        {
            bool byRef = !o.GetType().IsValueType;
            int id;
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            if (byRef && ids.TryGetValue(o, out id))
            {
                if (l.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(1);
            }
            if (freeIds.Count > 0)
            {
                id = freeIds.Pop();
                objects[id] = o;
            }
            else
            {
                id = objects.Count;
                objects.Add(o);
            }
            if (byRef) ids[o] = id;
            Marshal.WriteInt32(l.NewUserData(4), id);
            int meta = fallbackRef;
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                if (classes.TryGetValue(t, out meta)) break;
                meta = fallbackRef;
            }
            l.RawGetInteger(LuaRegistry.Index, meta);
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, id);
            l.Remove(-2);
        }
    }
}
