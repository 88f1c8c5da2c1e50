/*
 * Drives a recycled grid of entity buttons that can be collapsed and expanded. Refresh stores the
 * entity list and callback and tells the LoopGridScroll how many cells to load. The grid then
 * calls onCellCallback per cell; it wraps each cell GameObject once in a Com_EntityBtn keyed by
 * instance ID and fills it with the entity at that index. The Esc and Return buttons swap the grid
 * and the Return button and write the choice to RoleManager's EntityInteractionFlag, which Refresh
 * reads back so the collapsed state survives refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_Entitys : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/entityinteractionpanel/com_entitys.prefab";

    public ReferenceCollector collector;
    public LoopGridScroll m_GRoll_Entitys;
    public CustomButton m_Btn_Esc;
    public CustomButton m_Btn_Return;

    /// <summary>
    /// Wrappers keyed by cell GameObject instance ID, so a reused cell keeps its wrapper and its
    /// single click listener instead of binding a new one.
    /// </summary>
    Dictionary<int, Com_EntityBtn> m_BtnPool;
    List<MyEntity> m_Infos;
    Action<MyEntity> m_Callback;

    void OnInit()
    {
        this.m_GRoll_Entitys.OnCellValid = onCellCallback;
        this.m_BtnPool = new Dictionary<int, Com_EntityBtn>();

        m_Btn_Esc.onClick.AddListener(OnClickEsc);
        m_Btn_Return.onClick.AddListener(OnClickReturn);
    }

    void OnClear()
    {
        // Each pooled wrapper removes its own click listener before the pool is emptied and
        // dropped.
        foreach (var o in m_BtnPool)
        {
            o.Value.ClearGeneralObjects();
        }
        this.m_GRoll_Entitys.OnCellValid = null;
        this.m_BtnPool.Clear();
        this.m_BtnPool = null;
        this.m_Infos = null;
        this.m_Callback = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var res = collectorObj.GetComponent<ReferenceCollector>();
        if (res != null)
        {
            InitGeneralObjects(res);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objMap = collector.ReferenceMap;
        this.m_GRoll_Entitys = objMap[0] as LoopGridScroll;
        this.m_Btn_Esc = objMap[1] as CustomButton;
        this.m_Btn_Return = objMap[2] as CustomButton;
        
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        this.m_GRoll_Entitys = null;
        this.m_Btn_Esc = null;
        this.m_Btn_Return = null;
    }

    void OnClickEsc()
    {
        this.m_GRoll_Entitys.gameObject.SetActive(false);
        this.m_Btn_Return.gameObject.SetActive(true);
        Manager<RoleManager>.Instance.EntityInteractionFlag = false;
    }

    void OnClickReturn()
    {
        this.m_GRoll_Entitys.gameObject.SetActive(true);
        this.m_Btn_Return.gameObject.SetActive(false);
        Manager<RoleManager>.Instance.EntityInteractionFlag = true;
    }

    public void Refresh(List<MyEntity> infos , Action<MyEntity> _callback )
    {
        this.m_Callback = _callback;
        this.m_Infos = infos;
        // Requires InitGeneralObjects to have run. infos must not be null, because its Count is
        // read here to size the grid.
        this.m_GRoll_Entitys.Load(m_Infos.Count, 0);
        // Visibility follows the shared flag: true shows the grid and hides Return, false does the
        // reverse. This matches the states OnClickEsc and OnClickReturn set.
        this.m_GRoll_Entitys.gameObject.SetActive(Manager<RoleManager>.Instance.EntityInteractionFlag);
            this.m_Btn_Return.gameObject.SetActive(!Manager<RoleManager>.Instance.EntityInteractionFlag);
    }

    void onCellCallback(int index, GameObject _obj)
    {
        var instanceID = _obj.GetInstanceID();
        // The first time a cell object appears, a wrapper is built and bound once. Later calls for
        // the same object only refresh its data.
        if (!this.m_BtnPool.ContainsKey(instanceID))
        {
            Com_EntityBtn btn = new Com_EntityBtn();
            btn.InitGeneralObjects(_obj);
            this.m_BtnPool.Add(instanceID, btn);
        }
        // index comes from the grid and goes straight into m_Infos, so it must stay below the
        // Count passed to Load.
        this.m_BtnPool[instanceID].SetData(m_Infos[index] , m_Callback );
    }
}
