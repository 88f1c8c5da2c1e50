/*
 * Shows jackpot tiers in a recycling list, one row per tier present in the config, each row
 * listing that tier's award previews. Open groups the config rows by their Type string into m_info
 * keyed by JackpotLevel, then calls the base Open. OnShow makes a fresh row wrapper cache, routes
 * the background and close buttons to ClosePanel and starts the LoopListView2 with one row per
 * tier. The row callback maps each index to a tier, highest first, and fills a reused
 * Com_JackpotTemplate; ClosePanel dispatches the item-info exit event before closing.
 */
using System;
using System.Collections.Generic;
using Framework;
using SuperScrollView;

public class MagicalRuinsJackpotPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/magicalruinspanel/magicalruinsjackpotpanel.prefab";

    public ReferenceCollector collector;
    
    public UnityEngine.UI.Button m_Btn_Background;
    public UnityEngine.UI.ScrollRect m_Rollv_JackpotScrollView;
    public Com_JackpotTemplate m_Com_JackpotTemplate;
    public CustomButton m_Btn_Close;
    public TMPro.TextMeshProUGUI m_Txt_Title;

    /// <summary>
    /// Holds only tiers that had at least one config row, so it has zero to four entries.
    /// </summary>
    private Dictionary<JackpotLevel, List<cfg.Award_s>> m_info; //点击显示详情的数据

    /// <summary>
    /// Row wrappers keyed by the hash code of each LoopListViewItem2, letting a recycled row reuse
    /// its bound template; rebuilt on every OnShow.
    /// </summary>
    private Dictionary<int, Com_JackpotTemplate> m_jackpotTempDics;

    private int m_pageCount;
    
    public UnityEngine.GameObject SelectItem;
    
    public string GetResPath() { return RESPATH; }

    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if(collector!=null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        var objArr = collector.ReferenceMap;
        this.m_Btn_Background = objArr[0] as UnityEngine.UI.Button;
        this.m_Rollv_JackpotScrollView = objArr[1] as UnityEngine.UI.ScrollRect;
        this.m_Com_JackpotTemplate = new  Com_JackpotTemplate();
        this.m_Com_JackpotTemplate.InitGeneralObjects(objArr[2] as ExportUI);
        this.m_Btn_Close = objArr[3] as CustomButton;
        this.m_Txt_Title = objArr[4] as TMPro.TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        
        this.m_Btn_Background = null;
        this.m_Rollv_JackpotScrollView = null;
        this.m_Com_JackpotTemplate.ClearGeneralObjects();
        this.m_Com_JackpotTemplate = null;
        this.m_Btn_Close = null;
        this.m_Txt_Title = null;
    }
    
    
    public MagicalRuinsJackpotPanel() : base(EUILayer.EMiddleLayer, EUIRepelType.Pop, EUIRepelType.Destroy | EUIRepelType.Wait, 0) { }
    
    public void Open(List<cfg.Active.LegacyOfTheLostPoolConfig> info)
    {
        // Rebuilt on each Open, so data from an earlier open is dropped.
        m_info = new Dictionary<JackpotLevel, List<cfg.Award_s>>();
        for (int i = 0; i < info.Count; i++)
        {
            var awardPreview = info[i].Prize;
            // Only the exact strings "S", "A", "B" and "C" are grouped; any other Type, including
            // lowercase, is skipped.
            switch (info[i].Type)
            {
                case "S":
                    // The list from TryGetValue is the one stored, so Add already updates the
                    // entry; e.g. three "S" rows give one S entry holding three awards.
                    if (m_info.TryGetValue(JackpotLevel.S, out var listS))
                    {
                        listS.Add(awardPreview);
                        m_info[JackpotLevel.S] = listS;
                    }
                    else
                    {
                        List<cfg.Award_s> list = new List<cfg.Award_s>() { awardPreview };
                        m_info.Add(JackpotLevel.S, list);
                    }
                    break;
                case "A": 
                    if (m_info.TryGetValue(JackpotLevel.A, out var listA))
                    {
                        listA.Add(awardPreview);
                        m_info[JackpotLevel.A] = listA;
                    }
                    else
                    {
                        List<cfg.Award_s> list = new List<cfg.Award_s>() { awardPreview };
                        m_info.Add(JackpotLevel.A, list);
                    }
                    break;
                case "B":
                    if (m_info.TryGetValue(JackpotLevel.B, out var listB))
                    {
                        listB.Add(awardPreview);
                        m_info[JackpotLevel.B] = listB;
                    }
                    else
                    {
                        List<cfg.Award_s> list = new List<cfg.Award_s>() { awardPreview };
                        m_info.Add(JackpotLevel.B, list);
                    }
                    break;
                case "C":
                    if (m_info.TryGetValue(JackpotLevel.C, out var listC))
                    {
                        listC.Add(awardPreview);
                        m_info[JackpotLevel.C] = listC;
                    }
                    else
                    {
                        List<cfg.Award_s> list = new List<cfg.Award_s>() { awardPreview };
                        m_info.Add(JackpotLevel.C, list);
                    }
                    break;
            }
        }

        Open();
    }

    protected override void OnShow()
    {
        m_jackpotTempDics = new Dictionary<int, Com_JackpotTemplate>();
        
        m_Btn_Background.onClick.AddListener(ClosePanel);
        m_Btn_Close.onClick.AddListener(ClosePanel);
        
        RefreshJackpotScrollView();
    }

    protected override void OnDestroy()
    {
        SelectItem = null;
        
        // m_info is set only by Open(list), so destroy relies on that having run.
        m_info.Clear();
        m_info = null;

        if (m_jackpotTempDics != null)
        {
            foreach (var item in m_jackpotTempDics.Values)
            {
                item.ClearGeneralObjects();
            }

            m_jackpotTempDics.Clear();
            m_jackpotTempDics = null;
        }
    }
    
    private void RefreshJackpotScrollView()
    {
        // Row count is the number of tiers present, e.g. only S and B in the config gives two
        // rows.
        m_Rollv_JackpotScrollView.gameObject.GetComponent<LoopListView2>().InitListView(m_info.Count, OnGetJackpotItemByIndex);
    }
    
    private LoopListViewItem2 OnGetJackpotItemByIndex(LoopListView2 listView, int index)
    {
        // Indexes outside the tier range return null instead of a row.
        if (index < 0 || index >= m_info.Count)
        {
            return null;
        }
        // Names the row prefab the LoopListView2 creates or recycles for this row.
        LoopListViewItem2 item = listView.NewListViewItem("Com_JackpotTemplate");
        
        // Row index maps to tier by counting down through the present tiers, e.g. with four tiers
        // row 0 reads the highest level and row 3 the lowest, putting the highest JackpotLevel
        // value first.
        var level = GetLevelByIndex(index);
        var temp = m_info[level];
        
        Com_JackpotTemplate itemTemplate;
        int hashCode = item.GetHashCode();
        if (m_jackpotTempDics.ContainsKey(hashCode))
        {
            itemTemplate = m_jackpotTempDics[hashCode];
        }
        else
        {
            itemTemplate = new Com_JackpotTemplate();
            itemTemplate.InitGeneralObjects(item.gameObject);
            m_jackpotTempDics.Add(hashCode, itemTemplate);
        }
        // Called on every request, because a recycled row may still show another tier's awards.
        itemTemplate.SetData(SelectItem, temp, level);

        return item;
    }
    
    private JackpotLevel GetLevelByIndex(int index)
    {
        // Rebuilt and sorted ascending by the enum's underlying value on each call; e.g. with two
        // tiers, index 0 reads levels[1] and index 1 reads levels[0].
        var levels = new List<JackpotLevel>(m_info.Keys);
        levels.Sort();
        return levels[levels.Count - 1 - index];
    }
    
    private void ClosePanel()
    {
        // Both the background and close buttons come through here, so every close sends
        // EXIT_ITEMINFO on ItemManager's event first.
        Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
        Close();
    }
}
