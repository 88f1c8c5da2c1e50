/*
 * Exposes LoopStaggeredGridViewItem components to Lua scripts through ToLua. Register builds a Lua
 * class table whose named fields map to the static callbacks below, so Lua reads and writes of
 * those fields call the matching get_ and set_ function. Every callback takes the target component
 * from Lua stack slot 1, and setters read the new value from slot 2 through a checking helper that
 * raises a Lua error on a wrong type. Each callback wraps its work in try/catch and passes any
 * managed exception to toluaL_exception, so the failure reaches Lua as a Lua error. Register must
 * run on a LuaState before scripts use these fields.
 */
using System;
using LuaInterface;
using SuperScrollView;

public class SuperScrollView_LoopStaggeredGridViewItemWrap
{
	/// <summary>
	/// Builds the Lua-side class for LoopStaggeredGridViewItem. The RegFunction and RegVar calls
	/// must sit between BeginClass and EndClass, because they add entries to the class table that
	/// BeginClass opens and EndClass closes.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Naming MonoBehaviour as the base type lets Lua look up members not registered here, such
		// as inherited component members, through the base class's registration.
		L.BeginClass(typeof(SuperScrollView.LoopStaggeredGridViewItem), typeof(UnityEngine.MonoBehaviour), null);
		// Binding __eq makes Lua's == on two wrapped items go through op_Equality and Unity's
		// object equality, rather than Lua comparing the userdata references.
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter, so a Lua statement like item.UserIntData1 = 5
		// calls set_UserIntData1 and reading item.UserIntData1 calls get_UserIntData1.
		L.RegVar("UserObjectData", new LuaCSFunction(get_UserObjectData), new LuaCSFunction(set_UserObjectData));
		L.RegVar("UserIntData1", new LuaCSFunction(get_UserIntData1), new LuaCSFunction(set_UserIntData1));
		L.RegVar("UserIntData2", new LuaCSFunction(get_UserIntData2), new LuaCSFunction(set_UserIntData2));
		L.RegVar("UserStringData1", new LuaCSFunction(get_UserStringData1), new LuaCSFunction(set_UserStringData1));
		L.RegVar("UserStringData2", new LuaCSFunction(get_UserStringData2), new LuaCSFunction(set_UserStringData2));
		L.RegVar("DistanceWithViewPortSnapCenter", new LuaCSFunction(get_DistanceWithViewPortSnapCenter), new LuaCSFunction(set_DistanceWithViewPortSnapCenter));
		L.RegVar("StartPosOffset", new LuaCSFunction(get_StartPosOffset), new LuaCSFunction(set_StartPosOffset));
		L.RegVar("ItemCreatedCheckFrameCount", new LuaCSFunction(get_ItemCreatedCheckFrameCount), new LuaCSFunction(set_ItemCreatedCheckFrameCount));
		L.RegVar("Padding", new LuaCSFunction(get_Padding), new LuaCSFunction(set_Padding));
		L.RegVar("ExtraPadding", new LuaCSFunction(get_ExtraPadding), new LuaCSFunction(set_ExtraPadding));
		// Passing null as the setter makes CachedRectTransform read-only from Lua, because no
		// callback exists to handle an assignment.
		L.RegVar("CachedRectTransform", new LuaCSFunction(get_CachedRectTransform), null);
		L.RegVar("ItemPrefabName", new LuaCSFunction(get_ItemPrefabName), new LuaCSFunction(set_ItemPrefabName));
		L.RegVar("ItemIndexInGroup", new LuaCSFunction(get_ItemIndexInGroup), new LuaCSFunction(set_ItemIndexInGroup));
		L.RegVar("ItemIndex", new LuaCSFunction(get_ItemIndex), new LuaCSFunction(set_ItemIndex));
		L.RegVar("ItemId", new LuaCSFunction(get_ItemId), new LuaCSFunction(set_ItemId));
		L.RegVar("IsInitHandlerCalled", new LuaCSFunction(get_IsInitHandlerCalled), new LuaCSFunction(set_IsInitHandlerCalled));
		L.RegVar("ParentListView", new LuaCSFunction(get_ParentListView), new LuaCSFunction(set_ParentListView));
		// TopY, BottomY, LeftX, RightX, ItemSize and ItemSizeWithPadding are registered with
		// getters only, so Lua can read these values but cannot assign them.
		L.RegVar("TopY", new LuaCSFunction(get_TopY), null);
		L.RegVar("BottomY", new LuaCSFunction(get_BottomY), null);
		L.RegVar("LeftX", new LuaCSFunction(get_LeftX), null);
		L.RegVar("RightX", new LuaCSFunction(get_RightX), null);
		L.RegVar("ItemSize", new LuaCSFunction(get_ItemSize), null);
		L.RegVar("ItemSizeWithPadding", new LuaCSFunction(get_ItemSizeWithPadding), null);
		L.EndClass();
	}
	
	/// <summary>
	/// The MonoPInvokeCallback attribute lets native Lua code call this static method on
	/// ahead-of-time compiled platforms such as IL2CPP. Every callback in this class carries it for
	/// the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			// Lua calls __eq with exactly the two operands, so any other argument count is treated
			// as an error and goes to the catch block.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object o1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// The cast selects UnityEngine.Object's == operator rather than plain reference
			// equality. Under that operator, a destroyed component compares equal to null, so a
			// stale item and nil test as equal.
			bool o = obj == o1;
			LuaDLL.lua_pushboolean(L, o);
			// The return value tells Lua how many results were pushed: one boolean here.
			return 1;
		}
		catch(Exception e)
		{
			// Converting the exception to a Lua error, instead of letting it propagate, keeps the
			// managed exception from unwinding through the native Lua call frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserObjectData(IntPtr L)
	{
		// o is declared outside the try so the catch block can pass it to toluaL_exception, which
		// lets the error report distinguish a nil receiver from some other failure.
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// If slot 1 holds an object of another type, the cast throws InvalidCastException. If
			// it holds null, reading the property throws. Both cases end in the catch block.
			System.Object ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).UserObjectData;
			// ToLua.Push picks the Lua representation from the value's runtime type, because
			// UserObjectData is typed only as System.Object.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserObjectData on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserIntData1(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.Int32 ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).UserIntData1;
			// The Int32 value is pushed as a Lua integer, so Lua sees it as a whole number.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserIntData1 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserIntData2(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// This follows the same pattern as get_UserIntData1: read the field from the receiver
			// in slot 1, push one integer, and return 1.
			System.Int32 ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).UserIntData2;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserIntData2 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserStringData1(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).UserStringData1;
			// The .NET string is pushed as a Lua string through lua_pushstring.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserStringData1 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserStringData2(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).UserStringData2;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserStringData2 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DistanceWithViewPortSnapCenter(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// The float is widened to a double for lua_pushnumber, so Lua sees the float's exact
			// binary value. For example, 0.1f reads back as roughly 0.100000001490116.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).DistanceWithViewPortSnapCenter;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DistanceWithViewPortSnapCenter on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_StartPosOffset(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).StartPosOffset;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index StartPosOffset on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemCreatedCheckFrameCount(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// The wrapper only forwards the current value. Any meaning of this frame count comes
			// from the component itself.
			System.Int32 ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemCreatedCheckFrameCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemCreatedCheckFrameCount on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Padding(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// Padding and ExtraPadding are read separately here, and this wrapper does not combine
			// them. Any combined figure such as ItemSizeWithPadding is computed by the component.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).Padding;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Padding on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExtraPadding(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ExtraPadding;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ExtraPadding on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CachedRectTransform(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.RectTransform ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).CachedRectTransform;
			// PushSealed is used because RectTransform is a sealed type, so the pushed userdata
			// can be tied directly to that one class's metatable without a runtime type search.
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index CachedRectTransform on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemPrefabName(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// The prefab name is returned as stored, with no lookup or check done by this wrapper.
			System.String ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemPrefabName;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemPrefabName on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemIndexInGroup(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// ItemIndexInGroup, ItemIndex and ItemId are separate integer fields, and each gets
			// its own getter and setter pair in this class.
			System.Int32 ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemIndexInGroup;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemIndexInGroup on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemIndex(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.Int32 ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemIndex;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemIndex on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemId(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.Int32 ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemId;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemId on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsInitHandlerCalled(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			System.Boolean ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).IsInitHandlerCalled;
			// The Boolean is pushed as a Lua boolean, so Lua sees true or false rather than a
			// number.
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsInitHandlerCalled on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ParentListView(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridView ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ParentListView;
			// The parent view is pushed with the general ToLua.Push, which wraps it as userdata of
			// its own registered Lua class.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ParentListView on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TopY(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// TopY and the other read-only getters that follow only forward values that the
			// component computes. Nothing here caches or recalculates them.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).TopY;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index TopY on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BottomY(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// This follows the same pattern as get_TopY and returns one number.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).BottomY;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index BottomY on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LeftX(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// This is the horizontal counterpart of TopY and is also read-only from Lua.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).LeftX;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index LeftX on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RightX(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// This is paired with LeftX and follows the same read-only forwarding pattern.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).RightX;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RightX on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemSize(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// The size is returned as reported by the component, with no padding added by this
			// wrapper.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemSize;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemSize on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ItemSizeWithPadding(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			// This is the last read-only getter and, like the others, pushes one number and
			// returns 1.
			System.Single ret = ((SuperScrollView.LoopStaggeredGridViewItem)o).ItemSizeWithPadding;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemSizeWithPadding on a nil value");
		}
	}
	
	/// <summary>
	/// Setters return 0 because an assignment pushes no results back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserObjectData(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// ToVarObject accepts any Lua value without a type check, so any Lua value can be
			// stored in UserObjectData.
			System.Object arg0 = ToLua.ToVarObject(L, 2);
			obj.UserObjectData = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserObjectData on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserIntData1(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// luaL_checknumber raises a Lua error if slot 2 is not a number. The C# cast then
			// truncates toward zero, so 3.7 stores 3 and -2.9 stores -2.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.UserIntData1 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserIntData1 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserIntData2(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The same truncating conversion as set_UserIntData1 applies here.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.UserIntData2 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserIntData2 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserStringData1(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// CheckString validates slot 2 as a string before the assignment, so a wrong type
			// stops the call before the field changes.
			System.String arg0 = ToLua.CheckString(L, 2);
			obj.UserStringData1 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserStringData1 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserStringData2(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The same string check as set_UserStringData1 applies before this assignment.
			System.String arg0 = ToLua.CheckString(L, 2);
			obj.UserStringData2 = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index UserStringData2 on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DistanceWithViewPortSnapCenter(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The Lua number is a double and is narrowed to a float, so precision beyond about
			// seven significant digits is lost on storage.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.DistanceWithViewPortSnapCenter = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index DistanceWithViewPortSnapCenter on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_StartPosOffset(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The same double-to-float narrowing as in set_DistanceWithViewPortSnapCenter applies
			// to this offset.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.StartPosOffset = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index StartPosOffset on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ItemCreatedCheckFrameCount(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The value is truncated toward zero like the other integer setters, so a Lua value of
			// 2.5 stores a frame count of 2.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ItemCreatedCheckFrameCount = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemCreatedCheckFrameCount on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Padding(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The narrowed float is stored directly. The wrapper places no range limit on padding,
			// so negative values pass through unchanged.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.Padding = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index Padding on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ExtraPadding(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// This has the same conversion and lack of range check as set_Padding.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.ExtraPadding = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ExtraPadding on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ItemPrefabName(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The name is checked as a string and stored as is, with nothing here verifying that a
			// prefab by that name exists.
			System.String arg0 = ToLua.CheckString(L, 2);
			obj.ItemPrefabName = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemPrefabName on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ItemIndexInGroup(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// Each of the three index and id setters truncates its number and writes the field
			// directly, with no bounds or uniqueness check done in this wrapper.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ItemIndexInGroup = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemIndexInGroup on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ItemIndex(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The same truncating conversion applies to ItemIndex.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ItemIndex = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemIndex on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ItemId(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// The same truncating conversion applies to ItemId.
			System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ItemId = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ItemId on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsInitHandlerCalled(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// luaL_checkboolean validates slot 2 before the flag is written, so a failed check
			// leaves the flag unchanged.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.IsInitHandlerCalled = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index IsInitHandlerCalled on a nil value");
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ParentListView(IntPtr L)
	{
		object o = null;
		
		try
		{
			o = ToLua.ToObject(L, 1);
			SuperScrollView.LoopStaggeredGridViewItem obj = (SuperScrollView.LoopStaggeredGridViewItem)o;
			// CheckObject verifies that slot 2 holds a LoopStaggeredGridView and raises a Lua
			// error otherwise, so an object of an unrelated type cannot be stored as the parent.
			SuperScrollView.LoopStaggeredGridView arg0 = (SuperScrollView.LoopStaggeredGridView)ToLua.CheckObject<SuperScrollView.LoopStaggeredGridView>(L, 2);
			obj.ParentListView = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ParentListView on a nil value");
		}
	}
}
