using System;
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;

/// <summary>
/// Prompts to the player: short tips, message boxes (from the client or the game server), number
/// and name input, phone verification, purchase confirmation and the broadcast banner. Each opens
/// the panel that shows it.
/// </summary>
public class NotifyManager : Manager<NotifyManager>
{
    public MEvent<NOTIFY_TYPE_EVENT, object> OnEvent;

    /// <summary>
    /// Broadcasts waiting for the banner, the one shown at the head.
    /// </summary>
    public Queue<BroadcastMsg> BroadcastMsgs = new Queue<BroadcastMsg>();

    /// <summary>
    /// True while BroadcastPanel is showing the queue.
    /// </summary>
    public bool IsShowBroadcast;

    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<NOTIFY_TYPE_EVENT, object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, OnMessageBoxCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_BROADCAST_FUNC, OnBroadcastCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_BROADCAST_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
        BroadcastMsgs.Clear();
        IsShowBroadcast = false;
    }

    /// <summary>
    /// A short tip; no tip panel is part of this client, so it goes to the log.
    /// </summary>
    public void Tip(string message, bool isTop = true)
    {
        Debug.Log("[Tip] " + message);
    }

    /// <summary>
    /// Tells the player that the currency falls short of the amount needed.
    /// </summary>
    public void NotCurrencyTip(PROTO_CURRENCY currency, long need)
    {
        var config = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault((int)currency);
        Tip((config != null ? config.Name : currency.ToString()) + "不足", false);
    }

    public void ShowMessageBox(string content, string title = "", Action callback = null, string okText = "", string cancelText = "", MessageBoxType type = MessageBoxType.Confirm, Action cancelCallback = null)
    {
        var data = new MessageBoxData();
        data.msg = content;
        data.title = title;
        data._callback = callback;
        data.submitname = okText;
        data.cancelname = cancelText;
        data.type = type;
        data._cancelcallback = cancelCallback;
        UIManager.GetUIPanel<MessageBoxPanel>().Open(data, MessageNotify.Client);
    }

    public void ShowVerificationMessage(MessageCode type, string uid, string content, string title, string okText, string cancelText, Action<string> callback)
    {
        var data = new VerificationMessageData();
        data.type = type;
        data.m_Uid = uid;
        data.msgContent = content;
        data.winTitle = title;
        data.txtBtnSubmit = okText;
        data.txtBtnCancel = cancelText;
        data._callback = callback;
        UIManager.GetUIPanel<messageCodePanel>().Open(data);
    }

    public void ShowChangeName(string message, string title, string defaultName, Action<string> callback, ChangeNameData.ChangeNameType type = ChangeNameData.ChangeNameType.CustomName, string okText = "", string cancelText = "")
    {
        var data = new ChangeNameData();
        data.message = message;
        data.title = title;
        data.defaultname = defaultName;
        data._callback = callback;
        data.type = type;
        data.submitname = okText;
        data.cancelname = cancelText;
        UIManager.GetUIPanel<ChangeNamePanel>().Open(data);
    }

    public void ShowSelectNum(string message, string title, string numText, int maxNum, Action<int> callback, string okText = "", string cancelText = "", string defaultNum = "1")
    {
        var data = new SelectNumData();
        data.message = message;
        data.title = title;
        data.numtext = numText;
        data.maxItemNum = maxNum;
        data._callback = callback;
        data.submitname = okText;
        data.cancelname = cancelText;
        data.defaultnum = defaultNum;
        UIManager.GetUIPanel<SelectNumPanel>().Open(data);
    }

    public void ShowBuyItemPanel(string title, PROTO_CURRENCY currType, int currNum, int itemNum, Action callback, Proto_ItemData item = null, Proto_PetInfo pet = null)
    {
        var data = NewBuyItemData(title, currType, currNum, itemNum, callback);
        data.item = item;
        data.petInfo = pet;
        UIManager.GetUIPanel<BuyItemPanel>().Open(data);
    }

    public void ShowBuyItemPanel(PROTO_CURRENCY currType, int currNum, int itemNum, Action callback, Proto_AwardData award)
    {
        var data = NewBuyItemData("购买商品", currType, currNum, itemNum, callback);
        data.awardItem = award;
        UIManager.GetUIPanel<BuyItemPanel>().Open(data);
    }

    private BuyItemData NewBuyItemData(string title, PROTO_CURRENCY currType, int currNum, int itemNum, Action callback)
    {
        var data = new BuyItemData();
        data.title = title;
        data.currType = currType;
        data.currNum = currNum;
        data.itemNum = itemNum;
        data._callback = callback;
        data.submitname = "确 定";
        data.cancelname = "取 消";
        return data;
    }

    /// <summary>
    /// Queues a broadcast and shows the banner if it is not showing yet.
    /// </summary>
    public void BroadcastAdd(string talker, string message, int type, int count, int status)
    {
        var msg = new BroadcastMsg(talker, message, type, count, status);
        BroadcastMsgs.Enqueue(msg);
        if (!IsShowBroadcast)
        {
            IsShowBroadcast = true;
            UIManager.GetUIPanel<BroadcastPanel>().Open();
        }
        else
        {
            OnEvent.Dispatch(NOTIFY_TYPE_EVENT.BROADCAST_ADD, msg);
        }
    }

    /// <summary>
    /// A message box from the server: a shown box takes it over, else the box opens with it.
    /// </summary>
    private void OnMessageBoxCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_MessageBox>(data);
        var panel = UIManager.GetUIPanel<MessageBoxPanel>();
        if (panel.eUIState == EUIState.Open)
        {
            OnEvent.Dispatch(NOTIFY_TYPE_EVENT.NEW_MESSAGE, msg);
        }
        else if (!msg.Rfclose)
        {
            panel.Open(msg, MessageNotify.Server);
        }
    }

    /// <summary>
    /// A broadcast from the server: its speaker (highlighted as the preview shows it) and text join the banner's queue.
    /// </summary>
    private void OnBroadcastCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Broadcast>(data);
        BroadcastAdd(string.IsNullOrEmpty(msg.Talker) ? "" : "<color=#02d3d2>" + msg.Talker + "</color>", msg.Msg, msg.Type, msg.Count, 0);
    }

    /// <summary>
    /// Answers a server message box: operation 0 confirms with the chosen option, 1 cancels.
    /// </summary>
    public void SendMessageBox(string uid, string type, int operation, int select)
    {
        var proto = new Proto_CS_MessageBox();
        proto.KUid = uid;
        proto.Type = type;
        proto.Operation = operation;
        proto.Select = select;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, proto);
    }

    /// <summary>
    /// Sends a broadcast for the character to shout.
    /// </summary>
    public void SendBroadcast(string uid, string message)
    {
        var proto = new Proto_CS_Broadcast();
        proto.KUid = uid;
        proto.Msg = message;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_BROADCAST_FUNC, proto);
    }
}
