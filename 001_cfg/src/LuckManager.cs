/*
 * Sends luck requests: Open asks for the list using the type string "列表信息", and SendLuck wraps a
 * type, index and count (both 0 by default) into one message. The reply handler is registered in
 * OnInit and removed in OnDestroy, together with the lifetime of OnEvent.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Hotfix.Core;
using System;

public class LuckManager : Manager<LuckManager>
{
    public MEvent<object> OnEvent = null;
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_LUCK_FUNC, OnLuckCallback);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_LUCK_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
    }

    private void OnLuckCallback(byte[] data)
    {
    }

    public void Open()
    {
        SendLuck("列表信息");
    }

    public void SendLuck(string type, int index = 0, int num = 0)
    {
        Proto_CS_Luck proto = new Proto_CS_Luck();
        proto.Type = type;
        proto.Index = index;
        proto.Num = num;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_LUCK_FUNC, proto);
    }
}
