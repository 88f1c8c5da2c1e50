/*
 * Makes ExpandCircularScrollView callable from Lua through tolua. Register declares the class with
 * UICircularScrollView as its base and binds each Lua-visible name to a static callback. Each
 * callback reads its arguments from the Lua stack, with slot 1 holding the instance, converts them
 * to C# types, calls the member, pushes any result and returns the number of values pushed.
 * Overloads are chosen by argument count and, where counts tie, by testing the delegate type in
 * slot 2. C# exceptions thrown inside a callback are caught and handed to toluaL_exception rather
 * than left to cross back into Lua.
 */
using System;
using LuaInterface;

public class CircularScrollView_ExpandCircularScrollViewWrap
{
	public static void Register(LuaState L)
	{
		// Naming UICircularScrollView as the base type links this class to the base class's
		// binding, so Lua can reach base members that are not registered again here.
		L.BeginClass(typeof(CircularScrollView.ExpandCircularScrollView), typeof(CircularScrollView.UICircularScrollView));
		L.RegFunction("Init", Init);
		L.RegFunction("Inits", Inits);
		L.RegFunction("ShowList", ShowList);
		L.RegFunction("OnClickCell", OnClickCell);
		L.RegFunction("OnClickExpand", OnClickExpand);
		// Lua's __eq maps to the UnityEngine.Object equality operator, not plain reference
		// identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each field gets a getter and setter callback pair, so Lua reads and writes the field on
		// the instance directly.
		L.RegVar("m_ExpandButton", get_m_ExpandButton, set_m_ExpandButton);
		L.RegVar("m_BackgroundMargin", get_m_BackgroundMargin, set_m_BackgroundMargin);
		L.RegVar("m_IsExpand", get_m_IsExpand, set_m_IsExpand);
		L.RegVar("buttonListener", get_buttonListener, set_buttonListener);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			// The count includes the instance itself, so obj:Init(f) gives 2 and obj:Init(f, g)
			// gives 3.
			int count = LuaDLL.lua_gettop(L);

			// The four-argument delegate form is tested before the two-argument form, so when slot
			// 2 passes both checks the first branch wins.
			if (count == 2 && TypeChecker.CheckTypes<Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>>(L, 2))
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				// Slot 2 has already passed the CheckTypes test, so the plain ToObject conversion
				// is used here instead of a checking call.
				System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> arg0 = (System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>)ToLua.ToObject(L, 2);
				obj.Init(arg0);
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<System.Action<UnityEngine.GameObject, int>>(L, 2))
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				System.Action<UnityEngine.GameObject, int> func = (System.Action<UnityEngine.GameObject, int>)ToLua.ToObject(L, 2);
				obj.Init(func);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>, System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>>(L, 2))
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> arg0 = (System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>)ToLua.ToObject(L, 2);
				System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> arg1 = (System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>)ToLua.ToObject(L, 3);
				obj.Init(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes<System.Action<UnityEngine.GameObject, int>, System.Action<UnityEngine.GameObject, int>>(L, 2))
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				System.Action<UnityEngine.GameObject, int> func = (System.Action<UnityEngine.GameObject, int>)ToLua.ToObject(L, 2);
				System.Action<UnityEngine.GameObject, int> expandFunc = (System.Action<UnityEngine.GameObject, int>)ToLua.ToObject(L, 3);
				obj.Init(func, expandFunc);
				return 0;
			}
			else if (count == 4)
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				System.Action<UnityEngine.GameObject, int> arg0 = (System.Action<UnityEngine.GameObject, int>)ToLua.CheckDelegate<System.Action<UnityEngine.GameObject, int>>(L, 2);
				System.Action<UnityEngine.GameObject, int> arg1 = (System.Action<UnityEngine.GameObject, int>)ToLua.CheckDelegate<System.Action<UnityEngine.GameObject, int>>(L, 3);
				System.Action<int, bool, UnityEngine.GameObject> arg2 = (System.Action<int, bool, UnityEngine.GameObject>)ToLua.CheckDelegate<System.Action<int, bool, UnityEngine.GameObject>>(L, 4);
				obj.Init(arg0, arg1, arg2);
				return 0;
			}

			// This is reached when no branch matches, for example with 1 or 5 arguments, or with 2
			// or 3 arguments whose delegate types fit neither check.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: CircularScrollView.ExpandCircularScrollView.Init");
		}
		catch (Exception e)
		{
			// Any exception from the conversions or from Init itself is reported to Lua here.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Inits(IntPtr L)
	{
		try
		{
			// Exactly 4 stack values are required, the instance plus three delegates. Unlike
			// Init's count-4 branch, the first two delegates here take (GameObject, GameObject,
			// int, int).
			ToLua.CheckArgsCount(L, 4);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
			System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> arg0 = (System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>)ToLua.CheckDelegate<System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>>(L, 2);
			System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int> arg1 = (System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>)ToLua.CheckDelegate<System.Action<UnityEngine.GameObject, UnityEngine.GameObject, int, int>>(L, 3);
			System.Action<int, bool, UnityEngine.GameObject> arg2 = (System.Action<int, bool, UnityEngine.GameObject>)ToLua.CheckDelegate<System.Action<int, bool, UnityEngine.GameObject>>(L, 4);
			obj.Inits(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowList(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only the argument count decides the overload, so obj:ShowList(x) always goes to the
			// int version.
			if (count == 2)
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				// luaL_checknumber yields a double, and the cast truncates it, so 3.7 becomes 3.
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				obj.ShowList(arg0);
				return 0;
			}
			else if (count == 3)
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				string arg0 = ToLua.CheckString(L, 2);
				string arg1 = ToLua.CheckString(L, 3);
				obj.ShowList(arg0, arg1);
				return 0;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to method: CircularScrollView.ExpandCircularScrollView.ShowList");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnClickCell(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only 2 or 4 stack values are accepted. A call with 3 values falls through to the
			// error below.
			if (count == 2)
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
				obj.OnClickCell(arg0);
				return 0;
			}
			else if (count == 4)
			{
				CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
				// The Toggle is checked with the generic CheckObject form, while the two
				// GameObjects use the typeof form.
				UnityEngine.UI.Toggle arg1 = (UnityEngine.UI.Toggle)ToLua.CheckObject<UnityEngine.UI.Toggle>(L, 3);
				UnityEngine.GameObject arg2 = (UnityEngine.GameObject)ToLua.CheckObject(L, 4, typeof(UnityEngine.GameObject));
				obj.OnClickCell(arg0, arg1, arg2);
				return 0;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to method: CircularScrollView.ExpandCircularScrollView.OnClickCell");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnClickExpand(IntPtr L)
	{
		try
		{
			// Exactly two values are required: the instance and the index.
			ToLua.CheckArgsCount(L, 2);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)ToLua.CheckObject<CircularScrollView.ExpandCircularScrollView>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			((CircularScrollView.UICircularScrollView)obj).OnClickExpand(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject is used rather than a checked conversion. A value that is not a
			// UnityEngine.Object makes the cast throw, and the catch turns that into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// The Unity operator is used here, so the comparison follows UnityEngine.Object's
			// equality rules.
			bool o = arg0 == arg1;
			// Returns 1 because exactly one boolean was pushed.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_ExpandButton(IntPtr L)
	{
		// o is declared outside the try so the catch can pass the instance, possibly null, to the
		// handler together with the nil-index message.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// If slot 1 was nil, obj is null and the next field read throws. The catch block then
			// reports it with the message below.
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			UnityEngine.GameObject ret = obj.m_ExpandButton;
			// GameObject is sealed, so PushSealed can push it without looking up a more derived
			// type.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_ExpandButton on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_BackgroundMargin(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			float ret = obj.m_BackgroundMargin;
			// The float is widened to a Lua number. Reading a value back through the setter
			// narrows it to float again.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_BackgroundMargin on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_IsExpand(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			// The field's current bool goes to Lua as a native boolean.
			bool ret = obj.m_IsExpand;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_IsExpand on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_buttonListener(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			// The delegate currently stored in the field is returned, not a wrapper created for
			// this read.
			System.Action<UnityEngine.GameObject> ret = obj.buttonListener;
			// One value is pushed, so the function returns 1.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index buttonListener on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_ExpandButton(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			// The new value must pass the GameObject type check before the field is overwritten,
			// so a wrong type leaves the old value in place.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.m_ExpandButton = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_ExpandButton on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_BackgroundMargin(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			// Lua numbers are doubles, and this cast narrows the value to the field's float
			// precision.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.m_BackgroundMargin = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_BackgroundMargin on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_IsExpand(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			// The value in slot 2 must be a Lua boolean to be stored.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.m_IsExpand = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_IsExpand on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_buttonListener(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CircularScrollView.ExpandCircularScrollView obj = (CircularScrollView.ExpandCircularScrollView)o;
			// CheckDelegate turns the Lua function in slot 2 into an Action<GameObject>.
			System.Action<UnityEngine.GameObject> arg0 = (System.Action<UnityEngine.GameObject>)ToLua.CheckDelegate<System.Action<UnityEngine.GameObject>>(L, 2);
			// Plain assignment replaces any listener already stored instead of adding to it.
			obj.buttonListener = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index buttonListener on a nil value");
		}
	}
}
