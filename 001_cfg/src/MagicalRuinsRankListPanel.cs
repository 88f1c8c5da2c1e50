/*
 * Shows a ranking popup. Open stores the top-player list, the per-rank reward lists, the viewer's
 * rank and the viewer's draw count, and OnShow then wires the close buttons and calls RefreUI.
 * RefreUI loads the ranking into one recycling grid. When the viewer qualifies, it also loads the
 * viewer's own reward entries into a second grid. Both grids call back once per visible cell. Each
 * callback keeps one wrapper component per cell object in a dictionary, so a recycled cell is
 * bound only once. OnDestroy clears those wrappers.
 */
using Hotfix;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MagicalRuinsRankListPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/magicalruinspanel/magicalruinsranklistpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public CustomButton m_Btn_Close;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public LoopGridScroll m_GRoll_RankList;
    public Com_MagicalRuinsRankListTemplate m_Com_MagicalRuinsRankListTemplate;
    public TMPro.TextMeshProUGUI m_Txt_MyRanking;
    public TMPro.TextMeshProUGUI m_Txt_MyAward;
    public LoopGridScroll m_GRoll_MyAward;
    public Com_Item m_Com_Item;

    // 数据
    private List<Proto_PlayerInfo> m_playerInfo;
    private List<Proto_AwardList> m_awardInfo;
    private int m_myRanking;
    /// <summary>
    /// Keyed by the cell GameObject's hash code. RankListCallBack fills it as cells appear, and
    /// OnDestroy empties it.
    /// </summary>
    private Dictionary<int, Com_MagicalRuinsRankListTemplate> m_tempList;
    /// <summary>
    /// Uses the same caching scheme for the reward grid cells, filled by MyRankingListCallback.
    /// </summary>
    private Dictionary<int, Com_Item> m_ItemList;
    private Proto_AwardList m_myAward;
    private int m_drawCount;

    private cfg.Active.TbLegacyOfTheLostBaseConfig m_legacyOfTheLostBaseConfig;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var rc = collector.ReferenceMap;
        m_Btn_Background = rc[0] as Button;
        m_Btn_Close = rc[1] as CustomButton;
        m_Txt_Title = rc[2] as TMPro.TextMeshProUGUI;
        m_GRoll_RankList = rc[3] as LoopGridScroll;
        m_Com_MagicalRuinsRankListTemplate = new Com_MagicalRuinsRankListTemplate();
        m_Com_MagicalRuinsRankListTemplate.InitGeneralObjects(rc[4] as ExportUI);
        m_Txt_MyRanking = rc[5] as TMPro.TextMeshProUGUI;
        m_Txt_MyAward = rc[6] as TMPro.TextMeshProUGUI;
        m_GRoll_MyAward = rc[7] as LoopGridScroll;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(rc[8] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
        m_GRoll_RankList = null;
        m_Com_MagicalRuinsRankListTemplate.ClearGeneralObjects();
        m_Com_MagicalRuinsRankListTemplate = null;
        m_Txt_MyRanking = null;
        m_Txt_MyAward = null;
        m_GRoll_MyAward = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
    }

    public MagicalRuinsRankListPanel() : base(EUILayer.Top, EUIRepelType.RepelTypeNotExclusiveOther, EUIRepelType.RepelTypeNothing)
    {
        
    }

    public void Open(List<Proto_PlayerInfo> playerInfo, List<Proto_AwardList> awardInfo, int myRanking, int drawCount)
    {
        // The lists are kept by reference. MagicalRuinsPanel passes fresh copies here.
        m_playerInfo = playerInfo;
        m_awardInfo = awardInfo;
        m_myRanking = myRanking;
        m_drawCount = drawCount;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "排行榜";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_legacyOfTheLostBaseConfig = Manager<cfg.ConfigManager>.Instance.GetTbLegacyOfTheLostBaseConfig();
        // The caches are created anew on every show, before RefreUI fills them.
        m_tempList = new Dictionary<int, Com_MagicalRuinsRankListTemplate>();
        m_ItemList = new Dictionary<int, Com_Item>();
        m_Btn_Background.onClick.AddListener(Close);
        RefreUI();
    }

    protected override void OnDestroy()
    {
        m_playerInfo.Clear();
        m_playerInfo = null;
        m_awardInfo.Clear();
        m_playerInfo = null;
        foreach (KeyValuePair<int,Com_MagicalRuinsRankListTemplate> kv in m_tempList)
        {
            // Each cached wrapper is cleared before its dictionary is dropped, so it releases its
            // widget references.
            kv.Value.ClearGeneralObjects();
        }
        m_tempList.Clear();
        m_tempList = null;
        foreach (KeyValuePair<int, Com_Item> kv in m_ItemList)
        {
            kv.Value.ClearGeneralObjects();
        }
        m_ItemList.Clear();
        m_ItemList = null;
        m_myAward = null;
        m_legacyOfTheLostBaseConfig = null;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void RefreUI()
    {
        // The rank is shown only when it is above -1 and the draw count meets the config's
        // RankMin. For example, rank 3 with 10 draws and a RankMin of 5 qualifies, but 4 draws
        // does not.
        if (m_myRanking > -1 && m_drawCount >= m_legacyOfTheLostBaseConfig.RankMin)
        {
            m_Txt_MyRanking.text = $"我的名次：<color=#ec6e23>{m_myRanking}</color>";
            m_Txt_MyAward.text = "我的名次:";
        }
        else
        {
            m_Txt_MyRanking.text = "我的名次：暂无";
            m_Txt_MyAward.text = "我的名次: 暂无";
        }
        m_GRoll_RankList.OnCellValid = RankListCallBack;
        // The grid calls RankListCallBack for each cell it shows and passes that row's index.
        m_GRoll_RankList.Load(m_playerInfo.Count);

        // 刷新我的奖励
        m_myAward = (m_myRanking > -1 && m_drawCount >= m_legacyOfTheLostBaseConfig.RankMin) ? GetAwardInfo(m_myRanking - 1) : null;
        // Ranks are 1-based and reward lists are 0-based, so rank 3 reads m_awardInfo[2]. A
        // missing entry or an empty list hides the reward grid.
        if (m_myAward != null && m_myAward.List.Count > 0)
        {
            m_GRoll_MyAward.OnCellValid = MyRankingListCallback;
            m_GRoll_MyAward.Load(m_myAward.List.Count);
            m_GRoll_MyAward.gameObject.SetActive(true);
        }
        else
        {
            m_GRoll_MyAward.gameObject.SetActive(false);
        }
    }

    private void RankListCallBack(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        // A recycled cell object gives the same hash, so its wrapper is reused instead of being
        // bound again.
        int key = rObj.GetHashCode();
        Com_MagicalRuinsRankListTemplate com_temp = null;
        if (m_tempList.ContainsKey(key))
        {
            com_temp = m_tempList[key];
        }
        else
        {
            com_temp = new Com_MagicalRuinsRankListTemplate();
            com_temp.InitGeneralObjects(rObj);
            m_tempList.Add(key, com_temp);
        }
        // 单双行
        var image = rObj.GetComponent<Image>();
        // Alternates row backgrounds. Index 0 (rank 1) is odd and gets bg_figure_02, and index 1
        // (rank 2) gets bg_figure_01.
        if ((index + 1) % 2 == 0)
            SpriteLoaderExtension.LoadSpriteFromProject(image, "assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        else
            SpriteLoaderExtension.LoadSpriteFromProject(image, "assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        com_temp.collector.gameObject.SetActive(true);
        com_temp.SetEffectByRanking(index + 1);
        // Player and reward share the row index, so each row shows the reward list for its own
        // rank. An index past either list yields null for that part.
        com_temp.SetData(GetPlayerInfo(index), GetAwardInfo(index));
    }

    private Proto_PlayerInfo GetPlayerInfo(int rIndex)
    {
        // An out-of-range index returns null instead of throwing.
        if (rIndex < 0 || rIndex >= m_playerInfo.Count)
        {
            return null;
        }
        return m_playerInfo[rIndex];
    }

    private Proto_AwardList GetAwardInfo(int rIndex)
    {
        if (rIndex < 0 || rIndex >= m_awardInfo.Count)
        {
            return null;
        }
        return m_awardInfo[rIndex];
    }

    private void MyRankingListCallback(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        int key = rObj.GetHashCode();
        Com_Item com_item = null;
        if (m_ItemList.ContainsKey(key))
        {
            com_item = m_ItemList[key];
        }
        else
        {
            com_item = new Com_Item();
            com_item.InitGeneralObjects(rObj);
            m_ItemList.Add(key, com_item);
        }
        // Tp 1 is an item whose click opens the item template. Tp 3 is a currency whose Id is cast
        // to PROTO_CURRENCY. Any other Tp leaves the cell as it was.
        if (m_myAward.List[index].Tp == 1)
        {
            com_item.SetData(m_myAward.List[index].Item, m_myAward.List[index].Count, false, true);
            // onClick is assigned rather than added, so a recycled cell drops the handler of its
            // earlier row. The lambda captures the local copy of index.
            com_item.Button.onClick = (obj) =>
            {
                Hotfix.Manager<ItemManager>.Instance.ShowItemTemplate(
                    m_myAward.List[index].Item.Id,
                    new Vector2(50, 0),
                    new Vector2(.5f, .5f),
                    new Vector2(.5f, .5f),
                    new Vector2(.5f, .5f)
                    );
            };
        }
        else if (m_myAward.List[index].Tp == 3)
        {
            // 货币
            com_item.SetCurrencyData((PROTO_CURRENCY)m_myAward.List[index].Id, m_myAward.List[index].Count);
        }

    }
}
