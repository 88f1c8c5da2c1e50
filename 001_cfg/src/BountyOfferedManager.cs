using System.Collections.Generic;
using cfg.Other;
using Hotfix.Core;

/// <summary>
/// The royal bounty board (trust tasks) and the dungeon entry counts: sends their requests, opens
/// the bounty panel on the first reply and passes later replies on through OnEvent.
/// </summary>
public class BountyOfferedManager : Manager<BountyOfferedManager>
{
    public MEvent<OtherFunctionType, object> OnEvent;

    /// <summary>
    /// True from OpenBountyOffered until its reply has opened the panel.
    /// </summary>
    private bool m_OpenRequested;

    /// <summary>
    /// The dungeons offered at the entry panel, in table order.
    /// </summary>
    public List<DungeonEnterConfig> DungronInfo
    {
        get { return Manager<cfg.ConfigManager>.Instance.GetTbDungeonEnterConfig().DataList; }
    }

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<OtherFunctionType, object>.Create();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TRUST_FUNC, OnTrustCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_DUNGEON_ENTER_FUNC, OnDungeonEnterCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TRUST_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_DUNGEON_ENTER_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
    }

    /// <summary>
    /// Asks for the bounty board of the character uid; the reply opens BountyOfferedPanel.
    /// </summary>
    public void OpenBountyOffered(string uid)
    {
        m_OpenRequested = true;
        Proto_CS_Trust proto = new Proto_CS_Trust();
        proto.Type = "获取信息";
        proto.KUid = uid;
        SendBountyOfferedC2S(proto);
    }

    public void SendBountyOfferedC2S(Proto_CS_Trust proto)
    {
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRUST_FUNC, proto);
    }

    /// <summary>
    /// type is "获取数据" (counts), "次数进入" (enter) or "购买次数" (buy an attempt) for dungeon id.
    /// </summary>
    public void DungeonEnterC2S(string uid, string type, int id)
    {
        Proto_CS_DungeonEnter proto = new Proto_CS_DungeonEnter();
        proto.Type = type;
        proto.Id = id;
        proto.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_DUNGEON_ENTER_FUNC, proto);
    }

    private void OnTrustCallback(byte[] data)
    {
        Proto_SC_Trust msg = NetManager.ReadMsg<Proto_SC_Trust>(data);
        if (m_OpenRequested)
        {
            m_OpenRequested = false;
            BountyOfferedPanel panel = UIManager.GetUIPanel<BountyOfferedPanel>();
            if (panel.eUIState != EUIState.Open)
            {
                panel.Open(msg);
                return;
            }
        }
        OnEvent.Dispatch(OtherFunctionType.BountyOffered, msg);
    }

    private void OnDungeonEnterCallback(byte[] data)
    {
        Proto_SC_DungeonEnter msg = NetManager.ReadMsg<Proto_SC_DungeonEnter>(data);
        OnEvent.Dispatch(OtherFunctionType.DungeonEnter, msg);
    }
}
