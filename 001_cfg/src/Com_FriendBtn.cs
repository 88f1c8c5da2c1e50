/*
 * Drives one row of a player list. It binds fourteen collector slots, including a nested
 * Com_PlayerHead. SetData then fills the name, head, online label and newest message, and uses a
 * type code to choose which panel and buttons show. Agree, refuse and delete send string commands
 * through ChatManager.ProcessSendFriend with the row's player uid and the stored m_Uid. The head
 * opens a player info panel after a query, and a click on the row reports its index through the
 * callback given to SetAction. The row height is measured once and reused.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class Com_FriendBtn : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_friendbtn.prefab";
    public GameObject m_Obj_Select;
    public Com_PlayerHead m_Com_PlayerHead;
    public GameObject m_Obj_Dot;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public GameObject m_Obj_Status;
    public TMPro.TextMeshProUGUI m_Txt_Status;
    public GameObject m_Obj_Message;
    public TMPro.TextMeshProUGUI m_Txt_Time;
    public TMPro.TextMeshProUGUI m_Txt_Msg;
    public GameObject m_Obj_Apply;
    public TMPro.TextMeshProUGUI m_Txt_Status1;
    public CustomButton m_Btn_Delect;
    public CustomButton m_Btn_Refuse;
    public CustomButton m_Btn_Agree;
    public ReferenceCollector collector;
    /// <summary>
    /// -1 means not yet measured; SetData fills it on first use, and OnClear resets it so the next
    /// binding measures again.
    /// </summary>
    private	float m_Hight = -1;
    private int m_Index = -1;
    private	FriendInfo m_Info;
    private Button m_Button;
    private RectTransform m_Tran_Main;
    private System.Action<int> m_Action;
    private	string m_Uid;

    private void OnInit()
    {
		this.m_Btn_Agree.onClick.AddListener(this.OnClickAgree);
		this.m_Btn_Delect.onClick.AddListener(this.OnClickDelect);
		this.m_Btn_Refuse.onClick.AddListener(this.OnClickRefuse);
		this.m_Com_PlayerHead.button.onClick.AddListener(this.OnClickPlayer);

        this.m_Button = collector.GetComponent<Button>();
		this.m_Button.onClick.AddListener(this.OnClickFriend);
        this.m_Tran_Main = collector.GetComponent<RectTransform>();
    }

    private void OnClear()
    {
        this.m_Info = null;
        this.m_Button = null;
        this.m_Tran_Main = null;
        this.m_Hight = -1;
		this.m_Action = null;
		this.m_Index = -1;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            this.InitGeneralObjects(tmpCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
		// Indexes 0 to 13 must follow the prefab's collector order; a mismatch leaves the field
		// null through the as-cast.
		this.m_Obj_Select = objs[0] as GameObject;
		this.m_Com_PlayerHead = new Com_PlayerHead();
		this.m_Com_PlayerHead.InitGeneralObjects(objs[1] as ExportUI);
		this.m_Obj_Dot = objs[2] as GameObject;
		this.m_Txt_Name = objs[3] as TMPro.TextMeshProUGUI;
		this.m_Obj_Status = objs[4] as GameObject;
		this.m_Txt_Status = objs[5] as TMPro.TextMeshProUGUI;
		this.m_Obj_Message = objs[6] as GameObject;
		this.m_Txt_Time = objs[7] as TMPro.TextMeshProUGUI;
		this.m_Txt_Msg = objs[8] as TMPro.TextMeshProUGUI;
		this.m_Obj_Apply = objs[9] as GameObject;
		this.m_Txt_Status1 = objs[10] as TMPro.TextMeshProUGUI;
		this.m_Btn_Delect = objs[11] as CustomButton;
		this.m_Btn_Refuse = objs[12] as CustomButton;
		this.m_Btn_Agree = objs[13] as CustomButton;
        this.OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
		this.m_Obj_Select = null;
		this.m_Com_PlayerHead.ClearGeneralObjects();
		this.m_Com_PlayerHead = null;
		this.m_Obj_Dot = null;
		this.m_Txt_Name = null;
		this.m_Obj_Status = null;
		this.m_Txt_Status = null;
		this.m_Obj_Message = null;
		this.m_Txt_Time = null;
		this.m_Txt_Msg = null;
		this.m_Obj_Apply = null;
		this.m_Txt_Status1 = null;
		this.m_Btn_Delect = null;
		this.m_Btn_Refuse = null;
		this.m_Btn_Agree = null;
    }
	
	public void SetData(FriendInfo info,int type,int index,string uid)
	{ 
		this.m_Info = info;
		this.m_Index = index;
		m_Uid = uid;
		// Type 0 shows the message panel, 1 the status panel, 2 the apply panel with refuse and
		// agree, and 3 the apply panel with delete; any other value hides all three panels.
		this.m_Obj_Message.SetActive(type == 0);
		this.m_Obj_Status.SetActive(type == 1);
		this.m_Obj_Apply.SetActive(type == 2 || type == 3);
		this.m_Btn_Refuse.gameObject.SetActive(type == 2);
		this.m_Btn_Agree.gameObject.SetActive(type == 2);
		this.m_Btn_Delect.gameObject.SetActive(type == 3);

		this.m_Txt_Name.text = info.player.Name;
		this.m_Com_PlayerHead.SetData(info.player);
		// Online equal to 0 selects the red-tagged label and any other value the green one; both
		// status texts receive the same string.
		this.m_Txt_Status1.text = this.m_Txt_Status.text = info.player.Online == 0 ? "<color=#E01D53>离线</color>" : "<color=#53880D>在线</color>";
		if(info.FriendMessage.Count > 0)
		{
			// Only the element at position 0 of FriendMessage is shown, with its time formatted as
			// hours and minutes.
			ChatMessageInfo tmpInfo =  info.FriendMessage.Get(0);
			this.m_Txt_Time.text = TimeFormat.GetDateTime(tmpInfo.talk.Time.ToString()).ToString("HH:mm");
			this.m_Txt_Msg.text = Manager<ChatManager>.Instance.InitChatMessageColor(tmpInfo,0);
		}
		else
		{
			this.m_Txt_Time.text = "";
			this.m_Txt_Msg.text = "";
		}
		// Layout is rebuilt only on the first call; later calls apply the cached height, e.g. a
		// row first measured at 120 keeps 120 even when new text would lay out differently.
		if(this.m_Hight == -1)
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_Tran_Main);
			this.m_Hight = this.m_Tran_Main.rect.height;
		}
		
		this.m_Tran_Main.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, this.m_Hight);
	}

	//同意好友
	private void OnClickAgree()
	{
		Manager<ChatManager>.Instance.ProcessSendFriend("同意好友",m_Info.player.Uid,m_Uid);
	}

	private void OnClickDelect()
	{
		Manager<ChatManager>.Instance.ProcessSendFriend("删除好友",m_Info.player.Uid,m_Uid);
	}

	//拒绝好友
	private void OnClickRefuse()
	{
		// Refuse sends the same command string as delete.
		Manager<ChatManager>.Instance.ProcessSendFriend("删除好友",m_Info.player.Uid,m_Uid);
	}

	//查看好友信息
	private void OnClickPlayer()
	{
		PlayerDataHolder.initQueryCharacterInfo(m_Info.player.Uid,m_Info.player,showPlayerInfo);
	}

	private void showPlayerInfo(Proto_PlayerInfo info)
	{
		var tmpdata = new PlayerInfoData();
		tmpdata.info = info;
		tmpdata.ismid = true;
		// ismid is true here, and m_Uid is passed through to the panel.
		UIManager.GetUIPanel<PlayerInfoPanel>().Open(tmpdata,this.m_Uid);
	}
    
    
    public void SetAction(System.Action<int> action)
    {
        this.m_Action = action;
    }

	private void OnClickFriend()
	{
		// There is no null check, so SetAction must have been called before the row can be
		// clicked.
		this.m_Action.Invoke(m_Index);
	}
}
