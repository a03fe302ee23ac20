/// <summary>
/// Exposes the FollowTarget component to Lua through ToLua. Register declares it as a MonoBehaviour
/// subclass and binds a SetTarget method, equality and tostring metamethods, a read-write offset
/// and a read-only Target. Each callback reads its arguments from the Lua stack, calls the
/// component and pushes any result. It returns the number of values pushed, and any exception is
/// turned into a Lua error.
/// </summary>
public class FollowTargetWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(FollowTarget), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetTarget", SetTarget);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("offset", get_offset, set_offset);
		// Passing null as the setter leaves Target read-only from Lua.
		L.RegVar("Target", get_Target, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetTarget(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// The count includes the receiver, so obj:SetTarget(t) gives 2 and passes false, while
			// obj:SetTarget(t, true) gives 3 and passes the boolean from slot 3.
			if (count == 2)
			{
				FollowTarget obj = (FollowTarget)LuaInterface.ToLua.CheckObject<FollowTarget>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
				obj.SetTarget(arg0, false);
				return 0;
			}
			else if (count == 3)
			{
				FollowTarget obj = (FollowTarget)LuaInterface.ToLua.CheckObject<FollowTarget>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
				System.Boolean arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
				obj.SetTarget(arg0, arg1);
				return 0;
			}
			else
			{
				// Any other argument count raises a Lua error instead of guessing an overload.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: FollowTarget.SetTarget");
			}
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
		    // ToObject is used rather than CheckObject, so either side may be nil or any Unity
		    // object, and Unity's == then treats a destroyed object as equal to null.
		    UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            bool o = arg0==arg1;
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_offset(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FollowTarget obj = (FollowTarget)o;
			UnityEngine.Vector3 ret = obj.offset;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// o stays null if ToObject threw, and it is handed over with the nil-index message to
			// build the Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index offset on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Target(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FollowTarget obj = (FollowTarget)o;
			UnityEngine.Transform ret = obj.Target;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Target on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_offset(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FollowTarget obj = (FollowTarget)o;
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.offset = arg0;
			// A setter pushes nothing, so it returns 0.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index offset on a nil value");
		}
	}
}
