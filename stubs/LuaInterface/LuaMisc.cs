// Stands in for ToLua's small runtime types: LuaCSFunction, LuaException, MonoPInvokeCallbackAttribute, Debugger, the traits and TypeChecker.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public static class Debugger
    {
        /// <summary>
        /// False by default here, so Log writes nothing until it is set; ToLua's Debugger starts
        /// with it true.
        /// </summary>
        public static bool useLog;

        public static void Log(string format, params object[] args)
        {
            if (useLog) UnityEngine.Debug.Log(string.Format(format, args));
        }
    }

    public static class TypeTraits<T>
    {
        /// <summary>
        /// Null here until assigned; ToLua gives it a default check.
        /// </summary>
        public static Func<IntPtr, int, bool> Check;
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push;
    }

    public static class TypeChecker
    {
        public static bool CheckEnumType(Type type, IntPtr L, int pos)
        {
            object o = ToLua.ToObject(L, pos);
            return o != null && o.GetType() == type;
        }
    }

    // A C# delegate of type T whose call runs a Lua function (with self first when given).
    public static class DelegateTraits<T> where T : Delegate
    {
        public static T Create(LuaFunction func, LuaTable self = null)
        {
            ParameterExpression[] ps = typeof(T).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Func<object[], object[]> call = args => func.Call(self == null ? args : new object[] { self }.Concat(args).ToArray());
            Expression body = Expression.Invoke(Expression.Constant(call), Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            return Expression.Lambda<T>(Expression.Block(typeof(void), body), ps).Compile();
        }
    }
}
