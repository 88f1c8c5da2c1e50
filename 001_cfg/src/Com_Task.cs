/*
 * Fills a vertically scrolling list with the main player's tasks and keeps it current.
 * Data-change, role, screen-effect and task-manager events all call RefreshTask, which folds
 * bursts of requests into one timer callback 0.1 seconds later. That callback runs RefreshTaskUI,
 * which rebuilds or prunes m_Infos, reorders it by the manager's sort list, runs each entry's
 * script and resizes the loop view. OnItemByIndex then binds pooled Com_TaskItem wrappers to the
 * visible rows, and ClearGeneralObjects unsubscribes, clears the pool and cancels a pending timer.
 */
using Hotfix;
using SuperScrollView;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Com_Task : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/missionsidebarpanel/com_task.prefab";
    public ReferenceCollector collector;
    private LoopStaggeredGridView m_LoopView_Teams;
    /// <summary>
    /// Maps the instance ID of each row GameObject handed out by the loop view to the Com_TaskItem
    /// bound to it, so a recycled row reuses its wrapper instead of being set up again.
    /// </summary>
    Dictionary<int, Com_TaskItem> m_BtnPool;
    /// <summary>
    /// Tasks currently shown, in display order; a row index in the loop view is an index into this
    /// list.
    /// </summary>
    List<MissionData> m_Infos;
    MEventHandle m_Mevent;
    MEventHandle m_Mevent1;
    MEventHandle m_Mevent2;
    MEventHandle m_Mevent3;
    /// <summary>
    /// True only while RefreshTaskUI runs the entries' scripts. During that span RefreshTask
    /// ignores requests, and task events update m_Infos without redrawing.
    /// </summary>
    bool m_RefreshFlag;
    /// <summary>
    /// Id of the pending refresh timer, or 0 when none is scheduled.
    /// </summary>
    int m_TimeId;
    /// <summary>
    /// Set by a RUN task event so that the next RefreshTaskUI reorders the list by
    /// TaskManager.TaskSorts; cleared when that reorder is applied.
    /// </summary>
    bool m_IsRunFlag;
    /// <summary>
    /// Requests a full rebuild from MissionDataHolder rather than only pruning ended tasks; once
    /// set, it stays set until a refresh outside battle consumes it.
    /// </summary>
    bool m_RefreshTaskFlag;
    void OnInit()
    {
        MissionDataHolder.OnMissionDataRefreshed += OnMissionDataRefreshed;
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
        PlayerDataHolder.OnPetDataChanged += OnPetDataChanged;
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
        m_BtnPool = new Dictionary<int, Com_TaskItem>();
        m_Mevent = Manager<TaskManager>.Instance.OnEvent.Add(OnEvent);
        m_Infos = new List<MissionData>();
        this.m_LoopView_Teams = this.collector.GetComponent<LoopStaggeredGridView>();
        // Single-column layout; each row's height is set separately in OnItemByIndex from its
        // description's line count.
        GridViewLayoutParam param = new GridViewLayoutParam();
        param.mPadding1 = 2f;
        param.mPadding2 = 2;
        param.mColumnOrRowCount = 1;
        param.mItemWidthOrHeight = 300f;
        this.m_LoopView_Teams.InitListView(300, param, OnItemByIndex); ;
        m_Mevent1 = Manager<RoleManager>.Instance.OnEvent.Add(OnRoleEvent);
        m_Mevent3 = SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent);
        // If mission data is already loaded, a full rebuild is scheduled now; otherwise
        // OnMissionDataRefreshed triggers it later.
        if (MissionDataHolder.IsInit)
        {
            RefreshTask(true);
        }
    }
    void OnClear()
    {
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
        PlayerDataHolder.OnPetDataChanged -= OnPetDataChanged;
        PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
        MissionDataHolder.OnMissionDataRefreshed -= OnMissionDataRefreshed;
        this.m_LoopView_Teams = null;
        foreach (Com_TaskItem btn in m_BtnPool.Values)
        {
            btn.ClearGeneralObjects();
        }
        m_BtnPool.Clear();
        m_BtnPool = null;
        m_Infos.Clear();
        m_Infos = null;
        Manager<TaskManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
        Manager<RoleManager>.Instance.OnEvent.Remove(m_Mevent1);
        m_Mevent1 = null;
        Manager<BattleManager>.Instance.OnEvent.Remove(m_Mevent2);
        m_Mevent2 = null;
        SingletonExt<EventCenter>.Instance.ScreenEffect.Remove(m_Mevent3);
        m_Mevent3 = null;
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
    }
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objects = collector.ReferenceMap;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
    }
    /// <summary>
    /// Schedules at most one refresh at a time. For example, three data-change events and one
    /// mission refresh inside 0.1 seconds create a single timer, and because the flag can only be
    /// raised here, that one callback does a full rebuild. Requests made before mission data is
    /// initialised are dropped.
    /// </summary>
    void RefreshTask(bool flg = false)
    {
        if (!m_RefreshFlag && MissionDataHolder.IsInit)
        {
            if (!m_RefreshTaskFlag)
            {
                m_RefreshTaskFlag = flg;
            }
            if (m_TimeId == 0)
            {
                m_TimeId = Timer.AddTimeInvoke(0.1f, OnTimeCallback);
            }
        }
    }

    void OnTimeCallback()
    {
        // The id is cleared and the full-rebuild flag is reset once the refresh is done; in battle
        // the flag is kept for the next refresh. Requests made during the refresh then schedule a
        // fresh timer.
        this.m_TimeId = 0;
        bool inBattle = BattleDataHolder.IsInBattle;
        RefreshTaskUI(this.m_RefreshTaskFlag);
        if (!inBattle)
        {
            this.m_RefreshTaskFlag = false;
        }
    }

    void OnPlayerDataChanged(string uid)
    {
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            RefreshTask();
        }
    }
    void OnPetDataChanged(string uid)
    {
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            RefreshTask();
        }
    }
    void OnItemDataChanged(string uid)
    {
        if (uid == PlayerDataHolder.MainPlayerUid)
        {
            RefreshTask();
        }
    }

    void OnRoleEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.GAME_COMPLETED)
        {
            RefreshTask();
        }
    }

    void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        if (type == SCREEN_EFFECT_TYPE.BATTLE_OUT_BACK || type == SCREEN_EFFECT_TYPE.MAP_BACK)
        {
            RefreshTask();
        }
    }
    /// <summary>
    /// RUN marks the list for reordering and schedules a refresh. The description, title and
    /// highlight events patch the first entry in m_Infos with a matching id and redraw the visible
    /// rows, but skip the redraw while scripts are running. An id that is not in the list changes
    /// nothing but still redraws.
    /// </summary>
    void OnEvent(TASK_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case TASK_TYPE_EVENT.RUN:
                m_IsRunFlag = true;
                RefreshTask();
                break;
            case TASK_TYPE_EVENT.TASK_DESCRIPTION:
                TaskData taskDescription = (TaskData)_obj;
                if (m_Infos != null)
                {
                    for (int i = 0; i < m_Infos.Count; i++)
                    {
                        MissionData info = m_Infos[i];
                        if (info.id == taskDescription.id)
                        {
                            info.description = taskDescription.msg;
                            break;
                        }
                    }
                    if (!m_RefreshFlag)
                    {
                        this.m_LoopView_Teams.RefreshAllShownItem();
                    }
                }
                break;
            case TASK_TYPE_EVENT.TASK_TITLE:
                TaskData taskTitle = (TaskData)_obj;
                if (m_Infos != null)
                {
                    for (int i = 0; i < m_Infos.Count; i++)
                    {
                        MissionData info = m_Infos[i];
                        if (info.id == taskTitle.id)
                        {
                            info.title = taskTitle.msg;
                            break;
                        }
                    }
                    if (!m_RefreshFlag)
                    {
                        this.m_LoopView_Teams.RefreshAllShownItem();
                    }
                }
                break;
            case TASK_TYPE_EVENT.TASK_HIGHLIGHT:
                TaskData taskHighLight = (TaskData)_obj;
                if (m_Infos != null)
                {
                    for (int i = 0; i < m_Infos.Count; i++)
                    {
                        MissionData info = m_Infos[i];
                        if (info.id == taskHighLight.id)
                        {
                            info.HighLight = taskHighLight.highlight;
                            break;
                        }
                    }
                    if (!m_RefreshFlag)
                    {
                        this.m_LoopView_Teams.RefreshAllShownItem();
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Returns null for any index outside m_Infos. Otherwise it takes a row from the loop view's
    /// Com_TaskItem template, and the first time that GameObject is seen it creates the row's
    /// wrapper and anchors the row top-centre. It then binds the data and sizes the row.
    /// </summary>
    LoopStaggeredGridViewItem OnItemByIndex(LoopStaggeredGridView loopView, int index)
    {
        LoopStaggeredGridViewItem item = null;
        if (m_Infos == null || index < 0 || index >= m_Infos.Count)
        {
            return item;
        }
        MissionData info = m_Infos[index];
        item = loopView.NewListViewItem("Com_TaskItem");
        if (item != null)
        {
            var go = item.gameObject;
            int instanceId = go.GetInstanceID();
            Com_TaskItem btn;
            if (!m_BtnPool.ContainsKey(instanceId))
            {
                btn = new Com_TaskItem();
                btn.InitGeneralObjects(go);
                m_BtnPool.Add(instanceId, btn);
                item.CachedRectTransform.anchorMin = new Vector2(0.5f, 1f);
                item.CachedRectTransform.anchorMax = new Vector2(0.5f, 1f);
                item.CachedRectTransform.pivot = new Vector2(0.5f, 1f);
            }
            btn = m_BtnPool[instanceId];
            btn.SetData(info);
            var rect = go.GetComponent<RectTransform>();
            // Height is a fixed base plus one step per text line; for example, a two-line
            // description gives 38.41 + 2 × 26.41 = 91.23. lineCount is current because SetData
            // forces a mesh update.
            float size = 38.41f + 26.41f * btn.m_Txt_Description.textInfo.lineCount;
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
        }
        return item;
    }
    void OnMissionDataRefreshed(string uid)
    {
        if (PlayerDataHolder.MainPlayerUid == uid)
        {
            RefreshTask(true);
        }
    }
    public void RefreshTaskUI(bool flg)
    {
        // In battle nothing changes, and a pending full-rebuild request is kept by
        // OnTimeCallback.
        if (BattleDataHolder.IsInBattle)
        {
            return;
        }

        // A full rebuild keeps tasks that have started, or that have not ended and have their
        // precondition met, in MissionDataHolder.DataList order. Otherwise only ended tasks are
        // pruned, iterating backwards so that RemoveAt does not skip entries.
        if (flg)
        {
            m_Infos.Clear();
            List<int> ids = MissionDataHolder.DataList;
            var dic = MissionDataHolder.GetMissionDataFromUid(PlayerDataHolder.MainPlayerUid);
            for (int i = 0; i < ids.Count; i++)
            {
                int k = ids[i];
                if (dic[k].taskstatus == MissionStatus.Started || (dic[k].taskstatus != MissionStatus.Ended && dic[k].preCondition))
                    m_Infos.Add(dic[k]);
            }
        }
        else
        {
            for (int i = m_Infos.Count - 1; i >= 0; i--)
            {
                if (m_Infos[i].taskstatus == MissionStatus.Ended)
                {
                    m_Infos.RemoveAt(i);
                }
            }
        }

        if (m_IsRunFlag)
        {
            m_IsRunFlag = false;
            List<int> tasksort = Manager<TaskManager>.Instance.TaskSorts;
            if (tasksort.Count > 0)
            {
                // Removes from the manager's own sort list every group id that has no shown task,
                // so each remaining id has a match in the loop below.
                for (int i = tasksort.Count - 1; i >= 0; i--)
                {
                    int id = tasksort[i];
                    if (m_Infos.Find(x => x.GroupId == id) == null)
                    {
                        tasksort.RemoveAt(i);
                    }
                }
                // Moves each sorted group into position j. For example, groups [5, 7, 9] with sort
                // list [9, 5] become [9, 5, 7]: 9 moves to the front, 5 is already in place, and
                // unsorted tasks keep their order after the sorted ones.
                for (int j = 0; j < tasksort.Count; j++)
                {
                    if (m_Infos[j].GroupId != tasksort[j])
                    {
                        MissionData temp = m_Infos.Find(x => x.GroupId == tasksort[j]);
                        m_Infos.Remove(temp);
                        m_Infos.Insert(j, temp);
                    }
                }
            }
        }
        // The flag brackets the script runs, so refresh requests or task events they raise do not
        // redraw a list that is about to be resized.
        m_RefreshFlag = true;
        for (int i = 0; i < m_Infos.Count; i++)
        {
            MissionData info = m_Infos[i];
            info.RunLuaScript();
        }
        m_RefreshFlag = false;
        // Resets the item count to the new list size and redraws the visible rows; while a task is
        // running, the view scrolls back to the first row.
        m_LoopView_Teams.SetListItemCount(m_Infos.Count, true);
        m_LoopView_Teams.RefreshAllShownItem();
        if (Manager<TaskManager>.Instance.RunTaskId != -1)
        {
            m_LoopView_Teams.MovePanelToItemIndex(0);
        }
    }
}
