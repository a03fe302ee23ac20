/*
 * Carries one event: its key, a string argument, the source object and a Lua table. The collider
 * object is set afterwards through SetColliderObj.
 */
using UnityEngine;
using LuaInterface;

public class EventArgs
{
	public LuaTable   luaTbl;
	public string evtKey;
	public string arg;
	public GameObject obj;
	public GameObject  colliderObj;
	public EventArgs (string evtKey, string arg, GameObject obj,LuaTable  luaTbl)
	{
		this.evtKey = evtKey;
		this.arg = arg;
		this.obj = obj;
		this.luaTbl = luaTbl;
	}
	public void SetColliderObj (GameObject  go)
	{
		this.colliderObj = go;
	}
}
