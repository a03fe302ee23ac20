/*
 * Lets Lua call the static text members of LanguageData: string-key lookups, an index lookup that
 * returns a List<int>, a CSV load that takes no arguments, and get/set access to the mLanguageData
 * dictionary. Every callback checks the stack count, reads its string argument from slot 1, calls
 * the static member, pushes the result and returns the number of pushed values, while exceptions
 * are turned into Lua errors.
 */
using System;
using System.Collections.Generic;

public class LanguageDataWrap
{
	/// <summary>
	/// BeginClass names MonoBehaviour as the base type, and RegVar pairs one getter and one setter
	/// under the single Lua name mLanguageData.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LanguageData), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetConentByID", GetConentByID);
		L.RegFunction("GetText", GetText);
		L.RegFunction("GetIndex", GetIndex);
		L.RegFunction("LoadLanguageCsv", LoadLanguageCsv);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("mLanguageData", get_mLanguageData, set_mLanguageData);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetConentByID(IntPtr L)
	{
		try
		{
			// The member is static, so exactly one argument is expected:
			// LanguageData.GetConentByID("k") passes 1, while the colon form
			// LanguageData:GetConentByID("k") passes 2 and fails this check.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string o = LanguageData.GetConentByID(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetText(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string o = LanguageData.GetText(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetIndex(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			List<int> o = LanguageData.GetIndex(arg0);
			LuaInterface.ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int LoadLanguageCsv(IntPtr L)
	{
		try
		{
			// No arguments are accepted and 0 is returned, so the Lua call yields no values.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LanguageData.LoadLanguageCsv();
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mLanguageData(IntPtr L)
	{
		try
		{
			// The field is static, so the stack is not read and whatever object is being indexed
			// is ignored.
			LuaInterface.ToLua.PushSealed(L, LanguageData.mLanguageData);
			return 1;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mLanguageData(IntPtr L)
	{
		try
		{
			// The new value is read from slot 2 because slot 1 holds the indexed object, which a
			// static field does not need.
			Dictionary<string, string> v = (Dictionary<string, string>)LuaInterface.ToLua.CheckObject(L, 2, typeof(Dictionary<string, string>));
			LanguageData.mLanguageData = v;
			return 0;
		}
		catch (Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
