/*
 * Starts the game's Lua runtime on top of LuaClient. LuaConst gives the script folder under the
 * asset path and two switches, for the socket library and the debugger. LuaManager loads scripts
 * through a LuaResLoader and, once the base load finishes, runs NetManage.lua, include.lua and
 * title.lua in that order.
 */
using LuaInterface;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LuaConst
{
    public static string luaCodeDir { get { return Path.GetFullPath(FileUtil.AssetPath + "lua"); } }

    public static bool openLuaSocket = true;

    public static bool openLuaDebugger = false;
}

public class LuaManager : LuaClient
{
    /// <summary>
    /// Stays null until NetManage.lua runs successfully and its ReceivDispense function is fetched.
    /// </summary>
    public static LuaFunction luaManage_NetFunction = null;

    protected override void Bind()
    {
        base.Bind();
    }

    protected override LuaFileUtils InitLoader()
    {
        return new LuaResLoader();
    }

    protected override void OnLoadFinished()
    {
        base.OnLoadFinished();
        StartCoroutine(InitLuaEnv());
    }

    IEnumerator InitLuaEnv()
    {
        // WaitUntil re-checks this predicate each frame, so none of the three scripts runs while
        // any other scene is active.
        yield return new WaitUntil(() =>
        {
            Scene scene = SceneManager.GetActiveScene();
            return scene.name == "Login" || scene.name == "Main";
        });

        GetLuaDispatchFunction();

        LoadLuaType();

        LoadTitleConfig();
    }

    void LoadLuaType()
    {
        luaState.DoSAFileByName("include.xyz", "include.lua", true, false);
    }

    void LoadTitleConfig()
    {
        luaState.DoSAFileByName("title.xyz", "title.lua", true, true);
    }

    void GetLuaDispatchFunction()
    {
        if (luaState.DoSAFileByName("NetManage.xyz", "NetManage.lua", true, false))
        {
            luaManage_NetFunction = luaState.GetFunction("ReceivDispense", true);
        }
    }

    public override void Destroy()
    {
    }
}
