/*
 * Exposes MacroDefinition to Lua: New is a constructor that takes no arguments, and four static
 * platform checks each take none and push one boolean. As in the other wrappers, every callback
 * turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class MacroDefinitionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MacroDefinition), typeof(object), null);
		L.RegFunction("IsEditor", IsEditor);
		L.RegFunction("IsAndroid", IsAndroid);
		L.RegFunction("IsIOS", IsIOS);
		L.RegFunction("IsIPX", IsIPX);
		L.RegFunction("New", _CreateMacroDefinition);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateMacroDefinition(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// New accepts no arguments, so MacroDefinition.New(x) raises an error rather than
			// ignoring x.
			if (count == 0)
			{
				MacroDefinition obj = new MacroDefinition();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: MacroDefinition.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsEditor(IntPtr L)
	{
		try
		{
			// An explicit nil still counts on the Lua stack, so IsEditor(nil) fails this check.
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsEditor();
			LuaDLL.lua_pushboolean(L, value);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsAndroid(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsAndroid();
			LuaDLL.lua_pushboolean(L, value);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsIOS(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsIOS();
			LuaDLL.lua_pushboolean(L, value);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsIPX(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsIPX();
			LuaDLL.lua_pushboolean(L, value);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
