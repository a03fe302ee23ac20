/// <summary>
/// Exposes the LoadTexMgr component to Lua: a static lookup by string that returns a manager, an
/// instance lookup by string that returns a LoadTexItem, a Sort that takes a Vector3, and
/// read-write access to its List&lt;LoadTexItem&gt;. Callbacks check the argument count, read their
/// values from the Lua stack, call the C# member and return how many results they pushed,
/// converting exceptions into Lua errors.
/// </summary>
public class LoadTexMgrWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LoadTexMgr), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetLoadTexMgrCompoent", GetLoadTexMgrCompoent);
		L.RegFunction("GetLoadTexItem", GetLoadTexItem);
		L.RegFunction("Sort", Sort);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("list", get_list, set_list);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLoadTexMgrCompoent(System.IntPtr L)
	{
		try
		{
			// This is a static call, with one string in slot 1 and no instance. The manager is
			// pushed with ToLua.Push, whereas GetLoadTexItem pushes its plain LoadTexItem with
			// PushObject.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LoadTexMgr o = LoadTexMgr.GetLoadTexMgrCompoent(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLoadTexItem(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Instance methods take the manager in slot 1 and the argument in slot 2, so
			// mgr:GetLoadTexItem(name) gives the count of 2 checked above.
			LoadTexMgr obj = (LoadTexMgr)LuaInterface.ToLua.CheckObject<LoadTexMgr>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			LoadTexItem o = obj.GetLoadTexItem(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Sort(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LoadTexMgr obj = (LoadTexMgr)LuaInterface.ToLua.CheckObject<LoadTexMgr>(L, 1);
			// ToVector3 reads slot 2 as a Vector3; Sort returns nothing, so no values are pushed.
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.Sort(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Both sides are typed UnityEngine.Object, so its overloaded == operator decides
			// equality rather than plain reference comparison.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_list(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexMgr obj = (LoadTexMgr)o;
			System.Collections.Generic.List<LoadTexItem> ret = obj.list;
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index list on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_list(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LoadTexMgr obj = (LoadTexMgr)o;
			// The replacement list must be a List<LoadTexItem>; any other value fails CheckObject
			// and is reported with the list message.
			System.Collections.Generic.List<LoadTexItem> arg0 = (System.Collections.Generic.List<LoadTexItem>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<LoadTexItem>));
			obj.list = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index list on a nil value");
		}
	}
}
