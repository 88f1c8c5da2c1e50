/*
 * Drives a quest window that lists missions as a three-level tree (category, sub-category,
 * mission) inside a virtualized LoopListView2, and shows the selected mission's details, rewards
 * and action buttons. Mission data is read from MissionDataHolder for the uid picked in the
 * multi-account widget; both OnChangeUid and the OnMissionDataRefreshed event rebuild the category
 * list and the per-row count data, and the two are kept aligned by index. Expansion flags in the
 * count data decide how many rows the list has, and any change marks the tree dirty so begin/end
 * row indices are recomputed lazily before the list is resized or queried. Clicking a category
 * runs a chain of callbacks that selects its first sub-category and first mission and ends in
 * showInfo; after a data refresh the remembered selection is expanded again and scrolled into
 * view.
 */
using System;
using UnityEngine;
using System.Linq;
using cfg.Pet;
using TMPro;
using cfg.Item;
using cfg.Currency;
using System.Collections.Generic;
using Proto;
using FixMath.NET;
using System.Security.Cryptography;
using UnityEngine.EventSystems;
using Extension;
using UnityEngine.UI;
using SuperScrollView;
using UnityEngine.Playables;
using cfg;

/// <summary>
/// Layout references come from InitGeneralObjects, runtime state is created in OnShow and released
/// in OnDestroy, and the row wrappers in the dictionaries below outlive individual rows because the
/// list reuses pooled row objects.
/// </summary>
public class taskPanel : UIPanel,IUIGeneral
{

    /// <summary>
    /// Asset path of the prefab this panel binds to; GetResPath returns it.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/taskpanel/taskpanel.prefab";

    /// <summary>
    /// Collector whose ReferenceMap supplies every UI reference below, matched by position in
    /// InitGeneralObjects.
    /// </summary>
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public ScrollRect m_Rollv_TaskNameScrollView;
    public Com_PageToggle m_Com_PageToggle;
    public Com_PageSecondBtn m_Com_PageSecondBtn;
    public Com_PageThirdBtn m_Com_PageThirdBtn;
    /// <summary>
    /// Detail container; showInfo keeps it active exactly when a mission is shown, opposite to
    /// m_Obj_Empty.
    /// </summary>
    public GameObject m_Obj_Have;
    public TextMeshProUGUI m_Txt_TaskTitle;
    public TextMeshProUGUI m_Txt_TaskCondition;
    public ScrollRect m_URollv_TaskDescribeScrollView;
    public TextMeshProUGUI m_Txt_Message;
    public RectTransform m_Tran_ItemGroup;
    /// <summary>
    /// Template reward views; showInfo clones their collectors under m_Tran_ItemGroup instead of
    /// drawing into them.
    /// </summary>
    public Com_PetHead m_Com_TaskDropPetHead;
    public Com_Item m_Com_TaskDropItem;
    public CustomButton m_Btn_StartButton;
    public CustomButton m_Btn_ResetBtn;
    public GameObject m_Obj_Empty;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    /// <summary>
    /// Account selector; OnShow initialises it with OnChangeUid so a new uid reloads the tree.
    /// </summary>
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public Com_Currency m_Currency;

    /// <summary>
    /// Mission currently shown in the detail pane; the start and reset button handlers read it when
    /// clicked.
    /// </summary>
    private MissionData backMissionData;

    /// <summary>
    /// Category data, one entry per key of MissionDataHolder.DataTypeDic, at the same index as its
    /// count data in m_TreeItemDataList.
    /// </summary>
    private List<MissionTypeData> m_missionTypeData;
        
    /// <summary>
    /// Row bookkeeping per category: expansion flags, child counts and the flat begin/end row
    /// indices used by the list.
    /// </summary>
    private List<TaskTreeViewItemCountData> m_TreeItemDataList;

    /// <summary>
    /// Last category found by QueryTreeItemByTotalIndex; reset whenever the indices are recomputed.
    /// </summary>
    private TaskTreeViewItemCountData m_LastQueryResult;

    /// <summary>
    /// Wrappers for pooled category rows keyed by the row GameObject's hash code, so each pooled
    /// object is wrapped only once.
    /// </summary>
    private Dictionary<int, Com_PageToggle> m_TreeViewItemDic;

    private Dictionary<int, Com_PageSecondBtn> m_TreeChildItemDic;

    private Dictionary<int, Com_PageThirdBtn> m_SecondChildItemDic;

    /// <summary>
    /// Reward view pools grown by showInfo and reused across missions; views are hidden rather than
    /// destroyed.
    /// </summary>
    private List<Com_Item> m_ItemList;

    private List<Com_PetHead> m_PetList;

    /// <summary>
    /// Remembered selection as category, sub-category and mission positions; RefreshData and
    /// ScrollTo restore it after data changes.
    /// </summary>
    private int m_CurrentSelectTreeIndex;

    private int m_CurrentSelectChildIndex;
    private int m_CurrentSelectSecondChildIndex;

    /// <summary>
    /// Uid whose missions are shown; OnRefreshed ignores refresh events for any other uid.
    /// </summary>
    private string m_Uid;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, leaving the fields unbound.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Binds fields by fixed position in ReferenceMap, so the order of entries in the prefab's
    /// collector must match these indices exactly; a wrong type at a slot yields null through the
    /// as-casts.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Rollv_TaskNameScrollView = objs[2] as ScrollRect;
        // Composite widgets get a fresh wrapper that binds itself to the ExportUI stored at that
        // slot.
        m_Com_PageToggle = new Com_PageToggle();
        m_Com_PageToggle.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_PageSecondBtn = new Com_PageSecondBtn();
        m_Com_PageSecondBtn.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_PageThirdBtn = new Com_PageThirdBtn();
        m_Com_PageThirdBtn.InitGeneralObjects(objs[5] as ExportUI);
        m_Obj_Have = objs[6] as GameObject;
        m_Txt_TaskTitle = objs[7] as TextMeshProUGUI;
        m_Txt_TaskCondition = objs[8] as TextMeshProUGUI;
        m_URollv_TaskDescribeScrollView = objs[9] as ScrollRect;
        m_Txt_Message = objs[10] as TextMeshProUGUI;
        m_Tran_ItemGroup = objs[11] as RectTransform;
        m_Com_TaskDropPetHead = new Com_PetHead();
        m_Com_TaskDropPetHead.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_TaskDropItem = new Com_Item();
        m_Com_TaskDropItem.InitGeneralObjects(objs[13] as ExportUI);
        m_Btn_StartButton = objs[14] as CustomButton;
        m_Btn_ResetBtn = objs[15] as CustomButton;
        m_Obj_Empty = objs[16] as GameObject;
        m_Btn_Close = objs[17] as CustomButton;
        m_Obj_TabList = objs[18] as GameObject;
        m_Tog_Tab_1 = objs[19] as CustomToggle;
        m_Tog_Tab_2 = objs[20] as CustomToggle;
        m_Tog_Tab_3 = objs[21] as CustomToggle;
        m_Tog_Tab_4 = objs[22] as CustomToggle;
        m_Tog_Tab_5 = objs[23] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[24] as ExportUI);
        m_Obj_Default = objs[25] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[26] as ExportUI);
    }

    /// <summary>
    /// Nested wrappers are cleared before their references are dropped, so this must run while they
    /// are still non-null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null; 
        m_Txt_Title = null; 
        m_Rollv_TaskNameScrollView = null; 
        m_Com_PageToggle.ClearGeneralObjects();
        m_Com_PageToggle = null; 
        m_Com_PageSecondBtn.ClearGeneralObjects();
        m_Com_PageSecondBtn = null; 
        m_Com_PageThirdBtn.ClearGeneralObjects();
        m_Com_PageThirdBtn = null;
        m_Obj_Have = null; 
        m_Txt_TaskTitle = null; 
        m_Txt_TaskCondition = null; 
        m_URollv_TaskDescribeScrollView = null; 
        m_Txt_Message = null; 
        m_Tran_ItemGroup = null; 
        m_Com_TaskDropPetHead.ClearGeneralObjects(); 
        m_Com_TaskDropPetHead = null;
        m_Com_TaskDropItem.ClearGeneralObjects(); 
        m_Com_TaskDropItem = null; 
        m_Btn_StartButton = null; 
        m_Btn_ResetBtn = null; 
        m_Obj_Empty = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }

    /// <summary>
    /// Starts true so the first index query computes begin/end rows.
    /// </summary>
    private bool m_IsDirty = true;

    /// <summary>
    /// Opens on the common popup layer with the given repel flags toward previous and next panels.
    /// </summary>
    public taskPanel() : base(EUILayer.UICommonPopup,
        EUIRepelType.ClosePrePanel | EUIRepelType.PushHidePrePanel,
        EUIRepelType.ClosePrePanel | EUIRepelType.PushHidePrePanel | EUIRepelType.BeClosedByNext,
        0)
    {
        customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "任 务";
        // Data lists are recreated on every show, so earlier contents never carry over.
        m_TreeItemDataList = new List<TaskTreeViewItemCountData>();
        m_missionTypeData = new List<MissionTypeData>();

        m_Btn_Background.onClick.AddListener(Close);
        ((Button)m_Btn_Close).onClick.AddListener(Close);

        // Subscribed here and removed in OnDestroy; OnRefreshed filters by uid.
        MissionDataHolder.OnMissionDataRefreshed += OnRefreshed;

        // Row and reward caches are recreated per show and emptied in OnDestroy.
        m_TreeViewItemDic = new Dictionary<int, Com_PageToggle>();
        m_TreeChildItemDic = new Dictionary<int, Com_PageSecondBtn>();
        m_SecondChildItemDic = new Dictionary<int, Com_PageThirdBtn>();
        m_ItemList = new List<Com_Item>();
        m_PetList = new List<Com_PetHead>();
        ((Button)m_Btn_StartButton).onClick.AddListener(() =>
        {
            if (backMissionData != null)
            {
                // A zero movePoint means the mission has no destination to run to, so only its
                // hint, if any, is shown and the panel stays open.
                if(backMissionData.scriptData.movePoint != Vector3Int.zero)
                {
                    Manager<TaskManager>.Instance.RunTask(backMissionData);
                    // The panel closes only after the task has been handed to TaskManager.
                    Close();
                }
                else
                {
                    if(!string.IsNullOrEmpty(backMissionData.scriptData.reachHint))
                    {
                        Manager<NotifyManager>.Instance.Tip(backMissionData.scriptData.reachHint, false);
                    }
                }
            }
        });

        ((Button)m_Btn_ResetBtn).onClick.AddListener(() =>
        {
            if (backMissionData != null)
            {
                Proto_CS_ResetTask proto = new Proto_CS_ResetTask();
                proto.Type = "重置任务";
                proto.Id = backMissionData.resetId.ToString();
                // The confirm callback reads backMissionData again when pressed, so it sends
                // whatever mission is shown at that moment.
                Manager<NotifyManager>.Instance.ShowMessageBox($"您是否重置[{backMissionData.title}]任务？", "", () =>
                {
                    Proto_CS_ResetTask resetProto = new Proto_CS_ResetTask();
                    resetProto.Type = "重置任务";
                    resetProto.Id = backMissionData.resetId.ToString();
                    // Only this message is sent to the server, carrying resetId as text; the panel
                    // updates when the refresh event arrives.
                    Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_RESET_TASK_FUNC, resetProto);
                }, "重 置", "取 消", MessageBoxType.Confirm, null);
            }
        });

        // At this point m_TreeItemDataList is empty, so the list starts with zero rows until
        // RefreshData sets the real count.
        TaskNameScrollViewInit();

        m_Com_Mulit.Init(OnChangeUid, "", true);
    }

    /// <summary>
    /// Because m_Uid is set first, OnRefreshed matches and runs RefreshData and ScrollTo, restoring
    /// the remembered selection for the new account.
    /// </summary>
    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);
        RefreshTaskData();
        OnRefreshed(uid);
    }

    protected override void OnDestroy()
    {
        // Unsubscribing first stops refresh events from reaching a panel whose lists are about to
        // be nulled.
        MissionDataHolder.OnMissionDataRefreshed -= OnRefreshed;

        if (m_TreeViewItemDic != null)
        {
            foreach (KeyValuePair<int, Com_PageToggle> item in m_TreeViewItemDic)
            {
                item.Value.ClearGeneralObjects();
            }
            m_TreeViewItemDic.Clear();
            m_TreeViewItemDic = null;
        }
        if (m_TreeChildItemDic != null)
        {
            foreach (KeyValuePair<int, Com_PageSecondBtn> time in m_TreeChildItemDic)
            {
                time.Value.ClearGeneralObjects();
            }
            m_TreeChildItemDic.Clear();
            m_TreeChildItemDic = null;
        }
        if (m_ItemList != null)
        {
            foreach (Com_Item item in m_ItemList)
            {
                item.ClearGeneralObjects();
            }
            m_ItemList.Clear();
            m_ItemList = null;
        }
        if (m_PetList != null)
        {
            foreach (Com_PetHead item in m_PetList)
            {
                item.ClearGeneralObjects();
            }
            m_PetList.Clear();
            m_PetList = null;
        }
        if (m_SecondChildItemDic != null)
        {
            foreach (KeyValuePair<int, Com_PageThirdBtn> item in m_SecondChildItemDic)
            {
                item.Value.ClearGeneralObjects();
            }
            m_SecondChildItemDic.Clear();
            m_SecondChildItemDic = null;
        }
        backMissionData = null;
        // These two lists are cleared without a null check, so OnDestroy relies on OnShow having
        // created them.
        m_missionTypeData.Clear();
        m_missionTypeData = null;
        m_TreeItemDataList.Clear();
        m_TreeItemDataList = null;
    }
    /// <summary>
    /// Rebuilds categories and row bookkeeping from scratch; every category and sub-category comes
    /// back collapsed.
    /// </summary>
    private void RefreshTaskData()
    {
        var missions = MissionDataHolder.DataTypeDic;

        //overwrite data
        m_missionTypeData.Clear();
        m_TreeItemDataList.Clear();
        // Dictionary enumeration order becomes category order, and with it each category's tree
        // index.
        foreach(var m in missions)
        {
            // Sub-category entries are read later from the object built here through
            // m_missionSecondTypeDatas.
            MissionTypeData data = new MissionTypeData(m.Key);
            data.TypeName = m.Value;
            m_missionTypeData.Add(data);
        }

        AddTreeItem(false);
    }

    private void TaskNameScrollViewInit()
    {
        m_Rollv_TaskNameScrollView.GetComponent<LoopListView2>().
            InitListView(GetTotalItemAndChildCount(), OnGetItemByIndex);
    }
   
    
    /// <summary>
    /// Appends one count entry per category with every flag set to isExpand. Since RefreshTaskData
    /// clears both lists first, mTreeItemIndex equals the category's index in m_missionTypeData,
    /// e.g. the third category gets 2.
    /// </summary>
    private void AddTreeItem(bool isExpand)
    {
        for (int i = 0; i < m_missionTypeData.Count; i++)
        {
            MissionTypeData item = m_missionTypeData[i];

            TaskTreeViewItemCountData tct = new TaskTreeViewItemCountData();
            tct.mTreeItemIndex = m_TreeItemDataList.Count;
            tct.mChildCount = m_missionTypeData[i].ChildCount;
            tct.mIsExpand = isExpand;

            for (int h = 0; h < item.m_missionSecondTypeDatas.Count; h++)
            {
                TaskSecondTreeViewItemCountData secondTCT = new TaskSecondTreeViewItemCountData();
                // Sub-category tree index is its position inside its own category, starting again
                // at 0 for each category.
                secondTCT.mTreeItemIndex = tct.mSecondTreeList.Count;
                secondTCT.mChildCount = item.m_missionSecondTypeDatas[h].ChildCount;
                secondTCT.mIsExpand = isExpand;
                tct.mSecondTreeList.Add(secondTCT);
            }


            m_TreeItemDataList.Add(tct);
        }
        // Row counts changed, so begin/end indices must be recomputed before the next query.
        m_IsDirty = true;
    }

    /// <summary>
    /// Row count for the list: the end index of the last sub-category in the last category that has
    /// any, plus one. Returns 0 when there are no categories or none has sub-categories.
    /// </summary>
    private int GetTotalItemAndChildCount()
    {
        if (m_TreeItemDataList.Count == 0)
        {
            return 0;
        }
        // Refreshes begin/end indices first so the value read below is current.
        UpdateAllTreeItemDataIndex();

        for (int i = m_TreeItemDataList.Count - 1; i >= 0; --i)
        {
            TaskTreeViewItemCountData item = m_TreeItemDataList[i];
            int listCount = item.mSecondTreeList.Count;
            if (listCount > 0)
            {
                return item.mSecondTreeList[listCount - 1].mEndIndex + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Lays categories out end to end in the flat list; each category computes its own end from its
    /// begin. Example: if category 0 spans rows 0..3, category 1 begins at row 4. Skipped when
    /// nothing changed since the last run.
    /// </summary>
    private void UpdateAllTreeItemDataIndex()
    {
        if (!m_IsDirty)
        {
            return;
        }
        // Cached lookup refers to old ranges, so it is dropped before ranges move.
        m_LastQueryResult = null;
        m_IsDirty = false;
        int count = m_TreeItemDataList.Count;
        if (count == 0)
        {
            return;
        }
        TaskTreeViewItemCountData current = m_TreeItemDataList[0];
        current.mBeginIndex = 0;
        current.UpdateAllTreeItemDataIndex();
        int lastItemEndIndex = current.mEndIndex;
        for (int i = 1; i < count; ++i)
        {
            TaskTreeViewItemCountData item = m_TreeItemDataList[i];
            item.mBeginIndex = lastItemEndIndex + 1;
            item.UpdateAllTreeItemDataIndex();
            lastItemEndIndex = item.mEndIndex;
        }
    }
    /// <summary>
    /// Stores the selected path, resizes the list because expansion may have changed the row count,
    /// redraws visible rows so selection highlights update, then shows the mission.
    /// </summary>
    private void OnClickThirdBtnCallBack(MissionData data, int treeIndex,int childIndex ,int secondChildIndex)
    {
        m_CurrentSelectTreeIndex = treeIndex;
        m_CurrentSelectChildIndex = childIndex;
        m_CurrentSelectSecondChildIndex = secondChildIndex;
        LoopListView2 loopListView = m_Rollv_TaskNameScrollView.GetComponent<LoopListView2>();
        // Row count must be set before RefreshAllShownItem or rows would be fetched with stale
        // indices.
        loopListView.SetListItemCount(GetTotalItemAndChildCount(),false);
        loopListView.RefreshAllShownItem();
        backMissionData = data;
        showInfo(backMissionData);
    }   
    /// <summary>
    /// Selecting a sub-category toggles its expansion, collapses sub-categories in every other
    /// category, and automatically selects its first mission.
    /// </summary>
    private void OnClickSecondBtnCallBack(MissionSecondTypeData data,int treeIndex, int childIndex)
    {
        
        m_CurrentSelectTreeIndex = treeIndex;
        m_CurrentSelectChildIndex = childIndex;
        // Mission selection resets to the first mission of the newly chosen sub-category.
        m_CurrentSelectSecondChildIndex = 0;
        if (treeIndex < 0 || treeIndex >= m_TreeItemDataList.Count)
        {
            return;
        }
        // Expansion flags change below, so ranges must be recomputed.
        m_IsDirty = true;
        for (int i = 0; i < m_TreeItemDataList.Count; i++)
        {
            if (i == treeIndex)
            {
                // The category's own count data handles the sub-category toggle for childIndex.
                m_TreeItemDataList[treeIndex].OnExpandClicked(childIndex);
            }
            else
            {
                if (m_TreeItemDataList[i].mSecondTreeList != null)
                {
                    for (int m = 0; m < m_TreeItemDataList[i].mSecondTreeList.Count; m++)
                    {
                        m_TreeItemDataList[i].mSecondTreeList[m].mIsExpand = false;
                    }
                }
            }
        }
        // Walks category, then sub-category, then mission position 0 and passes the result on as
        // if that mission had been clicked.
        MissionData thirdBtn =
            GetItemDataByIndex(m_CurrentSelectTreeIndex).
            GetChildItemDataByIndex(m_CurrentSelectChildIndex).
            GetChildItemDataByIndex(m_CurrentSelectSecondChildIndex);
        OnClickThirdBtnCallBack(thirdBtn, m_CurrentSelectTreeIndex,m_CurrentSelectChildIndex, m_CurrentSelectSecondChildIndex);
    }
    
    /// <summary>
    /// Toggles a category and collapses every other one, then continues the selection chain with
    /// its first sub-category; clicking an expanded category therefore collapses it.
    /// </summary>
    private void OnExpandClicked(int index)
    {
        m_CurrentSelectTreeIndex = index;
        m_CurrentSelectChildIndex = 0;
        if (index < 0 || index >= m_TreeItemDataList.Count)
        {
            return;
        }
        m_IsDirty = true;
        for(int i =0; i < m_TreeItemDataList.Count; i++)
        {
            if(i == index)
            {
                m_TreeItemDataList[index].mIsExpand = !m_TreeItemDataList[index].mIsExpand;
            }
            else
            {
                m_TreeItemDataList[i].mIsExpand = false;
            }
        }

        MissionSecondTypeData secondBtn =
            GetItemDataByIndex(m_CurrentSelectTreeIndex).
            GetChildItemDataByIndex(m_CurrentSelectChildIndex);
        OnClickSecondBtnCallBack(secondBtn, m_CurrentSelectTreeIndex, m_CurrentSelectChildIndex);
    }
    /// <summary>
    /// Finds the category whose row range contains totalIndex, or null for negative or past-the-end
    /// indices.
    /// </summary>
    private TaskTreeViewItemCountData QueryTreeItemByTotalIndex(int totalIndex)
    {
        if (totalIndex < 0)
        {
            return null;
        }
        int count = m_TreeItemDataList.Count;
        if (count == 0)
        {
            return null;
        }
        // Ranges must be current before they are compared.
        UpdateAllTreeItemDataIndex();

        //try last time query reuslt
        if (m_LastQueryResult != null)
        {
            // Consecutive row requests usually fall in the same category, so the cached result
            // avoids a search.
            if (m_LastQueryResult.mBeginIndex <= totalIndex && m_LastQueryResult.mEndIndex >= totalIndex)
            {
                return m_LastQueryResult;
            }
        }
        int left = 0;
        int right = count - 1;

        TaskTreeViewItemCountData target = null;
        // Binary search works because ranges are contiguous and increasing. Example: ranges 0..3,
        // 4..4, 5..9 and totalIndex 6: mid 1 is 4..4, 6 is past it so left becomes 2; mid 2 is
        // 5..9 and matches.
        while (left <= right)
        {
            int midIndex = (left + right) / 2;
            target = m_TreeItemDataList[midIndex];
            if (target.mBeginIndex <= totalIndex && target.mEndIndex >= totalIndex)
            {
                m_LastQueryResult = target;
                return target;
            }
            else if (totalIndex > target.mEndIndex)
            {
                left = midIndex + 1;
            }
            else
            {
                right = midIndex - 1;
            }
        }
        return null;
    }
    /// <summary>
    /// Null for out-of-range indices rather than an exception.
    /// </summary>
    private MissionTypeData GetItemDataByIndex(int index)
    {
        if (index < 0 || index >= m_missionTypeData.Count)
        {
            return null;
        }
        return m_missionTypeData[index];
    }
    /// <summary>
    /// A null mission shows the empty state and leaves the rest untouched; otherwise it fills text,
    /// buttons and reward views and scrolls the description to the top.
    /// </summary>
    private void showInfo(MissionData info)
    {
        m_Obj_Have.SetActive(info != null);
        m_Obj_Empty.SetActive(info == null);

        if (info != null)
        {
            ((CustomButton)m_Btn_StartButton).gameObject.SetActive(info.taskstatus == MissionStatus.Started);
            ((CustomButton)m_Btn_ResetBtn).gameObject.SetActive(info.taskstatus == MissionStatus.Ended && info.resetId != -1);
            // Start shows only for started missions; reset only for ended ones with a resetId
            // other than -1.
            m_Txt_TaskTitle.text = info.title_bak;
            // The condition text keeps a rich-text color tag for TextMeshPro.
            m_Txt_TaskCondition.text = $"任务条件: <color=#665a4e>{info.conditionDes}</color>";
            m_Txt_Message.text = info.description_bak;

            // Every pooled view is hidden first, so only views used for this mission end up
            // visible.
            foreach (var item in m_ItemList)
            {
                item.collector.gameObject.SetActive(false);
            }
            foreach (var item in m_PetList)
            {
                item.collector.gameObject.SetActive(false);
            }
            if (info.missionRewards.Count > 0)
            {
                m_Tran_ItemGroup.gameObject.SetActive(true);

                var rewards = info.missionRewards;
                var itemConf = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap;

                for (int i = 0; i < rewards.Count; i++)
                {
                    var reward = rewards[i];
                    // Types 1 and 3 use item views (item and currency configs); every other type
                    // is drawn as a pet head.
                    if (reward.Type == 1 || reward.Type == 3)
                    {

                        Com_Item com_item = null;
                        // Pools are indexed by reward position: an existing view at position i is
                        // reused, otherwise a new clone is appended.
                        if (m_ItemList.Count > i)
                        {
                            com_item = m_ItemList[i];
                        }
                        else
                        {
                            com_item = new Com_Item();
                            // Clones the template view under the item group so it follows that
                            // group's layout.
                            var obj = UnityEngine.Object.Instantiate<ReferenceCollector>(m_Com_TaskDropItem.collector, m_Tran_ItemGroup);
                            com_item.InitGeneralObjects(obj);
                            m_ItemList.Add(com_item);
                        }
                        com_item.collector.gameObject.SetActive(true);
                        if (reward.Type == 1)
                        {
                            var conf = itemConf[reward.Id];
                            com_item.SetSimpleData(conf.Imagenumber, reward.Count, false);
                        }
                        else
                        {
                            var cConf = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().DataMap[reward.Id];
                            com_item.SetCurrenyData(cConf.Image, reward.Count, -1);
                        }
                        // Assigning onClick replaces the previous handler on a reused view; reward
                        // is declared inside the loop, so each closure keeps its own reward.
                        com_item.Button.onClick = new PointerClickListener.VoidDelegate((GameObject obj) =>
                         {
                             // Currency rewards also get this handler, but only item rewards open
                             // the item detail.
                             if (reward.Type == 1)
                             {
                                 Manager<ItemManager>.Instance.ShowItemTemplate(reward.Id, Vector2.zero, new Vector2(0.5f, 0.5f),
                                               new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
                             }
                         });
                    }
                    else
                    {
                        Com_PetHead com_head = null;
                        if (m_PetList.Count > i)
                        {
                            com_head = m_PetList[i];
                        }
                        else
                        {
                            com_head = new Com_PetHead();
                            var obj = UnityEngine.Object.Instantiate<ReferenceCollector>(m_Com_TaskDropPetHead.collector, m_Tran_ItemGroup);
                            com_head.InitGeneralObjects(obj);
                            m_PetList.Add(com_head);
                        }
                        com_head.collector.gameObject.SetActive(true);
                        // Pet rewards read their head image and box from the enemy base config by
                        // reward id.
                        var pconf = Manager<ConfigManager>.Instance.GetTbCommEnemyBaseConfig().GetOrDefault(reward.Id);
                        com_head.SetHead(pconf.ETIMGNUMBER);
                        com_head.SetHeadBox(pconf.ETGET, 0);
                    }
                }
            }
            else
            {
                m_Tran_ItemGroup.gameObject.SetActive(false);
            }
            // A normalized position of 1 is the top of a vertical ScrollRect.
            m_URollv_TaskDescribeScrollView.verticalNormalizedPosition = 1f;
        }
    }
    /// <summary>
    /// Maps a flat row index to one of three row kinds: the category's first row is its toggle,
    /// then inside the category each sub-category's first row is its button, and the remaining rows
    /// are mission buttons.
    /// </summary>
    private SuperScrollView.LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0)
        {
            return null;
        }
        TaskTreeViewItemCountData itemDataCount = QueryTreeItemByTotalIndex(index);
        if (itemDataCount == null)
        {
            return null;
        }
        // Tree index from the count data picks the matching category data, since both lists share
        // indices.
        int indexY = itemDataCount.mTreeItemIndex;
        MissionTypeData itemData = GetItemDataByIndex(indexY);
        LoopListViewItem2 item;
        int itemCode;
        Com_PageToggle parent;
        if (!itemDataCount.IsChild(index))
        {
            // Rows come from the list's pool by prefab name; the returned object may be a reused
            // one.
            item = listView.NewListViewItem("Com_PageToggle");
            // Hash code identifies the pooled GameObject so its wrapper can be found on reuse.
            itemCode = item.gameObject.GetHashCode();

            if (m_TreeViewItemDic.ContainsKey(itemCode))
            {
                parent = m_TreeViewItemDic[itemCode];
            }
            else
            {

                parent = new Com_PageToggle();
                parent.InitGeneralObjects(item.gameObject);
                m_TreeViewItemDic.Add(itemCode, parent);
                // Anchors and pivot are set to top-center only when the row is first wrapped.
                item.CachedRectTransform.anchorMin = new Vector2(0.5f, 1);
                item.CachedRectTransform.anchorMax = new Vector2(0.5f, 1);
                item.CachedRectTransform.pivot = new Vector2(0.5f, 1);
            }
            // The click callback is attached once per pooled row.
            if (!item.IsInitHandlerCalled)
            {
                item.IsInitHandlerCalled = true;
                parent.SetClickCallBack(OnExpandClicked);
            }
            parent.m_Txt_Name.text = itemData.TypeName;
            parent.m_Txt_Name.gameObject.SetActive(true);
            parent.m_Txt_UnName.gameObject.SetActive(false);
            parent.ItemIndex = indexY;
            // Toggle state mirrors the category's expansion flag.
            parent.IsClick = itemDataCount.mIsExpand;

            return item;
        }

        // Finds which sub-category of this category owns the row.
        TaskSecondTreeViewItemCountData itemCountData = itemDataCount.QuerySecondTreeItemByTotalIndex(index);
        if (itemCountData == null)
        {
            return null;
        }
        int secondIndex = itemCountData.mTreeItemIndex;
        MissionSecondTypeData secondItem = itemData.GetChildItemDataByIndex(secondIndex);

        LoopListViewItem2 secondItemInAdd;
        int insecondItemCode;
        Com_PageSecondBtn secondParent;
        bool isInSecondSelected;
        if (!itemCountData.IsChild(index))
        {
            secondItemInAdd = listView.NewListViewItem("Com_PageSecondBtn");
            insecondItemCode = secondItemInAdd.gameObject.GetHashCode();

            if (m_TreeChildItemDic.ContainsKey(insecondItemCode))
            {
                secondParent = m_TreeChildItemDic[insecondItemCode];
            }
            else
            {
                secondParent = new Com_PageSecondBtn();
                secondParent.InitGeneralObjects(secondItemInAdd.gameObject);
                m_TreeChildItemDic.Add(insecondItemCode, secondParent);
                secondItemInAdd.CachedRectTransform.anchorMin = new Vector2(0.5f, 1);
                secondItemInAdd.CachedRectTransform.anchorMax = new Vector2(0.5f, 1);
                secondItemInAdd.CachedRectTransform.pivot = new Vector2(0.5f, 1);
            }
            if (!secondItemInAdd.IsInitHandlerCalled)
            {
                secondItemInAdd.IsInitHandlerCalled = true;
                secondParent.Init(OnClickSecondBtnCallBack);
            }
            secondParent.SetItemData(secondItem, indexY, secondIndex);
            // A sub-category button is highlighted while it is expanded.
            isInSecondSelected = itemCountData.mIsExpand;
            secondParent.SetItemSelected(isInSecondSelected);
            return secondItemInAdd;
        }

        int insecondtemCode;
        // Position of the mission inside its sub-category, derived from the row index.
        int thirdChild = itemCountData.GetChildIndex(index);
        MissionData thirdChildItem = secondItem.GetChildItemDataByIndex(thirdChild);

        LoopListViewItem2 item3rd = listView.NewListViewItem("Com_PageThirdBtn");
        insecondtemCode = item3rd.gameObject.GetHashCode();
        Com_PageThirdBtn thirdParent;
        if (m_SecondChildItemDic.ContainsKey(insecondtemCode))
        {
            thirdParent = m_SecondChildItemDic[insecondtemCode];
        }
        else
        {

            thirdParent = new Com_PageThirdBtn();
            thirdParent.InitGeneralObjects(item3rd.gameObject);
            m_SecondChildItemDic.Add(insecondtemCode, thirdParent);
            item3rd.CachedRectTransform.anchorMin = new Vector2(0.5f, 1);
            item3rd.CachedRectTransform.anchorMax = new Vector2(0.5f, 1);
            item3rd.CachedRectTransform.pivot = new Vector2(0.5f, 1);
        }
        if (!item3rd.IsInitHandlerCalled)
        {
            item3rd.IsInitHandlerCalled = true;
            thirdParent.Init(OnClickThirdBtnCallBack);
        }
        thirdParent.SetItemData(thirdChildItem, indexY, secondIndex, thirdChild);
        // A mission row is highlighted only when all three remembered indices match its own.
        bool isInThiredkSeleced = m_CurrentSelectChildIndex == secondIndex &&
            m_CurrentSelectTreeIndex == indexY &&
            m_CurrentSelectSecondChildIndex== thirdChild;
        thirdParent.SetItemSelected(isInThiredkSeleced);
        return item3rd;
    }

    /// <summary>
    /// Refreshes for other uids are ignored; for the shown uid the tree is rebuilt, the selection
    /// restored and scrolled into view.
    /// </summary>
    private void OnRefreshed(string uid)
    {
        if(uid == m_Uid)
        {
            RefreshTaskData();
            RefreshData();
            ScrollTo(m_CurrentSelectTreeIndex, m_CurrentSelectChildIndex, m_CurrentSelectSecondChildIndex);
        }
    }
    /// <summary>
    /// Re-expands the remembered category and sub-category after new data arrives. It resizes and
    /// redraws the list and shows the remembered quest again. If the remembered child index is no
    /// longer valid in the rebuilt tree, only the category is expanded.
    /// </summary>
    private void RefreshData()
    {
        // Out-of-range remembered category, for example after categories were removed, leaves the
        // list and details untouched.
        int time_2_index = m_CurrentSelectTreeIndex;
        if (time_2_index < 0 || time_2_index >= m_TreeItemDataList.Count)
        {
            return;
        }
        m_IsDirty = true;
        // Only the remembered category is expanded; all others stay collapsed as RefreshTaskData
        // built them.
        for (int i = 0; i < m_TreeItemDataList.Count; i++)
        {
            if (i == time_2_index)
            {
                m_TreeItemDataList[time_2_index].mIsExpand = true;
            }
        }
        int childIndex = m_CurrentSelectChildIndex;
        for (int i = 0; i < m_TreeItemDataList.Count; i++)
        {
            if (i == time_2_index && childIndex >= 0 && childIndex < m_TreeItemDataList[time_2_index].mSecondTreeList.Count)
            {
                m_TreeItemDataList[time_2_index].mSecondTreeList[childIndex].mIsExpand = true;
            }
        }

        // Null-conditional calls yield null when any level is gone, and showInfo then shows the
        // empty state.
        MissionData thirdBtn =
            GetItemDataByIndex(m_CurrentSelectTreeIndex)?.
            GetChildItemDataByIndex(m_CurrentSelectChildIndex)?.
            GetChildItemDataByIndex(m_CurrentSelectSecondChildIndex);
        LoopListView2 loopListView = m_Rollv_TaskNameScrollView.GetComponent<LoopListView2>();
        // The list is resized here because the rebuilt tree may have a different row count.
        loopListView.SetListItemCount(GetTotalItemAndChildCount(), false);
        loopListView.RefreshAllShownItem();
        backMissionData = thirdBtn;
        showInfo(backMissionData);
    }
    /// <summary>
    /// Computes the flat row for the given path and moves the list there; returns without moving
    /// for an invalid category or an out-of-range sub-category in an expanded category.
    /// </summary>
    private void ScrollTo(int itemIndex, int childIndex, int secondChildInsex)
    {
        int finallyIndex = 0;
        if (itemIndex < 0 || itemIndex >= m_TreeItemDataList.Count)
        {
            return;
        }
        TaskTreeViewItemCountData item = m_TreeItemDataList[itemIndex];
        if (item == null)
        {
            return;
        }
        int childCount = item.mChildCount;
        // Collapsed or empty category: scroll to its own toggle row.
        if (!item.mIsExpand || childCount == 0)
        {
            finallyIndex = item.mBeginIndex;
        }
        else
        {
            if (childIndex < 0 || childIndex >= childCount)
            {
                return;
            }
            TaskSecondTreeViewItemCountData isecondCHild = item.mSecondTreeList[childIndex];
            if (isecondCHild == null)
            {
                finallyIndex = item.mBeginIndex + childIndex + 1;
            }
            else
            {
                int ichildCount = isecondCHild.mChildCount;
                // Collapsed sub-category, no missions, or the first mission: scroll to the
                // sub-category row. Example: category beginning at row 5 with sub-category 1 gives
                // row 5 + 1 + 1 = 7.
                if (!isecondCHild.mIsExpand || ichildCount == 0 || secondChildInsex == 0)
                {
                    finallyIndex = item.mBeginIndex + childIndex + 1;
                }
                else
                {
                    // Otherwise the sub-category's begin index and the mission position are added
                    // to that base.
                    finallyIndex = item.mBeginIndex + childIndex + isecondCHild.mBeginIndex + secondChildInsex + 1;
                }
               
            }

        }
        // Moves the panel to the row using an offset of 100.
        m_Rollv_TaskNameScrollView.GetComponent<LoopListView2>().MovePanelToItemIndex(finallyIndex, 100f);
    }
}
