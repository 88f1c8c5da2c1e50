/*
 * Plays queued broadcast messages one after another in a high-layer panel. On show it subscribes
 * to the notify manager's event and takes the TextMove and LinkImageText components from the
 * message object. BroadcastShow then hands the head of the manager's BroadcastMsgs queue to
 * TextMove. When the move finishes, MoveOverCallBack removes that message and calls BroadcastShow
 * again, so the queue drains in order. Once the queue is empty, the panel clears IsShowBroadcast
 * and closes itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Hotfix;
using cfg;
using Hotfix.Core;

/// <summary>
/// Broadcastpanel
/// </summary>
public class BroadcastPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/broadcastpanel.prefab";
    public ReferenceCollector collector;

    public UnityEngine.UI.Image m_Img_Icon;
    public RectTransform m_Tran_Mask;
    public GameObject m_Obj_Message;
    
    TextMove textMove;
    LinkImageText m_BroadcastTxt;
    MEventHandle m_Mevent;
    
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(tmpCollector != null)
            InitGeneralObjects(tmpCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap is read by position: slot 0 must be the icon Image, 1 the mask
        // RectTransform and 2 the message GameObject. A slot holding another type becomes null
        // through the as cast.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        this.m_Img_Icon = objs[0] as UnityEngine.UI.Image;
        this.m_Tran_Mask = objs[1] as RectTransform;
        this.m_Obj_Message = objs[2] as UnityEngine.GameObject;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Img_Icon = null;
        this.m_Tran_Mask = null;
        this.m_Obj_Message = null;
    }

    public BroadcastPanel() : base(EUILayer.High, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    protected override void OnShow()
    {
        m_Mevent = Manager<NotifyManager>.Instance.OnEvent.Add(OnEvent);

        // These components must be fetched before BroadcastShow, which passes both to
        // InitTextMove.
        textMove = m_Obj_Message.GetComponent<TextMove>();
        m_BroadcastTxt = m_Obj_Message.GetComponent<LinkImageText>();
        BroadcastShow();
    }

    protected override void OnDestroy()
    {
        textMove = null;
        m_BroadcastTxt = null;

        Manager<NotifyManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
    }

    void OnEvent(NOTIFY_TYPE_EVENT type, object _obj)
    {
        if (type == NOTIFY_TYPE_EVENT.BROADCAST_ADD)
        {
            BroadcastShow();
        }
    }

    void BroadcastShow()
    {
        if (Manager<NotifyManager>.Instance.BroadcastMsgs.Count > 0)
        {
            // Peek leaves the message in the queue, and only MoveOverCallBack removes it. A
            // BROADCAST_ADD that arrives mid-scroll therefore passes the same head message to
            // InitTextMove again.
            BroadcastMsg msg = Manager<NotifyManager>.Instance.BroadcastMsgs.Peek();
            textMove.InitTextMove(msg, m_Tran_Mask, MoveOverCallBack, m_BroadcastTxt);
        }
        else
        {
            // IsShowBroadcast is reset only here, when nothing is left to show.
            Manager<NotifyManager>.Instance.IsShowBroadcast =  false;
            this.Close();
        }
    }

    void MoveOverCallBack()
    {
        Manager<NotifyManager>.Instance.BroadcastMsgs.Dequeue();
        BroadcastShow();
    }
}
