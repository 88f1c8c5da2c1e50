/*
 * Lists collection points in four categories and starts navigation to one when it is clicked. Open
 * takes the player's per-category levels. OnShow groups the config table by Type into four lists
 * and links each toggle to reloading the scroll view with its list. The scroll's cell callback
 * binds a pooled Com_CollectionItem to each reused cell. Clicking an unlocked item starts
 * pathfinding to its map point and closes this panel, plus CollectionPanel if it is open.
 */
using Google.Protobuf.Collections;
using Hotfix.GUI;
using HTTPProto;
using Moli;
using System.Collections.Generic;
using cfg;
using cfg.Collection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class collectionTipPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/collectionpanel/collectiontippanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Back;
    public CustomToggle m_Tog_Menu1;
    public CustomToggle m_Tog_Menu2;
    public CustomToggle m_Tog_Menu3;
    public CustomToggle m_Tog_Menu4;
    public LoopGridScroll m_GRoll_Items;
    public Com_CollectionItem m_Com_CollectionItem;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Title;

    CustomToggle[] m_Toggles;
    int m_selectIndex;
    /// <summary>
    /// Wrappers are keyed by the cell GameObject's instance ID, so a cell the scroll view reuses
    /// keeps its wrapper instead of getting a new one.
    /// </summary>
    Dictionary<int, Com_CollectionItem> m_BtnPool;
    /// <summary>
    /// Player levels per category; only entries 0 to 2 are read, so it needs at least three.
    /// </summary>
    RepeatedField<int> m_Levels;

    /// <summary>
    /// One list per category, indexed by config Type 0 to 3; configs with any other Type appear in
    /// no list.
    /// </summary>
    List<CollectionConfig>[] m_Configs = new List<CollectionConfig>[4];

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }
    
    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_Btn_Back = (Button)objs[0];
        m_Tog_Menu1 = (CustomToggle)objs[1];
        m_Tog_Menu2 = (CustomToggle)objs[2];
        m_Tog_Menu3 = (CustomToggle)objs[3];
        m_Tog_Menu4 = (CustomToggle)objs[4];
        m_GRoll_Items = (LoopGridScroll)objs[5];
        m_Com_CollectionItem = new Com_CollectionItem();
        m_Com_CollectionItem.InitGeneralObjects((ExportUI)objs[6]);
        m_Btn_Close = (CustomButton)objs[7];
        m_Txt_Title = (TextMeshProUGUI)objs[8];
    }

    /// <summary>
    /// 清理统一获取的组件方式
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;

        m_Btn_Back = null;
        m_Tog_Menu1 = null;
        m_Tog_Menu2 = null;
        m_Tog_Menu3 = null;
        m_Tog_Menu4 = null;
        m_GRoll_Items = null;
        m_Com_CollectionItem.ClearGeneralObjects();
        m_Com_CollectionItem = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
    }

    public collectionTipPanel():
        base(EUILayer.Panel, 
            EUIRepelType.Default, 
            EUIRepelType.Default, 0)
    {
    }

    public void Open(object _param)
    {
        // The cast throws if the parameter is not a RepeatedField<int>.
        m_Levels = (RepeatedField<int>)_param;
        Open();
    }

    protected override void OnShow()
    {
        m_GRoll_Items.OnCellValid = OnCellCallback;
        m_Btn_Back.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);

        m_BtnPool = new Dictionary<int, Com_CollectionItem>();

        m_Toggles = new CustomToggle[4];
        m_Toggles[0] = m_Tog_Menu1;
        m_Toggles[1] = m_Tog_Menu2;
        m_Toggles[2] = m_Tog_Menu3;
        m_Toggles[3] = m_Tog_Menu4;

        var configs = Manager<ConfigManager>.Instance.GetTbCollectionConfig().DataList;
        for (int i = 0; i < 4; i++)
        {
            // Lists are rebuilt on every show, so opening the panel again does not duplicate
            // entries.
            m_Configs[i] = new List<CollectionConfig>();
            for (int j = 0; j < configs.Count; j++)
            {
                if (configs[j].Type == i)
                {
                    m_Configs[i].Add(configs[j]);
                }
            }
        }

        for (int i = 0; i < m_Toggles.Length; i++)
        {
            // Each listener needs its own copy. Capturing i directly would leave every listener
            // seeing 4 after the loop, indexing past both arrays.
            int index = i;
            m_Toggles[i].onValueChanged.AddListener(ison =>
            {
                // Only a toggle turning on reloads; the one switching off raises false and is
                // ignored.
                if (ison)
                {
                    m_selectIndex = index;
                    m_GRoll_Items.Load(m_Configs[index].Count, 0);
                }
            });
        }
        // Listeners are attached before this, so a change notification from the first toggle can
        // load the first category.
        m_Toggles[0].IsOn = true;
    }

    protected override void OnDestroy()
    {
        m_Toggles = null;
        // Pooled wrappers are cleared before the pool is emptied and dropped.
        foreach (var item in m_BtnPool)
        {
            item.Value.ClearGeneralObjects();
        }
        m_BtnPool.Clear();
        m_BtnPool = null;
        m_GRoll_Items.Destroy();
        m_Levels = null;
    }

    void OnCellCallback(int index, GameObject _obj)
    {
        var configs = m_Configs[m_selectIndex];
        Com_CollectionItem ui;
        int instanceID = _obj.GetInstanceID();
        if (!m_BtnPool.ContainsKey(instanceID))
        {
            ui = new Com_CollectionItem();
            ui.InitGeneralObjects(_obj);
            m_BtnPool.Add(instanceID, ui);
        }
        ui = m_BtnPool[instanceID];
        // Category 3 passes level -1, so its rows are never locked and m_Levels is never read at
        // index 3.
        ui.SetData(configs[index], OnClickItem, m_selectIndex != 3 ? m_Levels[m_selectIndex] : -1, m_selectIndex);
    }

    void OnClickItem(CollectionConfig config)
    {
        // The ushort casts keep only the low 16 bits of Floor, X and Y, so coordinates are
        // expected within 0 to 65535.
        MapPoint mapPoint = new MapPoint((ushort)config.Floor, (ushort)config.X, (ushort)config.Y);
        var path = Manager<PlayerManager>.Instance.playerEntity.MoveTo(mapPoint, null);
        Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(path);
		Manager<PlayerManager>.Instance.ShowMapNavgate(path);
        Close();
        var panel = UIManager.GetUIPanel<CollectionPanel>();
        // CollectionPanel is closed only when its state is Open.
        if (panel.eUIState == EUIState.Open)
        {
            panel.Close();
        }
    }
}
