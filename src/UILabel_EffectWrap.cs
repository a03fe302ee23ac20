/*
 * Exposes the UILabel.Effect enum to Lua. Register opens an enum table and binds the four named
 * values as read-only fields, along with an IntToEnum converter. It then installs CheckType and
 * Push as the generic type-check and push hooks, so other bindings can accept and return this
 * enum.
 */
using System;
using LuaInterface;

public class UILabel_EffectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(UILabel.Effect));
		// A null setter makes each value read-only. Each getter pushes one enum value and returns
		// 1, which is the number of results Lua receives.
		L.RegVar("None", get_None, null);
		L.RegVar("Shadow", get_Shadow, null);
		L.RegVar("Outline", get_Outline, null);
		L.RegVar("Outline8", get_Outline8, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		TypeTraits<UILabel.Effect>.Check = CheckType;
		StackTraits<UILabel.Effect>.Push = Push;
	}

	static void Push(IntPtr L, UILabel.Effect arg)
	{
		ToLua.Push(L, arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(UILabel.Effect), L, pos);
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, UILabel.Effect.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Shadow(IntPtr L)
	{
		ToLua.Push(L, UILabel.Effect.Shadow);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Outline(IntPtr L)
	{
		ToLua.Push(L, UILabel.Effect.Outline);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Outline8(IntPtr L)
	{
		ToLua.Push(L, UILabel.Effect.Outline8);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// A fractional number is truncated, so 2.7 becomes 2. The result is cast without a range
		// check, so an integer outside the four names gives an unnamed enum value.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		UILabel.Effect o = (UILabel.Effect)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
