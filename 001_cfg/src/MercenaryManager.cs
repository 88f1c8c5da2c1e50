/*
 * Fetches companion mercenary data. Open clears the cached portrait reply and requests portraits;
 * the first portrait reply is cached in headData and leads to a request for the first mercenary's
 * details. Replies not used that way go to the mercenary panel when it is not disabled, and
 * otherwise out through OnEvent.
 */
using Hotfix.Core;
using System;

public class MercenaryManager : Manager<MercenaryManager>
{
    public MEvent<object> OnEvent = null;
    /// <summary>
    /// Null means the next portrait reply is taken as the first one and cached.
    /// </summary>
    public Proto_SC_Accompany headData = null;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_ACCOMPANY_FUNC, OnAccompanyCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_ACCOMPANY_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
        headData = null;
    }

    /// <summary>
    /// 同伴佣兵回调
    /// </summary>
    private void OnAccompanyCallback(byte[] data)
    {
        Proto_SC_Accompany info = NetManager.ReadMsg<Proto_SC_Accompany>(data);
        // The first portrait reply is cached and the first entry is requested. An empty
        // HeadInfoList is passed straight to the panel.
        if (headData == null && info.Type == "头像数据")
        {
            headData = info;
            if (info.HeadInfoList.Count > 0)
            {
                SendMercenary("佣兵数据", info.HeadInfoList[0].Id);
                return;
            }
        }
        mercenaryPanel panel = UIManager.GetUIPanel<mercenaryPanel>();
        if (panel.eUIState != EUIState.Disable)
        {
            panel.Open(info);
        }
        else
        {
            OnEvent.Dispatch(info);
        }
    }

    /// <summary>
    /// 初始化,打开界面
    /// </summary>
    public void Open()
    {
        // Cleared first, so every Open repeats the portrait-then-details sequence.
        headData = null;
        SendMercenary("头像数据");
    }

    /// <summary>
    /// id defaults to 0, which the portrait request sends.
    /// </summary>
    public void SendMercenary(string type, int id = 0)
    {
        Proto_CS_Accompany proto = new Proto_CS_Accompany();
        proto.Type = type;
        proto.Id = id;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_ACCOMPANY_FUNC, proto);
    }
}
