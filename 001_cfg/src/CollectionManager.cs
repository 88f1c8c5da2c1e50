/*
 * Connects the area protocol to the collection panel. OnInit creates the event and registers
 * OnAreaCallback, and OnDestroy unregisters it and destroys the event, so OnEvent is null
 * afterwards. Open checks the player's level against the configured open level, then sends a
 * "获取数据" request only while the panel is not closed. The reply comes back through OnAreaCallback.
 */
using cfg;
using cfg.Other;
using Hotfix.Core;
using System;
using UnityEngine;

/// <summary>
/// 采集管理器
/// </summary>
public class CollectionManager : Manager<CollectionManager>
{
    /// <summary>
    /// Carries every area reply the open panel does not take directly. It is created in OnInit and
    /// is null after OnDestroy.
    /// </summary>
    public MEvent<object> OnEvent;                                                  //采集事件
    public bool IsPutInBag = true;                                                  //标记优先放入背包

    protected override void OnInit()
    {
        base.OnInit();

        OnEvent = MEvent<object>.Create();

        NetManager.Instance.Register(LSSPROTO.LSSPROTO_AREA_FUNC, OnAreaCallback);
    }

    protected override void OnDisConnect()
    {

    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_AREA_FUNC);

        OnEvent.Destroy();
        OnEvent = null;
    }

    void OnAreaCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_AREA>(data);
        var panel = UIManager.GetUIPanel<CollectionPanel>();
        // A "获取数据" reply goes straight to the open panel with its uid. Any other type, or any
        // reply while the panel is closed, is dispatched on OnEvent instead.
        if (msg.Type == "获取数据" && panel.eUIState != EUIState.CloseState)
        {
            panel.Open(msg.KUid, msg);  //界面未关闭状态，直接刷新数据，保证界面弹出过程不会错过回调
        }
        else
        {
            OnEvent.Dispatch(msg);
        }
    }
    /// <summary>
    /// 协议请求
    /// </summary>
    public void SendArea(string title, string uid, int id = 0, int num = 0, int haveitemindex = -1, int flg = 0)
    {
        Proto_CS_Area msg = new Proto_CS_Area();
        msg.Type = title;
        msg.Id = id;
        msg.Num = num;
        msg.Haveitemindex = haveitemindex;
        msg.Flg = flg;
        msg.KUid = uid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_AREA_FUNC, msg);
    }
    /// <summary>
    /// 打开UI
    /// </summary>
    public void Open(string uid)
    {
        var playersData = PlayerDataHolder.playerData;
        var lvNeed = ConfigManager.Instance.GetTbAreaBaseConfig().OpenLevel;

        // Below the required level only a tip is shown and nothing is sent.
        if (playersData.level < lvNeed)
        {
            NotifyManager.Instance.Tip($"{lvNeed}级开启采集功能");
            return;
        }

        var panel = UIManager.GetUIPanel<CollectionPanel>();
        // When the panel is closed Open does nothing beyond the level check.
        if (panel.eUIState != EUIState.CloseState)
        {
            SendArea("获取数据", uid, 0, 0, -1, 0);
        }
    }
}
