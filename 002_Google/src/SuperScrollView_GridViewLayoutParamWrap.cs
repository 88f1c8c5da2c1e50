/*
 * Binds SuperScrollView.GridViewLayoutParam to Lua so scripts can create one, call its CheckParam
 * method, and read or write its five fields. Register lists the callbacks. Each callback runs with
 * the object at stack index 1 and, for setters, the new value at index 2. Getters push one value
 * and return 1, setters store the value and return 0, and any exception becomes a Lua error
 * through toluaL_exception.
 */
using System;
using LuaInterface;

public class SuperScrollView_GridViewLayoutParamWrap {
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(SuperScrollView.GridViewLayoutParam), typeof(System.Object), null);
		L.RegFunction("CheckParam", new LuaCSFunction(CheckParam));
		L.RegFunction("New", new LuaCSFunction(_CreateSuperScrollView_GridViewLayoutParam));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Every field gets both a getter and a setter callback, so all five can be read and
		// written from Lua.
		L.RegVar("mColumnOrRowCount", new LuaCSFunction(get_mColumnOrRowCount), new LuaCSFunction(set_mColumnOrRowCount));
		L.RegVar("mItemWidthOrHeight", new LuaCSFunction(get_mItemWidthOrHeight), new LuaCSFunction(set_mItemWidthOrHeight));
		L.RegVar("mPadding1", new LuaCSFunction(get_mPadding1), new LuaCSFunction(set_mPadding1));
		L.RegVar("mPadding2", new LuaCSFunction(get_mPadding2), new LuaCSFunction(set_mPadding2));
		L.RegVar("mCustomColumnOrRowOffsetArray", new LuaCSFunction(get_mCustomColumnOrRowOffsetArray), new LuaCSFunction(set_mCustomColumnOrRowOffsetArray));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSuperScrollView_GridViewLayoutParam(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			// Only a call with no arguments builds an object; New(5) sees a count of 1 and raises
			// the constructor error instead.
			if (count == 0) {
				SuperScrollView.GridViewLayoutParam obj = new SuperScrollView.GridViewLayoutParam();
				ToLua.PushObject(L, obj);
				return 1;
			} else {
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SuperScrollView.GridViewLayoutParam.New");
			}
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckParam(IntPtr L) {
		try {
			// Exactly one argument is required, the instance itself, so Lua calls it as
			// p:CheckParam(); the bool result is pushed back as a Lua boolean.
			ToLua.CheckArgsCount(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)ToLua.CheckObject<SuperScrollView.GridViewLayoutParam>(L, 1);
			bool o = obj.CheckParam();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mColumnOrRowCount(IntPtr L) {
		// This is declared outside the try so the catch can pass whatever was read to
		// toluaL_exception along with the nil-index message. If slot 1 is nil, o stays null, the
		// cast yields null, and reading the field throws NullReferenceException, which lands in
		// that catch.
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			int ret = obj.mColumnOrRowCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mColumnOrRowCount on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mItemWidthOrHeight(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			float ret = obj.mItemWidthOrHeight;
			// The float widens exactly to a double for Lua, so a width of 1.5f arrives as 1.5.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mItemWidthOrHeight on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mPadding1(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			float ret = obj.mPadding1;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPadding1 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mPadding2(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			float ret = obj.mPadding2;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPadding2 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCustomColumnOrRowOffsetArray(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			float[] ret = obj.mCustomColumnOrRowOffsetArray;
			// The float[] goes through the generic ToLua.Push instead of lua_pushnumber, because
			// it is an array and not a single number.
			ToLua.Push(L, ret);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mCustomColumnOrRowOffsetArray on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mColumnOrRowCount(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			// luaL_checknumber raises a Lua error when slot 2 is not a number. The int cast then
			// truncates the double toward zero, so 3.9 stores 3 and -3.9 stores -3.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mColumnOrRowCount = arg0;
			// Setters push nothing, so they return 0.
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mColumnOrRowCount on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mItemWidthOrHeight(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			// The double from Lua is narrowed to float, so a value with more precision than a
			// float holds is rounded; for example, 0.1 is stored as the nearest float.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mItemWidthOrHeight = arg0;
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mItemWidthOrHeight on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mPadding1(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mPadding1 = arg0;
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPadding1 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mPadding2(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mPadding2 = arg0;
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPadding2 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCustomColumnOrRowOffsetArray(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			SuperScrollView.GridViewLayoutParam obj = (SuperScrollView.GridViewLayoutParam)o;
			// CheckNumberArray reads slot 2 as a float array, and the field is replaced by that
			// array rather than filled element by element.
			float[] arg0 = ToLua.CheckNumberArray<float>(L, 2);
			obj.mCustomColumnOrRowOffsetArray = arg0;
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mCustomColumnOrRowOffsetArray on a nil value");
		}
	}
}
