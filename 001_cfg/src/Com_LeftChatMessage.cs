/*
 * Renders one incoming chat entry: sender head, name, a bubble, a channel icon and a body. The
 * body is either rich text, a loading marker, a picture or a broken-picture marker. SetData styles
 * the entry from the sender's message frame and ChatManager tables and fills the text. ShowMsg,
 * ShowLoading, ShowImage and ShowLoadImagFail switch the body through ChangeState, which resizes
 * the root RectTransform to its rebuilt layout height. Clicks on the head or on text links open
 * player, item or pet windows, and a click on the picture passes its stored path to the callback
 * given to ShowImage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;
using TMPro;

public class Com_LeftChatMessage : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_leftchatmessage.prefab";
    public Com_PlayerHead m_Com_PlayerHead;
    public Image m_Img_Channel;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public Image m_Img_Bubble;
    public TMP_MessageText m_Txt_Msg;
    public GameObject m_Obj_Loading;
    public Image m_Img_ShowImage;
    public GameObject m_Obj_ImgBroken;
    public ReferenceCollector collector;
    private ChatMessageInfo m_Info;
    private TMP_MessageText m_MsgLabel;
    private RectTransform m_Tran_Main;
    /// <summary>
    /// Holds the last list index bound; together with the instance ID stamped on the message, it
    /// decides whether SetData rebuilds layout. OnClear leaves it unchanged.
    /// </summary>
    private int m_Index = -1;
    private TMP_Outline m_TmpOut_Msg;
    private Button m_Button;
    private System.Action<string> m_Action;
    private string m_FullPath;
    private	LayoutElement m_ImgLayout;
    
    private void OnInit()
    {
        this.m_MsgLabel = m_Txt_Msg.GetComponent<TMP_MessageText>();
		this.m_Com_PlayerHead.button.onClick.AddListener(this.OnClickPlayer);
        this.m_MsgLabel.onLinkClicked.Add(OnLinkClicked);
        this.m_Tran_Main = collector.GetComponent<RectTransform>();
        this.m_TmpOut_Msg = this.m_Txt_Msg.GetComponent<TMP_Outline>();
        this.m_Button = this.m_Img_ShowImage.GetComponent<Button>();
        // The picture button is optional; without one, picture clicks are not hooked.
        this.m_Button?.onClick.AddListener(this.OnClickImage);
      this.m_ImgLayout = this.m_Img_ShowImage.GetComponent<LayoutElement>();
    }
    
    private void OnClear()
    {
        this.m_MsgLabel = null;
        this.m_Info = null;
        this.m_Tran_Main = null;
        this.m_TmpOut_Msg = null;
        this.m_Button = null;
        this.m_Action = null;
        this.m_FullPath = "";
        m_ImgLayout = null;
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
        // Slots 0 to 7 must match the prefab's collector order; slot 0 is an ExportUI handed to
        // the nested head component.
        var objs = collector.ReferenceMap;
        this.m_Com_PlayerHead = new Com_PlayerHead();
        this.m_Com_PlayerHead.InitGeneralObjects(objs[0] as ExportUI);
		this.m_Img_Channel = objs[1] as Image;
		this.m_Txt_Name = objs[2] as TMPro.TextMeshProUGUI;
		this.m_Img_Bubble = objs[3] as Image;
		this.m_Txt_Msg = objs[4] as TMP_MessageText;
		this.m_Obj_Loading = objs[5] as GameObject;
		this.m_Img_ShowImage = objs[6] as Image;
		this.m_Obj_ImgBroken = objs[7] as GameObject;
        this.OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
        this.m_Com_PlayerHead.ClearGeneralObjects();
        this.m_Com_PlayerHead = null;
		this.m_Img_Channel = null;
		this.m_Txt_Name = null;
		this.m_Img_Bubble = null;
		this.m_Txt_Msg = null;
		this.m_Obj_Loading = null;
		this.m_Img_ShowImage = null;
		this.m_Obj_ImgBroken = null;
    }



    private void OnLinkClicked(TMP_LinkInfo linkInfo)
    {
        var id = linkInfo.GetLinkID();

        // "privateChat" queries the sender's data and opens the info panel, except when the sender
        // is the local player.
        if(id == "privateChat")
        {
            if(PlayerDataHolder.playerData.Uid != m_Info.talk.Player.Uid)
            {
                PlayerDataHolder.initQueryCharacterInfo(m_Info.talk.Player.Uid,null,this.ShowPlayerInfo);
            }
        }
        else
        {
            // Any other link ID is taken as a position in the message's Attach list; int.Parse
            // throws on a non-numeric ID, and the position is not range-checked here.
            int index = int.Parse(id);
            var attach = m_Info.talk.Attach[index];
            if(attach != null)
            {
                // Only item and pet attachments open a window; the other listed types are ignored.
                switch(attach.Type)
                {
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PLAYER:
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_TEAM:
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_FAMILY:
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_WATCH:
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_TASK:
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_URL:
                        break;
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_ITEM:
                        Manager<ItemManager>.Instance.ShowItem(attach.Item,Vector2.zero,new Vector2(0.5f,0.5f),new Vector2(0.5f,0.5f),ITEM_INFO_PANEL_TYPE.NONE);
                        break;
                    case PROTO_CHAT_ATTACH_TYPE.PROTO_CHAT_ATTACH_TYPE_PET:
                        Manager<PetManager>.Instance.ShowPetInfoWindow(attach.Pet,PET_INFO_CLICK_TYPE.NONE);
                        break;
                }
            }
        }
    } 


	public void SetData(ChatMessageInfo info,int index,Proto_PlayerInfo player = null)
	{
        int key = this.m_Tran_Main.GetInstanceID();
		this.m_Info = info;

        // The bubble sprite is chosen by the sender's MessageFrame, e.g. frame 3 loads L3.png from
        // the chatbox folder.
        SpriteLoaderExtension.LoadSpriteFromProject(this.m_Img_Bubble,string.Format("assets/res/art/ui/atlastex/chatbox/L{0}.png",
                    info.talk.Player.MessageFrame),null,false);
        Color32 tmpColor;
        // Outline and font colors change only when the frame has an entry; otherwise the color
        // from an earlier binding of this view stays.
        if(Manager<ChatManager>.Instance.MessageFrameOutColors.TryGetValue(info.talk.Player.MessageFrame,out tmpColor))
        {
            this.m_TmpOut_Msg.effectColor = tmpColor;
        }
		
		this.m_Txt_Name.text = info.talk.Player.Name ?? "";
        // An explicitly passed player overrides the message's sender for the head and the VIP
        // check, while the name still comes from the message.
        Proto_PlayerInfo tmpPlayer = player == null ? info.talk.Player : player;

		this.m_Com_PlayerHead.SetData(tmpPlayer);
        int tmpcurTime = TimeManager.GetServerTime();
        bool tmpIsVip = false;
        // VIP shows when either expiry time lies after the current server time, e.g. AdvVipTime1
        // at 1000 against a server time of 900.
        if(tmpPlayer.AdvVipTime1 > tmpcurTime || tmpPlayer.AdvVipTime2 > tmpcurTime)
        {
            tmpIsVip = true;
        }
        this.m_Com_PlayerHead.ShowVip(tmpIsVip);
            
        Color32 tmpMsgColor;
        if(Manager<ChatManager>.Instance.MessageFrameFontColors.TryGetValue(info.talk.Player.MessageFrame,out tmpMsgColor))
        {
            this.m_MsgLabel.color = tmpMsgColor;
        }
		this.m_MsgLabel.text = Manager<ChatManager>.Instance.InitChatMessageColor(info,0);
        int tmpInfoIndex = 0;
        var tmpIndexDic = PlayerDataHolder.GetFriendInfoIndexByUid(info.talk.KUid,FRIEND_INFO_TYPE.FRIEND_INDEX);
        // A friend-channel message whose sender is missing from the friend index gets icon 8;
        // every other message uses its channel value as the index into ChatBgImg.
        if(info.talk.Channel == PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND && !tmpIndexDic.ContainsKey(info.talk.Player.Uid))
        {
            tmpInfoIndex = 8;
        }
        else
        {
            tmpInfoIndex = (int)info.talk.Channel;
        }
        SpriteLoaderExtension.LoadSpriteFromProject(this.m_Img_Channel,"assets/res/art/ui/atlastex/chat/" + Manager<ChatManager>.Instance.ChatBgImg[tmpInfoIndex] + ".png",null,false);
        this.m_TmpOut_Msg.Refresh();
		// Layout is rebuilt and the height reset only when the list index changed or the message
		// was last stamped by another view. Rebinding the same message at the same index to the
		// same view skips the rebuild.
		if(this.m_Index != index || info.instanceId != key)
		{
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_Tran_Main);
            this.m_Index = index; 
            info.instanceId = key;
            this.m_Tran_Main.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, this.m_Tran_Main.rect.height);
		}
	}

	private void OnClickPlayer()
	{
        if(PlayerDataHolder.playerData.Uid != m_Info.talk.Player.Uid)
        {
		    PlayerDataHolder.initQueryCharacterInfo(m_Info.talk.Player.Uid,null,this.ShowPlayerInfo);
        }
	}

	private void ShowPlayerInfo(Proto_PlayerInfo info)
	{
		var tmpdata = new PlayerInfoData();
		tmpdata.info = info;
		tmpdata.ismid = false;
        tmpdata.fixedpos = true;
        // The info panel opens with ismid false, fixed at 155 on x with anchors at the middle.
        tmpdata.pos = new Vector2(155,0);
        tmpdata.min = Vector2.one * 0.5f;
        tmpdata.max = Vector2.one * 0.5f;
		UIManager.GetUIPanel<PlayerInfoPanel>().Open(tmpdata,"");
	}
	
	public void ShowMsg(string name,string msg)
	{
        // Text mode clears the picture path and callback, so a later picture click does nothing.
        m_Action = null;
        m_FullPath = "";
		this.m_MsgLabel.text = msg;
		this.m_Txt_Name.text = name;
		ChangeState(0);
	}

	public void ShowLoading(string name)
	{
        m_Action = null;
        m_FullPath = "";
		this.m_MsgLabel.text = "";
		this.m_Txt_Name.text = name;
        ChangeState(1);
	}
	
	public void ShowImage(string path,string name,Action<string> action,Sprite newSprite)
	{
        m_FullPath = path;
        this.m_Action = action;
		this.m_MsgLabel.text = "";
		this.m_Txt_Name.text = name;
		this.m_Img_ShowImage.sprite = newSprite;
        var tmpTran = this.m_Img_ShowImage.transform.rectTransform();
        // Fits the picture within a 100-pixel box while keeping its aspect. A 400x200 texture
        // takes scale 0.25 from its width; the height's 0.5 is larger, so 0.25 stays and gives
        // 100x50. A 50x300 texture gets 1/3 from its height, giving about 16.7x100.
        float tmpScale = 1;
        if(newSprite.texture.width > 100)
        {
            tmpScale = 100f / newSprite.texture.width;
        }
        if(newSprite.texture.height > 100)
        {
            var tmpScale1 = 100f / newSprite.texture.height;
            if(tmpScale1 < tmpScale)
            {
                tmpScale = tmpScale1;
            }
        }
        m_ImgLayout.maxWidth = newSprite.texture.width * tmpScale;
		m_ImgLayout.maxHeight = newSprite.texture.height * tmpScale;
		ChangeState(2);
	}

    private void OnClickImage()
    {
        this.m_Action?.Invoke(m_FullPath);
    }

	public void ShowLoadImagFail()
	{
        m_FullPath = "";
        m_Action = null;
		this.m_MsgLabel.text = "";
        // The sender name is left as it was.
        ChangeState(3);
	}

    private void ChangeState(int type)
    {
		// Type 0 shows text, 1 loading, 2 the picture and 3 the broken marker; any other value
		// hides all four.
		this.m_MsgLabel.gameObject.SetActive(type == 0);
		this.m_Obj_Loading.SetActive(type == 1);
		this.m_Img_ShowImage.gameObject.SetActive(type == 2);
		this.m_Obj_ImgBroken.gameObject.SetActive(type == 3);
	
		// The rebuild must come before reading rect.height, or the size set would be the height
		// from before the body switch.
		LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_Tran_Main);
		this.m_Tran_Main.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, this.m_Tran_Main.rect.height);
    }
}
