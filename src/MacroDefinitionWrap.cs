using System;
using LuaInterface;

/// <summary>
/// Lua binding for MacroDefinition's static platform checks and its parameterless constructor.
/// </summary>
public class MacroDefinitionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MacroDefinition), typeof(object), null);
		L.RegFunction("IsEditor", new LuaCSFunction(MacroDefinitionWrap.IsEditor));
		L.RegFunction("IsAndroid", new LuaCSFunction(MacroDefinitionWrap.IsAndroid));
		L.RegFunction("IsIOS", new LuaCSFunction(MacroDefinitionWrap.IsIOS));
		L.RegFunction("IsIPX", new LuaCSFunction(MacroDefinitionWrap.IsIPX));
		// Scripts create instances with New(). Any arguments make the call raise a Lua error.
		L.RegFunction("New", new LuaCSFunction(MacroDefinitionWrap._CreateMacroDefinition));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateMacroDefinition(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				MacroDefinition obj = new MacroDefinition();
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: MacroDefinition.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	/// <summary>
	/// Each platform query takes no arguments and pushes one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsEditor(IntPtr L)
	{
		int result;
		try
		{
			// Raises a Lua error if any argument is passed. A call made as IsEditor with a colon
			// passes one argument and is rejected.
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsEditor();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsAndroid(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsAndroid();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsIOS(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsIOS();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsIPX(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool value = MacroDefinition.IsIPX();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
