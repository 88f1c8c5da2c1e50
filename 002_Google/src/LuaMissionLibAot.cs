/*
 * Lua calls each registered name through a private static wrapper, which passes the raw Lua state
 * pointer to the public slot with the same stem and returns that slot's result, the count of
 * values the handler pushed onto the Lua stack. The slots are plain static fields read at call
 * time, so Register may run before or after they are filled. A slot must hold a delegate before a
 * script first uses its name; a slot still null at that moment throws NullReferenceException
 * inside the wrapper.
 */
using System;
using LuaInterface;

/// <summary>
/// AOT half of the mission script library. The hot-update LuaMissionLib fills the delegate slots with its
/// handlers; Register binds fixed AOT callbacks that forward to the slots, so the handlers stay in the
/// hot-update assembly. Methods become globals under the names the scripts use; properties are read-only
/// fields of the tables "location" and "playerData".
/// </summary>
public class LuaMissionLibAot
{
    /// <summary>
    /// Each slot is read on every call, so assigning a new delegate replaces the handler at once
    /// without registering again.
    /// </summary>
    public static LuaCSFunction IsStart;
    public static LuaCSFunction IsEnd;
    public static LuaCSFunction GetItemIdNum;
    public static LuaCSFunction GetItemCreateTime;
    public static LuaCSFunction GetPetIdNum;
    public static LuaCSFunction MoveTo;
    /// <summary>
    /// These four slots back the fields of the "location" table, not globals.
    /// </summary>
    public static LuaCSFunction GetMapIndex;
    public static LuaCSFunction GetPlayerLocationX;
    public static LuaCSFunction GetPlayerLocationY;
    public static LuaCSFunction GetMapName;
    /// <summary>
    /// Exposed to scripts as "GetItemCount"; the next slot is exposed as
    /// "GetItemCountWithDescription".
    /// </summary>
    public static LuaCSFunction GetItemCountByName;
    public static LuaCSFunction GetItemCountByNameAndDescription;
    public static LuaCSFunction GetPackLeftPos;
    public static LuaCSFunction HasPet;
    public static LuaCSFunction GetPetLeftPos;
    /// <summary>
    /// From here to GetCharm the slots back "playerData" fields, except JobName through DailyFame,
    /// which keep their own names there.
    /// </summary>
    public static LuaCSFunction GetLevel;
    /// <summary>
    /// Scripts read this one as playerData.Gold.
    /// </summary>
    public static LuaCSFunction GetStone;
    public static LuaCSFunction JobName;
    public static LuaCSFunction JobId;
    public static LuaCSFunction JobAncestry;
    public static LuaCSFunction JobAncestryName;
    public static LuaCSFunction Fame;
    public static LuaCSFunction DailyFame;
    /// <summary>
    /// Scripts read this one as playerData.TeamNun, spelled as it stands.
    /// </summary>
    public static LuaCSFunction GetTeamNun;
    public static LuaCSFunction GetCharm;
    public static LuaCSFunction ShowHint;
    public static LuaCSFunction SetHint;
    public static LuaCSFunction SetTalkNpc;
    public static LuaCSFunction SetDescription;
    public static LuaCSFunction SetTitleLabel;
    public static LuaCSFunction SetHighLight;
    public static LuaCSFunction CloseHightLight;
    public static LuaCSFunction SetTaskFlag;
    public static LuaCSFunction CheckTaskFlag;
    public static LuaCSFunction SetMovePoint;
    public static LuaCSFunction SetPreConditionFlag;

    /// <summary>
    /// Binds every wrapper to its Lua name in the given state; run it once for each state whose
    /// scripts use these names.
    /// </summary>
    public static void Register(LuaState L)
    {
        L.RegFunction("IsStart", _IsStart);
        L.RegFunction("IsEnd", _IsEnd);
        L.RegFunction("GetItemIdNum", _GetItemIdNum);
        L.RegFunction("GetItemCreateTime", _GetItemCreateTime);
        L.RegFunction("GetPetIdNum", _GetPetIdNum);
        L.RegFunction("MoveTo", _MoveTo);
        // The Lua name differs from the slot name, so a search for the slot name in scripts finds
        // nothing.
        L.RegFunction("GetItemCount", _GetItemCountByName);
        L.RegFunction("GetItemCountWithDescription", _GetItemCountByNameAndDescription);
        L.RegFunction("GetPackLeftPos", _GetPackLeftPos);
        L.RegFunction("HasPet", _HasPet);
        L.RegFunction("GetPetLeftPos", _GetPetLeftPos);
        L.RegFunction("ShowHint", _ShowHint);
        L.RegFunction("SetHint", _SetHint);
        L.RegFunction("SetTalkNpc", _SetTalkNpc);
        L.RegFunction("SetDescription", _SetDescription);
        L.RegFunction("SetTitleLabel", _SetTitleLabel);
        L.RegFunction("SetHighLight", _SetHighLight);
        // Scripts must use this exact spelling, "CloseHightLight".
        L.RegFunction("CloseHightLight", _CloseHightLight);
        L.RegFunction("SetTaskFlag", _SetTaskFlag);
        L.RegFunction("CheckTaskFlag", _CheckTaskFlag);
        L.RegFunction("SetMovePoint", _SetMovePoint);
        L.RegFunction("SetPreConditionFlag", _SetPreConditionFlag);
        // Every RegVar between this call and EndStaticLibs becomes a field of the "location"
        // table.
        L.BeginStaticLibs("location");
        // Passing null as the setter registers only a getter, so reading location.mapIndex calls
        // the wrapper each time and returns the value current at that read.
        L.RegVar("mapIndex", _GetMapIndex, null);
        L.RegVar("x", _GetPlayerLocationX, null);
        L.RegVar("y", _GetPlayerLocationY, null);
        L.RegVar("mapName", _GetMapName, null);
        L.EndStaticLibs();
        // A second table, opened only after "location" is closed, so its fields do not land in
        // "location".
        L.BeginStaticLibs("playerData");
        L.RegVar("level", _GetLevel, null);
        // The Lua field "Gold" maps to the GetStone slot; the names do not match.
        L.RegVar("Gold", _GetStone, null);
        L.RegVar("JobName", _JobName, null);
        L.RegVar("JobId", _JobId, null);
        L.RegVar("JobAncestry", _JobAncestry, null);
        L.RegVar("JobAncestryName", _JobAncestryName, null);
        L.RegVar("Fame", _Fame, null);
        L.RegVar("DailyFame", _DailyFame, null);
        L.RegVar("TeamNun", _GetTeamNun, null);
        L.RegVar("charm", _GetCharm, null);
        L.EndStaticLibs();
    }

    /// <summary>
    /// Native Lua code calls this method with a raw state pointer. On AOT platforms such callbacks
    /// must be static methods carrying this attribute, which is why each slot is reached through a
    /// fixed wrapper rather than registered itself.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _IsStart(IntPtr L)
    {
        // L is passed on unchanged, so the handler reads the script's arguments from the same
        // stack and pushes its results there; the returned int tells Lua how many results there
        // are.
        return IsStart(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _IsEnd(IntPtr L)
    {
        return IsEnd(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetItemIdNum(IntPtr L)
    {
        return GetItemIdNum(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetItemCreateTime(IntPtr L)
    {
        return GetItemCreateTime(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetPetIdNum(IntPtr L)
    {
        return GetPetIdNum(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _MoveTo(IntPtr L)
    {
        return MoveTo(L);
    }

    /// <summary>
    /// Runs when a script reads location.mapIndex; the handler pushes the value and returns 1 for a
    /// single result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetMapIndex(IntPtr L)
    {
        return GetMapIndex(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetPlayerLocationX(IntPtr L)
    {
        return GetPlayerLocationX(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetPlayerLocationY(IntPtr L)
    {
        return GetPlayerLocationY(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetMapName(IntPtr L)
    {
        return GetMapName(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetItemCountByName(IntPtr L)
    {
        return GetItemCountByName(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetItemCountByNameAndDescription(IntPtr L)
    {
        return GetItemCountByNameAndDescription(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetPackLeftPos(IntPtr L)
    {
        return GetPackLeftPos(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _HasPet(IntPtr L)
    {
        return HasPet(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetPetLeftPos(IntPtr L)
    {
        return GetPetLeftPos(L);
    }

    /// <summary>
    /// Runs when a script reads playerData.level.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetLevel(IntPtr L)
    {
        return GetLevel(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetStone(IntPtr L)
    {
        return GetStone(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _JobName(IntPtr L)
    {
        return JobName(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _JobId(IntPtr L)
    {
        return JobId(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _JobAncestry(IntPtr L)
    {
        return JobAncestry(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _JobAncestryName(IntPtr L)
    {
        return JobAncestryName(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _Fame(IntPtr L)
    {
        return Fame(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _DailyFame(IntPtr L)
    {
        return DailyFame(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetTeamNun(IntPtr L)
    {
        return GetTeamNun(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _GetCharm(IntPtr L)
    {
        return GetCharm(L);
    }

    /// <summary>
    /// Global-function wrapper; what it pushes and returns depends entirely on the handler in
    /// ShowHint.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _ShowHint(IntPtr L)
    {
        return ShowHint(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetHint(IntPtr L)
    {
        return SetHint(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetTalkNpc(IntPtr L)
    {
        return SetTalkNpc(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetDescription(IntPtr L)
    {
        return SetDescription(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetTitleLabel(IntPtr L)
    {
        return SetTitleLabel(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetHighLight(IntPtr L)
    {
        return SetHighLight(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CloseHightLight(IntPtr L)
    {
        return CloseHightLight(L);
    }

    /// <summary>
    /// Shares the same pattern as CheckTaskFlag; the two are separate slots, so each must be filled
    /// on its own.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetTaskFlag(IntPtr L)
    {
        return SetTaskFlag(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CheckTaskFlag(IntPtr L)
    {
        return CheckTaskFlag(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetMovePoint(IntPtr L)
    {
        return SetMovePoint(L);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _SetPreConditionFlag(IntPtr L)
    {
        // Last of the wrappers; every registered name above, global or table field, maps to one of
        // these wrappers.
        return SetPreConditionFlag(L);
    }
}
