/*
 * Exposes Toggle.ToggleEvent to Lua as a class deriving from UnityEvent<bool>, with a New
 * constructor and a tostring metamethod.
 */
using System;
using Object = UnityEngine.Object;

public class UnityEngine_UI_Toggle_ToggleEventWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.UI.Toggle.ToggleEvent), typeof(UnityEngine.Events.UnityEvent<bool>), null);
		L.RegFunction("New", _CreateUnityEngine_UI_Toggle_ToggleEvent);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateUnityEngine_UI_Toggle_ToggleEvent(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the no-argument form constructs an event; a call with any arguments raises a
			// Lua error instead.
			if (count == 0)
			{
				UnityEngine.UI.Toggle.ToggleEvent obj = new UnityEngine.UI.Toggle.ToggleEvent();
				LuaInterface.ToLua.PushObject(L, obj);
				// Returns the count of values pushed for Lua, here the new event.
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.UI.Toggle.ToggleEvent.New");
			}
		}
		catch(Exception e)
		{
			// Any C# exception thrown while constructing or pushing goes through toluaL_exception,
			// whose return value becomes the callback's result.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
