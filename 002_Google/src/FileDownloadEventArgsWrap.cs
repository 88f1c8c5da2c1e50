/// <summary>
/// Exposes FileDownloadEventArgs to Lua through tolua: Register installs a constructor, a string
/// conversion and a read-only downloadHandler property, and each callback reads its arguments from
/// the Lua stack and returns how many results it pushed.
/// </summary>
public class FileDownloadEventArgsWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(FileDownloadEventArgs), typeof(System.EventArgs), null);
		L.RegFunction("New", _CreateFileDownloadEventArgs);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("downloadHandler", get_downloadHandler, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateFileDownloadEventArgs(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// New accepts exactly one argument, a FileDownloadHandler; any other count raises a
			// Lua error instead of constructing.
			if (count == 1)
			{
				FileDownloadHandler arg0 = (FileDownloadHandler)LuaInterface.ToLua.CheckObject<FileDownloadHandler>(L, 1);
				FileDownloadEventArgs obj = new FileDownloadEventArgs(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FileDownloadEventArgs.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_downloadHandler(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			FileDownloadHandler ret = ((FileDownloadEventArgs)o).downloadHandler;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// The target and a nil-index message are passed along so a nil self can be reported as
			// indexing nil rather than as a raw cast failure.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index downloadHandler on a nil value");
		}
	}
}
