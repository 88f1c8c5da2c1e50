/*
 * Shows two timers for one player's area: a card time built from the player's vigor, and a
 * duration from the area data. Open stores the uid and area data. OnShow wires the buttons and
 * subscribes to CollectionManager events and PlayerDataHolder changes, then draws once. Area
 * events and data changes for other uids are ignored. OnDestroy removes both subscriptions.
 */
using Google.Protobuf.Collections;
using Hotfix.Core;
using Hotfix.GUI;
using Hotfix.UI;
using Moli;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CollectTimePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/collecttimepanel.prefab";

    /// <summary>
    /// Fields are filled from ReferenceMap by fixed index, so the prefab's reference order must
    /// match InitGeneralObjects.
    /// </summary>
    public ReferenceCollector collector;
    public CustomButton m_Btn_Bg;
    public TextMeshProUGUI m_Txt_Content;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_CardTime;
    public TextMeshProUGUI m_Txt_Time;
    public TextMeshProUGUI m_Txt_Describe;
    public CustomButton m_Btn_Add1;
    public CustomButton m_Btn_Add3;

    /// <summary>
    /// Both event handlers compare incoming uids against this and skip other players.
    /// </summary>
    string m_Uid;
    Proto_SC_AREA m_Info;
    /// <summary>
    /// Kept so OnDestroy can remove exactly the subscription made in OnShow.
    /// </summary>
    MEventHandle m_EventHandle;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // A GameObject without a ReferenceCollector leaves every field unassigned instead of
        // failing here.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }
    
    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        // Each cast throws if its slot holds another type, so reordering the prefab's references
        // breaks this method.
        m_Btn_Bg = (CustomButton)objs[0];
        m_Txt_Content = (TextMeshProUGUI)objs[1];
        m_Txt_Title = (TextMeshProUGUI)objs[2];
        m_Btn_Close = (CustomButton)objs[3];
        m_Txt_CardTime = (TextMeshProUGUI)objs[4];
        m_Txt_Time = (TextMeshProUGUI)objs[5];
        m_Txt_Describe = (TextMeshProUGUI)objs[6];
        m_Btn_Add1 = (CustomButton)objs[7];
        m_Btn_Add3 = (CustomButton)objs[8];
    }

    /// <summary>
    /// 清理统一获取的组件方式
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;

        m_Btn_Bg = null;
        m_Txt_Content = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Txt_CardTime = null;
        m_Txt_Time = null;
        m_Txt_Describe = null;
        m_Btn_Add1 = null;
        m_Btn_Add3 = null;
    }

    public CollectTimePanel():
        base(EUILayer.Panel, 
            EUIRepelType.Default, 
            EUIRepelType.Default, 0)
    {
    }

    public void Open(string uid, Proto_SC_AREA info)
    {
        // RefreshUI reads both fields when the panel shows, so they are set before opening.
        m_Uid = uid;
        m_Info = info;
        Open();
    }

    protected override void OnShow()
    {
        m_EventHandle = Manager<CollectionManager>.Instance.OnEvent.Add(OnEvent);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Add1.onClick.AddListener(OnClick1);
        m_Btn_Add3.onClick.AddListener(OnClick3);
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;

        RefreshUI();
    }

    protected override void OnDestroy()
    {
        m_Uid = "";
        // The static PlayerDataHolder event would otherwise keep this instance reachable and keep
        // calling RefreshUI after its widgets are gone.
        Manager<CollectionManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
    }

    void OnEvent(object _obj)
    {
        Proto_SC_AREA info = (Proto_SC_AREA)_obj;
        if (info.KUid != m_Uid)
        {
            return;
        }
        m_Info = info;
        RefreshUI();
    }

    void RefreshUI()
    {
        int between = PlayerDataHolder.GetPlayerFromUid(m_Uid).vigor;
        // Vigor is split by 60 into two padded fields; for example 125 gives "02:05", and 6000 or
        // more gives three digits in the first field.
        m_Txt_CardTime.text = string.Format("{0:D2}:{1:D2}", between / 60, between % 60);
        // Info.Time is read as seconds, and the seconds part is never shown. For example 90061
        // seconds is 1 day 01:01 and takes the branch with the day count, while 3661 shows as
        // "01:01".
        var time = new TimeSpan(0, 0, m_Info.Time);
        if (time.Days > 0)
        {
            m_Txt_Time.text = string.Format("{0}天{1:D2}:{2:D2}", time.Days, time.Hours, time.Minutes);
        }
        else 
        {
            m_Txt_Time.text = string.Format("{0:D2}:{1:D2}", time.Hours, time.Minutes);
        }
    }

    void OnPlayerDataChanged(string uid)
    {
        if(uid == m_Uid)
            RefreshUI();
    }

    void OnClick1()
    {
        // Differs from OnClick3 only in the amount argument, 3600 against 10800. The display
        // changes only when a matching area event or player change arrives.
        Manager<CollectionManager>.Instance.SendArea("增加工时", m_Uid, 0, 3600, -1, 0);
    }

    void OnClick3()
    {
        Manager<CollectionManager>.Instance.SendArea("增加工时", m_Uid, 0, 10800, -1, 0);
    }
}
