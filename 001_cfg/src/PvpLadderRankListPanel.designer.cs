using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using UnityObject = UnityEngine.Object;

/// <summary>
/// PvpLadderRankListPanel
/// </summary>
public partial class PvpLadderRankListPanel : UIPanel, IUIGeneral
{
	public string GetResPath()
	{
		return RESPATH;
	}
	
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/pvpladderranklistpanel.prefab";
	
	public ReferenceCollector collector;
	public UnityEngine.UI.Button m_Btn_Background;
	public CustomButton m_Btn_Close;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public LoopGridScroll m_GRoll_RankList;
	public Com_PvpLadderRankListTemplate m_Com_PvpLadderRankListTemplate;
	public TMPro.TextMeshProUGUI m_Txt_MyRanking;
	public TMPro.TextMeshProUGUI m_Txt_MyAward;
	public LoopGridScroll m_GRoll_MyAward;
	public Com_Item m_Com_Item;
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
	}
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector; 
		var objs = collector.ReferenceMap;
		m_Btn_Background = objs[0] as UnityEngine.UI.Button;
		m_Btn_Close = objs[1] as CustomButton;
		m_Txt_Title = objs[2] as TMPro.TextMeshProUGUI;
		m_GRoll_RankList = objs[3] as LoopGridScroll;
		m_Com_PvpLadderRankListTemplate = new Com_PvpLadderRankListTemplate();
		m_Com_PvpLadderRankListTemplate.InitGeneralObjects(objs[4] as ExportUI);
		m_Txt_MyRanking = objs[5] as TMPro.TextMeshProUGUI;
		m_Txt_MyAward = objs[6] as TMPro.TextMeshProUGUI;
		m_GRoll_MyAward = objs[7] as LoopGridScroll;
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(objs[8] as ExportUI);
	}
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Btn_Close = null;
		m_Txt_Title = null;
		m_GRoll_RankList = null;
		m_Com_PvpLadderRankListTemplate.ClearGeneralObjects();
		m_Com_PvpLadderRankListTemplate = null;
		m_Txt_MyRanking = null;
		m_Txt_MyAward = null;
		m_GRoll_MyAward = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
	}
}
