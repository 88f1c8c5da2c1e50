using System.Collections.Generic;
using cfg.Other;
using UnityEngine;

/// <summary>
/// Recharges: the crystal and magic-core packs of the recharge table, the request for the payment
/// platforms that opens RechargeTipPanel, and the request for a payment link, which is opened in
/// the browser.
/// </summary>
public class RechargeManager : Manager<RechargeManager>
{
    /// <summary>
    /// Recharge table types of the crystal packs and of the magic-core packs.
    /// </summary>
    private const int COMMON_TYPE = 1;
    private const int MAGIC_CORE_TYPE = 3;

    /// <summary>
    /// The recharge last asked for; RechargeTipPanel opens only for the platform reply of its ID.
    /// </summary>
    public RechargeTip RechargeTipData;

    public List<RechargeConfig> CommonList;
    public List<RechargeConfig> MigicCoreCommonList;

    protected override void OnInit()
    {
        base.OnInit();
        CommonList = new List<RechargeConfig>();
        MigicCoreCommonList = new List<RechargeConfig>();
        foreach (RechargeConfig config in Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig().DataList)
        {
            if (config.Type == COMMON_TYPE)
            {
                CommonList.Add(config);
            }
            else if (config.Type == MAGIC_CORE_TYPE)
            {
                MigicCoreCommonList.Add(config);
            }
        }
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_RECHARGE_FUNC, OnRechargeCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_RECHARGE_FUNC);
        CommonList = null;
        MigicCoreCommonList = null;
    }

    /// <summary>
    /// Keeps tip and asks which payment platforms character uid may use for it.
    /// </summary>
    public void SendS2CGetPlats(string uid, RechargeTip tip)
    {
        RechargeTipData = tip;
        Send("获取平台", uid, tip.ID, "", 0);
    }

    /// <summary>
    /// As SendS2CGetPlats, for a magic-core pack.
    /// </summary>
    public void SendS2CGetPlatsMagicCore(string uid, RechargeTip tip)
    {
        RechargeTipData = tip;
        Send("获取魔核平台", uid, tip.ID, "", 0);
    }

    /// <summary>
    /// Asks for the payment link of recharge id on platform plat.
    /// </summary>
    public void SendC2SRecharge(string uid, string plat, int id)
    {
        Send("充值", uid, id, plat, 0);
    }

    /// <summary>
    /// Asks for the payment link of a magic-core recharge of money on platform plat.
    /// </summary>
    public void SendC2SRechargeMagicCore(string uid, string plat, int money)
    {
        Send("魔核充值", uid, RechargeTipData.ID, plat, money);
    }

    private void Send(string type, string uid, int id, string plat, int money)
    {
        Proto_CS_Recharge proto = new Proto_CS_Recharge();
        proto.Type = type;
        proto.Id = id;
        proto.Plat = plat;
        proto.Money = money;
        proto.KUid = uid;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_RECHARGE_FUNC, proto);
    }

    /// <summary>
    /// A platform list opens RechargeTipPanel; a payment link is shown there as a QR code with its
    /// order number (in the browser when the panel is closed); anything else is shown as a tip.
    /// </summary>
    private void OnRechargeCallback(byte[] data)
    {
        Proto_SC_Recharge msg = NetManager.ReadMsg<Proto_SC_Recharge>(data);
        RechargeTipPanel panel = UIManager.GetUIPanel<RechargeTipPanel>();
        if (msg.Plats.Count > 0)
        {
            panel.Open(msg.Id, new Dictionary<string, string>(msg.Plats));
        }
        else if (!string.IsNullOrEmpty(msg.Url) && panel.eUIState == EUIState.Open)
        {
            panel.ShowPayCode(msg.Url, msg.Order, msg.Msg);
        }
        else if (!string.IsNullOrEmpty(msg.Url))
        {
            Application.OpenURL(msg.Url);
        }
        else if (!string.IsNullOrEmpty(msg.Msg))
        {
            Manager<NotifyManager>.Instance.Tip(msg.Msg);
        }
    }
}
