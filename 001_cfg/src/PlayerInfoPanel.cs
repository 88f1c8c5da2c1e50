/// <summary>
/// 此文件由工具自动生成，请勿直接修改。
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Framework.Base;

public partial class PlayerInfoPanel : UIPanel,IUIGeneral
{
	/// <summary>
	/// Prefab path that GetResPath returns for this panel.
	/// </summary>
	public const string RESPATH = "assets/res/prefabs/ui/panels/playerinfopanel/playerinfopanel.prefab";
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// Collector from the last InitGeneralObjects call; ClearGeneralObjects drops it.
	/// </summary>
	public ReferenceCollector collector;
	/// <summary>
	/// Its RectTransform is the area Update tests to decide whether a click falls outside the card.
	/// </summary>
	public GameObject m_Obj_Main;
	public GameObject m_Obj_Up;
	public TextMeshProUGUI m_Txt_Name;
	/// <summary>
	/// Not taken from the map directly: InitGeneralObjects builds it and initialises it from
	/// ReferenceMap entry 3.
	/// </summary>
	public Com_PlayerHead m_Com_PlayerHead;
	public TextMeshProUGUI m_Txt_Profession;
	public TextMeshProUGUI m_Txt_Guild;
	public TextMeshProUGUI m_Txt_Route;
	public CustomButton m_Btn_Status;
	public Image m_Img_Status;
	/// <summary>
	/// Flips m_Obj_NomalPlayer and m_Obj_Gm when clicked.
	/// </summary>
	public CustomButton m_Btn_Switch;
	public GameObject m_Obj_NomalPlayer;
	public CustomButton m_Btn_AddFriend;
	public CustomButton m_Btn_Private;
	public CustomButton m_Btn_Team;
	public GameObject m_Obj_Teams;
	/// <summary>
	/// OnShow gathers these five toggles, in this order, into m_TogTeams to show team size.
	/// </summary>
	public CustomToggle m_Tog_Team1;
	public CustomToggle m_Tog_Team2;
	public CustomToggle m_Tog_Team3;
	public CustomToggle m_Tog_Team4;
	public CustomToggle m_Tog_Team5;
	public CustomButton m_Btn_Transaction;
	public CustomButton m_Btn_Pk;
	public CustomButton m_Btn_Item;
	public CustomButton m_Btn_AddGuild;
	public CustomButton m_Btn_Blacklist;
	public GameObject m_Obj_Gm;
	/// <summary>
	/// These eight GM buttons go into m_GmBtns in declaration order, which sets the index
	/// OnClickGmBtns receives.
	/// </summary>
	public CustomButton m_Btn_GiveItem;
	public CustomButton m_Btn_GiveCoin;
	public CustomButton m_Btn_Warp;
	public CustomButton m_Btn_SeeInfo;
	public CustomButton m_Btn_ShutUp;
	public CustomButton m_Btn_KickOff;
	public CustomButton m_Btn_ShutUpInWorld;
	public CustomButton m_Btn_LockAccount;

	public void InitGeneralObjects(GameObject collectorObj)
	{
		// Without a ReferenceCollector on the object, the method returns and no field is changed.
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		// Each field is read by fixed position, 0 through 33, so the prefab's reference order must
		// match exactly; an as cast leaves a field null on a type mismatch rather than throwing.
		var ReferenceCollectorDatas = collector.ReferenceMap;
		m_Obj_Main = ReferenceCollectorDatas[0] as GameObject;
		m_Obj_Up = ReferenceCollectorDatas[1] as GameObject;
		m_Txt_Name = ReferenceCollectorDatas[2] as TextMeshProUGUI;
		// A new head component is created on every call and initialised from entry 3 cast to
		// ExportUI.
		m_Com_PlayerHead = new Com_PlayerHead();
		m_Com_PlayerHead.InitGeneralObjects(ReferenceCollectorDatas[3] as ExportUI);
		m_Txt_Profession = ReferenceCollectorDatas[4] as TextMeshProUGUI;
		m_Txt_Guild = ReferenceCollectorDatas[5] as TextMeshProUGUI;
		m_Txt_Route = ReferenceCollectorDatas[6] as TextMeshProUGUI;
		m_Btn_Status = ReferenceCollectorDatas[7] as CustomButton;
		m_Img_Status = ReferenceCollectorDatas[8] as Image;
		m_Btn_Switch = ReferenceCollectorDatas[9] as CustomButton;
		m_Obj_NomalPlayer = ReferenceCollectorDatas[10] as GameObject;
		m_Btn_AddFriend = ReferenceCollectorDatas[11] as CustomButton;
		m_Btn_Private = ReferenceCollectorDatas[12] as CustomButton;
		m_Btn_Team = ReferenceCollectorDatas[13] as CustomButton;
		m_Obj_Teams = ReferenceCollectorDatas[14] as GameObject;
		m_Tog_Team1 = ReferenceCollectorDatas[15] as CustomToggle;
		m_Tog_Team2 = ReferenceCollectorDatas[16] as CustomToggle;
		m_Tog_Team3 = ReferenceCollectorDatas[17] as CustomToggle;
		m_Tog_Team4 = ReferenceCollectorDatas[18] as CustomToggle;
		m_Tog_Team5 = ReferenceCollectorDatas[19] as CustomToggle;
		m_Btn_Transaction = ReferenceCollectorDatas[20] as CustomButton;
		m_Btn_Pk = ReferenceCollectorDatas[21] as CustomButton;
		m_Btn_Item = ReferenceCollectorDatas[22] as CustomButton;
		m_Btn_AddGuild = ReferenceCollectorDatas[23] as CustomButton;
		m_Btn_Blacklist = ReferenceCollectorDatas[24] as CustomButton;
		m_Obj_Gm = ReferenceCollectorDatas[25] as GameObject;
		m_Btn_GiveItem = ReferenceCollectorDatas[26] as CustomButton;
		m_Btn_GiveCoin = ReferenceCollectorDatas[27] as CustomButton;
		m_Btn_Warp = ReferenceCollectorDatas[28] as CustomButton;
		m_Btn_SeeInfo = ReferenceCollectorDatas[29] as CustomButton;
		m_Btn_ShutUp = ReferenceCollectorDatas[30] as CustomButton;
		m_Btn_KickOff = ReferenceCollectorDatas[31] as CustomButton;
		m_Btn_ShutUpInWorld = ReferenceCollectorDatas[32] as CustomButton;
		m_Btn_LockAccount = ReferenceCollectorDatas[33] as CustomButton;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_Obj_Main = null;
		m_Obj_Up = null;
		m_Txt_Name = null;
		// The head's own references are cleared before it is dropped; InitGeneralObjects must have
		// run first, or m_Com_PlayerHead is null here and this call throws.
		m_Com_PlayerHead.ClearGeneralObjects();
		m_Com_PlayerHead = null;
		m_Txt_Profession = null;
		m_Txt_Guild = null;
		m_Txt_Route = null;
		m_Btn_Status = null;
		m_Img_Status = null;
		m_Btn_Switch = null;
		m_Obj_NomalPlayer = null;
		m_Btn_AddFriend = null;
		m_Btn_Private = null;
		m_Btn_Team = null;
		m_Obj_Teams = null;
		m_Tog_Team1 = null;
		m_Tog_Team2 = null;
		m_Tog_Team3 = null;
		m_Tog_Team4 = null;
		m_Tog_Team5 = null;
		m_Btn_Transaction = null;
		m_Btn_Pk = null;
		m_Btn_Item = null;
		m_Btn_AddGuild = null;
		m_Btn_Blacklist = null;
		m_Obj_Gm = null;
		m_Btn_GiveItem = null;
		m_Btn_GiveCoin = null;
		m_Btn_Warp = null;
		m_Btn_SeeInfo = null;
		m_Btn_ShutUp = null;
		m_Btn_KickOff = null;
		m_Btn_ShutUpInWorld = null;
		m_Btn_LockAccount = null;

	}
}
