/// <summary>
/// Exposes LoadTexItem, a plain object rather than a component, to Lua: a no-argument constructor
/// New, SetTex and ReleaseTex, and read-write access to path, minDistance, list and isLoaded. Each
/// accessor reads the instance from stack slot 1 and casts it. Setters take the new value from slot
/// 2 and push nothing, while getters push one value. When an accessor fails, toluaL_exception
/// receives the instance read so far and a message naming the field for the nil case, while the
/// methods report plain exceptions.
/// </summary>
public class LoadTexItemWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// System.Object is given as the base, and no __eq is registered here, unlike the
		// MonoBehaviour wrappers in this program.
		L.BeginClass(typeof(LoadTexItem), typeof(System.Object));
		L.RegFunction("SetTex", SetTex);
		L.RegFunction("ReleaseTex", ReleaseTex);
		L.RegFunction("New", _CreateLoadTexItem);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("path", get_path, set_path);
		L.RegVar("minDistance", get_minDistance, set_minDistance);
		L.RegVar("list", get_list, set_list);
		L.RegVar("isLoaded", get_isLoaded, set_isLoaded);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLoadTexItem(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the empty call is accepted: LoadTexItem.New() builds an instance, while
			// LoadTexItem.New(1) has count 1 and reaches luaL_throw.
			if (count == 0)
			{
				LoadTexItem obj = new LoadTexItem();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LoadTexItem.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetTex(System.IntPtr L)
	{
		try
		{
			// Two values are required: the item in slot 1 and the texture in slot 2, which
			// CheckObject verifies against Texture2D before SetTex runs.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LoadTexItem obj = (LoadTexItem)LuaInterface.ToLua.CheckObject<LoadTexItem>(L, 1);
			UnityEngine.Texture2D arg0 = (UnityEngine.Texture2D)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Texture2D));
			obj.SetTex(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ReleaseTex(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// ReleaseTex takes only the item and returns no values to Lua.
			LoadTexItem obj = (LoadTexItem)LuaInterface.ToLua.CheckObject<LoadTexItem>(L, 1);
			obj.ReleaseTex();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_path(System.IntPtr L)
	{
		// o is declared outside the try so the catch can pass whatever was read. If slot 1 yields
		// null, the cast still succeeds and reading obj.path throws NullReferenceException, which
		// is then reported with the nil-value message.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			string ret = obj.path;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index path on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_minDistance(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			float ret = obj.minDistance;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index minDistance on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_list(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			System.Collections.Generic.List<LoadTex> ret = obj.list;
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index list on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isLoaded(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			bool ret = obj.isLoaded;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index isLoaded on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_path(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			// Slot 2 holds the assigned value, since slot 1 is the instance being indexed.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.path = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index path on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_minDistance(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			// luaL_checknumber returns a double and the cast narrows it, so a Lua 0.1 is stored as
			// the nearest float, about 0.100000001.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.minDistance = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index minDistance on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_list(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			// The assigned value must be a List<LoadTex>; any other type fails CheckObject and
			// becomes a Lua error through the catch.
			System.Collections.Generic.List<LoadTex> arg0 = (System.Collections.Generic.List<LoadTex>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<LoadTex>));
			obj.list = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index list on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_isLoaded(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexItem obj = (LoadTexItem)o;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.isLoaded = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index isLoaded on a nil value");
		}
	}
}
