/*
 * Shows a red packet in two states: unopened, with a notice naming the sender, then opened, with
 * the player's own amount and a scrolling list of recipients. Open(info) stores the packet before
 * Open() shows the panel, so OnShow can read it. Clicking sends a request through FamilyManager,
 * and the panel listens to that manager's events, matching them to the shown packet by Id.
 * Recipient rows are cloned from a template row and pooled by index until the panel is destroyed.
 */
using Hotfix.Core;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RedPacketPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/redpacketpanel/redpacketpanel.prefab";
    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;
    public Button m_Btn_Bg;
    public GameObject m_Obj_NotOpen;
    public TextMeshProUGUI m_Txt_Notice;
    public CustomButton m_Btn_Open;
    public GameObject m_Obj_Open;
    public GameObject m_Obj_Get;
    public TextMeshProUGUI m_Txt_SelfGetNum;
    public ScrollRect m_URollv_Member;
    public Com_Member m_Com_Member;
    public GameObject m_Obj_NotGet;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
        {
            InitGeneralObjects(reference);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Bg = objs[0] as Button;
        m_Obj_NotOpen = objs[1] as GameObject;
        m_Txt_Notice = objs[2] as TextMeshProUGUI;
        m_Btn_Open = objs[3] as CustomButton;
        m_Obj_Open = objs[4] as GameObject;
        m_Obj_Get = objs[5] as GameObject;
        m_Txt_SelfGetNum = objs[6] as TextMeshProUGUI;
        m_URollv_Member = objs[7] as ScrollRect;
        // The template row is built from slot 8, and ShowResult clones its GameObject for each
        // recipient row.
        m_Com_Member = new Com_Member();
        m_Com_Member.InitGeneralObjects(objs[8] as ExportUI);
        m_Obj_NotGet = objs[9] as GameObject;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Obj_NotOpen = null;
        m_Txt_Notice = null;
        m_Btn_Open = null;
        m_Obj_Open = null;
        m_Obj_Get = null;
        m_Txt_SelfGetNum = null;
        m_URollv_Member = null;
        m_Com_Member.ClearGeneralObjects();
        m_Com_Member = null;
        m_Obj_NotGet = null;
    }

    public RedPacketPanel() : base(EUILayer.FrontLayer, EUIRepelType.Block, EUIRepelType.EscClose, 0)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Pooled recipient rows keyed by list position. They are created on demand, reused across
    /// results, and released only in OnDestroy.
    /// </summary>
    private Dictionary<int, Com_Member> m_Members;

    private MEventHandle m_Event;

    private Proto_RedPacket_Info m_RedPacketInfo;

    /// <summary>
    /// Time of the last accepted open click, used to ignore repeats within 0.1 seconds.
    /// </summary>
    private float m_ClilckTime;

    public void Open(Proto_RedPacket_Info info)
    {
        m_RedPacketInfo = info;
        Open();
    }

    protected override void OnShow()
    {
        m_Members = new Dictionary<int, Com_Member>();
        // The returned handle is kept so that OnDestroy removes this exact listener.
        m_Event = Manager<FamilyManager>.Instance.OnEvent.Add(OnEvent);
        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Open.onClick.AddListener(OnClickOpenBtn);
        m_Txt_Notice.text = $"{m_RedPacketInfo.Fname}发了手气红包，快来抢啊！";
        m_Obj_NotOpen.SetActive(true);
        m_Obj_Open.SetActive(false);
        m_ClilckTime = 0.0f;
    }

    protected override void OnDestroy()
    {
        // Each pooled clone has its references cleared here, while the template row is cleared by
        // ClearGeneralObjects.
        foreach (var ele in m_Members.Values)
        {
            ele.ClearGeneralObjects();
        }

        m_Members.Clear();
        m_Members = null;

        Manager<FamilyManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;

        m_RedPacketInfo = null;
    }

    private void OnClickOpenBtn()
    {
        // If a click is accepted at 5.00, another at 5.05 is ignored and one at 5.10 or later is
        // sent. OnShow resets the stored time to 0, so on a fresh show only clicks in the first
        // 0.1 s of game time are blocked.
        if (Time.time - m_ClilckTime < 0.1f)
        {
            return;
        }

        Manager<FamilyManager>.Instance.SendRedPacketMsg(m_RedPacketInfo.Id);
        m_ClilckTime = Time.time;
    }

    private void OnEvent(FamilyEventType type, object obj)
    {
        if (type == FamilyEventType.RedPacket_Get)
        {
            var info = obj as Proto_RedPacket_Info;
            // Events for other packets are ignored, as are events arriving after RedPacket_Over
            // cleared the shown packet.
            if (info == null || m_RedPacketInfo == null || info.Id != m_RedPacketInfo.Id)
            {
                return;
            }

            // The incoming info replaces the stored one, so ShowResult reads the updated My, Name
            // and Num.
            m_RedPacketInfo = info;

            ShowResult();

            // The last two lines here follow the same My value that ShowResult checked.
            m_Obj_NotOpen.SetActive(false);
            m_Obj_Open.SetActive(true);
            m_Obj_Get.SetActive(m_RedPacketInfo.My > 0);
            m_Obj_NotGet.SetActive(m_RedPacketInfo.My <= 0);
        }
        else if (type == FamilyEventType.RedPacket_Over)
        {
            var redPacketId = (int)obj;
            if (m_RedPacketInfo == null || redPacketId != m_RedPacketInfo.Id)
            {
                return;
            }

            // Clearing the stored info makes later Get events for this packet fail the null check
            // above.
            m_RedPacketInfo = null;

            m_Obj_NotOpen.SetActive(false);
            m_Obj_Open.SetActive(true);
            m_Obj_Get.SetActive(false);
            m_Obj_NotGet.SetActive(true);
        }
    }

    //显示结果
    private void ShowResult()
    {
        var isGet = m_RedPacketInfo.My > 0;

        m_Obj_Get.SetActive(isGet);
        m_Obj_NotGet.SetActive(!isGet);
        if (isGet)
        {
            m_Txt_SelfGetNum.text = m_RedPacketInfo.My.ToString();
        }

        // Every pooled row is hidden first, so rows beyond the current name count stay hidden.
        // With 5 rows from an earlier result and 3 names now, rows 0 to 2 are refilled and shown,
        // and rows 3 and 4 stay hidden.
        foreach (var member in m_Members.Values)
        {
            member.collector.gameObject.SetActive(false);
        }

        for (var i = 0; i < m_RedPacketInfo.Name.Count; i++)
        {
            var index = i;
            Com_Member t_member;
            if (!m_Members.ContainsKey(index))
            {
                t_member = new Com_Member();
                // New rows are parented under the scroll view's content so they appear in the
                // list.
                var t_go = UnityEngine.Object.Instantiate(m_Com_Member.collector.gameObject, m_URollv_Member.content);
                t_member.InitGeneralObjects(t_go);
                m_Members.Add(index, t_member);
            }
            else
            {
                t_member = m_Members[index];
            }

            t_member.m_Txt_Name.text = m_RedPacketInfo.Name[index];
            // Num is read with the same index as Name, so it must have at least as many entries as
            // Name.
            t_member.m_Txt_GetNum.text = $"领取{m_RedPacketInfo.Num[index]}鼠钻";
            t_member.collector.gameObject.SetActive(true);
        }
    }
}
