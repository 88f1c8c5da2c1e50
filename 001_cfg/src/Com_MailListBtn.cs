/*
 * Renders one row of a mail list. SetData fills the title, attachment state, unread dot and one of
 * three status icons from a Proto_SC_MailInfo. A Timer refreshes the expiry countdown through
 * OnTimeCountDown. InitGeneralObjects must run before SetData, because it binds the widgets by
 * fixed ReferenceMap slots and then calls OnInit to build the icon array and the timer.
 * ClearGeneralObjects destroys the timer. When a mail's deadline passes, the row reports its index
 * through the callback given to SetData.
 */
using Hotfix;
using System;
using TEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Com_MailListBtn : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/mailpanel/com_maillistbtn.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Select;
    public Image m_Img_Icon1;
    public Image m_Img_Icon2;
    public Image m_Img_Icon3;
    public GameObject m_Obj_Dot;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public TMPro.TextMeshProUGUI m_Txt_State;
    public TMPro.TextMeshProUGUI m_Txt_Time1;

    public Button button;
    private Image[] m_Status;

    public int m_Index;
    private Timer m_Timer;
    private Proto_SC_MailInfo m_Info;

    /// <summary>
    /// SetData stores this callback and OnTimeCountDown calls it with m_Index on expiry. OnClear
    /// drops it.
    /// </summary>
    private Action<int> m_Action;//cache

    private void OnInit()
    {
        button = collector.GetComponent<Button>();
        m_Status = new Image[3] { m_Img_Icon1, m_Img_Icon2, m_Img_Icon3 };
        // The timer is created once per bound row and reused across SetData calls, which only stop
        // or restart it.
        m_Timer = Timer.Create(OnTimeCountDown, 1f, 99999, false, 1f);
    }
    private void OnClear()
    {
        m_Status = null;
        m_Timer.Destroy();
        m_Action = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var rc = collector.ReferenceMap;
        // Slots 0 to 7 must follow the prefab's ReferenceMap order. A slot holding another type
        // leaves the field null because of the as cast.
        m_Img_Select = rc[0] as Image;
        m_Img_Icon1 = rc[1] as Image;
        m_Img_Icon2 = rc[2] as Image;
        m_Img_Icon3 = rc[3] as Image;
        m_Obj_Dot = rc[4] as GameObject;
        m_Txt_Name = rc[5] as TMPro.TextMeshProUGUI;
        m_Txt_State = rc[6] as TMPro.TextMeshProUGUI;
        m_Txt_Time1 = rc[7] as TMPro.TextMeshProUGUI;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();

        collector = null;
        m_Img_Select = null;
        m_Img_Icon1 = null;
        m_Img_Icon2 = null;
        m_Img_Icon3 = null;
        m_Obj_Dot = null;
        m_Txt_Name = null;
        m_Txt_State = null;
        m_Txt_Time1 = null;
    }

    // 动态设置数据
    public void SetData(Proto_SC_MailInfo info, int index, Action<int> action)
    {
        m_Index = index;
        m_Info = info;
        m_Action = action;
        m_Txt_Name.text = info.Title;

        // A Dtime of 0 marks a mail with no deadline. The countdown stops and the label shows
        // fixed text instead.
        if (info.Dtime == 0)
        {
            m_Timer.Stop();
            m_Txt_Time1.text = "永久";
        }
        else
        {
            m_Timer.ReStart();
            // Runs one tick at once so the label is filled before the first timer callback. A mail
            // already past its deadline fires the expiry callback from this call.
            OnTimeCountDown();
        }

        for (int i = 0; i < m_Status.Length; i++)
        {
            m_Status[i].gameObject.SetActive(false);
        }
        // Status indexes the three icons directly, so it must be 0, 1 or 2. Any other value throws
        // IndexOutOfRangeException.
        m_Status[info.Status].gameObject.SetActive(true);
        if (info.Attach == null || info.Attach.Count <= 0)
            m_Txt_State.text = "";
        else
            m_Txt_State.text = info.Status != 2 ? "可领取" : "已领取";


        // 已读
        m_Obj_Dot.gameObject.SetActive(info.Isred);
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void OnTimeCountDown()
    {
        var now = TimeManager.GetServerTime();
        int res = m_Info.Dtime - now;
        if (res > 0)
        {
            TimeSpan ts = TimeSpan.FromSeconds(res);
            // Example: res = 90061 is 1 day 1:01:01 and shows 01天01:01:01. res = 3661 has no whole
            // day and shows 01:01:01.
            if (ts.Days > 0)
            {
                m_Txt_Time1.text = ts.Days.ToString("D2") + "天" + ts.Hours.ToString("D2") + ":" + ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
            }
            else
            {
                m_Txt_Time1.text = ts.Hours.ToString("D2") + ":" + ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
            }
        }
        else
        {
            m_Txt_Time1.text = "<color=#ff0000>已过期</color>";
            // On expiry the owner gets this row's index, and the timer is stopped so the callback
            // does not repeat.
            m_Action?.Invoke(m_Index);
            m_Timer.Stop();
        }
    }
}
