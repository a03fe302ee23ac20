/*
 * Exposes DynamicShadowProjector.DrawTargetObject to Lua through ToLua. Register declares the
 * class, with MonoBehaviour as its base, and binds each Lua name to one static callback in this
 * class. Every callback reads its arguments from the Lua stack passed as L, calls the matching C#
 * member, pushes any result, and returns how many values it pushed. An exception inside a callback
 * is caught and turned into a Lua error, so it does not unwind through the native Lua caller.
 */
using LuaInterface;
using System;
using UnityEngine;

public class DynamicShadowProjector_DrawTargetObjectWrap
{
	/// <summary>
	/// Must run while the LuaState is registering types. All RegFunction and RegVar calls have to
	/// sit between BeginClass and EndClass, because they attach to the class that BeginClass
	/// opened.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DynamicShadowProjector.DrawTargetObject), typeof(MonoBehaviour), null);
		L.RegFunction("SetCommandBufferDirty", SetCommandBufferDirty);
		L.RegFunction("UpdateCommandBuffer", UpdateCommandBuffer);
		L.RegFunction("UpdateMaterial", UpdateMaterial);
		L.RegFunction("UpdateTransform", UpdateTransform);
		// Lua's __eq metamethod is routed to op_Equality, so Lua's == uses Unity's object
		// comparison instead of raw userdata identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter, so Lua code can read and assign obj.target and
		// the other fields as plain properties.
		L.RegVar("target", get_target, set_target);
		L.RegVar("targetDirection", get_targetDirection, set_targetDirection);
		L.RegVar("renderChildren", get_renderChildren, set_renderChildren);
		L.RegVar("layerMask", get_layerMask, set_layerMask);
		L.RegVar("textureAlignment", get_textureAlignment, set_textureAlignment);
		L.RegVar("updateFunction", get_updateFunction, set_updateFunction);
		L.RegVar("followTarget", get_followTarget, set_followTarget);
		L.RegVar("shadowShader", get_shadowShader, set_shadowShader);
		L.RegVar("replacementShaders", get_replacementShaders, set_replacementShaders);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method so ahead-of-time builds can hand it to native
	/// Lua as a C function pointer. The int it returns is the count of results left on the Lua
	/// stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCommandBufferDirty(IntPtr L)
	{
		try
		{
			// The method is called from Lua as obj:SetCommandBufferDirty(), so the receiver
			// arrives as argument 1 and the count must be exactly 1.
			ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error when argument 1 is not a DrawTargetObject, so the
			// cast below only ever sees a value of the right type.
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)ToLua.CheckObject<DynamicShadowProjector.DrawTargetObject>(L, 1);
			drawTargetObject.SetCommandBufferDirty();
			// Zero results, so the call evaluates to nothing in Lua.
			return 0;
		}
		catch (Exception e)
		{
			// toluaL_exception converts the caught exception into a Lua error and returns the
			// value this callback hands back to Lua.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateCommandBuffer(IntPtr L)
	{
		try
		{
			// Same receiver-only shape as SetCommandBufferDirty: exactly one argument, the object
			// itself.
			ToLua.CheckArgsCount(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)ToLua.CheckObject<DynamicShadowProjector.DrawTargetObject>(L, 1);
			drawTargetObject.UpdateCommandBuffer();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateMaterial(IntPtr L)
	{
		try
		{
			// Two arguments are required: the receiver at index 1 and the Material at index 2. A
			// call with the wrong count fails before either one is read.
			ToLua.CheckArgsCount(L, 2);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)ToLua.CheckObject<DynamicShadowProjector.DrawTargetObject>(L, 1);
			// The Material is type-checked the same way as the receiver, so a wrong type in slot 2
			// raises a Lua error instead of failing inside UpdateMaterial.
			Material mat = (Material)ToLua.CheckObject<Material>(L, 2);
			drawTargetObject.UpdateMaterial(mat);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateTransform(IntPtr L)
	{
		try
		{
			// Like the other receiver-only calls, it takes no extra arguments and pushes no
			// result.
			ToLua.CheckArgsCount(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)ToLua.CheckObject<DynamicShadowProjector.DrawTargetObject>(L, 1);
			drawTargetObject.UpdateTransform();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. A value that is not a UnityEngine.Object makes this
			// cast throw, and the catch below turns that into a Lua error.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This is Unity's overloaded == on UnityEngine.Object. A destroyed object therefore
			// compares equal to null, which plain reference equality would not do.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			// One boolean is pushed, so one result is reported.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_target(IntPtr L)
	{
		// obj is declared outside the try so the catch can pass it to toluaL_exception. That lets
		// the error text say the receiver was nil when obj ends up null.
		object obj = null;
		try
		{
			// Getters skip CheckArgsCount. They are reached through ToLua's property lookup, which
			// places the object at index 1.
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// If obj is null, this field read throws a NullReferenceException, which the catch
			// reports with the message naming target.
			Transform target = drawTargetObject.target;
			// Push maps null or destroyed objects to nil.
			ToLua.Push(L, target);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index target on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_targetDirection(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			Transform targetDirection = drawTargetObject.targetDirection;
			ToLua.Push(L, targetDirection);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index targetDirection on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_renderChildren(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			bool renderChildren = drawTargetObject.renderChildren;
			// A C# bool is pushed as a native Lua boolean rather than as wrapped userdata.
			LuaDLL.lua_pushboolean(L, renderChildren);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index renderChildren on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_layerMask(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			LayerMask layerMask = drawTargetObject.layerMask;
			// LayerMask has its own push helper, so Lua receives the form that ToLayerMask in
			// set_layerMask reads back.
			ToLua.PushLayerMask(L, layerMask);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index layerMask on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_textureAlignment(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			DynamicShadowProjector.DrawTargetObject.TextureAlignment textureAlignment = drawTargetObject.textureAlignment;
			// The enum value is pushed through the generic Push. The setter then expects the same
			// enum type back, as its CheckObject shows.
			ToLua.Push(L, textureAlignment);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index textureAlignment on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_updateFunction(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			DynamicShadowProjector.DrawTargetObject.UpdateFunction updateFunction = drawTargetObject.updateFunction;
			// updateFunction is an enum member of DrawTargetObject and is pushed the same way as
			// textureAlignment.
			ToLua.Push(L, updateFunction);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index updateFunction on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_followTarget(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			bool followTarget = drawTargetObject.followTarget;
			LuaDLL.lua_pushboolean(L, followTarget);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index followTarget on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shadowShader(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			Material shadowShader = drawTargetObject.shadowShader;
			ToLua.Push(L, shadowShader);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index shadowShader on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_replacementShaders(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			DynamicShadowProjector.DrawTargetObject.ReplaceShader[] replacementShaders = drawTargetObject.replacementShaders;
			// The array reference held by the component is pushed. Assigning through
			// set_replacementShaders replaces the whole field rather than editing elements in
			// place.
			ToLua.Push(L, replacementShaders);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index replacementShaders on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_target(IntPtr L)
	{
		// Setters follow the getter layout: the receiver comes from ToObject at index 1, and the
		// new value sits at index 2.
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// The new Transform is type-checked before assignment. A wrong type raises a Lua error
			// and leaves target unchanged.
			Transform target = (Transform)ToLua.CheckObject<Transform>(L, 2);
			drawTargetObject.target = target;
			// Setters push nothing, so they report zero results.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index target on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_targetDirection(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			Transform targetDirection = (Transform)ToLua.CheckObject<Transform>(L, 2);
			drawTargetObject.targetDirection = targetDirection;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index targetDirection on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_renderChildren(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// luaL_checkboolean requires a real Lua boolean at index 2. Other values raise a Lua
			// error instead of being coerced by truthiness.
			bool renderChildren = LuaDLL.luaL_checkboolean(L, 2);
			drawTargetObject.renderChildren = renderChildren;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index renderChildren on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_layerMask(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// ToLayerMask reads index 2 into a LayerMask, the counterpart of PushLayerMask in
			// get_layerMask.
			LayerMask layerMask = ToLua.ToLayerMask(L, 2);
			drawTargetObject.layerMask = layerMask;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index layerMask on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_textureAlignment(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// CheckObject verifies that the value is this enum type before the unbox. A
			// plain Lua number is not accepted here.
			DynamicShadowProjector.DrawTargetObject.TextureAlignment textureAlignment = (DynamicShadowProjector.DrawTargetObject.TextureAlignment)ToLua.CheckObject(L, 2, typeof(DynamicShadowProjector.DrawTargetObject.TextureAlignment));
			// The field is assigned only after both the receiver and the value have been read
			// without throwing.
			drawTargetObject.textureAlignment = textureAlignment;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index textureAlignment on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_updateFunction(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// As with textureAlignment, the value must already be this enum type. CheckObject
			// enforces that before the unbox.
			DynamicShadowProjector.DrawTargetObject.UpdateFunction updateFunction = (DynamicShadowProjector.DrawTargetObject.UpdateFunction)ToLua.CheckObject(L, 2, typeof(DynamicShadowProjector.DrawTargetObject.UpdateFunction));
			drawTargetObject.updateFunction = updateFunction;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index updateFunction on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_followTarget(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// Same rule as set_renderChildren: only a Lua boolean is accepted.
			bool followTarget = LuaDLL.luaL_checkboolean(L, 2);
			drawTargetObject.followTarget = followTarget;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index followTarget on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shadowShader(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// shadowShader holds a Material, not a Shader, so a Material must be passed here.
			Material shadowShader = (Material)ToLua.CheckObject<Material>(L, 2);
			drawTargetObject.shadowShader = shadowShader;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index shadowShader on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_replacementShaders(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DynamicShadowProjector.DrawTargetObject drawTargetObject = (DynamicShadowProjector.DrawTargetObject)obj;
			// CheckStructArray reads argument 2 as an array of ReplaceShader and raises a Lua
			// error if it cannot. The resulting array then becomes the component's field.
			DynamicShadowProjector.DrawTargetObject.ReplaceShader[] replacementShaders = ToLua.CheckStructArray<DynamicShadowProjector.DrawTargetObject.ReplaceShader>(L, 2);
			drawTargetObject.replacementShaders = replacementShaders;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index replacementShaders on a nil value");
		}
	}
}
