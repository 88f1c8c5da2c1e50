/*
 * Renders one row of the PVP ladder leaderboard, including a scrolling grid of that entry's
 * rewards. SetData stores the entry's award list and fills name, score, job and head;
 * SetEffectByRanking is a separate call that sets the rank badge. The grid is virtualized:
 * LoopGridScroll calls ItemListCallback for each cell it shows. That callback finds or creates a
 * Com_Item wrapper keyed by the cell GameObject and fills it from m_awardInfo at the cell's index.
 * OnClear disposes every wrapper created this way.
 */
using System;
using System.Collections.Generic;
using LitSvrProto;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

/// <summary> 
/// 活动界面 PVP阶梯排行榜页签 右侧旗下每一条排行信息
/// assets/res/prefabs/ui/panels/activitypanel/com_pvpladderranklisttemplate.prefab
/// 活动 
/// </summary> 
public class Com_PvpLadderRankListTemplate : IUIGeneral 
{
	public const string RESPATH= "assets/res/prefabs/ui/panels/activitypanel/com_pvpladderranklisttemplate.prefab";
	public ReferenceCollector collector;
	public Com_PlayerHead m_Com_PlayerHead;
	public Image m_Img_RankingImage;
	public TextMeshProUGUI m_Txt_OneText;
	public TextMeshProUGUI m_Txt_TwoText;
	public TextMeshProUGUI m_Txt_ThreeText;
	public TextMeshProUGUI m_Txt_Job;
	public LoopGridScroll m_GRoll_ItemList;
	public Com_Item m_Com_Item;

    /// <summary> 
    /// item列表
    /// </summary>  
    private Dictionary<int, Com_Item> m_itemList; 

    /// <summary> 
    /// 详细信息
    /// </summary> 
    private Proto_AwardList m_awardInfo; 

    /// <summary> 
    /// 初始化
    /// </summary> 
    private void OnInit() 
    { 
        m_itemList = new Dictionary<int, Com_Item>(); 
        // Once registered, Load in SetData drives ItemListCallback, which reads m_awardInfo.
        m_GRoll_ItemList.OnCellValid = ItemListCallback;    
    } 

    /// <summary> 
    /// 清理
    /// </summary> 
    private void OnClear() 
    { 
        foreach (var item in m_itemList) 
        { 
            item.Value.ClearGeneralObjects(); 
        } 
        m_itemList.Clear(); 
        m_itemList = null;
        m_awardInfo = null;
    }

    /// <summary>
    /// 获取预制体路径
    /// </summary>
    public string GetResPath()
    {
		return RESPATH;
    }

    /// <summary> 初始化UI物体 </summary>
    public void InitGeneralObjects(GameObject collectorObj) 
	{
		ReferenceCollector go = collectorObj.GetComponent<ReferenceCollector>();
		if (go != null)
		{
			InitGeneralObjects(go);
		}
	}

	/// <summary> 初始化UI物体  </summary>
	public void InitGeneralObjects(ReferenceCollector collector) 
	{
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		this.m_Com_PlayerHead = new Com_PlayerHead();
		this.m_Com_PlayerHead.InitGeneralObjects(objs[0] as ExportUI);
		m_Img_RankingImage = objs[1] as Image;
		m_Txt_OneText = objs[2] as TextMeshProUGUI;
		m_Txt_TwoText = objs[3] as TextMeshProUGUI;
		m_Txt_ThreeText = objs[4] as TextMeshProUGUI;
		m_Txt_Job = objs[5] as TextMeshProUGUI;
		m_GRoll_ItemList = objs[6] as LoopGridScroll;
        this.m_Com_Item = new Com_Item();
		this.m_Com_Item.InitGeneralObjects(objs[7] as ExportUI);
        this.OnInit();
	}
	/// <summary> 清理 </summary>
	public void ClearGeneralObjects()
	{
        this.OnClear();
		this.collector = null;
		this.m_Com_PlayerHead.ClearGeneralObjects();
		this.m_Com_PlayerHead = null;
		this.m_Img_RankingImage = null;
		this.m_Txt_OneText = null;
		this.m_Txt_TwoText = null;
		this.m_Txt_ThreeText = null;
		this.m_Txt_Job = null;
		this.m_GRoll_ItemList = null;
		this.m_Com_Item.ClearGeneralObjects();
		this.m_Com_Item = null;
	}

    /// <summary> 
    ///  数据
    /// </summary> 
    public void SetData(Proto_RankInfo info) 
    {
        // Stored before Load below, because the cell callback indexes into this list.
        m_awardInfo = info.Alist;

        m_Txt_TwoText.text = info.Name;
        m_Txt_ThreeText.text = info.Score.ToString();
        m_Com_PlayerHead.SetHead(info.GraNo - 2);
        m_Com_PlayerHead.m_Txt_Level.text = info.Level.ToString();
        m_Txt_Job.text = info.Job;

        // A null or empty award list hides the grid instead of loading zero cells.
        if (m_awardInfo != null && m_awardInfo.List.Count > 0)
        {
            m_GRoll_ItemList.Load(m_awardInfo.List.Count, 0);
            m_GRoll_ItemList.gameObject.SetActive(true);
        }
        else
        {
            m_GRoll_ItemList.gameObject.SetActive(false);
        }
    } 

    /// <summary> 
    /// 排名表现
    /// </summary> 
    public void SetEffectByRanking(int index) 
    {
        // Ranks 1–3 load a medal sprite and ranks above 3 use text, so index 12 shows "12".
        m_Img_RankingImage.gameObject.SetActive(index <= 3);
        m_Txt_OneText.gameObject.SetActive(index > 3);
        if (index <= 3)
        {
            m_Img_RankingImage.LoadSpriteFromProject("assets/res/art/ui/atlastex/Leaderboard/img_no" + index + ".png");
        }
        else
        {
            m_Txt_OneText.text = index.ToString();
        }
    } 

    /// <summary> 
    /// 物品回调
    /// </summary> 
    private void ItemListCallback(int rIndex, GameObject rObj)
    {
        var index = rIndex;
        // The scroll recycles cell objects, so wrappers are keyed by the GameObject's hash rather
        // than by data index; one wrapper per cell object, reused whatever index it currently
        // shows.
        var key = rObj.GetHashCode();

        Com_Item com;
        if (m_itemList.ContainsKey(key))
        {
            com = m_itemList[key];
        }
        else
        {
            com = new Com_Item();
            com.InitGeneralObjects(rObj);
            m_itemList.Add(key, com);
        }
        com.collector.gameObject.SetActive(true);

        // Type 1 is an item with a full Item object and type 3 is a currency whose Id is cast to
        // PROTO_CURRENCY; other types only activate the cell.
        if (m_awardInfo.List[index].Tp == 1) //物品
        {
            com.SetData(m_awardInfo.List[index].Item, m_awardInfo.List[index].Count, false, true);
            com.m_Button.onClick.RemoveAllListeners();
            com.m_Button.onClick.AddListener(() =>
            {
                // m_awardInfo is read at click time, so after a later SetData the same index
                // refers to the new list.
                Manager<ItemManager>.Instance.ShowItemTemplate(m_awardInfo.List[index].Item.Id, new Vector2(50, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
            });
        }
        else if (m_awardInfo.List[index].Tp == 3) //货币
        {
            com.SetCurrencyData((PROTO_CURRENCY)m_awardInfo.List[index].Id, m_awardInfo.List[index].Count);
        }
    }
}
