/*
 * Pairs an event key with one string argument.
 */
using UnityEngine;

public class NetEventArgs
{
	public string evtKey;
	public string arg;
	public NetEventArgs (string evtKey, string arg)
	{
		this.evtKey = evtKey;
		this.arg = arg;
	}
}
