/// <summary>
/// Exposes the InterActive component to Lua through the tolua binding: Register opens the class
/// with MonoBehaviour as its base, then maps checkGround, __eq and __tostring between BeginClass
/// and EndClass. Each callback reads its arguments from the Lua stack, calls the C# member, pushes
/// the result and returns how many values it pushed, and any exception becomes a Lua error through
/// toluaL_exception. checkGround accepts one or two stack values, so obj:checkGround() passes 3f
/// and obj:checkGround(5) passes 5. __eq compares through UnityEngine.Object's == operator.
/// </summary>
public class InterActiveWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(InterActive), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("checkGround", checkGround);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int checkGround(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				InterActive obj = (InterActive)LuaInterface.ToLua.CheckObject<InterActive>(L, 1);
				float o = obj.checkGround(3f);
				LuaInterface.LuaDLL.lua_pushnumber(L, o);
				return 1;
			}
			else if (count == 2)
			{
				InterActive obj = (InterActive)LuaInterface.ToLua.CheckObject<InterActive>(L, 1);
				float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				float o = obj.checkGround(arg0);
				LuaInterface.LuaDLL.lua_pushnumber(L, o);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: InterActive.checkGround");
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
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
