/*
 * Shows a dialog for buying vigor for one role, built from the uid and vigor reply passed to Open.
 * OnShow subscribes to role events, wires the buttons and fills the card amount, message and
 * crystal cost through OnRefresh. A vigor update event fills them again. Confirm sends a vigor
 * purchase request for the stored uid and closes at once without waiting for a reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Hotfix;
using DG.Tweening;
using cfg;
using cfg.Currency;
using Hotfix.Core;

/// <summary>
/// Buyvigorpanel
/// </summary>
public class buyVigorPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/buyvigorpanel.prefab";
    public ReferenceCollector collector;

    public CustomButton m_Btn_Bg;
    public Com_Money m_Com_Card;
    public Com_Money m_Com_Need;
    public TextMeshProUGUI m_Txt_Content;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public CustomButton m_Btn_Cancel;
    public CustomButton m_Btn_Confirm;

    MEventHandle m_MEventHandle;
    Proto_SC_Vigor m_Info;
    string m_Uid;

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
        UnityEngine.Object[] objs = collector.ReferenceMap;
        // ReferenceMap is read by position. Slots 1 and 2 are wrapped in new Com_Money objects,
        // which ClearGeneralObjects clears.
        this.m_Btn_Bg = objs[0] as CustomButton;
        this.m_Com_Card = new Com_Money();
        this.m_Com_Card.InitGeneralObjects(objs[1] as ExportUI);
        this.m_Com_Need = new Com_Money();
        this.m_Com_Need.InitGeneralObjects(objs[2] as ExportUI);
        this.m_Txt_Content = objs[3] as TMPro.TextMeshProUGUI;
        this.m_Txt_Title = objs[4] as TMPro.TextMeshProUGUI;
        this.m_Btn_Close = objs[5] as CustomButton;
        this.m_Btn_Cancel = objs[6] as CustomButton;
        this.m_Btn_Confirm = objs[7] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Bg = null;
        this.m_Com_Card.ClearGeneralObjects();
        this.m_Com_Card = null;
        this.m_Com_Need.ClearGeneralObjects();
        this.m_Com_Need = null;
        this.m_Txt_Content = null;
        this.m_Txt_Title = null;
        this.m_Btn_Close = null;
        this.m_Btn_Cancel = null;
        this.m_Btn_Confirm = null;
    }

    public buyVigorPanel() : base(EUILayer.Top, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    /// <summary>
    /// Callers must use this overload, because OnShow reads m_Info and m_Uid without checks.
    /// </summary>
    public void Open(string uid, Proto_SC_Vigor _info)
    {
        m_Info = _info;
        m_Uid = uid;
        base.Open();
    }

    protected override void OnShow()
    {
        m_MEventHandle = Manager<RoleManager>.Instance.OnEvent.Add(OnEvent);

        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Confirm.onClick.AddListener(()=> { 
            // The request carries only the type literal and the stored uid; the crystal cost shown
            // is not sent.
            Proto_CS_Vigor data = new Proto_CS_Vigor();
            data.Type = "购买活力";
            data.KUid = m_Uid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_VIGOR_FUNC, data);

            this.Close();
        });
        m_Btn_Cancel.onClick.AddListener(()=> {
            this.Close();
        });

        OnRefresh();
    }

    void OnRefresh()
    {
        // The card row shows m_Info.Vigor, and the need row shows m_Info.Crystal under the crystal
        // currency.
        m_Com_Card.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CARD, m_Info.Vigor, false);
        m_Txt_Content.text=m_Info.Message;
        m_Com_Need.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, m_Info.Crystal);
    }

    protected override void OnDestroy()
    {
        // The handle saved in OnShow is removed here, so each show subscribes exactly once.
        Manager<RoleManager>.Instance.OnEvent.Remove(m_MEventHandle);
        m_MEventHandle = null;
        m_Info = null;
        m_Uid = "";
    }

    void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if(type == ROLE_TYPE_EVENT.ROLE_VIGOR_UPDATE)
        {
            // OnRefresh reads the fields of the m_Info object given to Open again; the event
            // payload is not used.
            OnRefresh();
        }
    }
}
