/*
 * Shows the full ladder rank list plus the player's own rank and rewards in a sub-panel. Open
 * receives the entries, the player's entry or null, and a 1-based rank, then opens the panel.
 * OnShow wires the close buttons and calls RefreUI. RefreUI fills the texts and loads two scrolls
 * whose cells are built by RankListCallBack and MyRankingListCallback, each caching one wrapper
 * per cell object until OnDestroy clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PvpLadderRankListPanel : UIPanel
{
    public PvpLadderRankListPanel() : base(EUILayer.SubUI, EUIRepelType.None, EUIRepelType.None, 0)
	{
	}
    
    //排行榜信息
    private List<Proto_RankInfo> m_rankInfo;
    
    //自己排名
    private int m_myRanking;

    private Proto_RankInfo m_OnerInfo;

    //排行榜模板
    private Dictionary<int, Com_PvpLadderRankListTemplate> m_tempList;

    //物品
    private Dictionary<int, Com_Item> m_ItemList;

    private Proto_AwardList m_myAward;
    
    //领取的名次
    private int m_drawCount;

    /// <summary>
    /// The list is kept by reference. RefreUI treats any rIndex above 0 as a rank and 0 as
    /// unranked.
    /// </summary>
    public void Open(List<Proto_RankInfo> rankInfo, Proto_RankInfo info,int rIndex)
    {
        m_rankInfo = rankInfo;
        m_OnerInfo = info;
        m_myRanking = rIndex;
        Open();
    }

    /// <summary>
    /// 初始显示处理
    /// </summary>
    protected override void OnShow()
    {
        m_Txt_Title.text = "排行榜";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_tempList = new Dictionary<int, Com_PvpLadderRankListTemplate>();
        m_ItemList = new Dictionary<int, Com_Item>();
        m_Btn_Background.onClick.AddListener(Close);
        RefreUI();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var tl in m_tempList)
        {
            tl.Value.ClearGeneralObjects();
        }
        m_tempList.Clear();
        m_tempList = null;
    
        foreach (var il in m_ItemList)
        {
            il.Value.ClearGeneralObjects();
        }
        m_ItemList.Clear();
        m_ItemList = null;
        m_myAward = null;
    }
    
    #region 刷新界面显示

    private void RefreUI()
    {
        //刷新界面出榜单与我的榜单
        if (m_myRanking > 0)
        {
            // A positive rank is shown in colour; zero or below shows the no-rank texts instead.
            m_Txt_MyRanking.text = $"我的名次：<color=#ec6e23>{m_myRanking}</color>";
            m_Txt_MyAward.text = "我的奖励:";
        }
        else
        {
            m_Txt_MyRanking.text = $"我的名次：暂无";
            m_Txt_MyAward.text = $"我的奖励: 暂无";
        }
        
        m_GRoll_RankList.OnCellValid = RankListCallBack;
        m_GRoll_RankList.Load(m_rankInfo.Count);
        
        if (m_OnerInfo != null)
        {
            //我的奖励
            m_myAward = m_OnerInfo.Alist;
            // The reward scroll is shown only when the player has an entry with a non-empty award
            // list; otherwise it is hidden.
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
        else
        {
            m_GRoll_MyAward.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 排行榜显示
    /// </summary>
    /// <param name="rIndex"></param>
    /// <param name="rObj"></param>
    private void RankListCallBack(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        // Keyed by GameObject hash, so a recycled cell reuses its wrapper instead of being
        // initialised again.
        int key = rObj.GetHashCode();
        Com_PvpLadderRankListTemplate temp;
        if (m_tempList.ContainsKey(key))
        {
            temp = m_tempList[key];
        }
        else
        {
            temp = new Com_PvpLadderRankListTemplate();
            temp.InitGeneralObjects(rObj);
            m_tempList.Add(key, temp);
        }

        var image = rObj.GetComponent<Image>();
        // Rows alternate backgrounds by 1-based position: index 0 (rank 1) gets bg_figure_02 and
        // index 1 gets bg_figure_01.
        if ((index + 1)%2 == 0)
        {
            image.LoadSpriteFromProject("assets/res/art/ui/atlastex/Elravex_Family/bg_figure_01.png", null, false, true);
        }
        else
        {
            image.LoadSpriteFromProject("assets/res/art/ui/atlastex/Elravex_Family/bg_figure_02.png", null, false, true);
        }
        temp.collector.gameObject.SetActive(true);
        temp.SetEffectByRanking(index + 1);
        temp.SetData(m_rankInfo[index]);
    }

    /// <summary>
    /// 玩家排行榜
    /// </summary>
    /// <param name="rIndex"></param>
    /// <param name="rObj"></param>
    private void MyRankingListCallback(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        int key = rObj.GetHashCode();
        Com_Item item;
        if (m_ItemList.ContainsKey(key))
        {
            item = m_ItemList[key];
        }
        else
        {
            item = new Com_Item();
            item.InitGeneralObjects(rObj);
            m_ItemList.Add(key, item);
        }

        var rewardInfo = m_myAward.List[index];
        // Tp 1 shows an item whose click opens its tooltip, and Tp 3 shows the Id as a currency.
        // Other Tp values leave a recycled cell showing whatever it held before.
        if (rewardInfo.Tp == 1)
        {
            item.SetData(rewardInfo.Item, rewardInfo.Count);
            // The delegate captures this rewardInfo. Assigning onClick replaces any handler left
            // from an earlier use of the recycled cell.
            item.Button.onClick = delegate(GameObject o)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(rewardInfo.Item.Id, new Vector2(50, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            };
        }
        else if (rewardInfo.Tp == 3)
        {
            item.SetCurrencyData((PROTO_CURRENCY)rewardInfo.Id, rewardInfo.Count);
        }
    }
    #endregion
}
