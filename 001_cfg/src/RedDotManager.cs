using System.Collections.Generic;
using Hotfix.Core;

/// <summary>
/// Red dots: the server's red point state of each character by kind (OnRedPointEvent with the uid
/// and the Proto_SC_RedPoint), unread friend chats and mail (ChatRedPointEvent).
/// </summary>
public class RedDotManager : Manager<RedDotManager>
{
    public MEvent<string, object> OnRedPointEvent;

    public MEvent<CHAT_REDPOINT_TYPE> ChatRedPointEvent;

    /// <summary>
    /// Pending mail by mail category.
    /// </summary>
    public Dictionary<int, List<string>> mailRedPointStatus = new Dictionary<int, List<string>>();

    private readonly Dictionary<string, Dictionary<PROTO_REDPOINT_TYPE, Proto_SC_RedPoint>> m_RedPoints = new Dictionary<string, Dictionary<PROTO_REDPOINT_TYPE, Proto_SC_RedPoint>>();
    private readonly Dictionary<string, Dictionary<string, int>> m_FriendRedDots = new Dictionary<string, Dictionary<string, int>>();

    protected override void OnInit()
    {
        base.OnInit();
        OnRedPointEvent = MEvent<string, object>.Create();
        ChatRedPointEvent = MEvent<CHAT_REDPOINT_TYPE>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_REDPOINT_FUNC, OnRedPointCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_REDPOINT_FUNC);
        OnRedPointEvent.Destroy();
        OnRedPointEvent = null;
        ChatRedPointEvent.Destroy();
        ChatRedPointEvent = null;
        m_RedPoints.Clear();
        m_FriendRedDots.Clear();
        mailRedPointStatus.Clear();
    }

    /// <summary>
    /// Keeps a red point the server sent and tells the panels.
    /// </summary>
    private void OnRedPointCallback(byte[] data)
    {
        var info = NetManager.ReadMsg<Proto_SC_RedPoint>(data);
        Dictionary<PROTO_REDPOINT_TYPE, Proto_SC_RedPoint> points;
        if (!m_RedPoints.TryGetValue(info.KUid, out points))
        {
            points = new Dictionary<PROTO_REDPOINT_TYPE, Proto_SC_RedPoint>();
            m_RedPoints.Add(info.KUid, points);
        }
        points[info.Type] = info;
        OnRedPointEvent.Dispatch(info.KUid, info);
    }

    /// <summary>
    /// The last red point of that kind for the character, or null.
    /// </summary>
    public Proto_SC_RedPoint GetRedPointInfoByType(PROTO_REDPOINT_TYPE type, string uid)
    {
        Dictionary<PROTO_REDPOINT_TYPE, Proto_SC_RedPoint> points;
        Proto_SC_RedPoint info;
        if (uid != null && m_RedPoints.TryGetValue(uid, out points) && points.TryGetValue(type, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>
    /// Friends with unread chats for the character: friend uid to unread count.
    /// </summary>
    public Dictionary<string, int> GetFriendRedDotByUid(string uid)
    {
        Dictionary<string, int> dots;
        if (!m_FriendRedDots.TryGetValue(uid ?? "", out dots))
        {
            dots = new Dictionary<string, int>();
            m_FriendRedDots.Add(uid ?? "", dots);
        }
        return dots;
    }

    /// <summary>
    /// True when the main character has an unread friend chat.
    /// </summary>
    public bool ShowFriendRedDot()
    {
        return GetFriendRedDotByUid(PlayerDataHolder.MainPlayerUid).Count > 0;
    }
}
