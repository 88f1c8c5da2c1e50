/*
 * Relays trade messages between the server and the trade screen through one registered handler. A
 * trade request addressed to the main player becomes an ApplyInfo whose action replies with a
 * start message and the requester's Cdkey. Other message types either open the trade panel or,
 * while it is already open, go out through OnEvent. Open and SendTradeMessage build the outgoing
 * requests.
 */
using System;
using Hotfix.Core;
using UnityEngine;

public class TradeManager : Manager<TradeManager>
{

    public MEvent<object> OnEvent;


    protected override void OnInit()
    {
        base.OnInit();

        OnEvent = MEvent<object>.Create();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TRADE_FUNC, OnTradeCallback);
    }
    protected override void OnDisConnect()
    {
        
    }
    protected override void OnDestroy()
    {

        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TRADE_FUNC);
    }

 
    private void OnTradeCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Trade>(data, null);

        if (msg.Type == "请求交易")
        {
            // Requests whose KUid isn't the main player's are ignored.
            if (msg.KUid!= PlayerDataHolder.MainPlayerUid)
            {
                return;
            }
            ApplyInfo applyInfo = new ApplyInfo(msg.Role, APPLY_TYPE.TRADE, () =>
            {
                SendTradeMessage("开始交易", msg.Cdkey);
            },
            null);

            Manager<RoleManager>.Instance.OnEvent.Dispatch(ROLE_TYPE_EVENT.APPLY_INFO, applyInfo);
        }
        else
        {
            var panel = UIManager.GetUIPanel<PlayerTradePanel>();
            if (panel.eUIState != EUIState.Open)
            {
                if (msg.Type == "开始交易" && msg.KUid==PlayerDataHolder.MainPlayerUid)// 组队回执会返回其他人的包 需要过滤
                {
                    panel.Open(msg);
                }
                
            }
            else
            {
                // While the panel is open, every non-request message goes to OnEvent listeners
                // without a KUid check.
                OnEvent.Dispatch(msg);
            }
        }
    }

    #region send
    /// <summary>
    /// Only sends the request; the panel opens later, when a start message for the main player
    /// arrives.
    /// </summary>
    public void Open(string id)
    {
        var info = new Proto_CS_Trade();
        info.Type = "请求交易";
        info.Id = id;
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, info);
    }
    public void SendTradeMessage(string type,string cdKey)
    {
        var info = new Proto_CS_Trade()
        {
            Type = type,
            Id = cdKey,
        };

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TRADE_FUNC, info);
    }
    #endregion


}
