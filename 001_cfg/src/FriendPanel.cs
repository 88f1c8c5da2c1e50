/*
 * Runs a four-page friend and chat panel: the left list shows message threads, contacts, friend
 * requests or the blacklist, and the right pane shows the chat with the selected entry plus an
 * input box and an emoji bar. OnShow creates the pools, sets up both LoopStaggeredGridViews and
 * hooks the page toggles. OnChangeUid sets m_Uid and fires the current page toggle, whose listener
 * fills FriendInfoList through OnChangePage. The friend list callback draws rows from
 * FriendInfoList, and the chat callback reads the selected entry's FriendMessage buffer.
 * selectFriendIndex, pageIndex and ChatManager.FriendNowId together hold the selection, and the
 * ChatManager and red-dot handlers rebuild from them.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;
using Hotfix.Core;

public class FriendPanel : UIPanel, IUIGeneral
{
    #region UIGeneral

    public const string RESPATH = "assets/res/prefabs/ui/panels/friendpanel/friendpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public Com_Mulit m_Com_Mulit;
    public CustomToggle m_Tog_NewMsg;
    public CustomToggle m_Tog_Contacts;
    public CustomToggle m_Tog_NewFriends;
    public CustomToggle m_Tog_BlackList;
    public ScrollRect m_URollv_FriendList;
    public GameObject m_Obj_ListEmpty;
    public TextMeshProUGUI m_Txt_EmptyListText;
    public Com_NameTitle m_Com_NameTitle;
    public GameObject m_Obj_ChatNotEmpty;
    public Com_LeftChatMessage m_Com_LeftChatMessage;
    public Com_RightChatMessage m_Com_RightChatMessage;
    public ScrollRect m_URollv_MsgList;
    public CustomButton m_Btn_Delete;
    public GameObject m_Obj_ChatEmpty;
    public TextMeshProUGUI m_Txt_Notice;
    public GameObject m_Obj_Input;
    public CustomButton m_Btn_Send;
    public TMP_InputField m_ITxt_Message;
    public CustomButton m_Btn_Emoji;
    public Com_ChatBottom m_Com_ChatBottom;
    public Com_Currency m_Currency;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // When the object has no ReferenceCollector, nothing is bound and every field keeps its
        // previous value.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Binds fields by position in ReferenceMap, so these slot numbers must match the order of the
    /// prefab's collector entries; a slot holding another type becomes null through the as cast.
    /// Slots 7, 15, 17, 18, 27 and 28 hold nested exports, and each is wrapped in a new Com_ object
    /// initialised from its own collector.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Btn_Close = objs[1] as CustomButton;
        m_Obj_TabList = objs[2] as GameObject;
        m_Tog_Tab_1 = objs[3] as CustomToggle;
        m_Tog_Tab_2 = objs[4] as CustomToggle;
        m_Tog_Tab_3 = objs[5] as CustomToggle;
        m_Tog_Tab_4 = objs[6] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((ReferenceCollector)(objs[7] as ExportUI));
        m_Tog_NewMsg = objs[8] as CustomToggle;
        m_Tog_Contacts = objs[9] as CustomToggle;
        m_Tog_NewFriends = objs[10] as CustomToggle;
        m_Tog_BlackList = objs[11] as CustomToggle;
        m_URollv_FriendList = objs[12] as ScrollRect;
        m_Obj_ListEmpty = objs[13] as GameObject;
        m_Txt_EmptyListText = objs[14] as TextMeshProUGUI;
        m_Com_NameTitle = new Com_NameTitle();
        m_Com_NameTitle.InitGeneralObjects((ReferenceCollector)(objs[15] as ExportUI));
        m_Obj_ChatNotEmpty = objs[16] as GameObject;
        m_Com_LeftChatMessage = new Com_LeftChatMessage();
        m_Com_LeftChatMessage.InitGeneralObjects((ReferenceCollector)(objs[17] as ExportUI));
        m_Com_RightChatMessage = new Com_RightChatMessage();
        m_Com_RightChatMessage.InitGeneralObjects((ReferenceCollector)(objs[18] as ExportUI));
        m_URollv_MsgList = objs[19] as ScrollRect;
        m_Btn_Delete = objs[20] as CustomButton;
        m_Obj_ChatEmpty = objs[21] as GameObject;
        m_Txt_Notice = objs[22] as TextMeshProUGUI;
        m_Obj_Input = objs[23] as GameObject;
        m_Btn_Send = objs[24] as CustomButton;
        m_ITxt_Message = objs[25] as TMP_InputField;
        m_Btn_Emoji = objs[26] as CustomButton;
        m_Com_ChatBottom = new Com_ChatBottom();
        m_Com_ChatBottom.InitGeneralObjects((ReferenceCollector)(objs[27] as ExportUI));
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects((ReferenceCollector)(objs[28] as ExportUI));
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Calls ClearGeneralObjects on the nested Com_ wrappers before dropping them, so it must
    /// follow InitGeneralObjects; otherwise those wrappers are still null here and the calls throw.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Tog_NewMsg = null;
        m_Tog_Contacts = null;
        m_Tog_NewFriends = null;
        m_Tog_BlackList = null;
        m_URollv_FriendList = null;
        m_Obj_ListEmpty = null;
        m_Txt_EmptyListText = null;
        m_Com_NameTitle.ClearGeneralObjects();
        m_Com_NameTitle = null;
        m_Obj_ChatNotEmpty = null;
        m_Com_LeftChatMessage.ClearGeneralObjects();
        m_Com_LeftChatMessage = null;
        m_Com_RightChatMessage.ClearGeneralObjects();
        m_Com_RightChatMessage = null;
        m_URollv_MsgList = null;
        m_Btn_Delete = null;
        m_Obj_ChatEmpty = null;
        m_Txt_Notice = null;
        m_Obj_Input = null;
        m_Btn_Send = null;
        m_ITxt_Message = null;
        m_Btn_Emoji = null;
        m_Com_ChatBottom.ClearGeneralObjects();
        m_Com_ChatBottom = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }

    #endregion

    // UI变量
    private LoopStaggeredGridView m_MessageLoopView;    //消息列表
    /// <summary>
    /// Both loop views share one layout: a single column with an item size of 300, set up in
    /// OnShow.
    /// </summary>
    private LoopStaggeredGridView m_FriendLoopView;     //好友列表
    /// <summary>
    /// Page toggles indexed as 0 messages, 1 contacts, 2 friend requests and 3 blacklist; pageIndex
    /// indexes this array.
    /// </summary>
    private Toggle[] pageTog;
    /// <summary>
    /// Uid chosen through Com_Mulit; the friend, message and red-dot lookups in this class are
    /// keyed by it.
    /// </summary>
    private string m_Uid;
    private int pageIndex;          //当前选页类型
    /// <summary>
    /// Shared by the emoji refresh scheduled in OnShow and the one-frame caret move from
    /// EmojiCallBack; each cancels any pending invoke before scheduling its own, and zero means
    /// none is pending.
    /// </summary>
    private int m_TimeId;            //定时器

    // 数据变量
    private List<FriendInfo> FriendInfoList;
    /// <summary>
    /// Holds a position in FriendInfoList, not a uid, so it goes stale whenever the list is rebuilt
    /// unless it is reset or recomputed.
    /// </summary>
    private int selectFriendIndex = -1;                                             //选择的好友，默认-1
    /// <summary>
    /// True only while OnClickFriend redraws the friend rows; it stops OnFriendScrollCallback from
    /// calling OnClickFriend again for the selected row, which would otherwise recurse.
    /// </summary>
    private bool m_RedrawingFriendRows;
    /// <summary>
    /// The pools are keyed by the list item's instance id, so each recycled item GameObject gets
    /// exactly one wrapper, created on first use and reused afterwards.
    /// </summary>
    private Dictionary<int, Com_FriendBtn> m_FriendBtnPool;
    private Dictionary<int, Com_RightChatMessage> m_RightMessagePool;               //玩家消息栏池
    private Dictionary<int, Com_LeftChatMessage> m_LeftMessagePool;                 //好友消息栏池

    private MEventHandle m_Event;
    private MEventHandle m_RedPointEvent;

    // 构造函数
    public FriendPanel() : base(EUILayer.MidBottom, EUIRepelType.None, EUIRepelType.CustomHide)
    {
        // Places the panel in the MainRight repel group; how that group behaves is decided by
        // UIPanel.
        customRepelGroupId = PanelRepelGroupType.MainRight;
    }

    // 打开函数
    private Proto_PlayerInfo m_OpenPlayer;

    /// <summary>
    /// Saves the player to jump to, which OnShow reads. A non-empty uid is written to
    /// PlayerDataHolder.SelectPlayerUid before the base Open runs.
    /// </summary>
    public void Open(Proto_PlayerInfo playerInfo = null, string uid = "")
    {
        m_OpenPlayer = playerInfo;
        if (!string.IsNullOrEmpty(uid))
        {
            PlayerDataHolder.SelectPlayerUid = uid;
        }
        base.Open();
    }

    // 页签初始化 --
    // 添加监听事件 --
    // 消息列表Loop组件 --
    // 好友列表长列表初始化 --
    // 打开标签监听器 --
    // 绑定事件 --
    // 表情输入界面初始化 --
    // 绑定输入框材质 --
    // 请求所有Talk信息 --
    protected override void OnShow()
    {
        // The list and pools are created fresh on each show and released in OnDestroy.
        FriendInfoList = new List<FriendInfo>();
        m_FriendBtnPool = new Dictionary<int, Com_FriendBtn>();
        m_RightMessagePool = new Dictionary<int, Com_RightChatMessage>();
        m_LeftMessagePool = new Dictionary<int, Com_LeftChatMessage>();

        m_Event = Manager<ChatManager>.Instance.OnEvent.Add(OnFriendEvent);
        Manager<ChatManager>.Instance.InputField = m_ITxt_Message;
        m_RedPointEvent = Manager<RedDotManager>.Instance.ChatRedPointEvent.Add(OnRedPointEvent);
        pageTog = new Toggle[4] {
            m_Tog_NewMsg, m_Tog_Contacts, m_Tog_NewFriends, m_Tog_BlackList
        };

        m_MessageLoopView = m_URollv_MsgList.GetComponent<LoopStaggeredGridView>();
        m_FriendLoopView = m_URollv_FriendList.GetComponent<LoopStaggeredGridView>();

        // The same layout object is passed to both loop views.
        var param = new GridViewLayoutParam();
        param.mPadding1 = 0;
        param.mPadding2 = 0;
        param.mColumnOrRowCount = 1;
        param.mItemWidthOrHeight = 300;
        m_MessageLoopView.InitListView(100, param, OnChatScrollCallback, null);
        m_FriendLoopView.InitListView(100, param, OnFriendScrollCallback, null);
        for (var i = 0; i < pageTog.Length; i++)
        {
            // Copies the loop variable so that each listener captures its own page number.
            var index = i;
            // Acts only when a toggle turns on. It sets the page, clears the selection, rebuilds
            // the list with the scroll reset, shows the no-selection pane and hides the emoji bar.
            pageTog[index].onValueChanged.AddListener(delegate (bool ison)
            {
                if (ison)
                {
                    pageIndex = index;
                    selectFriendIndex = -1;
                    OnChangePage(true);
                    SetRightState(2);
                    m_Com_ChatBottom.HideMe();
                }
            });
        }
        m_Btn_Delete.onClick.AddListener(ClearChatHistory);
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Send.onClick.AddListener(OnClickSend);
        m_Btn_Emoji.onClick.AddListener(OpenEmojiPanel);

        m_Com_ChatBottom.Init(new Vector2(m_Com_ChatBottom.collector.rectTransform().rect.position.x, 100), CHAT_PANEL_TYPE.FRIEND, EmojiCallBack);
        var assist = m_ITxt_Message.textComponent;
        if (assist != null)
        {
            Manager<ChatManager>.Instance.EmojiAsset = assist.spriteAsset;

            // Cancels any pending invoke first, so only one scheduled callback uses m_TimeId at a
            // time.
            if (m_TimeId != 0)
            {
                Timer.KillInvoke(m_TimeId);
            }
            m_TimeId = Timer.AddTimeInvoke(1, () =>
            {
                m_Com_ChatBottom.RefreshEmoji();
            });
        }

        // OnChangeUid, passed here as the callback, is where m_Uid is set and the page list gets
        // filled.
        m_Com_Mulit.Init(OnChangeUid, "", true);

        // 如果外面是打开的状态，比如点击了赞赏
        if (m_OpenPlayer != null)
        {
            // When a player was passed to Open, the panel goes straight to that player's chat on
            // the message page.
            JumpToMsgPage(m_OpenPlayer);
        }
    }

    protected override void OnDestroy()
    {
        // Resetting pageIndex to 0 means the next OnChangeUid fires the message-page toggle.
        selectFriendIndex = -1;
        pageIndex = 0;

        Manager<ChatManager>.Instance.OnEvent.Remove(m_Event);
        Manager<RedDotManager>.Instance.ChatRedPointEvent.Remove(m_RedPointEvent);
        m_Event = null;

        FriendInfoList.Clear();
        FriendInfoList = null;
        // Each pooled wrapper drops its references before its pool is released.
        foreach (var item in m_FriendBtnPool.Values)
        {
            item.ClearGeneralObjects();
        }
        m_FriendBtnPool.Clear();
        m_FriendBtnPool = null;

        foreach (var item in m_RightMessagePool.Values)
        {
            item.ClearGeneralObjects();
        }
        m_RightMessagePool.Clear();
        m_RightMessagePool = null;

        foreach (var item in m_LeftMessagePool.Values)
        {
            item.ClearGeneralObjects();
        }
        m_LeftMessagePool.Clear();
        m_LeftMessagePool = null;

        m_MessageLoopView = null;
        m_FriendLoopView = null;

        // Cancels any pending emoji refresh or caret move so that it cannot fire after the panel's
        // fields are gone.
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
        m_OpenPlayer = null;
    }

    // 切换了UID
    // 激活选项
    private void OnChangeUid(string uid)
    {
        // Switching uid clears FriendNowId, so no chat partner from the previous uid stays
        // selected. Invoking onValueChanged directly runs the page listener even when that toggle
        // is already on, which rebuilds the list for the new uid, and then the tab red dots are
        // recomputed.
        m_Uid = uid;
        m_Currency.SetUid(uid);
        Manager<ChatManager>.Instance.FriendNowId = "";
        m_Com_ChatBottom.Uid = uid;
        pageTog[pageIndex].onValueChanged.Invoke(true);
        OnRedPointEvent(CHAT_REDPOINT_TYPE.FRIEND);
    }

    private void OnChangePage(bool resetScrollPos)
    {
        var friendList = PlayerDataHolder.GetFriendInfoByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND);
        var friendAddList = PlayerDataHolder.GetFriendInfoByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_ADD);
        var blackList = PlayerDataHolder.GetFriendInfoByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_BLACKLIST);

        // Rebuilds FriendInfoList for the current page. On page 0 the order is: the newest sender
        // first (when it differs from the current partner), then the current partner, then the
        // remaining threads in dictionary order. Example: FriendNewId B, FriendNowId A, threads
        // {A, B, C} gives [B, A, C] with selectFriendIndex 1. If B were also the current partner,
        // the result would be [B, A, C] with index 0, since B is then added only once.
        switch (pageIndex)
        {
            // 消息
            case 0:
                FriendInfoList.Clear();

                var chatDic = Manager<ChatManager>.Instance.GetFriendMessageByUid(m_Uid);
                var lastFNewID = Manager<ChatManager>.Instance.FriendNewId;
                var nowChatPlayer = Manager<ChatManager>.Instance.FriendNowId;
                bool bManualAdd = false;

                if (!string.IsNullOrEmpty(lastFNewID) && lastFNewID != nowChatPlayer)
                {
                    if (chatDic.ContainsKey(lastFNewID))
                    {
                        FriendInfoList.Add(chatDic[lastFNewID]);
                        // FriendNewId is consumed once it has been pinned to the top, so later
                        // rebuilds do not keep moving that thread up.
                        Manager<ChatManager>.Instance.FriendNewId = "";
                        bManualAdd = true;
                    }
                }

                if (!string.IsNullOrEmpty(nowChatPlayer))
                {
                    // The current partner has no thread any more, for example after the history
                    // was cleared, so the selection is dropped and the pane shows the no-selection
                    // state.
                    if (!chatDic.ContainsKey(nowChatPlayer))
                    {
                        selectFriendIndex = -1;
                        Manager<ChatManager>.Instance.FriendNowId = "";
                        SetRightState(2);
                    }
                    else
                    {
                        // The current partner sits at index 1 when the newest sender was placed
                        // ahead of it, and at index 0 otherwise.
                        selectFriendIndex = bManualAdd ? 1 : 0;
                        FriendInfoList.Add(chatDic[nowChatPlayer]);
                    }
                }

                foreach (var item in chatDic)
                {
                    if (item.Key != nowChatPlayer && item.Key != lastFNewID)
                    {
                        FriendInfoList.Add(item.Value);
                    }
                }
                break;

            // 好友
            case 1:
                FriendInfoList.Clear();
                if (friendList.Count > 0)
                {

                    foreach (var item in friendList)
                    {
                        FriendInfoList.Add(item);
                    }

                    // Sorts ascending by player.Online through CompareTo; where online players end
                    // up depends on the values Online takes.
                    FriendInfoList.Sort((x, y) =>
                    {
                        return (x.player.Online.CompareTo(y.player.Online));
                    });
                }
                break;
            // 请求
            case 2:
                FriendInfoList.Clear();
                if (friendAddList.Count > 0)
                {
                    foreach (var item in friendAddList)
                    {
                        FriendInfoList.Add(item);
                    }
                }
                break;
            // 黑名单
            case 3:
                FriendInfoList.Clear();
                foreach (var item in blackList)
                {
                    FriendInfoList.Add(item);
                }
                break;
        }
        // Sets the item count before redrawing the visible rows; a count of zero shows the
        // empty-list placeholder.
        m_FriendLoopView.SetListItemCount(FriendInfoList.Count, resetScrollPos);
        m_FriendLoopView.RefreshAllShownItem();
        SetListEmpty(FriendInfoList.Count <= 0);
    }

    /// <summary>
    /// Returns null for out-of-range indexes or null entries. Otherwise it takes or creates the
    /// pooled wrapper, fills it with the entry, page, index and uid, and highlights the row when it
    /// matches selectFriendIndex. Drawing the selected row outside a redraw calls OnClickFriend,
    /// which reopens that row's chat after a page rebuild.
    /// </summary>
    private LoopStaggeredGridViewItem OnFriendScrollCallback(LoopStaggeredGridView loopView, int index)
    {
        LoopStaggeredGridViewItem item = null;
        if (index < 0 || index >= FriendInfoList.Count)
        {
            return null;
        }

        var info = FriendInfoList[index];
        if (info == null)
        {
            return null;
        }
        item = loopView.NewListViewItem("Com_FriendBtn");
        var key = item.GetInstanceID();
        Com_FriendBtn cfb;
        if (!m_FriendBtnPool.ContainsKey(key))
        {
            cfb = new Com_FriendBtn();
            cfb.InitGeneralObjects(item.gameObject);
            // A click on the row routes to OnClickFriend with the scroll reset; p is the index the
            // button passes back.
            cfb.SetAction((p) =>
            {
                OnClickFriend(p, true);
            });

            m_FriendBtnPool.Add(key, cfb);

            // Top-centre anchors and pivot are set only once, when the wrapper is first created
            // for this item.
            item.CachedRectTransform.anchorMin = new Vector2(0.5f, 1f);
            item.CachedRectTransform.anchorMax = new Vector2(0.5f, 1f);
            item.CachedRectTransform.pivot = new Vector2(0.5f, 1f);
        }
        cfb = m_FriendBtnPool[key];
        cfb.SetData(info, pageIndex, index, m_Uid);
        cfb.m_Obj_Select.SetActive(index == selectFriendIndex);
        if (index == selectFriendIndex && !m_RedrawingFriendRows)
        {
            OnClickFriend(index, true);
        }

        // 以防万一放在这里
        if (pageIndex == 0 || pageIndex == 1)
        {
            var bShow = (Manager<RedDotManager>.Instance.GetFriendRedDotByUid(m_Uid).ContainsKey(info.player.Uid));
            cfb.m_Obj_Dot.SetActive(bShow);
        }
        else
        {
            cfb.m_Obj_Dot.SetActive(false);
        }

        return item;
    }

    /// <summary>
    /// Draws one message from the selected entry's FriendMessage buffer and returns null when there
    /// is no valid selection or the index is out of range. Messages whose talk.Id equals m_Uid use
    /// the right-hand item with this player's data; all other messages use the left-hand item with
    /// the friend's player data.
    /// </summary>
    private LoopStaggeredGridViewItem OnChatScrollCallback(LoopStaggeredGridView loopView, int index)
    {
        LoopStaggeredGridViewItem item = null;
        if (selectFriendIndex < 0 || selectFriendIndex >= FriendInfoList.Count)
        {
            return null;
        }
        var mCircularBuffer = FriendInfoList[selectFriendIndex].FriendMessage;
        if (index < 0 || index >= mCircularBuffer.Count)
        {
            return null;
        }

        var info = mCircularBuffer.Get(index);
        if (info == null)
        {
            return null;
        }
        if (info.talk.Id == m_Uid)
        {
            item = loopView.NewListViewItem("Com_RightChatMessage");
            var key = item.GetInstanceID();
            Com_RightChatMessage crc;
            if (!m_RightMessagePool.ContainsKey(key))
            {
                crc = new Com_RightChatMessage();
                crc.InitGeneralObjects(item.gameObject);
                // Each new message item gets a non-clickable head and a fixed name colour, applied
                // only once per pooled item.
                crc.m_Com_PlayerHead.button.interactable = false;
                crc.m_Txt_Name.color = new Color32(162, 119, 81, 255);

                m_RightMessagePool.Add(key, crc);

                // Anchored across the bottom edge with a bottom pivot.
                item.CachedRectTransform.anchorMin = new Vector2(0, 0);
                item.CachedRectTransform.anchorMax = new Vector2(1, 0);
                item.CachedRectTransform.pivot = new Vector2(0.5f, 0);
            }
            crc = m_RightMessagePool[key];
            var player = PlayerDataHolder.GetPlayerFromUid(m_Uid);
            crc.SetData(info, index, player);
        }

        else
        {
            item = loopView.NewListViewItem("Com_LeftChatMessage");
            var key = item.GetInstanceID();
            Com_LeftChatMessage clc;
            if (!m_LeftMessagePool.ContainsKey(key))
            {
                clc = new Com_LeftChatMessage();
                clc.InitGeneralObjects(item.gameObject);
                clc.m_Com_PlayerHead.button.interactable = false;
                clc.m_Txt_Name.color = new Color32(162, 119, 81, 255);
                m_LeftMessagePool.Add(key, clc);

                item.CachedRectTransform.anchorMin = new Vector2(0, 0);
                item.CachedRectTransform.anchorMax = new Vector2(1, 0);
                item.CachedRectTransform.pivot = new Vector2(0.5f, 0);
            }
            clc = m_LeftMessagePool[key];
            var info2 = FriendInfoList[selectFriendIndex];
            clc.SetData(info, index, info2.player);
        }
        return item;
    }

    /// <summary>
    /// Type 0 means a partner is chosen but there is no history, type 1 means a chat with messages,
    /// and type 2 means nothing is selected. Types 0 and 1 read FriendInfoList[selectFriendIndex],
    /// so the index must be valid before they are used. Type 2 picks its hint text from the page
    /// and hides the input area.
    /// </summary>
    private void SetRightState(int type)
    {
        switch (type)
        {
            case 0:             // 无聊天记录
                m_Com_NameTitle.m_Txt_Name.text = FriendInfoList[selectFriendIndex].player.Name;
                m_Obj_ChatEmpty.SetActive(true);
                m_Txt_Notice.text = "  你们还没有聊天记录哦！！";
                m_Obj_ChatNotEmpty.SetActive(false);
                m_Obj_Input.SetActive(true);
                break;
            case 1:             // 聊天
                m_Com_NameTitle.m_Txt_Name.text = FriendInfoList[selectFriendIndex].player.Name;
                m_Obj_ChatEmpty.SetActive(false);
                m_Obj_ChatNotEmpty.SetActive(true);
                m_Obj_Input.SetActive(true);
                break;
            case 2:             // 无选择
                m_Com_NameTitle.m_Txt_Name.text = "";
                m_Obj_ChatEmpty.SetActive(true);
                if (pageIndex == 0 || pageIndex == 1)
                {
                    m_Txt_Notice.text = "  点击好友即可进行聊天！！";
                }
                else if (pageIndex == 2)
                {
                    m_Txt_Notice.text = "  点击同意通过请求！！";
                }
                else
                {
                    m_Txt_Notice.text = "  可移除黑名单成员！！";
                }
                m_Obj_ChatNotEmpty.SetActive(false);
                m_Obj_Input.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// A negative index is ignored. On page 0 it sets FriendNowId; an empty history shows state 0,
    /// and otherwise it removes the friend's unread dot, dispatches the red-dot event, fills the
    /// chat view and redraws the friend rows so the highlight moves. On page 1 it jumps to that
    /// player's thread. Pages 2 and 3 only record the index.
    /// </summary>
    private void OnClickFriend(int index, bool resetScrollPos)
    {
        if (index < 0)
        {
            return;
        }

        selectFriendIndex = index;
        switch (pageIndex)
        {
            case 0:
                var info = FriendInfoList[selectFriendIndex];
                Manager<ChatManager>.Instance.FriendNowId = info.player.Uid;
                if (info.FriendMessage.Count < 1)
                {
                    SetRightState(0);
                }
                else
                {
                    var chatDic = Manager<RedDotManager>.Instance.GetFriendRedDotByUid(m_Uid);
                    if (chatDic.ContainsKey(Manager<ChatManager>.Instance.FriendNowId))
                    {
                        chatDic.Remove(Manager<ChatManager>.Instance.FriendNowId);
                        // Dispatching makes OnRedPointEvent recompute the message-tab dot after
                        // the entry is removed.
                        Manager<RedDotManager>.Instance.ChatRedPointEvent.Dispatch(CHAT_REDPOINT_TYPE.FRIEND);
                    }
                    SetRightState(1);
                    m_MessageLoopView.SetListItemCount(info.FriendMessage.Count, resetScrollPos);
                    m_MessageLoopView.RefreshAllShownItem();
                    // The flag is cleared in finally, so a row callback that throws cannot leave
                    // the reentry guard stuck on.
                    m_RedrawingFriendRows = true;
                    try
                    {
                        m_FriendLoopView.RefreshAllShownItem();
                    }
                    finally
                    {
                        m_RedrawingFriendRows = false;
                    }
                }
                break;

            case 1:
                var info2 = FriendInfoList[selectFriendIndex];
                JumpToMsgPage(info2.player);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the current page but keeps the scroll position, which suits refreshes that are not
    /// driven by the user.
    /// </summary>
    private void RefreshFriendList()
    {
        OnChangePage(false);
    }

    /// <summary>
    /// Redraws the open chat only on the message page, where selectFriendIndex points to a thread.
    /// </summary>
    private void RefreshChat()
    {
        if (pageIndex == 0)
        {
            OnClickFriend(selectFriendIndex, false);
        }
    }

    private void OnFriendEvent(CHAT_TYPE_EVENT type, object obj)
    {
        if (type == CHAT_TYPE_EVENT.REFRESH_FIREND_LIST)
        {
            // The payload is a uid; refreshes meant for another uid are ignored.
            if ((string)obj != m_Uid)
            {
                return;
            }
            RefreshFriendList();
        }
        else if (type == CHAT_TYPE_EVENT.NEW_FRIEND_MESSAGE)
        {
            var dataList = obj as string[];
            // The partner is read before RefreshFriendList runs, because that rebuild can clear
            // FriendNowId when the partner's thread has disappeared.
            var nowChatPlayer = Manager<ChatManager>.Instance.FriendNowId;

            // Element 0 is compared with the panel's uid and element 1 with the current chat
            // partner. The list is rebuilt on the message and contact pages, and the chat is
            // redrawn only when the message comes from the open partner.
            if (dataList[0] == m_Uid && (pageIndex == 0 || pageIndex == 1))
            {
                RefreshFriendList();
                if (dataList[1] == nowChatPlayer)
                {
                    RefreshChat();
                }
            }
        }
        else if (type == CHAT_TYPE_EVENT.JUMP_TO_FRIEND_MSG)
        {
            // Stores the player as though it had been passed to Open and jumps to their thread.
            m_OpenPlayer = obj as Proto_PlayerInfo;
            JumpToMsgPage(m_OpenPlayer);
        }
    }

    /// <summary>
    /// Handles only the FRIEND type. The requests tab shows a dot when any friend request is
    /// pending, and the message tab shows one when RedDotManager lists any unread friend for this
    /// uid.
    /// </summary>
    private void OnRedPointEvent(CHAT_REDPOINT_TYPE type)
    {
        if (type == CHAT_REDPOINT_TYPE.FRIEND)
        {
            var bShow = PlayerDataHolder.GetFriendInfoByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_ADD).Count > 0;
            m_Tog_NewFriends.SetRedDot(bShow);

            var dic = Manager<RedDotManager>.Instance.GetFriendRedDotByUid(m_Uid);
            m_Tog_NewMsg.SetRedDot(dic.Count > 0);
        }
    }

    /// <summary>
    /// Needs a current partner who has a thread. After confirmation it empties the message buffer,
    /// removes the thread, clears and saves the stored messages, then fires the page toggle; that
    /// rebuilds the list, resets the selection to -1 and shows the no-selection pane. The confirm
    /// lambda keeps the partner and dictionary captured at the time of the click.
    /// </summary>
    private void ClearChatHistory()
    {
        var nowChatPlayer = Manager<ChatManager>.Instance.FriendNowId;
        if (string.IsNullOrEmpty(nowChatPlayer))
        {
            return;
        }
        var chatDic = Manager<ChatManager>.Instance.GetFriendMessageByUid(m_Uid);
        if (chatDic.ContainsKey(nowChatPlayer))
        {
            var info = chatDic[nowChatPlayer];
            Manager<NotifyManager>.Instance.ShowMessageBox("您确定要清空[" + info.player.Name + "]聊天记录吗？", "", () =>
            {
                info.FriendMessage.Clear();
                chatDic.Remove(nowChatPlayer);
                Manager<ChatDBServiceManager>.Instance.ClearFriendMessages(m_Uid, nowChatPlayer);

                // 保存数据
                Manager<ChatDBServiceManager>.Instance.SaveChatFriendByUid(m_Uid);
                pageTog[pageIndex].onValueChanged.Invoke(true);
            }, "清 空", "", MessageBoxType.Confirm, null);
        }
    }

    /// <summary>
    /// Whitespace-only input is not sent: a system message and a sound play and the field is
    /// cleared. Otherwise the text is sent for m_Uid, the field is cleared, the emoji bar's tween
    /// is played backwards and ChatManager's attached-server list is emptied.
    /// </summary>
    private void OnClickSend()
    {
        if (string.IsNullOrWhiteSpace(m_ITxt_Message.text))
        {
            var msg = "发送内容不能为空";
            Manager<ChatManager>.Instance.AddSystemMessage(msg);
            Singleton<AudioUtil>.Instance.PlaySE(218);
            m_ITxt_Message.text = string.Empty;
            return;
        }
        var inputStr = m_ITxt_Message.text;
        Manager<ChatManager>.Instance.SendFriendChatMessage(inputStr, m_Uid, true);
        m_ITxt_Message.text = string.Empty;
        m_Com_ChatBottom.BottomPanelTweener.PlayBackwards();

        Manager<ChatManager>.Instance.inputAttachServerList.Clear();
    }

    private void OpenEmojiPanel()
    {
        m_Com_ChatBottom.ShowBottom();
    }

    /// <summary>
    /// Appends the emoji text and focuses the field, then moves the caret to the end on the next
    /// frame, so the move happens after Select has taken effect.
    /// </summary>
    private void EmojiCallBack(string msg)
    {
        m_ITxt_Message.text += msg;
        m_ITxt_Message.Select();

        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
        }
        m_TimeId = Timer.AddFrameInvoke(1, OnFrameInputCallback);
    }

    private void OnFrameInputCallback()
    {
        // Clears its own id so that later checks of m_TimeId see no pending invoke.
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        m_ITxt_Message.MoveTextEnd(false);
    }

    // 跳转聊天消息
    private void JumpToMsgPage(Proto_PlayerInfo player)
    {
        // Switches to the message page. Setting isOn fires the listener only when the value
        // changes, so when page 0 is already active the listener is invoked directly. Either way
        // OnChangePage runs first, and the code below then replaces its list.
        if (pageIndex != 0)
        {
            pageTog[0].isOn = true;
        }
        else
        {
            pageTog[0].onValueChanged.Invoke(true);
        }
        // The target player goes first, as a new FriendInfo with no messages when there is no
        // thread yet, followed by every other thread. Example: threads {A, C} and a jump to B
        // gives [B, A, C]; B has no history, so OnClickFriend shows state 0.
        Manager<ChatManager>.Instance.FriendNowId = player.Uid;
        FriendInfoList.Clear();
        var chatDic = Manager<ChatManager>.Instance.GetFriendMessageByUid(m_Uid);
        if (!chatDic.ContainsKey(player.Uid))
        {
            var item = new FriendInfo();
            item.player = player;
            FriendInfoList.Add(item);
        }
        else
        {
            FriendInfoList.Add(chatDic[player.Uid]);
        }
        foreach (var item in chatDic)
        {
            if (item.Key != player.Uid)
            {
                FriendInfoList.Add(item.Value);
            }
        }
        selectFriendIndex = 0;
        // The list always holds at least the target player, so the empty placeholder is hidden
        // without checking the count.
        SetListEmpty(false);
        m_FriendLoopView.SetListItemCount(FriendInfoList.Count, true);
        m_FriendLoopView.RefreshAllShownItem();
        OnClickFriend(selectFriendIndex, true);
    }

    /// <summary>
    /// Shows or hides the placeholder. Its text depends on the page, and the contact and request
    /// pages share the same text.
    /// </summary>
    private void SetListEmpty(bool show)
    {
        m_Obj_ListEmpty.SetActive(show);
        if (show)
        {
            switch (pageIndex)
            {
                case 0:
                    m_Txt_EmptyListText.text = "您没有聊天记录";
                    break;
                case 1:
                case 2:
                    m_Txt_EmptyListText.text = "您还没有好友";
                    break;
                case 3:
                    m_Txt_EmptyListText.text = "暂时没有记录";
                    break;
            }
        }
    }
}
