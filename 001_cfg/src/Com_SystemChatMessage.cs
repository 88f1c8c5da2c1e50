/*
 * Drives one system chat row prefab that shows either rich text or a nested Com_Message tooltip,
 * chosen per message by SetData. InitGeneralObjects binds the ReferenceCollector slots, and OnInit
 * hooks link clicks and the after-click event on the text. A link click opens either the sender's
 * player info or an attached item or pet. Every href click afterwards asks ChatManager to switch
 * to the system channel.
 */
#pragma warning disable
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Moli;
using UnityEngine.Events;
using Framework;

public class Com_SystemChatMessage  : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_systemchatmessage.prefab";
	public ReferenceCollector collector;
	public Image m_Img_Channel;
	public TMP_MessageText m_Txt_Msg;
	public Com_Message m_Com_Message;
	
	#region 逻辑代码
	/// <summary>
	/// Stays -1 until the first SetData, which therefore always rebuilds layout.
	/// </summary>
	private int m_Index = -1;
	private ChatMessageInfo m_Info;
	private TMP_MessageText m_MsgLabel;
	private RectTransform m_Tran_Main;
	private void OnInit()
	{
		{
			this.m_MsgLabel = this.m_Txt_Msg.GetComponent<TMP_MessageText>();
			m_MsgLabel.onLinkClicked.Add(OnLinkClicked);
			m_MsgLabel.onHrefAfterClick += OnLinkAfterClicked;
			this.m_Tran_Main = this.collector.GetComponent<RectTransform>();
        }
    }

    private void OnClear()
    {
	    // Must unsubscribe before m_MsgLabel is nulled, because after that the handler can no
	    // longer be removed.
	    m_MsgLabel.onHrefAfterClick -= OnLinkAfterClicked;
	    this.m_MsgLabel = null;
	    this.m_Tran_Main = null;
    }
	#endregion
	/// <summary>
	/// 获取资源路径
	/// </summary>
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// 通过代码方式赋值ui变量
	/// </summary> 
	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
		if (refer != null)
		{
            InitGeneralObjects(refer);
		}
	}
	/// <summary>
	/// 通过ReferenceCollector赋值ui变量
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objectArray = collector.ReferenceMap;
        // Slot order must match the prefab's ReferenceMap: channel image, text, nested message.
        m_Img_Channel = objectArray[0] as Image;
		m_Txt_Msg = objectArray[1] as TMP_MessageText;
        m_Com_Message = new Com_Message();
        m_Com_Message.InitGeneralObjects(objectArray[2] as ExportUI);
		OnInit();
	}
    /// <summary>
    /// 清除引用
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.OnClear();
	    this.collector = null;
        this.m_Img_Channel = null;
        this.m_Txt_Msg = null;
        this.m_Com_Message.ClearGeneralObjects();
        this.m_Com_Message = null;
    }


 	private void OnLinkClicked(TMP_LinkInfo linkInfo)
    {
	    string linkid = linkInfo.GetLinkID();
	    if(linkid == "privateChat"){
		    // Clicking your own name does nothing; otherwise the sender's info is queried, and
		    // ShowPlayerInfo opens the panel with the result.
		    if (PlayerDataHolder.playerData.Uid != m_Info.talk.Player.Uid)
		    {
			    // 查看信息不判断黑名单
			    PlayerDataHolder.initQueryCharacterInfo (m_Info.talk.Player.Uid, null, ShowPlayerInfo);
		    }
	    }
	    else
	    {
		    // Same attachment handling as the right-side row: a numeric id indexes Attach, and
		    // only item and pet entries open a window.
		    var index = int.Parse(linkid);
		    var info = m_Info.talk.Attach[index];
		    if (info == null)
		    {
			    return;
		    }
		    switch (info.Type)
		    {
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PLAYER:
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_TEAM:
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_FAMILY:
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_WATCH:
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_TASK:
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_URL:
				    break;
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM:
				    Manager<ItemManager>.Instance.ShowItem(info.Item, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f),
					    ITEM_INFO_PANEL_TYPE.NONE);
				    break;
			    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET:
				    Manager<PetManager>.Instance.ShowPetInfoWindow(info.Pet, PET_INFO_CLICK_TYPE.NONE);
				    break;
		    }
	    }
    }
 	
 	private void ShowPlayerInfo(Proto_PlayerInfo info)
    {
    	var mMiniPanel = Manager<ChatManager>.Instance.MiniChatPanel;
	    var data = new PlayerInfoData();//详细信息
	    // Places the panel above the mini chat panel: with height 300 and anchored y 20, y is 300
	    // + 20 + 228 = 548, and x stays fixed at 425.
	    var pos = new Vector2(425, mMiniPanel.rect.height + mMiniPanel.anchoredPosition.y + 228);
	    data.info = info;
	    data.ismid = false;
	    data.fixedpos = true;
	    data.pos = pos;
	    data.min = Vector2.zero;
	    data.max = Vector2.zero;
	    UIManager.GetUIPanel<PlayerInfoPanel>().Open(data, "");
    }

    /// <summary>
    /// 设置当前显示的消息
    /// </summary>
    public void SetData(ChatMessageInfo info, int index)
    {
	    var instanceId = m_Tran_Main.GetInstanceID();//每次克隆实例 = 每次重新刷新label显示内容
	    m_Info = info;
	    // messagetype 0 shows the text and 1 the tooltip component; any other value hides both.
	    m_MsgLabel.gameObject.SetActive(info.messagetype == 0);
	    m_Com_Message.collector.gameObject.SetActive(info.messagetype == 1);
	    
	    if (info.messagetype == 0)
	    {
            // The indent and pos tags shift the text horizontally inside the row.
            m_MsgLabel.text = "<indent=6px><pos=80px>" + Manager<ChatManager>.Instance.InitChatMessageColor(m_Info,1);
	    }
	    else
	    {
		    m_Com_Message.SetData(info.tooltip,true);
	    }
	    // Indexes ChatBgImg directly by channel, with no stranger override.
	    m_Img_Channel.LoadSpriteFromProject(  $"assets/res/art/ui/atlastex/chat/" + Manager<ChatManager>.Instance.ChatBgImg[(int)info.talk.Channel] + ".png");
	    // Rebuilds only for a new index or for a message last laid out by a different instance, as
	    // in the right-side row.
	    if (m_Index != index || info.instanceId != instanceId)//index不一定等于info.id
	    {
			m_Index = index;
			info.instanceId = instanceId;//必须在if体内，层数多过背景文字逻辑出错
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_Tran_Main);
			m_Tran_Main.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_Tran_Main.rect.height);
	    } 
    } 
 	
 	private void OnLinkAfterClicked()
 	{
 		Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.SWITCH_CHANNEL,
 			PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM);	
 	}
}
