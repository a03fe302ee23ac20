// Stands in for ToLua's LuaFunction, LuaTable and LuaDictTable: references to Lua values held in the registry.
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// Unlike ToLua's, this stub has no Dispose, so its registry reference is released only through
    /// the finalizer.
    /// </summary>
    public abstract class LuaBaseRef
    {
        internal readonly LuaState state;
        internal readonly int reference;

        internal LuaBaseRef(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        // The GC thread may not touch Lua: the reference is freed by the next call on the state.
        ~LuaBaseRef()
        {
            state.deadRefs.Enqueue(reference);
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, int reference) : base(state, reference) { }

        // Runs the function protected; a Lua error comes out as LuaException.
        public object[] Call(params object[] args)
        {
            Lua l = state.L;
            int top = l.GetTop();
            args = args ?? new object[0];
            l.CheckStack(args.Length + 1);
            l.RawGetInteger(LuaRegistry.Index, reference);
            foreach (object a in args)
            {
                state.Push(l, a);
            }
            return state.PCall(top, args.Length);
        }
    }

    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, int reference) : base(state, reference) { }

        public object this[string key]
        {
            get
            {
                Lua l = state.L;
                l.RawGetInteger(LuaRegistry.Index, reference);
                l.PushString(key);
                l.RawGet(-2);
                object v = state.ToVar(l, -1);
                l.Pop(2);
                return v;
            }
            set
            {
                Lua l = state.L;
                l.RawGetInteger(LuaRegistry.Index, reference);
                l.PushString(key);
                state.Push(l, value);
                l.RawSet(-3);
                l.Pop(1);
            }
        }

        /// <summary>
        /// Here the result is a copy taken once; ToLua's LuaDictTable reads through its table
        /// instead.
        /// </summary>
        public LuaDictTable ToDictTable()
        {
            Lua l = state.L;
            LuaDictTable d = new LuaDictTable();
            l.RawGetInteger(LuaRegistry.Index, reference);
            l.PushNil();
            while (l.Next(-2))
            {
                d[state.ToVar(l, -2)] = state.ToVar(l, -1);
                l.Pop(1);
            }
            l.Pop(1);
            return d;
        }
    }

    public class LuaDictTable : Dictionary<object, object>
    {
    }
}
