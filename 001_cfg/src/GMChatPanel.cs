/*
 * Runs a full-screen support chat panel: a left list of support agents built from SupportManager's
 * CustomerServiceList, and a right conversation view that recycles rows and builds each one on
 * demand from the chat buffer SupportManager returns. InitGeneralObjects binds the widgets by
 * position from a ReferenceCollector. OnShow then creates the pools, typing timer, emoji tween and
 * listeners, and OnDestroy releases them. SupportManager events (new messages, red dots, agent
 * status, typing, loading) arrive through one handler and update the view. User actions (sending
 * text, picking an emoji, uploading an image, choosing an agent) go back out through
 * SupportManager. A loading overlay covers history paging, and Update hides it after an
 * eight-second timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Hotfix.Core;
using LZ4;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GMChatPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/gmchatpanel.prefab";

    public ReferenceCollector collector;

    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public Com_Mulit m_Com_Mulit;
    public CustomButton m_Btn_Close;
    public Com_PlayerHeadToggle m_Com_PlayerHeadToggle;
    public ScrollRect m_URollv_PlayerList;
    public GameObject m_Obj_LeftEmpty;
    public GameObject m_Obj_Right;
    public Com_FriendChatTimeSplit m_Com_FriendChatTimeSplit;
    public Com_RightChatMessage m_Com_RightChatMessage;
    public Com_LeftChatMessage m_Com_LeftChatMessage;
    public ScrollRect m_URollv_ChatScrollview;
    public GameObject m_Obj_Loading;
    public GameObject m_Obj_ChatEmpty;
    public TextMeshProUGUI m_Txt_Notice;
    public TMP_InputField m_ITxt_Input;
    public CustomButton m_Btn_Emoj;
    public CustomButton m_Btn_Image;
    public CustomButton m_Btn_ImageClipbord;
    public CustomButton m_Btn_File;
    public CustomButton m_Btn_Send;
    public TextMeshProUGUI m_Txt_InputStatus;
    public GameObject m_Obj_RightEmpty;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Currency m_Currency;
    public GameObject m_Obj_Emoj;
    public CustomButton m_Btn_CloseEmoj;
    public LoopGridScroll m_GRoll_Emoj;
    public Button m_Btn_ShowImg;
    public Image m_Img_ShowImage;
    public Button m_Btn_MaskPage;
    public GameObject m_Obj_ShowClipbordImg;
    public Button m_Btn_ClipBG;
    public Button m_Btn_ClipImgSmall;
    public Image m_Img_ClipbordImgSmall;
    public Image m_Img_ClipbordImgBig;
    public CustomButton m_Btn_SendClipImg;
    
    /// <summary>
    /// Handle returned when OnShow subscribes to SupportManager.OnEvent; OnDestroy removes exactly
    /// this subscription with it.
    /// </summary>
    private MEventHandle m_Mevent;
    
    /// <summary>
    /// Agent buttons keyed by their position in CustomerServiceList. RefreshPlayer reuses these
    /// entries across calls and hides surplus ones rather than destroying them.
    /// </summary>
    private Dictionary<int, Com_PlayerHeadToggle> m_PlayerBtnDict;
    /// <summary>
    /// Each row pool is keyed by the instance ID of the list item the loop view hands out. A
    /// wrapper is set up once per item instance, so rebinding a recycled row only changes its
    /// content.
    /// </summary>
    private Dictionary<int, Com_RightChatMessage> m_RightMessagePool;
    private Dictionary<int, Com_LeftChatMessage> m_LeftMessagePool;
    private Dictionary<int, Com_FriendChatTimeSplit> m_TimeSplitPool;
    
    private LoopStaggeredGridView m_MessageLoopView;
    /// <summary>
    /// Replaced on every NEW_MESSAGE event. It is null until the first one arrives, and
    /// OnInitMessageView treats null as an empty list.
    /// </summary>
    private CircularBuffer<CustomChat> m_ChatDataList;
    /// <summary>
    /// A single reusable tween that slides the emoji panel; it is played forward to open and
    /// backwards to close instead of being rebuilt.
    /// </summary>
    private Tweener m_EmojTweener;
    /// <summary>
    /// Keyed by the instance ID of each emoji grid cell. While it is empty, ShowEmojPanel assumes
    /// the grid has not been loaded yet.
    /// </summary>
    private Dictionary<int, Com_Emoji> m_EmojiPool;
    /// <summary>
    /// Texture behind the full-size image viewer. It is a native Unity object, so CloseImagePanel
    /// and OnDestroy destroy it explicitly.
    /// </summary>
    private Texture2D m_Texture;
    /// <summary>
    /// Clipboard preview texture and the raw bytes that OnClickSendClipImg uploads.
    /// </summary>
    private Texture2D m_ClipTexture;
    private byte[] m_Clipdata;

    private Timer m_Timer;
    /// <summary>
    /// Animation step for the typing indicator; OnTimeCall cycles it through 0, 1 and 2.
    /// </summary>
    private int m_StatusEffectCount;
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Forwards to the collector overload only when a ReferenceCollector is attached; otherwise
    /// every field is left as it was.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var findRef = collectorObj.GetComponent<ReferenceCollector>();
        if (findRef != null)InitGeneralObjects(findRef);
    }

    /// <summary>
    /// Fills fields strictly by position in ReferenceMap, so the order of these assignments must
    /// match the order the prefab's collector stores its references. Adding, removing or reordering
    /// a widget means changing both together. The "as" casts give null on a type mismatch instead
    /// of throwing. Nested Com_ components get their own wrapper, initialised from their ExportUI
    /// entry.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        var refs = collector.ReferenceMap;
        // Each assignment advances count once: m_Btn_Background reads index 0, m_Txt_Title index
        // 1, m_Com_Mulit index 2, and so on up to m_Btn_SendClipImg at index 41. The collector
        // therefore needs at least 42 entries.
        int count = 0;
        m_Btn_Background = refs[count++] as Button;
        m_Txt_Title = refs[count++] as TextMeshProUGUI;
        m_Com_Mulit = new Com_Mulit(); m_Com_Mulit.InitGeneralObjects(refs[count++] as ExportUI);
        m_Btn_Close = refs[count++] as CustomButton;
        m_Com_PlayerHeadToggle = new Com_PlayerHeadToggle(); m_Com_PlayerHeadToggle.InitGeneralObjects(refs[count++] as ExportUI);
        m_URollv_PlayerList = refs[count++] as ScrollRect;
        m_Obj_LeftEmpty = refs[count++] as GameObject;
        m_Obj_Right = refs[count++] as GameObject;
        m_Com_FriendChatTimeSplit = new Com_FriendChatTimeSplit(); m_Com_FriendChatTimeSplit.InitGeneralObjects(refs[count++] as ExportUI);
        m_Com_RightChatMessage = new Com_RightChatMessage(); m_Com_RightChatMessage.InitGeneralObjects(refs[count++] as ExportUI);
        m_Com_LeftChatMessage = new Com_LeftChatMessage(); m_Com_LeftChatMessage.InitGeneralObjects(refs[count++] as ExportUI);
        m_URollv_ChatScrollview = refs[count++] as ScrollRect;
        m_Obj_Loading = refs[count++] as GameObject;
        m_Obj_ChatEmpty = refs[count++] as GameObject;
        m_Txt_Notice = refs[count++] as TextMeshProUGUI;
        m_ITxt_Input = refs[count++] as TMP_InputField;
        m_Btn_Emoj = refs[count++] as CustomButton;
        m_Btn_Image = refs[count++] as CustomButton;
        m_Btn_ImageClipbord = refs[count++] as CustomButton;
        m_Btn_File = refs[count++] as CustomButton;
        m_Btn_Send = refs[count++] as CustomButton;
        m_Txt_InputStatus = refs[count++] as TextMeshProUGUI;
        m_Obj_RightEmpty = refs[count++] as GameObject;
        m_Obj_TabList = refs[count++] as GameObject;
        m_Tog_Tab_1 = refs[count++] as CustomToggle;
        m_Tog_Tab_2 = refs[count++] as CustomToggle;
        m_Tog_Tab_3 = refs[count++] as CustomToggle;
        m_Tog_Tab_4 = refs[count++] as CustomToggle;
        m_Tog_Tab_5 = refs[count++] as CustomToggle;
        m_Currency = new Com_Currency(); m_Currency.InitGeneralObjects(refs[count++] as ExportUI);
        m_Obj_Emoj = refs[count++] as GameObject;
        m_Btn_CloseEmoj = refs[count++] as CustomButton;
        m_GRoll_Emoj = refs[count++] as LoopGridScroll;
        m_Btn_ShowImg = refs[count++] as Button;
        m_Img_ShowImage = refs[count++] as Image;
        m_Btn_MaskPage = refs[count++] as Button;
        m_Obj_ShowClipbordImg = refs[count++] as GameObject;
        m_Btn_ClipBG = refs[count++] as Button;
        m_Btn_ClipImgSmall = refs[count++] as Button;
        m_Img_ClipbordImgSmall = refs[count++] as Image;
        m_Img_ClipbordImgBig = refs[count++] as Image;
        m_Btn_SendClipImg = refs[count++] as CustomButton;
    }

    /// <summary>
    /// Mirror of InitGeneralObjects. Nested wrappers are cleared before being dropped so they
    /// release their own references. It dereferences those wrappers without checks, so it must only
    /// run after InitGeneralObjects.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Btn_Close = null;
        m_Com_PlayerHeadToggle.ClearGeneralObjects();
        m_Com_PlayerHeadToggle = null;
        m_URollv_PlayerList = null;
        m_Obj_LeftEmpty = null;
        m_Obj_Right = null;
        m_Com_FriendChatTimeSplit.ClearGeneralObjects();
        m_Com_FriendChatTimeSplit = null;
        m_Com_RightChatMessage.ClearGeneralObjects();
        m_Com_RightChatMessage = null;
        m_Com_LeftChatMessage.ClearGeneralObjects();
        m_Com_LeftChatMessage = null;
        m_URollv_ChatScrollview = null;
        m_Obj_Loading = null;
        m_Obj_ChatEmpty = null;
        m_Txt_Notice = null;
        m_ITxt_Input = null;
        m_Btn_Emoj = null;
        m_Btn_Image = null;
        m_Btn_ImageClipbord = null;
        m_Btn_File = null;
        m_Btn_Send = null;
        m_Txt_InputStatus = null;
        m_Obj_RightEmpty = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_Emoj = null;
        m_Btn_CloseEmoj = null;
        m_GRoll_Emoj = null;
        m_Btn_ShowImg = null;
        m_Img_ShowImage = null;
        m_Btn_MaskPage = null;
        m_Obj_ShowClipbordImg = null;
        m_Btn_ClipBG = null;
        m_Btn_ClipImgSmall = null;
        m_Img_ClipbordImgSmall = null;
        m_Img_ClipbordImgBig = null;
        m_Btn_SendClipImg = null;
    }

    public GMChatPanel() : base(EUILayer.FullScreen, EUIRepelType.CloseSelfOpenNew, EUIRepelType.CloseSelfOpenNew, 0)
    {
        //客服不需要关闭聊天面板
        customRepelGroupId = 511;
    }

    public void Open(string uid)
    {
        base.Open();
    }
    
    /// <summary>
    /// Steps run in dependency order. The dictionaries are created before InitListView and
    /// RefreshPlayer, because both can immediately build rows or buttons that are stored in them.
    /// </summary>
    protected override void OnShow()
    {
        m_StatusEffectCount = 0;
        // Repeating timer that drives OnTimeCall; SetInputStatus restarts and stops it as the
        // agent starts and stops typing.
        m_Timer = Timer.Create(OnTimeCall, 0.5f, -1, true, 1f);
        
        // New dictionaries on every show; OnDestroy clears and nulls each of them, so the pair
        // must stay balanced.
        m_PlayerBtnDict = new Dictionary<int, Com_PlayerHeadToggle>();
        m_RightMessagePool = new Dictionary<int, Com_RightChatMessage>();
        m_LeftMessagePool = new Dictionary<int, Com_LeftChatMessage>();
        m_TimeSplitPool = new Dictionary<int, Com_FriendChatTimeSplit>();
        m_EmojiPool = new Dictionary<int, Com_Emoji>();
        
        m_Mevent = Manager<SupportManager>.Instance.OnEvent.Add(OnEvent);
        
        m_Btn_Send.onClick.AddListener(OnClickSend);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Emoj.onClick.AddListener(()=>ShowEmojPanel(true));
        m_Btn_CloseEmoj.onClick.AddListener(()=>ShowEmojPanel(false));
        m_Btn_Image.onClick.AddListener(OnClickUploadImage);
        m_Btn_ShowImg.onClick.AddListener(CloseImagePanel);

        // Built once, the tween moves the emoji panel's anchored Y to -71 over 0.4 seconds with an
        // OutSine ease. SetAutoKill(false) keeps it alive after it completes so it can be replayed
        // in either direction. SetUpdate(true) makes it ignore Unity's time scale. It starts
        // paused.
        m_EmojTweener = m_Obj_Emoj.transform.rectTransform().DOAnchorPosY(-71, 0.4f)
            .SetEase(Ease.OutSine)
            .SetAutoKill(false)
            .SetUpdate(true)
            .Pause();
        // Playing backwards from the start leaves the panel where it is but marks the tween as
        // backwards. ShowEmojPanel reads that flag as "panel closed", so the first open request
        // plays it forward.
        m_EmojTweener.PlayBackwards();
        m_GRoll_Emoj.OnCellValid = OnLoadEmoj;

        // One column with a 300-unit item size for the message view.
        GridViewLayoutParam glt = new GridViewLayoutParam();
        glt.mPadding1 = 0;
        glt.mPadding2 = 0;
        glt.mColumnOrRowCount = 1;
        glt.mItemWidthOrHeight = 300;
        
        m_MessageLoopView = m_URollv_ChatScrollview.GetComponent<LoopStaggeredGridView>();
        // OnInitMessageView is the factory the view calls for each index it needs to show.
        m_MessageLoopView.InitListView(100, glt, OnInitMessageView);

        // onEndEdit also fires when focus is simply lost. Checking for Return or KeypadEnter in
        // the same frame limits sending to an Enter press. Whitespace-only text is ignored here
        // silently, instead of producing OnClickSend's empty-content warning.
        m_ITxt_Input.onEndEdit.AddListener((value)=>
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                if (!string.IsNullOrWhiteSpace(m_ITxt_Input.text))
                {
                    OnClickSend();
                }
            }
        });
        m_ITxt_Input.onValueChanged.AddListener(OnInputFieldValueChanged);
        m_ITxt_Input.onDeselect.AddListener(OnInputFieldDeselected);

        // The conversation side stays hidden, with the empty placeholder shown, until
        // OnClickCustom selects an agent.
        RefreshPlayer();
        m_Obj_Right.SetActive(false);
        m_Obj_RightEmpty.SetActive(true);
        m_Currency.SetUid(PlayerDataHolder.MainPlayerUid);
        NeedUpdate = true;
    }

    /// <summary>
    /// Releases what OnShow created. Every pooled wrapper is cleared before its dictionary is
    /// emptied, so no widget references are left behind.
    /// </summary>
    protected override void OnDestroy()
    {
        m_Timer.Destroy();
        m_Timer = null;
        
        Manager<SupportManager>.Instance.OnEvent.Remove(m_Mevent); m_Mevent = null;
        m_MessageLoopView = null;

        
        foreach (var item in m_PlayerBtnDict.Values) item.ClearGeneralObjects();
        m_PlayerBtnDict.Clear();
        m_PlayerBtnDict = null;
        
        foreach (var item in m_RightMessagePool.Values) item.ClearGeneralObjects();
        m_RightMessagePool.Clear();
        m_RightMessagePool = null;
        
        foreach (var item in m_LeftMessagePool.Values) item.ClearGeneralObjects();
        m_LeftMessagePool.Clear();
        m_LeftMessagePool = null;
        
        foreach (var item in m_TimeSplitPool.Values) item.ClearGeneralObjects();
        m_TimeSplitPool.Clear();
        m_TimeSplitPool = null;

        m_EmojTweener.Kill(); m_EmojTweener = null;
        foreach (var item in m_EmojiPool)item.Value.ClearGeneralObjects();
        m_EmojiPool.Clear();
        m_EmojiPool = null;
        // Resets the current agent so SupportManager no longer has an active conversation.
        // OnClickSend checks this id before sending.
        Manager<SupportManager>.Instance.m_NowChatCustomId = "";
        
        // Textures are native objects that garbage collection does not free, so both are destroyed
        // explicitly.
        GameObject.Destroy(m_Texture);
        m_Texture = null;

        GameObject.Destroy(m_ClipTexture);
        m_ClipTexture = null;
        m_Clipdata = null;

        // Cleared so a later show does not resume timing a loading overlay from this session.
        m_LoadingIsShowing = false;
    }
    /// <summary>
    /// Cycles the typing text through one, two and three trailing dots. For example, at step 2 the
    /// text gets three dots; the counter then becomes 3 and wraps to 0, so the next tick shows one
    /// dot again.
    /// </summary>
    private void OnTimeCall()
    {
        switch (m_StatusEffectCount)
        {
            case 0:
                m_Txt_InputStatus.text = "对方正在输入中.";
                break;
            case 1:
                m_Txt_InputStatus.text = "对方正在输入中..";
                break;
            case 2:
                m_Txt_InputStatus.text = "对方正在输入中...";
                break;
        }
        m_StatusEffectCount++;
        if (m_StatusEffectCount == 3)
        {
            m_StatusEffectCount = 0;
        }
    }

    /// <summary>
    /// When showing, the counter is reset and OnTimeCall runs immediately, so text appears at once
    /// instead of after the first timer tick; the timer then restarts. When hiding, the timer is
    /// stopped so it no longer rewrites the hidden label.
    /// </summary>
    private void SetInputStatus(bool flg)
    {
        m_Txt_InputStatus.gameObject.SetActive(flg);
        if (flg)
        {
            m_StatusEffectCount = 0;
            OnTimeCall();
            m_Timer.ReStart();
        }
        else
        {
            m_Timer.Stop();
        }
    }

    /// <summary>
    /// Reports typing whenever the field has any text and not-typing once it is emptied. This runs
    /// on every change, including the programmatic clear in OnClickSend.
    /// </summary>
    private void OnInputFieldValueChanged(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            Manager<SupportManager>.Instance.SendInputStatus(true);
        }
        else
        {
            Manager<SupportManager>.Instance.SendInputStatus(false);
        }
    }

    /// <summary>
    /// Losing focus always reports not-typing, even if text remains in the field.
    /// </summary>
    private void OnInputFieldDeselected(string text)
    {
        Manager<SupportManager>.Instance.SendInputStatus(false);
    }
    
    private void OnEvent(GMCHAT_EVENT type, object obj)
    {
        switch (type)
        {
            // Copies SupportManager's red-dot flags onto the buttons with matching indices; flags
            // for indices with no button are skipped.
            case GMCHAT_EVENT.RED_DOT:
                foreach (var item in Manager<SupportManager>.Instance.m_RedDotDict)
                {
                    if (m_PlayerBtnDict.TryGetValue(item.Key, out var com))
                    {
                        com.m_Img_RedDot.gameObject.SetActive(item.Value);
                    }
                }
                break;
            case GMCHAT_EVENT.NEW_MESSAGE:
                // The payload is an optional int. A value of 1 passes false as SetListItemCount's
                // second argument; null or any other value uses the one-argument call.
                // RefreshAllShownItem then rebinds the visible rows, which may show changed
                // content even when the count is the same.
                int h = obj == null ? 0 : (int)obj;
                m_ChatDataList = Manager<SupportManager>.Instance.GetChatDatas();
                int cnt = m_ChatDataList == null ? 0 : m_ChatDataList.Count;
                m_Obj_ChatEmpty.SetActive(cnt == 0);
                if (h == 1)
                {
                    m_MessageLoopView.SetListItemCount(cnt, false);
                }
                else
                {
                    m_MessageLoopView.SetListItemCount(cnt);
                }
                m_MessageLoopView.RefreshAllShownItem();
                // Hides the overlay only while a history load is flagged. Plain new messages leave
                // an overlay shown for another reason as it is.
                if(Manager<SupportManager>.Instance.m_LoadIngHistory)ShowLoading(false);
                break;
            case GMCHAT_EVENT.REFRESH_CUSTOM:
                RefreshPlayer();
                break;
            case GMCHAT_EVENT.INPUT_MESSAGE:
                // These two cases expect a bool payload; the cast throws on null or any other
                // type.
                SetInputStatus((bool)obj);
                break;
            case GMCHAT_EVENT.LOADING:
                ShowLoading((bool)obj);
                break;
            case GMCHAT_EVENT.STATUS:
                // The payload is an agent index into CustomerServiceList. Status 1 loads
                // icon_health01 and any other status loads icon_health05, but only for an index
                // that already has a button.
                int objStatus = (int)obj;
                if (m_PlayerBtnDict.ContainsKey(objStatus))
                {
                    var statusName = (Manager<SupportManager>.Instance.CustomerServiceList[objStatus].Status == 1)
                        ? "icon_health01"
                        : "icon_health05";
                    m_PlayerBtnDict[objStatus].m_Img_Status.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/" + statusName + ".png", null, false, true);
                }
                break;
        }
    }
    /// <summary>
    /// Returns null for null or empty input and for bytes that LoadImage cannot decode. On success
    /// the 2x2 starting texture has been resized to the image's real size, and the caller must
    /// destroy it.
    /// </summary>
    public Texture2D BytesToTexture2D(byte[] imageData)
    {
        if (imageData == null || imageData.Length == 0)
        {
            return null;
        }
        // 创建一个新的Texture2D对象
        Texture2D texture = new Texture2D(2, 2);
        // 将字节数组解码为纹理数据
        bool isLoaded = texture.LoadImage(imageData);
        // 如果解码成功，则返回Texture2D对象
        if (isLoaded)
        {
             return texture;
        }
        else
        {
            // 解码失败，返回null
            Debug.LogError("无法将字节数组转换为 Texture2D！");
            return null;
        }
    }

    /// <summary>
    /// Three outcomes. Blank text posts a system message, plays sound 218 and clears the field. If
    /// no agent is selected, the player gets a tip and the text is kept. Otherwise the text is sent
    /// and the emoji panel closed. Clearing the field fires onValueChanged with an empty string,
    /// which reports not-typing through OnInputFieldValueChanged.
    /// </summary>
    private void OnClickSend()
    {
        if (string.IsNullOrWhiteSpace(m_ITxt_Input.text))
        {
            Manager<ChatManager>.Instance.AddSystemMessage("发送内容不能为空");
            AudioUtil.Instance.PlaySE(218);
            m_ITxt_Input.text = string.Empty;
            return;
        }

        if (string.IsNullOrEmpty(Manager<SupportManager>.Instance.m_NowChatCustomId))
        {
            Manager<NotifyManager>.Instance.Tip("请先在左侧选择要咨询的客服");
            return;
        }
        var txtMessage = m_ITxt_Input.text;
        Manager<SupportManager>.Instance.SendMessage(txtMessage);
        
        ShowEmojPanel(false);
        m_ITxt_Input.text = string.Empty;
        // The shared attachment list of ChatManager is emptied after each successful send.
        Manager<ChatManager>.Instance.inputAttachServerList.Clear();
    }
    #region player
    /// <summary>
    /// Hides every existing button first, then reactivates one per agent. If the list shrinks from
    /// five agents to three, buttons 3 and 4 stay in the dictionary but remain hidden. A null or
    /// empty list shows the left placeholder and leaves all buttons hidden.
    /// </summary>
    private void RefreshPlayer()
    {
        foreach (var com in m_PlayerBtnDict.Values) com.collector.gameObject.SetActive(false);

        var customer = Manager<SupportManager>.Instance.CustomerServiceList;
        if (customer == null || customer.Count <= 0)
        {
            m_Obj_LeftEmpty.SetActive(true);
            return;
        }
        m_Obj_LeftEmpty.SetActive(false);

        for (int i = 0; i < customer.Count; i++)
        {
            // Copies the loop variable, because the C# for-loop variable is shared across
            // iterations. Without the copy, every toggle's lambda would see the final value of i.
            var index = i;
            
            Com_PlayerHeadToggle com = new Com_PlayerHeadToggle();
            if (m_PlayerBtnDict.ContainsKey(index))
            {
                com = m_PlayerBtnDict[index];
            }
            else
            {
                // New buttons are clones of the template head toggle, placed under the player
                // list's scroll content, and each is wired to OnClickCustom with its own index.
                var obj = UnityEngine.Object.Instantiate(m_Com_PlayerHeadToggle.collector.gameObject, m_URollv_PlayerList.content);
                com.InitGeneralObjects(obj);
                com.Toggle.onValueChanged.AddListener((ison)=> OnClickCustom(ison, index));
                m_PlayerBtnDict.Add(index, com);
            }
            var item = customer[i];
            com.m_Txt_PlayerName.text = item.Nickname;
            com.m_Txt_level.text = item.Bio;
            // Stores the agent's Id as a string; OnClickCustom compares it with SupportManager's
            // m_NowChatCustomId to tell whether this agent is already current.
            com.m_PublicString = item.Id.ToString();
            var statusName = (item.Status == 1) ? "icon_health01" : "icon_health05";
            com.m_Img_Status.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/" + statusName + ".png", null, false, true);
            com.collector.gameObject.SetActive(true);
        }
        // Reapplies the red-dot flags, since buttons created or reused above do not carry them.
        OnEvent(GMCHAT_EVENT.RED_DOT, null);
    }

    /// <summary>
    /// Any event for the agent that is already current is ignored. When a different agent is
    /// switched on, the panel clears typing state on both sides and records the new id. It asks
    /// SupportManager to switch, empties the message list until NEW_MESSAGE delivers that agent's
    /// chat, and clears the agent's red dot locally and in SupportManager. The RED_DOT dispatch
    /// also updates other listeners. The loading overlay then stays up until messages arrive or the
    /// Update timeout passes.
    /// </summary>
    private void OnClickCustom(bool ison, int index)
    {
        if (Manager<SupportManager>.Instance.m_NowChatCustomId == m_PlayerBtnDict[index].m_PublicString)return;
        if (ison)
        {
            if (Manager<SupportManager>.Instance.m_NowChatCustomId != m_PlayerBtnDict[index].m_PublicString)
            {
                Manager<SupportManager>.Instance.SendInputStatus(false);
                SetInputStatus(false);
            }
            Manager<SupportManager>.Instance.m_NowChatCustomId = m_PlayerBtnDict[index].m_PublicString;
            m_Obj_Right.SetActive(true);
            m_Obj_RightEmpty.SetActive(false);
            Manager<SupportManager>.Instance.SendSwitchCustomer(index);
            m_MessageLoopView.SetListItemCount(0);
            m_MessageLoopView.RefreshAllShownItem();

            m_PlayerBtnDict[index].m_Img_RedDot.gameObject.SetActive(false);
            Manager<SupportManager>.Instance.m_RedDotDict[index] = false;
            Manager<SupportManager>.Instance.OnEvent.Dispatch(GMCHAT_EVENT.RED_DOT, null);
            ShowLoading(true);
        }
        else
        {
            Manager<SupportManager>.Instance.SendInputStatus(false);
            Manager<SupportManager>.Instance.m_NowChatCustomId = "";
            SetInputStatus(false);
        }
       
    }


    #endregion
    #region message
    /// <summary>
    /// Picks a row prefab by Sender: 1 gives a right-hand bubble, 0 a left-hand one, and any other
    /// value a time-split row that shows Content as its text. An index out of range, a null buffer
    /// or a null entry yields null.
    /// </summary>
    private LoopStaggeredGridViewItem OnInitMessageView(LoopStaggeredGridView loopView, int index)
    {
        LoopStaggeredGridViewItem item = null;
        if (m_ChatDataList == null || index < 0 || index >= m_ChatDataList.Count)return null;
        var curMessage = m_ChatDataList.Get(index);
        if (curMessage == null) return null;
        if (curMessage.Sender == 1)
        {
            item = loopView.NewListViewItem("Com_RightChatMessage");
            int key = item.GetInstanceID();
            Com_RightChatMessage com;
            if (!m_RightMessagePool.ContainsKey(key))
            {
                com = new Com_RightChatMessage();
                com.InitGeneralObjects(item.gameObject);
                //不需要点击玩家头像
                com.m_Com_PlayerHead.button.interactable = false;
                com.m_Txt_Name.color = new Color32(0xA2, 0x77, 0x51, 0xFF);
                
                var rt = com.m_Img_Bubble.GetComponent<RectTransform>();
                var offsetMin = rt.offsetMin;
                offsetMin.x = 58.96f;
                rt.offsetMin = offsetMin;
                var hl = com.m_Obj_Msg.GetComponent<HorizontalLayoutGroup>();
                var padding = hl.padding;
                padding.left = 93;
                hl.padding = padding;
                
                m_RightMessagePool.Add(key, com);

                item.CachedRectTransform.anchorMin = new Vector2(0, 0);
                item.CachedRectTransform.anchorMax = new Vector2(1, 0);
                item.CachedRectTransform.pivot = new Vector2(0.5f, 0);
            }

            com = m_RightMessagePool[key];
            // A text message with no SendTime is shown blank with no read status.
            if (curMessage.MsgType == (int)CustomChatType.Msg && string.IsNullOrEmpty(curMessage.SendTime))
            {
                com.m_Txt_Status.gameObject.SetActive(false);
                com.ShowMsg("");
            }
            else if(curMessage.MsgType == (int)CustomChatType.Image) // 发送或者接受的客服图片
            {
                if (string.IsNullOrEmpty(curMessage.Content))
                {
                    com.ShowLoadImagFail();
                }
                else
                {
                    // The cache key is the Content's file name placed under m_ImagePath. For
                    // example, Content "uploads/abc.png" maps to m_ImagePath combined with
                    // "abc.png", whatever folder Content named.
                    string filename = System.IO.Path.GetFileName(curMessage.Content);
                    string localPath = System.IO.Path.Combine(Manager<SupportManager>.Instance.m_ImagePath, filename);
                    if (!Manager<SupportManager>.Instance.SpriteCache.ContainsKey(localPath))
                    {
                        // While the image is not in SpriteCache, the bubble is shown blank and a
                        // download is requested. The row only shows the picture once it is bound
                        // again after the sprite is cached.
                        com.m_Txt_Status.gameObject.SetActive(false);
                        com.ShowMsg("");
                        Manager<SupportManager>.Instance.TryDownloadImg(curMessage);
                    }
                    else
                    {
                        com.m_Txt_Status.gameObject.SetActive(true);
                        // isLook of 1 shows the grey read label; any other value shows the brown
                        // unread label.
                        com.m_Txt_Status.text = curMessage.isLook == 1 ? "<color=#999999>已读</color>" : "<color=#A27751>未读</color>";
                        com.ShowImage(localPath, ShowImg);
                    }
                }
            }else if(curMessage.MsgType == (int)CustomChatType.File)
            {
                com.m_Txt_Status.gameObject.SetActive(false);
                com.ShowMsg("");
            }
            else
            {
                com.m_Txt_Status.gameObject.SetActive(true);
                com.m_Txt_Status.text = curMessage.isLook == 1 ? "<color=#999999>已读</color>" : "<color=#A27751>未读</color>";
                com.ShowMsg(curMessage.Content);
            }

        }else if (curMessage.Sender == 0)
        {
            item = loopView.NewListViewItem("Com_LeftChatMessage");
            int key = item.GetInstanceID();
            Com_LeftChatMessage com;
            if (!m_LeftMessagePool.ContainsKey(key))
            {
                com = new Com_LeftChatMessage();
                com.InitGeneralObjects(item.gameObject);
                com.m_Com_PlayerHead.button.interactable = false;
                com.m_Txt_Name.color = new Color32(0xA2, 0x77, 0x51, 0xFF);
                m_LeftMessagePool.Add(key, com);

                item.CachedRectTransform.anchorMin = new Vector2(0, 0);
                item.CachedRectTransform.anchorMax = new Vector2(1, 0);
                item.CachedRectTransform.pivot = new Vector2(0.5f, 0);
            }
            com = m_LeftMessagePool[key];
            // The display name comes from the message's CustomID, so each agent message carries
            // its own sender name.
            var name = Manager<SupportManager>.Instance.GetCustomName(curMessage.CustomID);
            if (curMessage.MsgType == (int)CustomChatType.Msg)
            {
                com.ShowMsg(name, curMessage.Content);
            }
            else if(curMessage.MsgType == (int)CustomChatType.Image)
            {
                if (string.IsNullOrEmpty(curMessage.Content))
                {
                    com.ShowLoadImagFail();
                }
                else
                {
                    string filename = System.IO.Path.GetFileName(curMessage.Content);
                    string localPath = System.IO.Path.Combine(Manager<SupportManager>.Instance.m_ImagePath, filename);
                    if (!Manager<SupportManager>.Instance.SpriteCache.ContainsKey(localPath))
                    {
                        // Shows a loading state under the sender's name while TryDownloadImg
                        // fetches the file; the cached sprite is passed in directly once it
                        // exists.
                        com.ShowLoading(name);
                        Manager<SupportManager>.Instance.TryDownloadImg(curMessage);
                    }
                    else
                    {
                        com.ShowImage(localPath, name, ShowImg, Manager<SupportManager>.Instance.SpriteCache[localPath]);
                    }
                }
            }
        }
        else
        {
            item = loopView.NewListViewItem("Com_FriendChatTimeSplit");
            int key = item.GetInstanceID();
            Com_FriendChatTimeSplit com;
            if (!m_TimeSplitPool.ContainsKey(key))
            {
                com = new Com_FriendChatTimeSplit();
                com.InitGeneralObjects(item.gameObject);
                m_TimeSplitPool.Add(key, com);
            }
            com = m_TimeSplitPool[key];
            com.m_Txt_TimeSplit.text = curMessage.Content;
        }

        // Binding the last index in the buffer asks SupportManager for the next history page. The
        // overlay is shown only when that call returns true, and Update's timeout limits how long
        // it stays.
        if (index == (m_ChatDataList.Count - 1) && Manager<SupportManager>.Instance.GetNextHistroyPage())
        {
            ShowLoading(true);
        }
        
        return item;
    }

    #endregion
    #region 表情
    /// <summary>
    /// 显示或者关闭表情面板
    /// </summary>
    private void ShowEmojPanel(bool show)
    {
        // The grid is loaded with one cell per emoji glyph the first time, while the pool is still
        // empty.
        if (m_EmojiPool.Count <= 0) m_GRoll_Emoj.Load(Manager<ChatManager>.Instance.EmojiAsset.spriteGlyphTable.Count);
        // Only plays when the requested state differs from the tween's direction, so repeated open
        // or close calls do not restart the slide.
        if (show && m_EmojTweener.isBackwards)
        {
            m_EmojTweener.PlayForward();
        } else if (!show && !m_EmojTweener.isBackwards)
        {
            m_EmojTweener.PlayBackwards();
        }
    }

    /// <summary>
    /// 加载表情数据
    /// </summary>
    private void OnLoadEmoj(int index, GameObject obj)
    {
        // Wrappers are created once per cell object; recycled cells are only rebound with the new
        // index and the AddEmoj callback.
        var key = obj.GetInstanceID();
        if (!m_EmojiPool.ContainsKey(key))
        {
            var com = new Com_Emoji();
            com.InitGeneralObjects(obj);
            m_EmojiPool.Add(key, com);
        }

        m_EmojiPool[key].SetData(index, AddEmoj);
    }

    private void AddEmoj(string emoj)
    {
        // Appends at the end of the text and refocuses the field. The caret move is deferred one
        // frame so it happens after the field's activation instead of being overridden by it.
        m_ITxt_Input.text += emoj;
        m_ITxt_Input.Select();
        CommonUtils.DelayFrameDoAction(1, ()=>
        {
            m_ITxt_Input.MoveTextEnd(false); 
        });
    }
    #endregion

    #region 图片

    private void OnClickUploadImage()
    {
        // Opens the platform photo picker; the chosen path, or none, arrives in
        // OnSelectPhotoComplete.
        SDKManager.SelectPhoto(OnSelectPhotoComplete);
    }

    /// <summary>
    /// 选中图片回调
    /// </summary>
    private void OnSelectPhotoComplete(string filePath)
    {
        Debug.Log("你选择了一张图片：" + (filePath ?? "null"));
        // A null or empty path, as when the picker is cancelled, sends nothing.
        if (!string.IsNullOrEmpty(filePath))
        {
            Manager<SupportManager>.Instance.SendUploadImgMessage(filePath);
        }
    }

    /// <summary>
    /// Reads and decodes the file synchronously, then scales it to fit a 1334 by 750 area while
    /// keeping its aspect ratio. For example, a 2668 by 1000 image gives a width factor of 0.5 and
    /// a height factor of 0.75. The smaller, 0.5, is used, so it shows at 1334 by 500. Images
    /// within both limits keep scale 1.
    /// </summary>
    private void ShowImg(string fullPath)
    {
        if(string.IsNullOrEmpty(fullPath))return;
        var fileData = File.ReadAllBytes(fullPath);
        // 创建一个新的Texture2D对象
        m_Texture = new Texture2D(1, 1); // 创建一个默认的Texture2D对象，尺寸可以稍后调整
        // 使用Texture2D.LoadImage将字节数组解码为纹理数据
        m_Texture.LoadImage(fileData); // 将数据加载到Texture2D对象中
        m_Texture.Apply();
        
        Sprite sprite = Sprite.Create(m_Texture, new Rect(0, 0, m_Texture.width, m_Texture.height), new Vector2(0.5f, 0.5f));
        m_Img_ShowImage.sprite = sprite;
        m_Img_ShowImage.SetNativeSize();
        RectTransform rt = m_Img_ShowImage.transform.rectTransform();
        float size = 1;
        if (rt.rect.width > 1334f) size = 1334 / rt.rect.width;
        if (rt.rect.height > 750f)
        {
            float s = 750 / rt.rect.height;
            if (s < size) size = s;
        }
        rt.localScale = new Vector2(size, size);
        
        // The full-size view is a button, and clicking it calls CloseImagePanel.
        m_Btn_ShowImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the viewer and destroys its texture so each opened image does not keep native memory.
    /// </summary>
    private void CloseImagePanel()
    {
        m_Btn_ShowImg.gameObject.SetActive(false);
        UnityEngine.Object.Destroy(m_Texture);
        m_Texture = null;
    }

    private bool m_LoadingIsShowing = false;
    private float m_LoadingTime;
    /// <summary>
    /// The spinner and a page mask are shown and hidden together. m_LoadingTime is reset on both,
    /// so every ShowLoading(true) starts a fresh timeout window.
    /// </summary>
    private void ShowLoading(bool show)
    {
        m_Obj_Loading.SetActive(show);
        m_LoadingIsShowing = show;
        m_Btn_MaskPage.gameObject.SetActive(show);
        m_LoadingTime = 0;
    }

    #endregion
    
    #region clip bg

    /// <summary>
    /// Hides the clipboard preview and every part of it, returning it to its closed state.
    /// </summary>
    private void OnClickClipBg()
    {
        m_Obj_ShowClipbordImg.SetActive(false);
        m_Btn_SendClipImg.gameObject.SetActive(false);
        m_Btn_ClipImgSmall.gameObject.SetActive(false);
        m_Img_ClipbordImgBig.gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the small thumbnail for the full preview and the send button, and sizes it with the
    /// same 1334 by 750 fit as ShowImg. m_ClipTexture must already hold a texture.
    /// </summary>
    private void OnClickClipImgSmall()
    {
        m_Btn_SendClipImg.gameObject.SetActive(true);
        m_Btn_ClipImgSmall.gameObject.SetActive(false);

        Sprite sprite = Sprite.Create(m_ClipTexture, new Rect(0, 0, m_ClipTexture.width, m_ClipTexture.height), new Vector2(0.5f, 0.5f));
        m_Img_ClipbordImgBig.sprite = sprite;
        m_Img_ClipbordImgBig.SetNativeSize();
        RectTransform rt = m_Img_ClipbordImgBig.transform.rectTransform();
        float size = 1;
        if (rt.rect.width > 1334f) size = 1334 / rt.rect.width;
        if (rt.rect.height > 750f)
        {
            float s = 750 / rt.rect.height;
            if (s < size) size = s;
        }
        rt.localScale = new Vector2(size, size);
        m_Img_ClipbordImgBig.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uploads the stored clipboard bytes under the file name "temp.png", then closes the preview.
    /// </summary>
    private void OnClickSendClipImg()
    {
        Manager<SupportManager>.Instance.SendImage(m_Clipdata, "temp.png");
        OnClickClipBg();
    }
    #endregion

    #region 超时检测

    /// <summary>
    /// While a history load or the overlay is active, elapsed time accumulates. After more than 8
    /// seconds both flags are cleared and the overlay hidden, so this check stays idle until
    /// loading starts again.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (Manager<SupportManager>.Instance.m_LoadIngHistory || m_LoadingIsShowing)
        {
            m_LoadingTime += Timer.deltaTime;
            if (m_LoadingTime > 8)
            {
                Manager<SupportManager>.Instance.m_LoadIngHistory = false;
                m_LoadingIsShowing = false;
                ShowLoading(false);
            }
        }
    }

    #endregion
}
