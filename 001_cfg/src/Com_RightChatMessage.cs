/*
 * Drives one right-side chat row prefab. InitGeneralObjects binds the ReferenceCollector slots to
 * fields, and OnInit caches components and hooks link and image clicks. SetData then fills the
 * bubble, name, head, VIP mark, text and channel icon from a ChatMessageInfo. ShowMsg, ShowImage
 * and ShowLoadImagFail switch the same row between text, loading, image and broken-image views
 * through ChangeState, which also rebuilds the layout. ShowImage and the image click handler share
 * m_FullPath and m_Action.
 */
#pragma warning disable
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Moli;
using UnityEngine.Events;
using Framework;

public class Com_RightChatMessage  : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_rightchatmessage.prefab";
	public ReferenceCollector collector;
	public Com_PlayerHead m_Com_PlayerHead;
	public Image m_Img_Channel;
	public TextMeshProUGUI m_Txt_Name;
	public GameObject m_Obj_Msg;
	public Image m_Img_Bubble;
	public TextMeshProUGUI m_Txt_Status;
	public TMP_MessageText m_Txt_Msg;
	public GameObject m_Obj_Loading;
	public Image m_Img_ShowImage;
	public GameObject m_Obj_ImgBroken;
	#region 逻辑代码
	/// <summary>
	/// Index of the message last laid out in this row; -1 means none yet, so the first SetData
	/// always rebuilds layout.
	/// </summary>
	private int m_Index = -1;
	private ChatMessageInfo m_Info;
	private TMP_MessageText m_MsgLabel;
	private RectTransform m_Tran_Main;
	private TMP_Outline m_TmpOut_Msg;
	private Button button;
	/// <summary>
	/// ShowImage sets this together with m_FullPath, and OnClickImage reads both; ShowMsg and
	/// ShowLoadImagFail reset both, so a click then does nothing.
	/// </summary>
	private Action<string> m_Action;
	private string m_FullPath;
	private LayoutElement m_ImgLayout;
	/// <summary>
	/// Reads the public UI fields, so it runs at the end of InitGeneralObjects. The image Button is
	/// optional; without one, image clicks are never handled.
	/// </summary>
	private void OnInit()
	{
		this.m_MsgLabel = this.m_Txt_Msg.GetComponent<TMP_MessageText>();
		this.m_MsgLabel.onLinkClicked.Add(OnLinkClicked);
		this.m_Tran_Main = this.collector.GetComponent<RectTransform>();
		this.m_TmpOut_Msg = this.m_Txt_Msg.GetComponent<TMP_Outline>();
		button = this.m_Img_ShowImage.GetComponent<Button>();
		button?.onClick.AddListener(OnClickImage);
		m_ImgLayout = this.m_Img_ShowImage.GetComponent<LayoutElement>();
    }

    private void OnClear()
    {
	    this.m_MsgLabel = null;
	    this.m_Info = null;
	    this.m_Tran_Main = null;
	    this.m_TmpOut_Msg = null;
	    this.m_Action = null;
	    button = null;
	    m_FullPath = "";
	    m_ImgLayout = null;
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
		// A GameObject without a ReferenceCollector leaves every field unassigned.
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
		// Slot positions must match the prefab's ReferenceMap order, from 0 for the nested head to
		// 9 for the broken-image object; an 'as' cast that fails yields null instead of throwing.
		var objectArray = collector.ReferenceMap;
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(objectArray[0] as ExportUI);
		m_Img_Channel = objectArray[1] as Image;
		m_Txt_Name = objectArray[2] as TextMeshProUGUI;
		m_Obj_Msg = objectArray[3] as GameObject;
		m_Img_Bubble = objectArray[4] as Image;
		m_Txt_Status = objectArray[5] as TextMeshProUGUI;
		m_Txt_Msg = objectArray[6] as TMP_MessageText;
		m_Obj_Loading = objectArray[7] as GameObject;
		m_Img_ShowImage = objectArray[8] as Image;
		m_Obj_ImgBroken = objectArray[9] as GameObject;
		OnInit();
	}
    /// <summary>
    /// 清除引用
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.OnClear();
	    this.collector = null;
        this.m_Com_PlayerHead.ClearGeneralObjects();
        this.m_Com_PlayerHead = null;
        this.m_Img_Channel = null;
        this.m_Txt_Name = null;
        this.m_Obj_Msg = null;
        this.m_Img_Bubble = null;
        this.m_Txt_Status = null;
        this.m_Txt_Msg = null;
        this.m_Obj_Loading = null;
        this.m_Img_ShowImage = null;
        this.m_Obj_ImgBroken = null;
    }

    private void OnLinkClicked(TMP_LinkInfo linkInfo)
    {
	    // Any id other than privateChat is parsed as an index into the message's Attach list, and
	    // a non-numeric id makes int.Parse throw. Only item and pet attachments open a window; the
	    // other listed types do nothing.
	    string linkid = linkInfo.GetLinkID();
	    if(linkid == "privateChat"){
	    }else{
		    int index = int.Parse(linkid);
		    var info = m_Info.talk.Attach[index];
		    if (info == null){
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
		            Manager<ItemManager>.Instance.ShowItem(info.Item, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f),ITEM_INFO_PANEL_TYPE.NONE);
			        break;
				case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET:
					Manager<PetManager>.Instance.ShowPetInfoWindow(info.Pet,PET_INFO_CLICK_TYPE.NONE);
					break;
			}
	    }
    } 

    /// <summary>
    /// 设置当前显示的消息
    /// </summary>
    public void SetData(ChatMessageInfo info, int index,PlayerData player = null)
    {
	    /*
	     * 不要添加其他组件，与左边复用同一个模型
	     */
	    var instanceId = m_Tran_Main.GetInstanceID();//每次克隆实例= 每次重新刷新label显示内容
	    m_Info = info;
	    // 聊天窗口背景颜色
	    m_Img_Bubble.LoadSpriteFromProject($"assets/res/art/ui/atlastex/chatbox/R{info.talk.Player.MessageFrame}.png");
	    // Outline and font colours change only when the frame has an entry, so a reused row
	    // otherwise keeps the colours of its previous message.
	    if (Manager<ChatManager>.Instance.MessageFrameOutColors.TryGetValue(info.talk.Player.MessageFrame, out var messOutColor))
	    {
		    m_TmpOut_Msg.effectColor = messOutColor;
	    }
	   
	    m_Txt_Name.text = info.talk.Player.Name??"";
	    var serverTime = TimeManager.GetServerTime();
	    var isVip = false;
	    // Without a passed PlayerData, the head and VIP mark come from the sender's AdvVipTime1
	    // and AdvVipTime2; with one, they come from its EnjoyCardTime and PlayCardTime. Either
	    // time later than server time marks VIP.
	    if (player == null)
	    {
		    var playerInfo = info.talk.Player;
		    m_Com_PlayerHead.SetData(playerInfo);                        //头像
		    if (playerInfo.AdvVipTime1 > serverTime || playerInfo.AdvVipTime2 > serverTime)
		    {
			    isVip = true;
		    }
	    }
	    else
	    {
		    m_Com_PlayerHead.SetData(player);
		    if (player.EnjoyCardTime > serverTime || player.PlayCardTime > serverTime)
		    {
			    isVip = true;
		    }
	    }
	    m_Com_PlayerHead.ShowVip(isVip);

	    if (Manager<ChatManager>.Instance.MessageFrameFontColors.TryGetValue(info.talk.Player.MessageFrame, out var messColor))
	    {
		    m_MsgLabel.color = messColor;
	    }
	    m_MsgLabel.text = Manager<ChatManager>.Instance.InitChatMessageColor(info, 0);
	    var channel_img_index = 0;
	    var friendInfoIndex = PlayerDataHolder.GetFriendInfoIndexByUid(info.talk.KUid, FRIEND_INFO_TYPE.FRIEND_INDEX);
	    if (info.talk.Channel == PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND && !friendInfoIndex.ContainsKey(info.talk.Toplayer.Uid))
	    {
		    //私聊未加为好友的，显示陌生人频道
		    channel_img_index = 8;
	    }
	    else
	    {
		    channel_img_index = (int)info.talk.Channel;	  
	    }
	    // The channel enum value, or the override above, indexes ChatBgImg to pick the icon name.
	    m_Img_Channel.LoadSpriteFromProject(  $"assets/res/art/ui/atlastex/chat/" + Manager<ChatManager>.Instance.ChatBgImg[channel_img_index] + ".png");
	    m_TmpOut_Msg.Refresh();
	    // Layout is rebuilt only when the row shows a different index or the message was last laid
	    // out by another instance. Storing this row's instance id on the message lets the next
	    // call for the same pair skip the rebuild.
	    if (m_Index != index || info.instanceId != instanceId)//index不一定等于info.id
	    {
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_Tran_Main);
			m_Index = index;
			info.instanceId = instanceId;//必须放到if体内，层数多过背景文字逻辑出错
			m_Tran_Main.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_Tran_Main.rect.height);
	    }
    }

    public void ShowMsg(string msg)
    {
	    {//通过代码进行修改ui
		    m_FullPath = "";
		    m_Action = null;
		    // A null or empty message clears the text and shows the loading view instead.
		    if (!string.IsNullOrEmpty(msg))
		    {
			    m_MsgLabel.text = msg;
			    ChangeState(0);
		    }
		    else
		    {
			    m_MsgLabel.text = "";
			    ChangeState(1);
		    }
	    }
    }

    public void ShowImage(string path, Action<string> action)
    {
	    if (string.IsNullOrEmpty(path))
	    {
		    return;
	    }
	    // Only cached sprites are shown; an empty or uncached path returns without changing the
	    // callback, path or view.
	    if (Manager<SupportManager>.Instance.SpriteCache.ContainsKey(path))
	    {
		    var sprite = Manager<SupportManager>.Instance.SpriteCache[path];
		    m_Action = action;
		    m_FullPath = path;
		    {//换图片的逻辑要在设置文字之前，文字逻辑会通过是否有图片控制显示方式
			    m_MsgLabel.text = "";
			    m_Img_ShowImage.sprite = sprite;
			    // 设置比例
			    var scale = 1f;
			    if (sprite.texture.width > 100)
			    {
				    scale = 100f/sprite.texture.width;
			    }

			    if (sprite.texture.height > 100)
			    {
				    var yScale = 100f / sprite.texture.height;
				    if (yScale < scale)
				    {
					    scale = yScale;
				    }
			    }
			    m_ImgLayout.maxWidth = sprite.texture.width * scale;
			    m_ImgLayout.maxHeight = sprite.texture.height * scale;
			    ChangeState(2);
		    }
	    }
    }
    public void ShowLoadImagFail()
    {
	    m_FullPath = "";
	    m_Action = null;
	    m_MsgLabel.text = "";
	    // Broken-image view; the callback was cleared above, so tapping does nothing.
	    ChangeState(3);
    }
    private void OnClickImage()
    {
	    m_Action?.Invoke(this.m_FullPath);
    }
    
    /// <summary>
    /// 0 is text, 1 loading, 2 image and 3 broken image; any other value hides all four. Every call
    /// also overwrites the name and head with the local player's data and forces a layout rebuild,
    /// so the row height follows the visible content.
    /// </summary>
    private void ChangeState(int type)
    {
	    m_MsgLabel.gameObject.SetActive(type == 0);
	    m_Obj_Loading.SetActive(type == 1);
	    m_Img_ShowImage.gameObject.SetActive(type == 2);
	    m_Obj_ImgBroken.gameObject.SetActive(type == 3);
	    m_Txt_Name.text = PlayerDataHolder.playerData.name;
	    m_Com_PlayerHead.SetData(PlayerDataHolder.playerData);
	    {
		    // 强制重算布局
		    LayoutRebuilder.ForceRebuildLayoutImmediate(m_Tran_Main);
		    m_Tran_Main.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_Tran_Main.rect.height);
	    }

    }
}
