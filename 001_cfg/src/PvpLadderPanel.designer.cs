using System;
using DG.Tweening;
using Google.Protobuf.Collections;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using UnityObject = UnityEngine.Object;

/// <summary>
/// PvpLadderPanel
/// </summary>
public partial class PvpLadderPanel : UIPanel, IUIGeneral
{
	public string GetResPath()
	{
		return RESPATH;
	}
	
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/pvpladderpanel.prefab";
	
	public ReferenceCollector collector;
	public UnityEngine.UI.Button m_Btn_Background;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public CustomButton m_Btn_Close;
	public UnityEngine.GameObject m_Obj_TabList;
	public CustomToggle m_Tog_Tab_1;
	public CustomToggle m_Tog_Tab_2;
	public CustomToggle m_Tog_Tab_3;
	public CustomToggle m_Tog_Tab_4;
	public CustomToggle m_Tog_Tab_5;
	public Com_Currency m_Currency;
	public Com_Mulit m_Com_Mulit;
	public UnityEngine.GameObject m_Obj_Default;
	public UnityEngine.GameObject m_Obj_Rank;
	public TMPro.TextMeshProUGUI m_Txt_MatchName;
	public TMPro.TextMeshProUGUI m_Txt_Season;
	public TMPro.TextMeshProUGUI m_Txt_Champion;
	public TMPro.TextMeshProUGUI m_Txt_SignUpTime;
	public CustomButton m_Btn_ExchangeStory;
	public CustomButton m_Btn_Tip;
	public Com_PVPRankListPrefab m_Com_OnerPVPRank;
	public LoopGridScroll m_GRoll_RankList;
	public Com_PVPRankListPrefab m_Com_PVPRankListPrefab;
	public UnityEngine.GameObject m_Obj_RankEmpty;
	public CustomButton m_Btn_SignUp;
	public UnityEngine.UI.Button m_Btn_Exchange;
	public UnityEngine.UI.Button m_Btn_Awards;
	public Com_ActivityTips m_Com_ActivityTips;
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
		m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
		m_Btn_Close = objs[2] as CustomButton;
		m_Obj_TabList = objs[3] as UnityEngine.GameObject;
		m_Tog_Tab_1 = objs[4] as CustomToggle;
		m_Tog_Tab_2 = objs[5] as CustomToggle;
		m_Tog_Tab_3 = objs[6] as CustomToggle;
		m_Tog_Tab_4 = objs[7] as CustomToggle;
		m_Tog_Tab_5 = objs[8] as CustomToggle;
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(objs[9] as ExportUI);
		m_Com_Mulit = new Com_Mulit();
		m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
		m_Obj_Default = objs[11] as UnityEngine.GameObject;
		m_Obj_Rank = objs[12] as UnityEngine.GameObject;
		m_Txt_MatchName = objs[13] as TMPro.TextMeshProUGUI;
		m_Txt_Season = objs[14] as TMPro.TextMeshProUGUI;
		m_Txt_Champion = objs[15] as TMPro.TextMeshProUGUI;
		m_Txt_SignUpTime = objs[16] as TMPro.TextMeshProUGUI;
		m_Btn_ExchangeStory = objs[17] as CustomButton;
		m_Btn_Tip = objs[18] as CustomButton;
		m_Com_OnerPVPRank = new Com_PVPRankListPrefab();
		m_Com_OnerPVPRank.InitGeneralObjects(objs[19] as ExportUI);
		m_GRoll_RankList = objs[20] as LoopGridScroll;
		m_Com_PVPRankListPrefab = new Com_PVPRankListPrefab();
		m_Com_PVPRankListPrefab.InitGeneralObjects(objs[21] as ExportUI);
		m_Obj_RankEmpty = objs[22] as UnityEngine.GameObject;
		m_Btn_SignUp = objs[23] as CustomButton;
		m_Btn_Exchange = objs[24] as UnityEngine.UI.Button;
		m_Btn_Awards = objs[25] as UnityEngine.UI.Button;
		m_Com_ActivityTips = new Com_ActivityTips();
		m_Com_ActivityTips.InitGeneralObjects(objs[26] as ExportUI);
	}
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Btn_Background = null;
		m_Txt_Title = null;
		m_Btn_Close = null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		m_Tog_Tab_4 = null;
		m_Tog_Tab_5 = null;
		m_Currency.ClearGeneralObjects();
		m_Currency = null;
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit = null;
		m_Obj_Default = null;
		m_Obj_Rank = null;
		m_Txt_MatchName = null;
		m_Txt_Season = null;
		m_Txt_Champion = null;
		m_Txt_SignUpTime = null;
		m_Btn_ExchangeStory = null;
		m_Btn_Tip = null;
		m_Com_OnerPVPRank.ClearGeneralObjects();
		m_Com_OnerPVPRank = null;
		m_GRoll_RankList = null;
		m_Com_PVPRankListPrefab.ClearGeneralObjects();
		m_Com_PVPRankListPrefab = null;
		m_Obj_RankEmpty = null;
		m_Btn_SignUp = null;
		m_Btn_Exchange = null;
		m_Btn_Awards = null;
		m_Com_ActivityTips.ClearGeneralObjects();
		m_Com_ActivityTips = null;
	}
}
