/*
 * Exposes MTween.ValueTweener to Lua through tolua. Register opens a class entry whose base is
 * BaseTweener, binds each Lua name to a static callback, and closes the entry. Each callback reads
 * its arguments from the Lua stack, checks their count and types, calls the tweener, pushes any
 * result and returns how many values it pushed. Property callbacks come in getter and setter
 * pairs: slot 1 holds the tweener and slot 2 holds the new value. Every callback catches
 * exceptions and turns them into Lua errors, so no managed exception unwinds through native Lua
 * frames.
 */
using System;
using LuaInterface;

public class MTween_ValueTweenerWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass must be paired with the EndClass below, because every RegFunction and RegVar
		// in between attaches to this class table. Naming BaseTweener as the base lets Lua look up
		// members that are not registered here.
		L.BeginClass(typeof(MTween.ValueTweener), typeof(MTween.BaseTweener), null);
		L.RegFunction("CreateValueTweener", CreateValueTweener);
		L.RegFunction("KillValueTweener", KillValueTweener);
		L.RegFunction("Open", Open);
		L.RegFunction("Kill", Kill);
		L.RegFunction("SetProperty", SetProperty);
		// The Lua __eq metamethod is wired to op_Equality, so == in Lua follows Unity object
		// equality rather than userdata identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter under one Lua field name. Reading tweener.speed
		// calls get_speed, and assigning to it calls set_speed.
		L.RegVar("startValue", get_startValue, set_startValue);
		L.RegVar("speed", get_speed, set_speed);
		L.RegVar("addSpeed", get_addSpeed, set_addSpeed);
		L.RegVar("duration", get_duration, set_duration);
		L.RegVar("startDelay", get_startDelay, set_startDelay);
		L.RegVar("overStay", get_overStay, set_overStay);
		L.RegVar("play_mode", get_play_mode, set_play_mode);
		L.RegVar("limit_number", get_limit_number, set_limit_number);
		L.RegVar("ignore_time_scale", get_ignore_time_scale, set_ignore_time_scale);
		L.RegVar("OnValueChange", get_OnValueChange, set_OnValueChange);
		L.RegVar("start_call_back", get_start_call_back, set_start_call_back);
		L.RegVar("over_call_back", get_over_call_back, set_over_call_back);
		// This is registered as a function, not a field. Lua calls
		// ValueTweener.EventValueChange(fn [, self]) to wrap a Lua function into the delegate type
		// that OnValueChange and the creation calls expect.
		L.RegFunction("EventValueChange", MTween_ValueTweener_EventValueChange);
		L.EndClass();
	}

	/// <summary>
	/// Marshals a Lua call of CreateValueTweener(transform, duration, onChange [,
	/// ignoreTimeScale]) and pushes the new tweener.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateValueTweener(IntPtr L)
	{
		try
		{
			// The number of values on the Lua stack selects the overload, and any count other than
			// 3 or 4 falls to the error branch.
			int count = LuaDLL.lua_gettop(L);
			// With three arguments the fourth parameter is passed as true, so a tweener made
			// without the flag first kills the earlier tweeners of that transform.
			if (count == 3)
			{
				UnityEngine.Transform transform = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				float duration = (float)LuaDLL.luaL_checknumber(L, 2);
				// CheckDelegate converts argument 3 into the EventValueChange delegate type and
				// rejects other kinds of argument with a Lua error.
				MTween.ValueTweener.EventValueChange eventValueChange = (MTween.ValueTweener.EventValueChange)ToLua.CheckDelegate<MTween.ValueTweener.EventValueChange>(L, 3);
				MTween.ValueTweener o = MTween.ValueTweener.CreateValueTweener(transform, duration, eventValueChange, true);
				// Push hands the tweener to Lua as a userdata reference, and returning 1 tells Lua
				// that one result is on the stack.
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 4)
			{
				UnityEngine.Transform transform = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				float duration = (float)LuaDLL.luaL_checknumber(L, 2);
				MTween.ValueTweener.EventValueChange eventValueChange = (MTween.ValueTweener.EventValueChange)ToLua.CheckDelegate<MTween.ValueTweener.EventValueChange>(L, 3);
				bool is_clear = LuaDLL.luaL_checkboolean(L, 4);
				MTween.ValueTweener o = MTween.ValueTweener.CreateValueTweener(transform, duration, eventValueChange, is_clear);
				ToLua.Push(L, o);
				return 1;
			}
			else
			{
				// luaL_throw raises a Lua error. Its return value exists only to satisfy the
				// callback's int signature.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: MTween.ValueTweener.CreateValueTweener");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int KillValueTweener(IntPtr L)
	{
		try
		{
			// Exactly one argument is required: the Transform whose value tweeners are killed.
			// Nothing is pushed, so the callback returns 0.
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform relatedTransform = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			MTween.ValueTweener.KillValueTweener(relatedTransform);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Open(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error unless argument 1 is a ValueTweener, so Open is
			// reached only with a typed instance.
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)ToLua.CheckObject<MTween.ValueTweener>(L, 1);
			valueTweener.Open();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Kill(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)ToLua.CheckObject<MTween.ValueTweener>(L, 1);
			valueTweener.Kill();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetProperty(IntPtr L)
	{
		try
		{
			// All six arguments are required: tweener, start value, end value, speed, added speed
			// and change callback. Lua numbers are doubles and are narrowed to float below, so 0.1
			// becomes roughly 0.100000001.
			ToLua.CheckArgsCount(L, 6);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)ToLua.CheckObject<MTween.ValueTweener>(L, 1);
			float s_value = (float)LuaDLL.luaL_checknumber(L, 2);
			float e_value = (float)LuaDLL.luaL_checknumber(L, 3);
			float speed = (float)LuaDLL.luaL_checknumber(L, 4);
			float add_speed = (float)LuaDLL.luaL_checknumber(L, 5);
			MTween.ValueTweener.EventValueChange _event = (MTween.ValueTweener.EventValueChange)ToLua.CheckDelegate<MTween.ValueTweener.EventValueChange>(L, 6);
			valueTweener.SetProperty(s_value, e_value, speed, add_speed, _event);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. The cast to UnityEngine.Object throws for any other
			// managed type, and the catch turns that into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This is Unity's overloaded == operator, so a destroyed object compares equal to nil,
			// unlike a plain reference comparison.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_startValue(IntPtr L)
	{
		// obj is declared outside the try so the catch can see whether the target itself was nil.
		// In that case it reports the given "attempt to index" message instead of the raw
		// exception.
		object obj = null;
		try
		{
			// A nil target yields null here. Reading the field on the next lines then throws,
			// which the catch reports with the nil-index message.
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float startValue = valueTweener.startValue;
			// The float is widened to a Lua double, so Lua sees the float's rounding: 0.1f reads
			// back as about 0.100000001490116.
			LuaDLL.lua_pushnumber(L, startValue);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index startValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_speed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float speed = valueTweener.speed;
			LuaDLL.lua_pushnumber(L, speed);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index speed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_addSpeed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float addSpeed = valueTweener.addSpeed;
			LuaDLL.lua_pushnumber(L, addSpeed);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index addSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_duration(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float duration = valueTweener.duration;
			LuaDLL.lua_pushnumber(L, duration);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index duration on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_startDelay(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float startDelay = valueTweener.startDelay;
			LuaDLL.lua_pushnumber(L, startDelay);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index startDelay on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_overStay(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float overStay = valueTweener.overStay;
			LuaDLL.lua_pushnumber(L, overStay);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index overStay on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_play_mode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			MTween.EN_TweenerPlayMode play_mode = valueTweener.play_mode;
			// The enum goes out through ToLua.Push rather than as a plain number, which is the
			// same enum-object form that set_play_mode checks for.
			ToLua.Push(L, play_mode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index play_mode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_limit_number(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			int limit_number = valueTweener.limit_number;
			// Unlike the float fields, this one is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, limit_number);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index limit_number on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ignore_time_scale(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			bool ignore_time_scale = valueTweener.ignore_time_scale;
			LuaDLL.lua_pushboolean(L, ignore_time_scale);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index ignore_time_scale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnValueChange(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			MTween.ValueTweener.EventValueChange onValueChange = valueTweener.OnValueChange;
			// Lua receives the delegate currently stored on the tweener, so any handlers attached
			// on the C# side come with it.
			ToLua.Push(L, onValueChange);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index OnValueChange on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_start_call_back(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			Action start_call_back = valueTweener.start_call_back;
			ToLua.Push(L, start_call_back);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index start_call_back on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_over_call_back(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			Action over_call_back = valueTweener.over_call_back;
			ToLua.Push(L, over_call_back);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index over_call_back on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_startValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// Setters take the value from slot 2. luaL_checknumber raises a Lua error for a
			// non-number, and the result is narrowed from double to float.
			float startValue = (float)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.startValue = startValue;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index startValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_speed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float speed = (float)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.speed = speed;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index speed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_addSpeed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float addSpeed = (float)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.addSpeed = addSpeed;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index addSpeed on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_duration(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float duration = (float)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.duration = duration;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index duration on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_startDelay(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float startDelay = (float)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.startDelay = startDelay;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index startDelay on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_overStay(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			float overStay = (float)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.overStay = overStay;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index overStay on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_play_mode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// The value must be an EN_TweenerPlayMode enum object before it is unboxed.
			// A plain Lua number can fail the check.
			MTween.EN_TweenerPlayMode play_mode = (MTween.EN_TweenerPlayMode)ToLua.CheckObject(L, 2, typeof(MTween.EN_TweenerPlayMode));
			valueTweener.play_mode = play_mode;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index play_mode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_limit_number(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// The cast truncates toward zero, so 2.9 stores 2 and -2.9 stores -2.
			int limit_number = (int)LuaDLL.luaL_checknumber(L, 2);
			valueTweener.limit_number = limit_number;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index limit_number on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ignore_time_scale(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// An actual boolean is required here, so Lua truthy values such as 1 or a string do
			// not pass.
			bool ignore_time_scale = LuaDLL.luaL_checkboolean(L, 2);
			valueTweener.ignore_time_scale = ignore_time_scale;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index ignore_time_scale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnValueChange(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// Plain assignment replaces the whole delegate, which drops any handlers previously
			// combined into OnValueChange.
			MTween.ValueTweener.EventValueChange onValueChange = (MTween.ValueTweener.EventValueChange)ToLua.CheckDelegate<MTween.ValueTweener.EventValueChange>(L, 2);
			valueTweener.OnValueChange = onValueChange;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index OnValueChange on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_start_call_back(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// Assigning replaces the stored Action outright, as the OnValueChange setter does.
			Action start_call_back = (Action)ToLua.CheckDelegate<Action>(L, 2);
			valueTweener.start_call_back = start_call_back;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index start_call_back on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_over_call_back(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MTween.ValueTweener valueTweener = (MTween.ValueTweener)obj;
			// The same replacement rule applies to the over callback.
			Action over_call_back = (Action)ToLua.CheckDelegate<Action>(L, 2);
			valueTweener.over_call_back = over_call_back;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index over_call_back on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int MTween_ValueTweener_EventValueChange(IntPtr L)
	{
		try
		{
			// With no arguments CheckLuaFunction fails. With one argument the function is wrapped
			// alone. With two or more, argument 2 must be a table and is bound as self, and any
			// further arguments are ignored.
			int count = LuaDLL.lua_gettop(L);
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			if (count == 1)
			{
				// DelegateTraits creates a delegate of the EventValueChange type that calls back
				// into the given Lua function when C# invokes it.
				Delegate d = DelegateTraits<MTween.ValueTweener.EventValueChange>.Create(func);
				ToLua.Push(L, d);
			}
			else
			{
				LuaTable obj = ToLua.CheckLuaTable(L, 2);
				Delegate d = DelegateTraits<MTween.ValueTweener.EventValueChange>.Create(func, obj);
				ToLua.Push(L, d);
			}
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
