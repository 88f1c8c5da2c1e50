/*
 * Exposes game state and task-editing operations to Lua mission scripts as static callbacks that
 * read their arguments from the Lua stack and push results back onto it. register hands each
 * callback to a field of LuaMissionLibAot, and Register runs it before LuaMissionLibAot.Register,
 * so those fields are set when L is handed over. Almost every callback works on the player named
 * by MissionDataHolder.m_eventsUid, so that uid must be set before a script calls in. The map,
 * location and team queries read shared state instead. Each callback wraps its body in try/catch
 * and turns any exception into a Lua error through toluaL_exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.HotfixScript;

public class LuaMissionLib
{
    /// <summary>
    /// Copies each callback into the LuaMissionLibAot field of the same name. The attribute on each
    /// callback gives its Lua-side name, and several differ from the C# name: GetItemCountByName
    /// carries GetItemCount, GetItemCountByNameAndDescription carries GetItemCountWithDescription,
    /// and GetStone carries Gold.
    /// </summary>
    private static void register()
    {
        LuaMissionLibAot.IsStart = IsStart;
        LuaMissionLibAot.IsEnd = IsEnd;
        LuaMissionLibAot.GetItemIdNum = GetItemIdNum;
        LuaMissionLibAot.GetItemCreateTime = GetItemCreateTime;
        LuaMissionLibAot.GetPetIdNum = GetPetIdNum;
        LuaMissionLibAot.MoveTo = MoveTo;
        LuaMissionLibAot.GetMapIndex = GetMapIndex;
        LuaMissionLibAot.GetPlayerLocationX = GetPlayerLocationX;
        LuaMissionLibAot.GetPlayerLocationY = GetPlayerLocationY;
        LuaMissionLibAot.GetMapName = GetMapName;
        LuaMissionLibAot.GetItemCountByName = GetItemCountByName;
        LuaMissionLibAot.GetItemCountByNameAndDescription = GetItemCountByNameAndDescription;
        LuaMissionLibAot.GetPackLeftPos = GetPackLeftPos;
        LuaMissionLibAot.HasPet = HasPet;
        LuaMissionLibAot.GetPetLeftPos = GetPetLeftPos;
        LuaMissionLibAot.GetLevel = GetLevel;
        LuaMissionLibAot.GetStone = GetStone;
        LuaMissionLibAot.JobName = JobName;
        LuaMissionLibAot.JobId = JobId;
        LuaMissionLibAot.JobAncestry = JobAncestry;
        LuaMissionLibAot.JobAncestryName = JobAncestryName;
        LuaMissionLibAot.Fame = Fame;
        LuaMissionLibAot.DailyFame = DailyFame;
        LuaMissionLibAot.GetTeamNun = GetTeamNun;
        LuaMissionLibAot.GetCharm = GetCharm;
        LuaMissionLibAot.ShowHint = ShowHint;
        LuaMissionLibAot.SetHint = SetHint;
        LuaMissionLibAot.SetTalkNpc = SetTalkNpc;
        LuaMissionLibAot.SetDescription = SetDescription;
        LuaMissionLibAot.SetTitleLabel = SetTitleLabel;
        LuaMissionLibAot.SetHighLight = SetHighLight;
        LuaMissionLibAot.CloseHightLight = CloseHightLight;
        LuaMissionLibAot.SetTaskFlag = SetTaskFlag;
        LuaMissionLibAot.CheckTaskFlag = CheckTaskFlag;
        LuaMissionLibAot.SetMovePoint = SetMovePoint;
        LuaMissionLibAot.SetPreConditionFlag = SetPreConditionFlag;
    }

    /// <summary>
    /// Called from MissionSystem.Start with the main Lua state. register runs first so that every
    /// delegate field is filled before LuaMissionLibAot.Register receives L.
    /// </summary>
    public static void Register(LuaState L)
    {
        register();
        LuaMissionLibAot.Register(L);
    }

    /// <summary>
    /// Pushes true only when the mission id is in the started set stored under the current event
    /// uid. A uid with no entry in nowEventsDic yields false, not an error.
    /// </summary>
    [HybridToLuaMethod("IsStart")]
    private static int IsStart(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int missionId = LuaDLL.luaL_checkinteger(L, 1);
            string uid = MissionDataHolder.m_eventsUid;
            bool result = false;
            if (MissionDataHolder.nowEventsDic.ContainsKey(uid))
            {
                result = MissionDataHolder.nowEventsDic[uid].Contains(missionId);
            }
            LuaDLL.lua_pushboolean(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Same lookup as IsStart, but against endEventsDic. The two sets are checked independently, so
    /// an id present in both is reported by both callbacks.
    /// </summary>
    [HybridToLuaMethod("IsEnd")]
    private static int IsEnd(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int missionId = LuaDLL.luaL_checkinteger(L, 1);
            string uid = MissionDataHolder.m_eventsUid;
            bool result = false;
            if (MissionDataHolder.endEventsDic.ContainsKey(uid))
            {
                result = MissionDataHolder.endEventsDic[uid].Contains(missionId);
            }
            LuaDLL.lua_pushboolean(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Sums the stack sizes (Pile) of every used slot that holds the given item id. Only slots 8
    /// through 67 are scanned, so slots 0 to 7 never count. Example: stacks of 5 and 3 of one item
    /// in slots 10 and 40 push 8. A null item list pushes 0.
    /// </summary>
    [HybridToLuaMethod("GetItemIdNum")]
    private static int GetItemIdNum(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int itemId = LuaDLL.luaL_checkinteger(L, 1);
            int result = 0;
            List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(MissionDataHolder.m_eventsUid);
            if (itemList != null)
            {
                for (int i = 8; i < 68; i++)
                {
                    ItemData itemData = itemList[i];
                    if (itemData != null && itemData.useFlag == 1 && itemData.data.Id == itemId)
                    {
                        result += itemData.data.Pile;
                    }
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Takes an item id and a slot index. It pushes that slot's Time when the slot is in use and
    /// holds that id, and -1 otherwise, so the script must already know which slot holds the item.
    /// </summary>
    [HybridToLuaMethod("GetItemCreateTime")]
    private static int GetItemCreateTime(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            int itemId = LuaDLL.luaL_checkinteger(L, 1);
            int pos = LuaDLL.luaL_checkinteger(L, 2);
            // pos indexes the list directly. An index outside the list throws, and the catch turns
            // that into a Lua error.
            ItemData item = PlayerDataHolder.GetItemDatasFromUid(MissionDataHolder.m_eventsUid)[pos];
            if (item.useFlag == 1 && item.data.Id == itemId)
            {
                LuaDLL.lua_pushinteger(L, item.data.Time);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, -1);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Counts pets with the given id whose level lies in the inclusive range lowLevel..highLevel,
    /// looking only at list entries 0 to 4. Example: bounds 10 and 20 count pets at level 10 and 20
    /// but not at 21. If lowLevel is above highLevel, nothing matches and 0 is pushed.
    /// </summary>
    [HybridToLuaMethod("GetPetIdNum")]
    private static int GetPetIdNum(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            int petId = LuaDLL.luaL_checkinteger(L, 1);
            int lowLevel = LuaDLL.luaL_checkinteger(L, 2);
            int highLevel = LuaDLL.luaL_checkinteger(L, 3);
            int result = 0;
            List<PetData> petList = PlayerDataHolder.GetPetDatasFromUid(MissionDataHolder.m_eventsUid);
            if (petList != null)
            {
                for (int i = 0; i < 5; i++)
                {
                    PetData pet = petList[i];
                    if (pet != null &&
                        pet.useFlag == 1 &&
                        pet.data.Id == petId &&
                        pet.data.Level >= lowLevel &&
                        pet.data.Level <= highLevel)
                    {
                        result++;
                    }
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Arguments are map index, x, y. Each int is cast to ushort, and in the default unchecked
    /// context only the low 16 bits survive, so 65536 becomes 0 and -1 becomes 65535.
    /// </summary>
    [HybridToLuaMethod("MoveTo")]
    private static int MoveTo(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            ushort mapIdx = (ushort)LuaDLL.luaL_checkinteger(L, 1);
            ushort x = (ushort)LuaDLL.luaL_checkinteger(L, 2);
            ushort y = (ushort)LuaDLL.luaL_checkinteger(L, 3);
            new MapPoint(mapIdx, x, y);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Filed under the location group as mapIndex. It reports MapManager's current floor whatever
    /// m_eventsUid is, and checks no arguments.
    /// </summary>
    [HybridToLuaProperty("mapIndex", "location")]
    private static int GetMapIndex(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, MonoSingleton<MapManager>.instance.currentFloor);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// The value is boxed to object before ToLua.Push, so the pushed Lua type follows the runtime
    /// type of location.x. Like the map queries, it ignores m_eventsUid.
    /// </summary>
    [HybridToLuaProperty("x", "location")]
    private static int GetPlayerLocationX(IntPtr L)
    {
        try
        {
            ToLua.Push(L, (object)PlayerDataHolder.location.x);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Mirror of GetPlayerLocationX for the y coordinate.
    /// </summary>
    [HybridToLuaProperty("y", "location")]
    private static int GetPlayerLocationY(IntPtr L)
    {
        try
        {
            ToLua.Push(L, (object)PlayerDataHolder.location.y);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Pushes the current floor's name from MapManager, again without regard to the event uid.
    /// </summary>
    [HybridToLuaProperty("mapName", "location")]
    private static int GetMapName(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushstring(L, MonoSingleton<MapManager>.instance.currentFloorName);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Unlike GetItemIdNum, this scans every slot in the list, including 0 to 7. It matches names
    /// with exact, case-sensitive string equality and pushes the summed Pile of the matches.
    /// </summary>
    [HybridToLuaMethod("GetItemCount")]
    private static int GetItemCountByName(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            string itemName = ToLua.CheckString(L, 1);
            int result = 0;
            List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(MissionDataHolder.m_eventsUid);
            foreach (ItemData itemData in itemList)
            {
                if (itemData != null &&
                    itemData.useFlag == 1 &&
                    itemData.data.Name == itemName)
                {
                    result += itemData.data.Pile;
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Adds a second filter to GetItemCountByName: Memo2 must contain the description as an ordinal
    /// substring. An empty description matches every item with that name, since every string
    /// contains the empty string.
    /// </summary>
    [HybridToLuaMethod("GetItemCountWithDescription")]
    private static int GetItemCountByNameAndDescription(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            string itemName = ToLua.CheckString(L, 1);
            string itemDescription = ToLua.CheckString(L, 2);
            int result = 0;
            List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(MissionDataHolder.m_eventsUid);
            foreach (ItemData itemData in itemList)
            {
                if (itemData != null &&
                    itemData.useFlag == 1 &&
                    itemData.data.Name == itemName &&
                    itemData.data.Memo2.Contains(itemDescription))
                {
                    result += itemData.data.Pile;
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Counts free slots (useFlag 0) from slot 8 up to whichever is smaller, 68 or the player's
    /// itemGridNum. Example: itemGridNum 28 checks slots 8..27, so at most 20 can be free. An
    /// itemGridNum of 8 or less checks nothing and pushes 0. Null entries are not counted as free.
    /// </summary>
    [HybridToLuaMethod("GetPackLeftPos")]
    private static int GetPackLeftPos(IntPtr L)
    {
        try
        {
            int result = 0;
            List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(MissionDataHolder.m_eventsUid);
            // The player is looked up again on every pass of the loop condition.
            for (int i = 8;
                 i < 68 && i < PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).itemGridNum;
                 i++)
            {
                ItemData itemData = itemList[i];
                if (itemData != null && itemData.useFlag == 0)
                {
                    result++;
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Searches the whole pet list for a used pet with exactly this name and a level in the
    /// inclusive range, stopping at the first hit. Unlike GetPetIdNum, it is not limited to five
    /// entries.
    /// </summary>
    [HybridToLuaMethod("HasPet")]
    private static int HasPet(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            string petName = ToLua.CheckString(L, 1);
            int lowLevel = LuaDLL.luaL_checkinteger(L, 2);
            int highLevel = LuaDLL.luaL_checkinteger(L, 3);
            bool result = false;
            List<PetData> petList = PlayerDataHolder.GetPetDatasFromUid(MissionDataHolder.m_eventsUid);
            foreach (PetData pet in petList)
            {
                if (pet != null &&
                    pet.useFlag == 1 &&
                    pet.data.Name == petName &&
                    pet.data.Level >= lowLevel &&
                    pet.data.Level <= highLevel)
                {
                    result = true;
                    break;
                }
            }
            LuaDLL.lua_pushboolean(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Counts non-null entries with useFlag 0 across the whole pet list. Null entries are not
    /// treated as free.
    /// </summary>
    [HybridToLuaMethod("GetPetLeftPos")]
    private static int GetPetLeftPos(IntPtr L)
    {
        try
        {
            int result = 0;
            List<PetData> petList = PlayerDataHolder.GetPetDatasFromUid(MissionDataHolder.m_eventsUid);
            foreach (PetData pet in petList)
            {
                if (pet != null && pet.useFlag == 0)
                {
                    result++;
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// The playerData-group properties from here on each read one field of the player found by
    /// m_eventsUid.
    /// </summary>
    [HybridToLuaProperty("level", "playerData")]
    private static int GetLevel(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).level);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Carries the Lua-side name Gold and pushes the player's gold field.
    /// </summary>
    [HybridToLuaProperty("Gold", "playerData")]
    private static int GetStone(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).gold);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// A null or empty JobName is replaced by an empty string, so the script always receives a
    /// string.
    /// </summary>
    [HybridToLuaProperty("JobName", "playerData")]
    private static int JobName(IntPtr L)
    {
        try
        {
            PlayerData curPlayer = PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid);
            LuaDLL.lua_pushstring(L, string.IsNullOrEmpty(curPlayer.JobName) ? "" : curPlayer.JobName);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Pushes the numeric Job field, the id counterpart of JobName.
    /// </summary>
    [HybridToLuaProperty("JobId", "playerData")]
    private static int JobId(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).Job);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [HybridToLuaProperty("JobAncestry", "playerData")]
    private static int JobAncestry(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).JobAncestry);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Applies the same null-to-empty rule as JobName.
    /// </summary>
    [HybridToLuaProperty("JobAncestryName", "playerData")]
    private static int JobAncestryName(IntPtr L)
    {
        try
        {
            PlayerData curPlayer = PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid);
            LuaDLL.lua_pushstring(L, string.IsNullOrEmpty(curPlayer.JobAncestryName) ? "" : curPlayer.JobAncestryName);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [HybridToLuaProperty("Fame", "playerData")]
    private static int Fame(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).fame);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [HybridToLuaProperty("DailyFame", "playerData")]
    private static int DailyFame(IntPtr L)
    {
        try
        {
            LuaDLL.lua_pushinteger(L, PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid).DailyFame);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Counts entries 0 to 4 of PlayerDataHolder.teamData whose UseFlag is 1. It reads the shared
    /// team data, not data tied to the event player.
    /// </summary>
    [HybridToLuaProperty("TeamNun", "playerData")]
    private static int GetTeamNun(IntPtr L)
    {
        try
        {
            int result = 0;
            for (int i = 0; i < 5; i++)
            {
                if (PlayerDataHolder.teamData[i] != null && PlayerDataHolder.teamData[i].UseFlag == 1)
                {
                    result += 1;
                }
            }
            LuaDLL.lua_pushinteger(L, result);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [HybridToLuaProperty("charm", "playerData")]
    private static int GetCharm(IntPtr L)
    {
        try
        {
            PlayerData curPlayer = PlayerDataHolder.GetPlayerFromUid(MissionDataHolder.m_eventsUid);
            LuaDLL.lua_pushinteger(L, curPlayer.charm);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Shows the text at once through NotifyManager.Tip, with false as the second argument. Unlike
    /// SetHint, it stores nothing on the task.
    /// </summary>
    [HybridToLuaMethod("ShowHint")]
    private static int ShowHint(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            string hint = ToLua.CheckString(L, 1);
            Manager<NotifyManager>.Instance.Tip(hint, false);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Type 0 stores the hint as stepStartHint. Type 1 stores it as reachHint, which
    /// MissionSystem.onMoveResult shows on arrival when the task has no talk NPC. Any other type,
    /// or a task id missing from the event player's missions, changes nothing.
    /// </summary>
    [HybridToLuaMethod("SetHint")]
    private static int SetHint(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            string hint = ToLua.CheckString(L, 2);
            int type = LuaDLL.luaL_checkinteger(L, 3);
            MissionData missionData = null;
            MissionDataHolder.GetMissionDataFromUid(MissionDataHolder.m_eventsUid).TryGetValue(taskId, out missionData);
            if (missionData != null)
            {
                switch (type)
                {
                    case 0:
                        missionData.scriptData.stepStartHint = hint;
                        break;
                    case 1:
                        missionData.scriptData.reachHint = hint;
                        break;
                }
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Stores the NPC index that MissionSystem.onMoveResult turns the player toward on arrival.
    /// Storing -1 makes arrival show the reach hint instead.
    /// </summary>
    [HybridToLuaMethod("SetTalkNpc")]
    private static int SetTalkNpc(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            int entityId = LuaDLL.luaL_checkinteger(L, 2);
            MissionData missionData = null;
            MissionDataHolder.GetMissionDataFromUid(MissionDataHolder.m_eventsUid).TryGetValue(taskId, out missionData);
            if (missionData != null)
            {
                missionData.scriptData.npcindex = entityId;
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Acts only when the event player is the main player. Otherwise it returns without checking
    /// the arguments at all.
    /// </summary>
    [HybridToLuaMethod("SetDescription")]
    private static int SetDescription(IntPtr L)
    {
        try
        {
            if (MissionDataHolder.m_eventsUid == PlayerDataHolder.MainPlayerUid)
            {
                ToLua.CheckArgsCount(L, 2);
                int taskId = LuaDLL.luaL_checkinteger(L, 1);
                string description = ToLua.CheckString(L, 2);
                Manager<TaskManager>.Instance.SetDescription(taskId, description);
            }
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Follows the same main-player rule as SetDescription, but sets the task title.
    /// </summary>
    [HybridToLuaMethod("SetTitleLabel")]
    private static int SetTitleLabel(IntPtr L)
    {
        try
        {
            if (MissionDataHolder.m_eventsUid == PlayerDataHolder.MainPlayerUid)
            {
                ToLua.CheckArgsCount(L, 2);
                int taskId = LuaDLL.luaL_checkinteger(L, 1);
                string title = ToLua.CheckString(L, 2);
                Manager<TaskManager>.Instance.SetTitle(taskId, title);
            }
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Passes true with the task id and event uid to TaskManager.SetTaskHighLight. CloseHightLight
    /// makes the same call with false.
    /// </summary>
    [HybridToLuaMethod("SetHighLight")]
    private static int SetHighLight(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            Manager<TaskManager>.Instance.SetTaskHighLight(taskId, true, MissionDataHolder.m_eventsUid);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [HybridToLuaMethod("CloseHightLight")]
    private static int CloseHightLight(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            Manager<TaskManager>.Instance.SetTaskHighLight(taskId, false, MissionDataHolder.m_eventsUid);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Passes the task id and event uid to TaskManager.SetTaskFlag. CheckTaskFlag queries
    /// TaskManager with the same pair.
    /// </summary>
    [HybridToLuaMethod("SetTaskFlag")]
    private static int SetTaskFlag(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            Manager<TaskManager>.Instance.SetTaskFlag(taskId, MissionDataHolder.m_eventsUid);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Pushes TaskManager's answer for this task id and event uid as a Lua boolean.
    /// </summary>
    [HybridToLuaMethod("CheckTaskFlag")]
    private static int CheckTaskFlag(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            LuaDLL.lua_pushboolean(L, Manager<TaskManager>.Instance.CheckTaskFlag(taskId, MissionDataHolder.m_eventsUid));
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Arguments are taskId, x, y, map number, a different order from MoveTo's map, x, y. The point
    /// is packed into a Vector3Int with the map number in z; for example, x 120, y 45, map 3
    /// becomes (120, 45, 3).
    /// </summary>
    [HybridToLuaMethod("SetMovePoint")]
    private static int SetMovePoint(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 4);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            int x = LuaDLL.luaL_checkinteger(L, 2);
            int y = LuaDLL.luaL_checkinteger(L, 3);
            int mapNum = LuaDLL.luaL_checkinteger(L, 4);
            MissionData missionData = null;
            MissionDataHolder.GetMissionDataFromUid(MissionDataHolder.m_eventsUid).TryGetValue(taskId, out missionData);
            if (missionData != null)
            {
                missionData.scriptData.movePoint = new Vector3Int(x, y, mapNum);
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// Writes the boolean straight into preCondition on the event player's task. An unknown task id
    /// is ignored.
    /// </summary>
    [HybridToLuaMethod("SetPreConditionFlag")]
    private static int SetPreConditionFlag(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            int taskId = LuaDLL.luaL_checkinteger(L, 1);
            bool flag = LuaDLL.luaL_checkboolean(L, 2);
            MissionData missionData = null;
            MissionDataHolder.GetMissionDataFromUid(MissionDataHolder.m_eventsUid).TryGetValue(taskId, out missionData);
            if (missionData != null)
            {
                missionData.preCondition = flag;
            }
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
