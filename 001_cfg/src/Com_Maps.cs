/*
 * Shows a recycled scrolling list of the maps on one floor, taken from MiniMapManager.MapInfoDic.
 * Each recycled list item is wrapped once in a Com_MapName and cached. Clicking an entry hides the
 * panel, moves the player toward that map's coordinates and opens the pathfinding and navigation
 * displays. OnUpdate watches for clicks outside the scroll area and hides the panel after
 * GlobalDefine.HideTime, unless Open runs first and clears the hide flag. The call order is
 * InitGeneralObjects, then SetData(floor), then Open or SetVisible; ClearGeneralObjects releases
 * the pool and any pending timer.
 */
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;
using System.Collections.Generic;
using cfg.Map;
using System;

/// <summary>
/// Com_Maps
/// </summary>
public class Com_Maps : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/mapsidebarpanel/com_maps.prefab";
    public ReferenceCollector collector;
    public ScrollRect m_Rollv_Maps;
    public Com_MapName m_Com_MapName;
    /// <summary>
    /// The key is the list item's instance ID, so each recycled LoopListViewItem2 gets one wrapper,
    /// created on first use and reused afterwards.
    /// </summary>
    private Dictionary<int, Com_MapName> m_BtnPool;
    private int m_Floor;
    /// <summary>
    /// Handle of the pending hide timer; 0 means none is pending.
    /// </summary>
    private int m_TimeId;
    /// <summary>
    /// Set by an outside click. Open clears it, so a timer that is still running will not hide the
    /// panel.
    /// </summary>
    private bool m_IsHideFlag;
    LoopListView2 loopListView2;
    void OnInit()
    {
        m_BtnPool = new Dictionary<int, Com_MapName>();
        loopListView2 = m_Rollv_Maps.GetComponent<LoopListView2>();
        // The list starts with zero rows until SetData supplies a count.
        loopListView2.InitListView(0, OnCellCallback);
    }

    void OnClear()
    {
        foreach (KeyValuePair<int, Com_MapName> item in m_BtnPool)
        {
            item.Value.ClearGeneralObjects();
        }
        m_BtnPool.Clear();
        m_BtnPool = null;
        m_Floor = 0;
        // The pending timer is killed so its callback cannot run on a panel that has been cleared.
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

    /// <summary>
    /// 界面显示，自动调用
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 当界面显示时执行，Obj.AddComponent
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;

        m_Rollv_Maps = objs[0] as ScrollRect;
        m_Com_MapName = new Com_MapName();
        m_Com_MapName.InitGeneralObjects(objs[1] as ExportUI);

        OnInit();
    }

    /// <summary>
    /// 界面关闭时自动调用
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Rollv_Maps = null;
        m_Com_MapName.ClearGeneralObjects();
        m_Com_MapName = null;
    }

    LoopListViewItem2 OnCellCallback(LoopListView2 listView, int index)
    {
        // A negative index gets no item back.
        if (index < 0) return null;
        var dic = Manager<MiniMapManager>.Instance.MapInfoDic;
        LoopListViewItem2 item = listView.NewListViewItem("Com_MapName");
        // The same recycled item always returns the same ID, so the pool lookup finds the wrapper
        // made for it earlier.
        var key = item.GetInstanceID();
        if (!m_BtnPool.ContainsKey(key))
        {
            Com_MapName com_MapName = new Com_MapName();
            com_MapName.InitGeneralObjects(item.gameObject);
            m_BtnPool.Add(key, com_MapName);
        }
        // The index stays within dic[m_Floor] because SetData set the row count to that list's
        // length. Only the data and callback are replaced on each reuse.
        m_BtnPool[key].SetData(dic[m_Floor][index], (config) =>
        {
            // The panel hides first. The entry's coordinates on the current floor then go to
            // MoveTo, whose result is handed to both displays.
            collector.gameObject.SetActive(false);
            MapPoint mapPoint = new MapPoint((ushort)m_Floor,(ushort)config.X, (ushort)config.Y);
            var serialNum = Manager<PlayerManager>.Instance.playerEntity.MoveTo(mapPoint);
            Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(serialNum);

            Manager<PlayerManager>.Instance.ShowMapNavgate(serialNum);
        });
        return item;
    }

    /// <summary>
    /// 设置地图信息数据
    /// </summary>
    public void SetData(int floor)
    {
        var dic = Manager<MiniMapManager>.Instance.MapInfoDic;
        // If the floor is unknown, the current floor and rows stay as they were.
        if (dic.ContainsKey(floor))
        {
            m_Floor = floor;
            // Example: floor 2 with 5 maps sets 5 rows, and the refresh reruns OnCellCallback on
            // the visible rows so they show floor-2 data.
            loopListView2.SetListItemCount(dic[floor].Count);
            loopListView2.RefreshAllShownItem();
        }
    }

    public void Open()
    {
        m_IsHideFlag = false;
        // The panel is shown only when the current floor has data and the panel is currently
        // hidden.
        if (Manager<MiniMapManager>.Instance.MapInfoDic.ContainsKey(m_Floor) && !collector.gameObject.activeSelf)
        {
            SetVisible(true);
        }
    }

    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    void OnTimeCallback()
    {
        // The timer is killed and the handle reset, so OnUpdate and OnClear see nothing pending.
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if (m_IsHideFlag)
        {
            m_IsHideFlag = false;
            SetVisible(false);
        }
    }

    public void OnUpdate()
    {
        // Checks for a left press whose screen position lies outside the scroll rect, tested
        // against the UI camera, while the panel is visible.
        if (collector.gameObject.activeSelf && Input.GetMouseButtonDown(0) && !RectTransformUtility.RectangleContainsScreenPoint(m_Rollv_Maps.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
        {
            m_IsHideFlag = true;
            // Each outside click restarts the timer, so the hide happens HideTime after the latest
            // such click.
            if (m_TimeId != 0) Timer.KillInvoke(m_TimeId);
            m_TimeId = Timer.AddTimeInvoke(GlobalDefine.HideTime, OnTimeCallback);
        }
    }
}
