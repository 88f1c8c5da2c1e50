/*
 * Lists one character's efficiency entries and their total percentage. Open stores the dictionary
 * handed over by OnHookWindowPanel, keyed by character uid and then by entry name, and only then
 * shows the panel. OnShow creates the row list and the wrapper cache and starts Com_Mulit, whose
 * OnChangeUid callback sets m_Uid and calls RefreshUI. RefreshUI flattens that character's entries
 * into m_efficiencyData and reloads the grid, which then asks OnItemListCallback to fill each
 * visible row.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class OnHookEfficiencyPanel : UIPanel ,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/onhookpanel/onhookefficiencypanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public LoopGridScroll m_GRoll_ItemScrollView;
    public Com_OnHookEfficiencyTemplate m_Com_OnHookEfficiencyTemplate;
    public CustomButton m_Btn_Cancel;
    public TextMeshProUGUI m_Txt_AllEfficiency;
    public Com_Mulit m_Com_Mulit;

    /// <summary>
    /// This is the caller's dictionary, not a copy, so later changes made by the window panel show
    /// up on the next refresh.
    /// </summary>
    private Dictionary<string, Dictionary<string, OnHookEfficiencyStruct>> m_info;
    private string m_Uid;
    private List<OnHookEfficiencyStruct> m_efficiencyData;
    private Dictionary<int, Com_OnHookEfficiencyTemplate> m_efficiencyTemplates;
    
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector coll = collectorObj.GetComponent<ReferenceCollector>();
        if (coll != null)
        {
            InitGeneralObjects(coll);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        m_Obj_Main = collector.ReferenceMap[0] as GameObject;
        m_GRoll_ItemScrollView = collector.ReferenceMap[1] as LoopGridScroll;
        m_Com_OnHookEfficiencyTemplate = new Com_OnHookEfficiencyTemplate();
        m_Com_OnHookEfficiencyTemplate.InitGeneralObjects(collector.ReferenceMap[2] as ExportUI);
        m_Btn_Cancel = collector.ReferenceMap[3] as CustomButton;
        m_Txt_AllEfficiency = collector.ReferenceMap[4] as TextMeshProUGUI;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(collector.ReferenceMap[5] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_Main = null;
        m_GRoll_ItemScrollView = null;
        m_Com_OnHookEfficiencyTemplate.ClearGeneralObjects();
        m_Com_OnHookEfficiencyTemplate = null;
        m_Btn_Cancel = null;
        m_Txt_AllEfficiency = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
    }

    public OnHookEfficiencyPanel() : base(EUILayer.Dialog, EUIRepelType.None, EUIRepelType.None, 0)
    {

    }

    /// <summary>
    /// m_info is set before base.Open so it is already in place when the panel's show steps run.
    /// </summary>
    public void Open(Dictionary<string, Dictionary<string, OnHookEfficiencyStruct>> info)
    {
        m_info = info;
        base.Open();
    }

    protected override void OnShow()
    {
        m_efficiencyData = new List<OnHookEfficiencyStruct>();
        m_efficiencyTemplates = new Dictionary<int, Com_OnHookEfficiencyTemplate>();
        
        m_Btn_Cancel.onClick.AddListener(Close);
        m_GRoll_ItemScrollView.OnCellValid = OnItemListCallback;
        // Starts the switcher with an empty uid and a true flag; the uid it passes back through
        // OnChangeUid chooses whose entries are shown.
        m_Com_Mulit.Init(OnChangeUid, "" ,true);
    }

    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        m_info = null;
        
        m_efficiencyData.Clear();
        m_efficiencyData = null;

        foreach (var cls in m_efficiencyTemplates)
        {
            cls.Value.ClearGeneralObjects();
        }

        m_efficiencyTemplates.Clear();
        m_efficiencyTemplates = null;
    }

    void RefreshUI()
    {
        // A uid with no entries leaves the total text and the grid as they were. Otherwise the
        // values are summed; for example, entries of 170 and 20 show 190%.
        if (m_info.TryGetValue(m_Uid, out var dir))
        {
            int alleffect = 0;
            // Cleared first so that rows from the previously shown character do not remain.
            m_efficiencyData.Clear();
            foreach (var VARIABLE in dir.Values)
            {
                alleffect += VARIABLE.value;
                m_efficiencyData.Add(VARIABLE);
            }
            
            m_Txt_AllEfficiency.text = string.Format("当前挂机效率：{0}%", alleffect);
            m_GRoll_ItemScrollView.Load(m_efficiencyData.Count);
        }
    }

    void OnItemListCallback(int index, GameObject _obj)
    {
        Com_OnHookEfficiencyTemplate item;
        // Wrappers are cached by cell object so recycled cells are bound once; the row index is
        // passed on to pick the alternating background.
        int id = _obj.GetHashCode();
        OnHookEfficiencyStruct data = m_efficiencyData[index];
        if (m_efficiencyTemplates.ContainsKey(id))
        {
            item = m_efficiencyTemplates[id];
        }
        else
        {
            item = new Com_OnHookEfficiencyTemplate();
            item.InitGeneralObjects(_obj);
            m_efficiencyTemplates.Add(id, item);
        }

        item.SetData(data, index);
    }
}
