/// <summary>
/// Exposes the TextMeshProUGUI-derived LinkImageText component to Lua through tolua. Register ties
/// each Lua name to a static callback that reads self and arguments from the Lua stack, touches the
/// component, pushes any result and returns the result count, converting C# exceptions into Lua
/// errors. It covers text, the two href click callback objects, intEndFlag and the static
/// funLoadSprite, plus equality and click forwarding. Members not listed here resolve through
/// TextMeshProUGUI's own binding.
/// </summary>
public class LinkImageTextWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LinkImageText), typeof(TMPro.TextMeshProUGUI), null);
		L.RegFunction("SetVerticesDirty", SetVerticesDirty);
		L.RegFunction("OnPointerClick", OnPointerClick);
		// Registering __eq makes Lua's == on two LinkImageText values go through op_Equality
		// below.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("intEndFlag", get_intEndFlag, set_intEndFlag);
		L.RegVar("onHrefClick", get_onHrefClick, set_onHrefClick);
		// funLoadSprite has no setter here, so Lua can read it but not assign it.
		L.RegVar("funLoadSprite", get_funLoadSprite, null);
		L.RegVar("text", get_text, set_text);
		L.RegVar("onHrefAfterClick", get_onHrefAfterClick, set_onHrefAfterClick);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetVerticesDirty(System.IntPtr L)
	{
		try
		{
			// Called as obj:SetVerticesDirty(). The cast below picks Graphic's member, which still
			// dispatches to an override but would skip a member that hides it with new.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LinkImageText obj = (LinkImageText)LuaInterface.ToLua.CheckObject<LinkImageText>(L, 1);
			((UnityEngine.UI.Graphic)obj).SetVerticesDirty();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int OnPointerClick(System.IntPtr L)
	{
		try
		{
			// Lets Lua drive the component's click handling with a PointerEventData it supplies;
			// self and the event data are both type-checked.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LinkImageText obj = (LinkImageText)LuaInterface.ToLua.CheckObject<LinkImageText>(L, 1);
			UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaInterface.ToLua.CheckObject<UnityEngine.EventSystems.PointerEventData>(L, 2);
			obj.OnPointerClick(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// The comparison uses UnityEngine.Object's overloaded ==, so a destroyed component
			// compares equal to a null operand, and two distinct live components compare unequal.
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
	private static int get_intEndFlag(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			bool ret = ((LinkImageText)o).intEndFlag;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index intEndFlag on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onHrefClick(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LinkImageText.HrefClickEvent ret = ((LinkImageText)o).onHrefClick;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onHrefClick on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_funLoadSprite(System.IntPtr L)
	{
		try
		{
			// This is a static field, so no self is read from the stack; obj.funLoadSprite and
			// LinkImageText.funLoadSprite give the same value.
			LuaInterface.ToLua.Push(L, LinkImageText.funLoadSprite);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_text(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// The double cast reads TMP_Text's text property, whatever text member LinkImageText
			// declares itself.
			string ret = ((TMPro.TMP_Text)(LinkImageText)o).text;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index text on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onHrefAfterClick(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LinkImageText.HrefAfterClickEvent ret = ((LinkImageText)o).onHrefAfterClick;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onHrefAfterClick on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_intEndFlag(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LinkImageText obj = (LinkImageText)o;
			// luaL_checkboolean requires a boolean at index 2; for example, obj.intEndFlag = true
			// stores true.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.intEndFlag = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index intEndFlag on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onHrefClick(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LinkImageText obj = (LinkImageText)o;
			// The value is type-checked as HrefClickEvent, so Lua must pass an existing instance
			// of that type rather than a bare function. Assignment replaces the previous instance.
			LinkImageText.HrefClickEvent arg0 = (LinkImageText.HrefClickEvent)LuaInterface.ToLua.CheckObject<LinkImageText.HrefClickEvent>(L, 2);
			obj.onHrefClick = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onHrefClick on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_text(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LinkImageText obj = (LinkImageText)o;
			// CheckString requires a string at index 2. It is written through TMP_Text, matching
			// the getter.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			((TMPro.TMP_Text)obj).text = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index text on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onHrefAfterClick(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			LinkImageText obj = (LinkImageText)o;
			// Follows the same contract as onHrefClick: an HrefAfterClickEvent instance replaces
			// the current one.
			LinkImageText.HrefAfterClickEvent arg0 = (LinkImageText.HrefAfterClickEvent)LuaInterface.ToLua.CheckObject<LinkImageText.HrefAfterClickEvent>(L, 2);
			obj.onHrefAfterClick = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index onHrefAfterClick on a nil value");
		}
	}
}
