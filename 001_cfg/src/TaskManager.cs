/*
 * Tracks the running task and relays task updates between the network and task screens. OnInit
 * creates TaskSorts, seeds it through RunTaskId, loads mission config, creates the event channel
 * and registers two protocol handlers. OnDestroy undoes each of these, so the other members rely
 * on OnInit having run. RunTask records the mission, brings its group id to the front of TaskSorts
 * and starts a move whose callback resets the running id to -1.
 */
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

public class TaskManager : Manager<TaskManager>
{
    public MEvent<TASK_TYPE_EVENT, object> OnEvent;
    public RectTransform TaskRect;
    private int m_RunTaskId;
    /// <summary>
    /// The setter keeps TaskSorts most-recent-first: an id already in the list moves to index 0,
    /// and a new one is inserted there. Example: with [5, 9, 3], setting 3 gives [3, 5, 9], and
    /// setting 7 gives [7, 5, 9, 3]. The -1 written by OnInit and OnTaskCallback is moved to the
    /// front the same way.
    /// </summary>
    public int RunTaskId
    {
        get { return m_RunTaskId;}
        set { 
            m_RunTaskId = value;
            int index = -1;
            for (int i = 0; i < TaskSorts.Count; i++)
            {
                if (TaskSorts[i] == value)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                int id = TaskSorts[index];
                TaskSorts.RemoveAt(index);
                TaskSorts.Insert(0, id);
            }
            else
            {
                TaskSorts.Insert(0, value);
            }

        }
    }

    public List<int> TaskSorts;
    protected override void OnInit()
    {
        base.OnInit();
        // Created before RunTaskId is assigned below, since the setter reads and edits this list.
        TaskSorts = new List<int>();

        RunTaskId = -1;


        MissionDataHolder.LoadConfigInfo();
        OnEvent = MEvent<TASK_TYPE_EVENT, object>.Create();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TASK_EXPAND_FUNC, OnTaskExpandCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MISSIONEX_FUNC, OnMissionExCallback);



    }
    protected override void OnDisConnect()
    {
    }
    protected override void OnDestroy()
    {

        TaskSorts.Clear();
        TaskSorts = null;
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TASK_EXPAND_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MISSIONEX_FUNC);

        OnEvent.Destroy();
        OnEvent = null;
    }
    private void OnMissionExCallback(byte[] data)
    {
        var info = NetManager.ReadMsg<Proto_SC_MissionEx>(data, null);
        MissionDataHolder.RefreshData(info);

    }
    private void OnTaskExpandCallback(byte[] data)
    {
        var info = NetManager.ReadMsg<Proto_SC_TaskEx>(data, null);
        OnEvent.Dispatch(TASK_TYPE_EVENT.TASKEX, info); // 用于通知任务界面刷新


    }
    public void SendMissionEx()
    {

    }
    /// <summary>
    /// Sends nothing to the server; it packs id and text into a TaskData and dispatches
    /// TASK_DESCRIPTION, as SetTitle does with TASK_TITLE.
    /// </summary>
    public void SetDescription(int id, string msg)
    {
        var data = new TaskData();
        data.id = id;
        data.msg = msg;
        OnEvent.Dispatch(TASK_TYPE_EVENT.TASK_DESCRIPTION, data);
    }
    public void SetTitle(int id, string msg)
    {
        var data = new TaskData();
        data.id = id;
        data.msg = msg;
        OnEvent.Dispatch(TASK_TYPE_EVENT.TASK_TITLE, data);
    }
    /// <summary>
    /// True only when the first mission with this id in KUid's mission data has status Ended; false
    /// when no mission matches.
    /// </summary>
    public bool CheckTaskFlag(int id, string KUid)
    {
        var missions = MissionDataHolder.GetMissionDataFromUid(KUid);
        var flag = false;
        foreach (var item in missions)
        {
            var mission = item.Value;
            if (mission.id == id)
            {
                flag = mission.taskstatus == MissionStatus.Ended;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Marks the first matching mission Ended; MissionDataRefreshed for KUid is called even when
    /// nothing matched.
    /// </summary>
    public void SetTaskFlag(int id, string KUid)
    {
        var missions = MissionDataHolder.GetMissionDataFromUid(KUid);
        foreach (var item in missions)
        {
            var mission = item.Value;
            if (mission.id == id)
            {

                mission.taskstatus = MissionStatus.Ended;
                break;
            }
        }
        MissionDataHolder.MissionDataRefreshed(KUid);
    }

    /// <summary>
    /// The stored flag changes for any uid, but TASK_HIGHLIGHT is dispatched only for the main
    /// player's uid.
    /// </summary>
    public void SetTaskHighLight(int id, bool flg, string uid) //传入高亮标记的id
    {
        var missions = MissionDataHolder.GetMissionDataFromUid(uid);
        foreach (var item in missions)
        {
            var mission = item.Value;
            if (mission.id == id)
            {
                mission.HighLight = flg;
                break;
            }
        }
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            var data = new TaskData();
            data.id = id;
            data.highlight = flg;
            OnEvent.Dispatch(TASK_TYPE_EVENT.TASK_HIGHLIGHT, data);
        }
    }

    public void RunTask(MissionData info)
    {
        MissionData.currentExecuting = info;
        // RunTaskId takes the mission's GroupId, not its id, so TaskSorts is ordered by group.
        RunTaskId = MissionData.currentExecuting.GroupId;
        OnEvent.Dispatch(TASK_TYPE_EVENT.RUN, null); //通知刷新界面
        // The move point holds (x, y, map); its parts are cast to ushort, so negative or values above 65535 wrap.
        MissionSystem.TaskMoveTo(new MapPoint((ushort)info.scriptData.movePoint.z, (ushort)info.scriptData.movePoint.x, (ushort)info.scriptData.movePoint.y, null), OnTaskCallback);

    }
    /// <summary>
    /// The type argument is ignored: any completion clears the running id to -1 and tells listeners
    /// to redraw.
    /// </summary>
    private void OnTaskCallback(int type)
    {
        RunTaskId = -1;
        OnEvent.Dispatch(TASK_TYPE_EVENT.RUN, null); //通知刷新界面
    }
}
