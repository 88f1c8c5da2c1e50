/*
 * Relays frame and title replies to OnEvent listeners as FRAME and TITLE events, without caching
 * them, and builds the matching requests. The handlers registered in OnInit dispatch on OnEvent,
 * and OnDestroy unregisters them before destroying it.
 */
using UnityEngine;
using GameUtil;
using Hotfix.Core;
public class SkinManager : Manager<SkinManager>
{
    public MEvent<SKIN_TYPE_EVENT, object> OnEvent;
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<SKIN_TYPE_EVENT, object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_FRAME_FUNC, OnFrameCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_TITLEEX_FUNC, OnTitleCallback);
    }

    protected override void OnDisConnect()
    {

    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_FRAME_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_TITLEEX_FUNC);
        OnEvent.Destroy();
        OnEvent = null;
    }

    private void OnTitleCallback(byte[] data)
    {
        // The reply is forwarded without checking its type, so listeners must tell the reply kinds
        // apart from the message itself.
        Proto_SC_TitleEx msg = NetManager.ReadMsg<Proto_SC_TitleEx>(data);
        OnEvent.Dispatch(SKIN_TYPE_EVENT.TITLE, msg);
    }

    private void OnFrameCallback(byte[] data)
    {
        Proto_SC_Frame msg = NetManager.ReadMsg<Proto_SC_Frame>(data);
        OnEvent.Dispatch(SKIN_TYPE_EVENT.FRAME, msg);
    }
    public string LookFamilyId = "";
    /// <summary>
    /// The title argument becomes the request type. Id 0 and an empty name are sent when the caller
    /// omits them.
    /// </summary>
    public void SendTitleEx(string title, string KUid, int id = 0, string name = "")
    {
        Proto_CS_TitleEx msgPtl = new Proto_CS_TitleEx();
        msgPtl.Type = title;
        msgPtl.Id = id;
        msgPtl.Name = name;
        msgPtl.KUid = KUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_TITLEEX_FUNC, msgPtl);
    }

    public void SendFrame(string title, string KUid, int id = 0)
    {
        Proto_CS_Frame msgPtl = new Proto_CS_Frame();
        msgPtl.Type = title;
        msgPtl.Id = id;
        msgPtl.KUid = KUid;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_FRAME_FUNC, msgPtl);
    }
}
