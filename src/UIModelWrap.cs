/*
 * Binds UIModel, a MonoBehaviour, into Lua. Register declares the class with its base type, the
 * UpdateDrawCall method, equality and tostring metamethods, and the read-write fields mrList and
 * sortOrders. Every callback reads its arguments from the Lua stack and returns the number of
 * values it pushed. Any exception is turned into a Lua error through toluaL_exception.
 */
using System;
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

public class UIModelWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIModel), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("UpdateDrawCall", UpdateDrawCall);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("mrList", get_mrList, set_mrList);
		L.RegVar("sortOrders", get_sortOrders, set_sortOrders);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateDrawCall(IntPtr L)
	{
		try
		{
			// Exactly two arguments are expected: the UIModel itself at position 1 and a UIPanel
			// at position 2, as in a colon-syntax call. It returns 0 because nothing is pushed.
			ToLua.CheckArgsCount(L, 2);
			UIModel obj = (UIModel)ToLua.CheckObject<UIModel>(L, 1);
			UIPanel arg0 = (UIPanel)ToLua.CheckObject<UIPanel>(L, 2);
			obj.UpdateDrawCall(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, so Unity's destroyed-object rules
			// apply instead of plain reference comparison.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mrList(IntPtr L)
	{
		// o is declared outside the try block so the catch can pass the possibly nil target,
		// together with the nil-index message, to toluaL_exception.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UIModel obj = (UIModel)o;
			System.Collections.Generic.List<UnityEngine.Renderer> ret = obj.mrList;
			// The list is pushed as a reference through PushSealed rather than converted into a
			// Lua table.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mrList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_sortOrders(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UIModel obj = (UIModel)o;
			int[] ret = obj.sortOrders;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sortOrders on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mrList(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UIModel obj = (UIModel)o;
			// Position 2 is checked against the exact List<Renderer> type before it is assigned.
			System.Collections.Generic.List<UnityEngine.Renderer> arg0 = (System.Collections.Generic.List<UnityEngine.Renderer>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.Renderer>));
			obj.mrList = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mrList on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_sortOrders(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UIModel obj = (UIModel)o;
			// The Lua argument is converted into a new int array before it replaces the field.
			System.Int32[] arg0 = ToLua.CheckNumberArray<System.Int32>(L, 2);
			obj.sortOrders = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index sortOrders on a nil value");
		}
	}
}
