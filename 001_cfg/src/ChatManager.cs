using System.Collections.Generic;
using System.Text.RegularExpressions;
using Hotfix.Core;
using TMPro;
using UnityEngine;

/// <summary>
/// Chat, friends and mail: sends talk (channels, GM commands, NPCs, friends), friend and mail
/// requests; keeps what the server sends back (channel messages and system notices for the chat
/// strip, friend chats, friend lists, mail) and each character's sent-message history, and tells
/// the panels through OnEvent.
/// </summary>
public class ChatManager : Manager<ChatManager>
{
    public MEvent<CHAT_TYPE_EVENT, object> OnEvent;

    /// <summary>
    /// Size of every message ring and history.
    /// </summary>
    public int MaxMessages = 100;

    /// <summary>
    /// Sprite assets of the emoji, item icons, pet icons and other icons shown inside text, with
    /// the sprite index of each icon name.
    /// </summary>
    public TMP_SpriteAsset EmojiAsset;
    public TMP_SpriteAsset ItemAsset;
    public TMP_SpriteAsset PetAsset;
    public TMP_SpriteAsset OtherAsset;
    public Dictionary<string, int> ItemAssetDic = new Dictionary<string, int>();
    public Dictionary<string, int> PetAssetDic = new Dictionary<string, int>();
    public Dictionary<string, int> OtherAssetDic = new Dictionary<string, int>();

    /// <summary>
    /// Bubble outline and text colours of each message frame id.
    /// </summary>
    public Dictionary<int, Color32> MessageFrameOutColors = new Dictionary<int, Color32>();
    public Dictionary<int, Color32> MessageFrameFontColors = new Dictionary<int, Color32>();

    /// <summary>
    /// Channel icon names (assets/res/art/ui/atlastex/chat/NAME.png) by channel; 8 is a stranger's
    /// private message.
    /// </summary>
    public string[] ChatBgImg = { "img_channel0", "img_channel1", "img_channel2", "img_channel3", "img_channel4", "img_channel5", "img_channel6", "img_channel7", "img_channel8" };

    /// <summary>
    /// The chat strip, and the input that the open bottom bar attaches to (the main chat's or the friend chat's), set by their panels.
    /// </summary>
    public RectTransform MiniChatPanel;
    public TMP_InputField InputField;

    /// <summary>
    /// Items and pets attached to the message being typed, in the order of their [names].
    /// </summary>
    public List<Proto_AttachServerInfo> inputAttachServerList = new List<Proto_AttachServerInfo>();

    /// <summary>
    /// The friend whose chat is open, and the friend who sent the last unread message.
    /// </summary>
    public string FriendNowId = "";
    public string FriendNewId = "";

    private readonly Dictionary<string, List<ChatMessageInfo>> m_Histories = new Dictionary<string, List<ChatMessageInfo>>();
    private readonly Dictionary<string, Dictionary<string, FriendInfo>> m_FriendChats = new Dictionary<string, Dictionary<string, FriendInfo>>();
    private readonly Dictionary<string, List<Proto_SC_MailInfo>> m_Mails = new Dictionary<string, List<Proto_SC_MailInfo>>();

    private const int MAIL_RED_DOT_KEY = 0;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<CHAT_TYPE_EVENT, object>.Create();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TALK_FUNC, OnTalkCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TOOLTIP_FUNC, OnToolTipCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_FRIEND_FUNC, OnFriendCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MAIL_FUNC, OnMailCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TALK_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TOOLTIP_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_FRIEND_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MAIL_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
        m_Histories.Clear();
        m_FriendChats.Clear();
        m_Mails.Clear();
    }

    #region send

    /// <summary>
    /// Sends msg on channel as character uid with the queued attachments; addHistory keeps it in
    /// the character's history.
    /// </summary>
    public void SendChatMessage(string msg, PROTO_CHANNEL_TYPE channel, string uid, bool addHistory = true)
    {
        Proto_CS_Talk proto = NewTalk(msg, channel, uid);
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TALK_FUNC, proto);
        if (addHistory)
        {
            AddHistory(msg, channel, uid);
        }
        inputAttachServerList.Clear();
    }

    /// <summary>
    /// Sends a private message from character uid to the friend whose chat is open.
    /// </summary>
    public void SendFriendChatMessage(string msg, string uid, bool addHistory)
    {
        if (string.IsNullOrEmpty(FriendNowId))
        {
            return;
        }
        Proto_CS_Talk proto = NewTalk(msg, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND, uid);
        proto.Touid = FriendNowId;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TALK_FUNC, proto);
        if (addHistory)
        {
            AddHistory(msg, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND, uid);
        }
    }

    /// <summary>
    /// Sends a history entry again on its channel.
    /// </summary>
    public void ProcessSendMessage(ChatMessageInfo info)
    {
        SendChatMessage(info.talk.Msg, info.talk.Channel, info.talk.KUid, false);
    }

    /// <summary>
    /// Sends a history entry again to the friend whose chat is open.
    /// </summary>
    public void SendFriendHistory(ChatMessageInfo info)
    {
        SendFriendChatMessage(info.talk.Msg, info.talk.KUid, false);
    }

    /// <summary>
    /// Says msg to the NPC objIndex.
    /// </summary>
    public void SendTalk(string msg, int objIndex)
    {
        Proto_CS_Talk proto = NewTalk(msg, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NONE, PlayerDataHolder.MainPlayerUid);
        proto.Type = "NPC";
        proto.Objindex = objIndex;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TALK_FUNC, proto);
    }

    /// <summary>
    /// Turns sprinting on (1) or off (0) for the main character.
    /// </summary>
    public void SendRun(int flag)
    {
        Proto_CS_Talk proto = NewTalk(flag.ToString(), PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_NONE, PlayerDataHolder.MainPlayerUid);
        proto.Type = "疾跑";
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TALK_FUNC, proto);
    }

    /// <summary>
    /// type is "添加好友", "同意好友", "删除好友" or "拉黑好友", about player targetUid, for character uid.
    /// </summary>
    public void ProcessSendFriend(string type, string targetUid, string uid)
    {
        Proto_CS_Friend proto = new Proto_CS_Friend();
        proto.Type = type;
        proto.Id = targetUid;
        proto.KUid = uid ?? "";
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_FRIEND_FUNC, proto);
    }

    /// <summary>
    /// type is "读取邮件", "领取邮件" or "删除邮件"; mail id "0" means all mail of character uid.
    /// </summary>
    public void ProcessSendMail(string type, string mailId, string uid)
    {
        Proto_CS_Mail proto = new Proto_CS_Mail();
        proto.Type = type;
        proto.Id = mailId;
        proto.KUid = uid ?? "";
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MAIL_FUNC, proto);
    }

    private Proto_CS_Talk NewTalk(string msg, PROTO_CHANNEL_TYPE channel, string uid)
    {
        Proto_CS_Talk proto = new Proto_CS_Talk();
        proto.Type = "聊天";
        proto.Msg = msg;
        proto.Channel = channel;
        proto.Attach.AddRange(inputAttachServerList);
        proto.KUid = uid ?? "";
        return proto;
    }

    #endregion

    #region data

    /// <summary>
    /// Messages character uid sent, oldest first.
    /// </summary>
    public List<ChatMessageInfo> GetHistoryByUid(string uid)
    {
        if (!m_Histories.TryGetValue(uid ?? "", out List<ChatMessageInfo> list))
        {
            list = new List<ChatMessageInfo>();
            m_Histories[uid ?? ""] = list;
        }
        return list;
    }

    /// <summary>
    /// Private chats of character uid by the other player's uid (those saved locally the first time).
    /// </summary>
    public Dictionary<string, FriendInfo> GetFriendMessageByUid(string uid)
    {
        if (!m_FriendChats.TryGetValue(uid ?? "", out Dictionary<string, FriendInfo> chats))
        {
            chats = new Dictionary<string, FriendInfo>();
            m_FriendChats[uid ?? ""] = chats;
            Manager<ChatDBServiceManager>.Instance.LoadChatFriendByUid(uid, chats);
        }
        return chats;
    }

    /// <summary>
    /// Mail of character uid, newest first.
    /// </summary>
    public List<Proto_SC_MailInfo> GetMailListByUID(string uid)
    {
        if (!m_Mails.TryGetValue(uid ?? "", out List<Proto_SC_MailInfo> list))
        {
            list = new List<Proto_SC_MailInfo>();
            m_Mails[uid ?? ""] = list;
        }
        return list;
    }

    /// <summary>
    /// Drops the unread-mail mark of character uid (it left the game).
    /// </summary>
    public void CleanMailRedDot(string uid)
    {
        foreach (List<string> uids in Manager<RedDotManager>.Instance.mailRedPointStatus.Values)
        {
            uids.Remove(uid);
        }
        Manager<RedDotManager>.Instance.ChatRedPointEvent.Dispatch(CHAT_REDPOINT_TYPE.MAIL);
    }

    /// <summary>
    /// Shows a local system notice in the chat strip.
    /// </summary>
    public void AddSystemMessage(string msg)
    {
        ChatMessageInfo info = new ChatMessageInfo();
        info.talk = new Proto_SC_TalkEx() { Msg = msg, Channel = PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM, Time = TimeManager.GetServerTime() };
        info.messagetype = 0;
        OnEvent.Dispatch(CHAT_TYPE_EVENT.MESSAGE_MIN_ADD, info);
    }

    /// <summary>
    /// The message text with its attached [names] highlighted as links to the attachment of their order (the link id
    /// the chat rows parse); type 1 (a line of the chat strip) also starts with the speaker's name as a link to the
    /// player ("privateChat").
    /// </summary>
    public string InitChatMessageColor(ChatMessageInfo info, int type)
    {
        int attach = 0;
        string text = Regex.Replace(info.talk.Msg ?? "", @"\[(.+?)\]", m => attach < info.talk.Attach.Count
            ? "<link=" + attach++ + "><color=#02d3d2>" + m.Value + "</color></link>"
            : "<color=#02d3d2>" + m.Value + "</color>");
        if (type == 1 && info.talk.Player != null && !string.IsNullOrEmpty(info.talk.Player.Name))
        {
            text = "<link=\"privateChat\"><color=#02d3d2>" + info.talk.Player.Name + "</color></link>：" + text;
        }
        return text;
    }

    private void AddHistory(string msg, PROTO_CHANNEL_TYPE channel, string uid)
    {
        List<ChatMessageInfo> history = GetHistoryByUid(uid);
        ChatMessageInfo info = new ChatMessageInfo();
        info.talk = new Proto_SC_TalkEx() { Msg = msg, Channel = channel, KUid = uid ?? "" };
        history.Add(info);
        if (history.Count > MaxMessages)
        {
            history.RemoveAt(0);
        }
        OnEvent.Dispatch(CHAT_TYPE_EVENT.HISTORY_RECORDED, uid);
    }

    #endregion

    #region receive

    /// <summary>
    /// A private message goes to the chat with the other player; any other message goes to the
    /// chat strip and makes its speaker talk on the map.
    /// </summary>
    private void OnTalkCallback(byte[] data)
    {
        Proto_SC_TalkEx msg = NetManager.ReadMsg<Proto_SC_TalkEx>(data);
        ChatMessageInfo info = new ChatMessageInfo();
        info.talk = msg;
        info.messagetype = 0;
        if (msg.Channel == PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_FRIEND)
        {
            AddFriendMessage(msg, info);
            return;
        }
        OnEvent.Dispatch(CHAT_TYPE_EVENT.MESSAGE_MIN_ADD, info);
        if (msg.Objindex != 0)
        {
            OnEvent.Dispatch(CHAT_TYPE_EVENT.CHARACTER_SPEAK, msg.Objindex);
        }
    }

    private void AddFriendMessage(Proto_SC_TalkEx msg, ChatMessageInfo info)
    {
        bool mine = msg.Player != null && msg.Player.Uid == msg.KUid;
        string other = mine ? msg.Toplayer?.Uid : msg.Player?.Uid;
        if (string.IsNullOrEmpty(other))
        {
            return;
        }
        Dictionary<string, FriendInfo> chats = GetFriendMessageByUid(msg.KUid);
        if (!chats.TryGetValue(other, out FriendInfo friend))
        {
            friend = new FriendInfo();
            friend.player = mine ? KnownPlayer(msg.KUid, other) : msg.Player;
            chats[other] = friend;
            if (string.IsNullOrEmpty(friend.player.Name))
            {
                // A stranger written to from the card: its card, asked for once, names the chat.
                PlayerDataHolder.initQueryCharacterInfo(other, null, player =>
                {
                    friend.player = player;
                    OnEvent.Dispatch(CHAT_TYPE_EVENT.REFRESH_FIREND_LIST, msg.KUid);
                });
            }
        }
        friend.FriendMessage.Add(info);
        Manager<ChatDBServiceManager>.Instance.SaveChatFriendByUid(msg.KUid);
        if (!mine && other != FriendNowId)
        {
            FriendNewId = other;
            Dictionary<string, int> dots = Manager<RedDotManager>.Instance.GetFriendRedDotByUid(msg.KUid);
            dots.TryGetValue(other, out int count);
            dots[other] = count + 1;
            Manager<RedDotManager>.Instance.ChatRedPointEvent.Dispatch(CHAT_REDPOINT_TYPE.FRIEND);
        }
        OnEvent.Dispatch(CHAT_TYPE_EVENT.NEW_FRIEND_MESSAGE, new string[] { msg.KUid, other });
    }

    /// <summary>
    /// The card of a player from the character's friend, request or black list, or a bare one with its uid.
    /// </summary>
    private static Proto_PlayerInfo KnownPlayer(string uid, string other)
    {
        foreach (FRIEND_INFO_TYPE type in new[] { FRIEND_INFO_TYPE.FRIEND, FRIEND_INFO_TYPE.FRIEND_ADD, FRIEND_INFO_TYPE.FRIEND_BLACKLIST })
        {
            FriendInfo known = PlayerDataHolder.GetFriendInfoByUid(uid, type).Find(f => f.player.Uid == other);
            if (known != null)
            {
                return known.player;
            }
        }
        return new Proto_PlayerInfo() { Uid = other };
    }

    /// <summary>
    /// A system notice (item, pet, money, experience, level) for the chat strip.
    /// </summary>
    private void OnToolTipCallback(byte[] data)
    {
        Proto_SC_ToolTip msg = NetManager.ReadMsg<Proto_SC_ToolTip>(data);
        ChatMessageInfo info = new ChatMessageInfo();
        info.tooltip = msg;
        info.messagetype = 1;
        info.talk = new Proto_SC_TalkEx() { Msg = msg.Message, Channel = PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM, KUid = msg.KUid, Time = TimeManager.GetServerTime() };
        OnEvent.Dispatch(CHAT_TYPE_EVENT.MESSAGE_MIN_ADD, info);
    }

    /// <summary>
    /// The friend, request and black lists of a character, replaced as a whole.
    /// </summary>
    private void OnFriendCallback(byte[] data)
    {
        Proto_SC_Friend msg = NetManager.ReadMsg<Proto_SC_Friend>(data);
        SetFriends(msg.KUid, FRIEND_INFO_TYPE.FRIEND, FRIEND_INFO_TYPE.FRIEND_INDEX, msg.Friends);
        SetFriends(msg.KUid, FRIEND_INFO_TYPE.FRIEND_ADD, FRIEND_INFO_TYPE.FRIEND_ADD_INDEX, msg.Adds);
        SetFriends(msg.KUid, FRIEND_INFO_TYPE.FRIEND_BLACKLIST, FRIEND_INFO_TYPE.FRIEND_BLACKLIST_INDEX, msg.Blacks);
        if (!string.IsNullOrEmpty(msg.Msg))
        {
            Manager<NotifyManager>.Instance.Tip(msg.Msg);
        }
        OnEvent.Dispatch(CHAT_TYPE_EVENT.REFRESH_FIREND_LIST, msg.KUid);
        Manager<RedDotManager>.Instance.ChatRedPointEvent.Dispatch(CHAT_REDPOINT_TYPE.FRIEND);
    }

    private static void SetFriends(string uid, FRIEND_INFO_TYPE type, FRIEND_INFO_TYPE indexType, IEnumerable<Proto_PlayerInfo> players)
    {
        List<FriendInfo> list = PlayerDataHolder.GetFriendInfoByUid(uid, type);
        Dictionary<string, int> indexes = PlayerDataHolder.GetFriendInfoIndexByUid(uid, indexType);
        list.Clear();
        indexes.Clear();
        foreach (Proto_PlayerInfo player in players)
        {
            indexes[player.Uid] = list.Count;
            list.Add(new FriendInfo() { player = player });
        }
    }

    /// <summary>
    /// "邮件列表" replaces the mail of the character, "删除邮件" removes one mail or all (id "0"),
    /// other replies replace the mail they carry.
    /// </summary>
    private void OnMailCallback(byte[] data)
    {
        Proto_SC_Mail msg = NetManager.ReadMsg<Proto_SC_Mail>(data);
        List<Proto_SC_MailInfo> mails = GetMailListByUID(msg.KUid);
        CHAT_TYPE_EVENT refresh = CHAT_TYPE_EVENT.REFRESH_MAIL_ALL;
        if (msg.Type == "邮件列表")
        {
            mails.Clear();
            mails.AddRange(msg.List);
        }
        else if (msg.Type == "删除邮件")
        {
            if (msg.Id == "0")
            {
                mails.Clear();
                mails.AddRange(msg.List);
                refresh = CHAT_TYPE_EVENT.REFRESH_MAIL_DELALL;
            }
            else
            {
                mails.RemoveAll(mail => mail.Id == msg.Id);
                refresh = CHAT_TYPE_EVENT.REFRESH_MAIL_DELONE;
            }
        }
        else
        {
            foreach (Proto_SC_MailInfo mail in msg.List)
            {
                int index = mails.FindIndex(old => old.Id == mail.Id);
                if (index >= 0)
                {
                    mails[index] = mail;
                }
            }
        }
        SetMailRedDot(msg.KUid, mails.Exists(mail => mail.Status == 0));
        OnEvent.Dispatch(refresh, msg.KUid);
    }

    private void SetMailRedDot(string uid, bool unread)
    {
        var status = Manager<RedDotManager>.Instance.mailRedPointStatus;
        if (!status.TryGetValue(MAIL_RED_DOT_KEY, out List<string> uids))
        {
            uids = new List<string>();
            status[MAIL_RED_DOT_KEY] = uids;
        }
        uids.Remove(uid);
        if (unread)
        {
            uids.Add(uid);
        }
        Manager<RedDotManager>.Instance.ChatRedPointEvent.Dispatch(CHAT_REDPOINT_TYPE.MAIL);
    }

    #endregion
}
