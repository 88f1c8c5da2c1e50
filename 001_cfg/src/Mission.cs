/*
 * Builds mission definitions from config tables and works out each player's mission state from
 * server bit flags using Lua condition expressions. LoadConfigInfo must run first: it fills the
 * shared template dictionary, the sorted ID list, the type lookups and the check conditions.
 * GetMissionDataFromUid lazily copies the templates for each player UID. RefreshData turns a
 * progress message into per-UID event lists, evaluates every mission's start and end expressions
 * in the shared Lua state, and raises OnMissionDataRefreshed. A MissionData can also run its own
 * script, which fills its MissionScriptData and may make it the executing mission.
 */
using System;
using System.Collections.Generic;
using cfg.Task;
using cfg.Good;
using cfg.Unit;
using LuaInterface;
using UniRx;
using UnityEngine;
using System.Text.RegularExpressions;
using cfg;

public class TaskData
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int id;
    /// <summary>
    /// 消息内容
    /// </summary>
    public string msg;
    /// <summary>
    /// 消息是否高亮
    /// </summary>
    public bool highlight;
    /// <summary>
    /// 消息来源
    /// </summary>
    public string uid;
}

public class MissionCheckCondition
{
    /// <summary>
    /// 任务状态
    /// </summary>
    public string status;
    /// <summary>
    /// 任务事件
    /// </summary>
    public MissionEventType eventType;
    /// <summary>
    /// 任务事件id
    /// </summary>
    public int eventID;

    /// <summary>
    /// An event ID of 0 counts as invalid.
    /// </summary>
    public bool IsValid()
    {
        return eventID != 0;
    }
}

public class MissionData
{
    /// <summary>
    /// Static and shared across every player; only RunMoveCommand sets it here.
    /// </summary>
    public static MissionData currentExecuting { get; set; } 

    /// <summary>
    /// 执行时间，用于比较哪个任务先执行 
    /// </summary>
    public long times;
    /// <summary>
    /// 任务是否为高亮
    /// </summary>
    public bool HighLight;
    /// <summary>
    /// 任务组ID
    /// </summary>
    public int GroupId;
    /// <summary>
    /// 任务排序
    /// </summary>
    public int sort = 0;
    public string title;
    public string title_bak;
    public int type;
    public int type2;
    public string conditionDes;
    public string description_bak;
    public string description;
    public List<Award_s> missionRewards = new List<Award_s>();
    public string startCondition;
    public string endCondition;
    /// <summary>
    /// RefreshData recomputes this from the Lua conditions.
    /// </summary>
    public MissionStatus taskstatus = MissionStatus.NotStarted;
    /// <summary>
    /// RefreshData sets isResetId when this ID appears among the reset flags for the current UID.
    /// </summary>
    public int resetId;
    public bool isResetId = false;
    public bool preCondition = false;

    public MissionScriptData scriptData { get; } = new MissionScriptData();

    string m_ScriptCode = string.Empty;
    int m_ID = -1;
    public int id
    {
        get
        {
            return m_ID;
        }
        // Each assignment re-reads the script code from config, so the config manager must already
        // be loaded.
        set
        {
            m_ID = value;
            m_ScriptCode = ReadScriptCode(m_ID);
            isScriptFileExist = !string.IsNullOrWhiteSpace(m_ScriptCode);
        }
    }

    public bool isScriptFileExist { get; private set; }
    /// <summary>
    /// Looks up m_ID, which the id setter assigns just before calling.
    /// </summary>
    string ReadScriptCode(int missionId)
    {
        MissionCodeConfig mission = Manager<ConfigManager>.Instance.GetTbMissionCodeConfig().GetOrDefault(m_ID);
        string code = "";
        if (mission != null)
        {
            code = mission.Code;
            // The code is cut at its first NUL. "abc\0\0" becomes "abc", and a leading NUL yields
            // an empty script.
            int end = code.IndexOf('\0');

            if (end > 0)
            {
                code = code.Substring(0, end);
            }
            else if (end == 0)
            {
                code = "";
            }
            else
            {
                code = code.TrimEnd('\0');
            }
        }
        return code;
    }
    
    public void RunLuaScript()
    {
        // A mission with empty or whitespace script code does nothing.
        if (isScriptFileExist)
        {
            // Points the shared m_eventsUid at the main player, clears scriptData and sets LuaId
            // to this mission's id before the code runs in the main Lua state.
            MissionDataHolder.m_eventsUid = PlayerDataHolder.MainPlayerUid;
            scriptData.Reset();
            LuaClient.GetMainState().LuaId = id;
            LuaClient.GetMainState().DoString(m_ScriptCode, "LuaState.cs");
        }
    }

    /// <summary>
    /// 执行MOVE指令，可能取得新的MOVE参数，如果取得则设置为正在执行任务的任务
    /// </summary>
    public void RunMoveCommand()
    {
        // The script resets the move point and may set a new one, so it is read after the run.
        RunLuaScript();
        // A zero movePoint means the script issued no move.
        var p = scriptData.movePoint;
        // 启动任务需要 MOVE 指令，故只设置正在执行的任务
        if (p != Vector3Int.zero)
        {
            // 设置当前正在执行的任务
            currentExecuting = this;
        }

        // The start hint is shown whenever the script set one, whether or not it moved.
        if (!string.IsNullOrEmpty(scriptData.stepStartHint))
        {
            Manager<NotifyManager>.Instance.Tip(scriptData.stepStartHint, false);
        }
    }
}

public static class MissionDataHolder
{
    /// <summary>
    /// Per-UID copies already in m_MissionDataList are not cleared here, so only UIDs first
    /// requested after a reload see the new templates.
    /// </summary>
    public static void LoadConfigInfo()
    {
        var tbMissionInfo = Manager<ConfigManager>.Instance.GetTbMissionInfoConfig();
        var tbMissionCheck = Manager<ConfigManager>.Instance.GetTbMissionCheckConfig();
        var tbMissionMain = Manager<ConfigManager>.Instance.GetTbMissionMainConfig();
        var tbMissionMain2 = Manager<ConfigManager>.Instance.GetTbMissionMain2Config();

        var infoList = tbMissionInfo.DataList;
        var checkList = tbMissionCheck.DataList;
        var mainList = tbMissionMain.DataList;
        var mainList2 = tbMissionMain2.DataList;

        missionCheckConditions.Clear();
        m_MissionDic.Clear();
        DataList.Clear();
        missionCheckDict.Clear();
        DataTypeDic.Clear();
        DataSecondTypeDic.Clear();

        // Each check row yields two conditions: End with ENDEV, and Now with NOWEV.
        // missionCheckDict keeps only the Now one, because check has been reassigned by then.
        for (int i = 0; i < checkList.Count; i++)
        {
            MissionCheckCondition check = new MissionCheckCondition();
            check.eventType = MissionEventType.End;
            check.eventID = checkList[i].ID;
            check.status = "ENDEV";
            missionCheckConditions.Add(check);

            check = new MissionCheckCondition();
            check.eventType = MissionEventType.Now;
            check.eventID = checkList[i].ID;
            check.status = "NOWEV";
            missionCheckConditions.Add(check);

            missionCheckDict[checkList[i].ID] = check;
        }

        for (int i = 0; i < infoList.Count; i++)
        {
            var md = new MissionData();
            md.id = infoList[i].ID;
            md.title_bak = infoList[i].Name;
            md.type = infoList[i].Type;
            md.type2 = infoList[i].Type2;
            // Literal backslash-n sequences in the config text become real newlines.
            md.conditionDes = infoList[i].StartConditionMemo.Replace("\\n", "\n");
            md.description_bak = infoList[i].Memo.Replace("\\n", "\n");
            md.startCondition = infoList[i].StartCondition;
            md.endCondition = infoList[i].EndCondition;
            md.resetId = infoList[i].RestartId;
            md.sort = infoList[i].Sort;
            md.missionRewards = infoList[i].AwardID;
            md.GroupId = infoList[i].Group;
            md.description = md.description_bak;
            md.title = md.title_bak;
            m_MissionDic[infoList[i].ID] = md;
            DataList.Add(infoList[i].ID);
        }
        // DataList is ordered by ascending sort; List.Sort is unstable, so missions with equal
        // sort values have no fixed order.
        DataList.Sort((x, y) => m_MissionDic[x].sort.CompareTo(m_MissionDic[y].sort));

        for (int i = 0; i < mainList.Count; i++)
        {
            int key = mainList[i].Type;
            string value = mainList[i].Name;
            // Add throws on a duplicate Type; the loop below likewise throws on a duplicate ID.
            DataTypeDic.Add(key, value);
        }

        for (int i = 0; i < mainList2.Count; i++)
        {
            int key = mainList2[i].ID;
            DataSecondTypeDic.Add(key, mainList2[i]);
        }

    }
    /// <summary>
    /// 获取当前选中玩家数据
    /// </summary>
    public static Dictionary<int, MissionData> DataDic
    {
        get
        {
            return GetMissionDataFromUid(PlayerDataHolder.SelectPlayerUid);
        }
    }

    public static List<int> DataList { get; } = new List<int>(); 

    static Dictionary<string, Dictionary<int,MissionData>> m_MissionDataList
            = new Dictionary<string, Dictionary<int, MissionData>>();
    /// <summary>
    /// 通过UID获取对应任务数据
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static Dictionary<int,MissionData> GetMissionDataFromUid(string uid)
    {
        // An empty UID returns null, and a null UID makes ContainsKey throw.
        if (uid == "") return null;
        if (!m_MissionDataList.ContainsKey(uid))
        {
            Dictionary<int, MissionData> tempMissionData = new Dictionary<int, MissionData>();
            foreach (var value in m_MissionDic.Values)
            {
                // The id setter reloads the script for each copy. Status, times and the flags
                // start at their defaults, and the reward list is shared with the template.
                var md = new MissionData();
                md.id = value.id;
                md.title_bak = value.title_bak;
                md.type = value.type;
                md.type2 = value.type2;
                md.conditionDes = value.conditionDes;
                md.startCondition = value.startCondition;
                md.endCondition = value.endCondition;
                md.resetId = value.resetId;
                md.sort = value.sort;
                md.missionRewards = value.missionRewards;
                md.GroupId = value.GroupId;
                md.description = value.description;
                md.title = value.title;
                md.description_bak = value.description_bak;
                if (!tempMissionData.ContainsKey(md.id))
                {
                    tempMissionData.Add(md.id, md);
                }
            }
            m_MissionDataList.Add(uid, tempMissionData);
        }
        return m_MissionDataList[uid];
    }
    /// <summary>
    /// 重新加载任务脚本
    /// </summary>
    public static void ReLoadTaskLua()
    {
        // Runs the scripts of the selected player's missions, then notifies with the selected UID.
        var missionDataDic = DataDic;
        foreach (var item in missionDataDic)
        {
            item.Value.RunLuaScript();
        }
        OnMissionDataRefreshed?.Invoke(PlayerDataHolder.SelectPlayerUid);
    }

    static Dictionary<int, MissionData> m_MissionDic { get; } = new Dictionary<int, MissionData>();
    public static Dictionary<int, string> DataTypeDic { get; } = new Dictionary<int, string>();
    public static Dictionary<int, MissionMain2Config> DataSecondTypeDic { get; } = new Dictionary<int, MissionMain2Config>();
    public static List<MissionCheckCondition> missionCheckConditions { get; } = new List<MissionCheckCondition>();
    public static Dictionary<int, MissionCheckCondition> missionCheckDict { get; } = new Dictionary<int, MissionCheckCondition>();
    public static Dictionary<int, MissionData> dynamicMissionDict = new Dictionary<int, MissionData>();
    public static Dictionary<string, List<int>> nowEventsDic { get; }
           = new Dictionary<string, List<int>>();
    /// <summary>
    /// Holds the latest message per UID so that RefreshData(uid) can replay it.
    /// </summary>
    static Dictionary<string, Proto_SC_MissionEx> m_TaskMsgs { get; } = new Dictionary<string, Proto_SC_MissionEx>();
    public static Dictionary<string, List<int>> endEventsDic { get; }
           = new Dictionary<string, List<int>>();
    public static Dictionary<string, List<int>> resetEventArray { get; }
            = new Dictionary<string, List<int>>();
    /// <summary>
    /// RefreshData and RunLuaScript both set this, and RefreshData indexes the event lists with it.
    /// </summary>
    public static string m_eventsUid = string.Empty;

    /// <summary>
    /// 任务是否初始化完成
    /// </summary>
    public static bool IsInit = false;
    /// <summary>
    /// A UID with no stored message does nothing.
    /// </summary>
    public static void RefreshData(string uid)
    {
        if (m_TaskMsgs.ContainsKey(uid))
        {
            RefreshData(m_TaskMsgs[uid]);
        }
    }
    public static void RefreshData(Proto_SC_MissionEx msg)
    {
        if (m_TaskMsgs.ContainsKey(msg.KUid))
        {
            m_TaskMsgs[msg.KUid] = msg;
        }
        else
        {
            m_TaskMsgs.Add(msg.KUid, msg);
        }
        // Existing lists are cleared rather than replaced, so flags from the previous message do
        // not persist.
        if (nowEventsDic.ContainsKey(msg.KUid))
        {
            nowEventsDic[msg.KUid].Clear();
        }
        else
        {
            var events = new List<int>();
            nowEventsDic.Add(msg.KUid, events);
        }
        if (endEventsDic.ContainsKey(msg.KUid))
        {
            endEventsDic[msg.KUid].Clear();
        }
        else
        {
            var events = new List<int>();
            endEventsDic.Add(msg.KUid, events);
        }
        if (resetEventArray.ContainsKey(msg.KUid))
        {
            resetEventArray[msg.KUid].Clear();
        }
        else
        {
            var events = new List<int>();
            resetEventArray.Add(msg.KUid, events);
        }
        
        m_eventsUid = msg.KUid;
        // The three arrays are read as 32 words of 32 bits each, covering event IDs 0 to 1023 as
        // i*32+j; bit 5 of word 2 is ID 69. Each array needs at least 32 entries.
        for (int i = 0; i < 32; ++i)
        {
            int progress = msg.Progress[i];
            int completeds = msg.Completeds[i];
            int resetarrays = msg.Resetarray[i];
            for (int j = 0; j < 32; ++j)
            {
                MissionCheckCondition mcc = null;
                int id = i * 32 + j;
                // A completion bit counts only if a check row has that ID. Each set bit triggers a
                // linear search.
                if ((completeds & (1 << j)) != 0)
                {
                    mcc = missionCheckConditions.Find((check) => {
                        return check.eventID == id && "ENDEV" == check.status;
                    });
                    if (mcc != null)
                    {
                        if (mcc.eventType == MissionEventType.End)
                        {
                            endEventsDic[m_eventsUid].Add(mcc.eventID);
                        }
                    }
                }
                if ((progress & (1 << j)) != 0)
                {
                    mcc = missionCheckConditions.Find((check) => {
                        return check.eventID == id && "NOWEV" == check.status;
                    });
                    if (mcc != null)
                    {
                        if (mcc.eventType == MissionEventType.Now)
                        {
                            nowEventsDic[m_eventsUid].Add(mcc.eventID);
                        }
                    }
                }
                // Reset bits are recorded without checking them against any config.
                if ((resetarrays & (1 << j)) != 0)
                {
                    resetEventArray[m_eventsUid].Add(id);
                }
            }
        }
        var lua = LuaClient.GetMainState();
        var _missionDataDic = GetMissionDataFromUid(msg.KUid);
        foreach (var item in _missionDataDic.Values)
        {
            try
            {
                // Conditions are Lua expression strings prefixed with "return". An ended mission
                // gets times 1000 and any other gets 2000, whatever its start result.
                bool isStart = lua.DoString<bool>("return " + item.startCondition, "LuaState.cs");
                bool isEnd = lua.DoString<bool>("return " + item.endCondition, "LuaState.cs");
                if (isEnd)
                {
                    item.taskstatus = MissionStatus.Ended;
                    item.times = 1000;
                }
                else
                {
                    item.taskstatus = isStart ? MissionStatus.InProgress : MissionStatus.NotStarted;
                    item.times = 2000;
                }
                item.isResetId = resetEventArray[m_eventsUid].Contains(item.resetId);
            }
            catch (Exception)
            {
            }
        }
        // Set after every message, even if all evaluations failed.
        IsInit = true;
        MissionDataRefreshed(m_eventsUid);
    }
    public static void ResetData()
    {
        // Event lists and per-UID mission copies are kept; only the stored messages are dropped.
        IsInit = false;
        m_TaskMsgs.Clear();
    }
    public static event System.Action<string> OnMissionDataRefreshed;
    public static void MissionDataRefreshed(string uid)
    {
        OnMissionDataRefreshed?.Invoke(uid);
    }
}

public class MissionScriptData
{
    public int npcindex = -1;
    public Vector3Int movePoint;
    public string stepStartHint; // 步骤开始时的提示
    public string reachHint; // 到达目的地时的提示
    /// <summary>
    /// Leaves npcindex untouched.
    /// </summary>
    public void Reset()
    {
        movePoint = Vector3Int.zero;
        stepStartHint = reachHint = string.Empty;
    }
}
