/*
 * Routes family, trial, brawl and red packet replies to the family panel or to OnEvent, tagged by
 * FamilyEventType, and sends the matching requests. It also keeps a red packet record by id, which
 * the red packet handler and OnPlayerQuitFamily add to, remove from and clear. OnInit must run
 * first: it creates the event and the record and registers the four handlers. OnDestroy
 * unregisters them and sets both to null.
 */
using cfg;
using Hotfix.Core;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 家族管理器
/// </summary>
public class FamilyManager : Manager<FamilyManager>
{
    public MEvent<FamilyEventType, object> OnEvent;                 //家政事件
    /// <summary>
    /// Overwritten by every Open call, including with an empty id.
    /// </summary>
    public string LookFamilyId = "";                                //请求查看家族Id
    public Dictionary<int, Proto_RedPacket_Info> m_RedPacketRecord; //红包信息记录

    protected override void OnInit()
    {
        base.OnInit();

        OnEvent = MEvent<FamilyEventType, object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_FAMILY_FUNC, OnFamilyCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_FAMILY_BRAWL, OnFamilyBrawlCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_FAMILY_TRIAL, OnFamilyTrialCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_FAMILY_REDPACK, OnRedPacketCallback); //家族红包协议
        m_RedPacketRecord = new Dictionary<int, Proto_RedPacket_Info>();
    }

    protected override void OnDisConnect()
    {

    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_FAMILY_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_FAMILY_BRAWL);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_FAMILY_TRIAL);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_FAMILY_REDPACK);

        OnEvent.Destroy();
        OnEvent = null;

        m_RedPacketRecord.Clear();
        m_RedPacketRecord = null;
    }

    void OnFamilyCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Family>(data);
        var panel = UIManager.GetUIPanel<familyPanel>();

        // While the family panel is open the reply goes straight to it. Only when the panel is
        // closed is it dispatched as Normal.
        if (panel.eUIState != EUIState.CloseState)
        {
            panel.Open(msg);
        }
        else
        {
            OnEvent.Dispatch(FamilyEventType.Normal, msg);
        }
    }

    void OnFamilyTrialCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_FamilyTrial>(data);
        OnEvent.Dispatch(FamilyEventType.Trial, msg);
    }

    void OnFamilyBrawlCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_FamilyTrial>(data);
        OnEvent.Dispatch(FamilyEventType.Brawl, msg);
    }

    public void Open(string id = "")
    {
        LookFamilyId = id;
        // With no id, only the first list page is requested and the panel is not opened here. With
        // an id, the panel opens and LookFamilyId holds the family to look at.
        if (string.IsNullOrEmpty(id))
        {
            SendFamily("家族列表", 1);
            return;
        }
        var panel = UIManager.GetUIPanel<familyPanel>();
        panel.Open();
    }

    /// <summary>
    /// 发送家族协议消息
    /// </summary>
    /// <param name="nowpage">当前页码</param>
    /// <param name="code">家族角色密钥</param>
    public void SendFamily(string type, int nowpage = 0, string id = "", string code = "", string memo = "")
    {
        Proto_CS_Family msg = new Proto_CS_Family();
        msg.Type = type;
        msg.NowPage = nowpage;
        msg.Id = id;
        msg.Code = code;
        msg.Memo = memo;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_FAMILY_FUNC, msg);
    }

    /// <summary>
    /// 发送家族协议消息
    /// </summary>
    /// <param name="badge">家族图标</param>
    /// <param name="name">家族名字</param>
    /// <param name="memo">宗旨</param>
    public void SendFamily(string type, int badge, string name, string memo)
    {
        // Only the type and the create info are set; page, id, code and memo keep their defaults.
        Proto_CS_Family msg = new Proto_CS_Family();
        msg.Type = type;
        var CreateFamilyInfo = new Proto_CreateFamilyInfo();
        CreateFamilyInfo.Badge = badge;
        CreateFamilyInfo.Name = name;
        CreateFamilyInfo.Memo = memo;
        msg.CreateFamilyInfo = CreateFamilyInfo;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_FAMILY_FUNC, msg);
    }

    /// <summary>
    /// 发送祖魔试炼协议消息
    /// </summary>
    public void SendFamilyTrial(string type)
    {
        Proto_CS_FamilyTrial msg = new Proto_CS_FamilyTrial();
        msg.Type = type;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_FAMILY_TRIAL, msg);
    }

    public void SendFamilyBrawl(string type, string cdkey = "")
    {
        Proto_CS_FamilyBrawl msg = new Proto_CS_FamilyBrawl();
        msg.Cdkey = cdkey;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_FAMILY_BRAWL, msg);
    }

    /// <summary>
    /// 家族红包
    /// </summary>
    void OnRedPacketCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_FamilyRedPacket>(data);
        // Replies addressed to another uid are ignored entirely, and no event is sent.
        if (msg.KUid != PlayerDataHolder.MainPlayerUid)
        {
            return;
        }
        // New packets are added or overwritten by id, so a repeated id keeps the latest info.
        if (msg.Type == "新增红包") //增加一个红包到记录中
        {
            for (int i = 0; i < msg.RedPacketInfos.Count; i++)
            {
                Proto_RedPacket_Info tempRedPacket = msg.RedPacketInfos[i];
                m_RedPacketRecord[tempRedPacket.Id] = tempRedPacket;
            }
        }
        else if (msg.Type == "开启红包")  //前端记录中删除红包
        {
            // Open and gone messages use only the first entry in the list.
            Proto_RedPacket_Info tempRedPacket = msg.RedPacketInfos[0];
            m_RedPacketRecord.Remove(tempRedPacket.Id);
            OnEvent.Dispatch(FamilyEventType.RedPacket_Get, tempRedPacket);
        }
        else if (msg.Type == "红包没了")
        {
            Proto_RedPacket_Info tempRedPacket = msg.RedPacketInfos[0];
            m_RedPacketRecord.Remove(tempRedPacket.Id);
            // Over dispatches only the id, while Get dispatches the whole record.
            OnEvent.Dispatch(FamilyEventType.RedPacket_Over, tempRedPacket.Id);
        }
        // Every reply for the local player ends with a RedPacket event carrying null, whatever its
        // type.
        OnEvent.Dispatch(FamilyEventType.RedPacket, null);
    }
    //请求打开红包
    public void SendRedPacketMsg(int id)
    {
        Proto_CS_FamilyRedPacket msg = new Proto_CS_FamilyRedPacket();
        msg.Id = id;
        msg.Type = "开启红包";
        msg.KUid = PlayerDataHolder.MainPlayerUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_FAMILY_REDPACK, msg);
    }
    public void OnPlayerQuitFamily(string uid)
    {
        // The record is cleared only when the uid is the local player and their family name is
        // already empty.
        if (uid == PlayerDataHolder.MainPlayerUid && string.IsNullOrEmpty(PlayerDataHolder.playerData.familyName))
        {
            m_RedPacketRecord.Clear();
            OnEvent.Dispatch(FamilyEventType.RedPacket, null);
        }
    }
}
