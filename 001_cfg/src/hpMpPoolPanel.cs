/*
 * Shows an HP/MP pool panel for a selected player. Open stores the server reply and its uid, and
 * OnShow wires the listeners through Init, draws the pool bars, builds the notice rows from config
 * and starts the player selector. Requests go to RoleManager, and replies come back as HPFP role
 * events. RefreshUi branches on the reply's Type string into either a status update or a log list.
 * m_Info.Max is the shared cap for both bars, so SetData needs m_Info set first. Notice and log
 * rows are cloned from template components, kept for reuse on later refreshes, and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using cfg;
using cfg.HpMpPool;
using Google.Protobuf;

public class hpMpPoolPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/hpmppanel/hpmppoolpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public Button m_Btn_Switch;
    public Toggle m_UTog_Open;
    public CustomButton m_Btn_Describe;
    public TMPro.TextMeshProUGUI m_Txt_HpPoolValue;
    public Com_RedBat m_Com_RedBat;
    public CustomButton m_Btn_AddHp;
    public TMPro.TextMeshProUGUI m_Txt_MpPoolValue;
    public Com_BlueBat m_Com_BlueBat;
    public CustomButton m_Btn_AddMp;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public Com_Currency m_Currency;
    public GameObject m_Obj_NoticeAndLog;
    public GameObject m_Obj_Notice;
    public ScrollRect m_URollv_Notice;
    public Com_HpMpNotice m_Com_HpMpNotice;
    public GameObject m_Obj_Log;
    public ScrollRect m_URollv_Log;
    public Com_HpMpLog m_Com_HpMpLog;
    public CustomToggle m_Tog_Notice;
    public CustomToggle m_Tog_Log;

    private bool changeAutoBattleFlag;
    private Dictionary<int, Com_HpMpNotice> noticeItem;
    private MEventHandle m_EventHandle;
    private Proto_SC_HpFp m_Info;
    private string m_Uid;
    private bool isOpen;
    private List<Com_HpMpLog> m_LogList;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }

    /// <summary>
    /// Binds fields by fixed position 0 to 29 in ReferenceMap, so the order must match the prefab's
    /// collector. Com_HpMpNotice and Com_HpMpLog bound here act as templates that RefreshNotice and
    /// RefreshLog clone.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Switch = objs[2] as Button;
        m_UTog_Open = objs[3] as Toggle;
        m_Btn_Describe = objs[4] as CustomButton;
        m_Txt_HpPoolValue = objs[5] as TMPro.TextMeshProUGUI;
        m_Com_RedBat = new Com_RedBat();
        m_Com_RedBat.InitGeneralObjects(objs[6] as ExportUI);
        m_Btn_AddHp = objs[7] as CustomButton;
        m_Txt_MpPoolValue = objs[8] as TMPro.TextMeshProUGUI;
        m_Com_BlueBat = new Com_BlueBat();
        m_Com_BlueBat.InitGeneralObjects(objs[9] as ExportUI);
        m_Btn_AddMp = objs[10] as CustomButton;
        m_Btn_Close = objs[11] as CustomButton;
        m_Obj_TabList = objs[12] as GameObject;
        m_Tog_Tab_1 = objs[13] as CustomToggle;
        m_Tog_Tab_2 = objs[14] as CustomToggle;
        m_Tog_Tab_3 = objs[15] as CustomToggle;
        m_Tog_Tab_4 = objs[16] as CustomToggle;
        m_Tog_Tab_5 = objs[17] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[18] as ExportUI);
        m_Obj_Default = objs[19] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[20] as ExportUI);
        m_Obj_NoticeAndLog = objs[21] as GameObject;
        m_Obj_Notice = objs[22] as GameObject;
        m_URollv_Notice = objs[23] as ScrollRect;
        m_Com_HpMpNotice = new Com_HpMpNotice();
        m_Com_HpMpNotice.InitGeneralObjects(objs[24] as ExportUI);
        m_Obj_Log = objs[25] as GameObject;
        m_URollv_Log = objs[26] as ScrollRect;
        m_Com_HpMpLog = new Com_HpMpLog();
        m_Com_HpMpLog.InitGeneralObjects(objs[27] as ExportUI);
        m_Tog_Notice = objs[28] as CustomToggle;
        m_Tog_Log = objs[29] as CustomToggle;
    }

    /// <summary>
    /// Must follow InitGeneralObjects, because the nested wrappers' ClearGeneralObjects calls would
    /// throw on null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Switch = null;
        m_UTog_Open = null;
        m_Btn_Describe = null;
        m_Txt_HpPoolValue = null;
        m_Com_RedBat.ClearGeneralObjects();
        m_Com_RedBat = null;
        m_Btn_AddHp = null;
        m_Txt_MpPoolValue = null;
        m_Com_BlueBat.ClearGeneralObjects();
        m_Com_BlueBat = null;
        m_Btn_AddMp = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_NoticeAndLog = null;
        m_Obj_Notice = null;
        m_URollv_Notice = null;
        m_Com_HpMpNotice.ClearGeneralObjects();
        m_Com_HpMpNotice = null;
        m_Obj_Log = null;
        m_URollv_Log = null;
        m_Com_HpMpLog.ClearGeneralObjects();
        m_Com_HpMpLog = null;
        m_Tog_Notice = null;
        m_Tog_Log = null;
    }

    public hpMpPoolPanel() : base(EUILayer.Bell, EUIRepelType.CLOSE_ALL, EUIRepelType.None)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Casts directly, so passing anything but Proto_SC_HpFp throws InvalidCastException. The uid
    /// comes from the reply itself, and isOpen is raised so the first selector callback does not
    /// re-request.
    /// </summary>
    public void Open(object _obj)
    {
        m_Info = (Proto_SC_HpFp)_obj;
        m_Uid = m_Info.KUid;
        isOpen = true;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "血魔池";
        // Init must come before RefreshNotice, since it creates the noticeItem dictionary and the
        // log list that later steps fill.
        Init();
        SetData(m_Uid);
        RefreshNotice();
        RefreshUi(m_Info);
        m_Com_Mulit.Init(OnChangeUid, "", true);
        isOpen = false;
    }

    /// <summary>
    /// Assumes Init ran, because noticeItem and m_LogList are created there. The SetData
    /// unsubscribe matters because OnPlayerDataChanged is static and would otherwise keep calling
    /// into this panel.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var val in noticeItem)
            val.Value.ClearGeneralObjects();
        noticeItem.Clear();
        noticeItem = null;
        Manager<RoleManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        m_Info = null;
        m_Uid = null;
        PlayerDataHolder.OnPlayerDataChanged -= SetData;
        isOpen = false;
        foreach (var obj in m_LogList)
            obj.ClearGeneralObjects();
        m_LogList.Clear();
        m_LogList = null;
    }

    /// <summary>
    /// The currency display follows every uid change. While isOpen is true, it returns before
    /// asking RoleManager to open the pool, because Open already supplied that data. SetData then
    /// redraws the bars from local player data, using the previous m_Info.Max until the reply
    /// updates it.
    /// </summary>
    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(uid);
        if (isOpen) return;
        Manager<RoleManager>.Instance.OpenHpMpPool(uid);
        SetData(uid);
    }

    private void Init()
    {
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_EventHandle = Manager<RoleManager>.Instance.OnEvent.Add(OnEvent);
        // Redraws the bars whenever cached player data changes. SetData receives the changed uid,
        // not necessarily m_Uid.
        PlayerDataHolder.OnPlayerDataChanged += SetData;
        noticeItem = new Dictionary<int, Com_HpMpNotice>();
        m_LogList = new List<Com_HpMpLog>();
        m_Btn_AddHp.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendHpFp("获取血池道具", m_Uid, 0);
        });
        m_Btn_AddMp.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendHpFp("获取魔池道具", m_Uid, 0);
        });
        // Flips the toggle instead of sending directly, so the request goes through the toggle's
        // onValueChanged path.
        m_Btn_Switch.onClick.AddListener(() =>
        {
            m_UTog_Open.isOn = !m_UTog_Open.isOn;
        });
        m_UTog_Open.onValueChanged.AddListener((ison) =>
        {
            // The flag is raised only while RefreshUi applies server status. This keeps that
            // programmatic change from sending an open or close request back to the server.
            if (changeAutoBattleFlag)
            {
                changeAutoBattleFlag = false;
                return;
            }
            Manager<RoleManager>.Instance.SendHpFp(ison ? "开启血魔池" : "关闭血魔池", m_Uid, 0);
        });
        m_Btn_Describe.onClick.AddListener(OnClickDescribeCallback);
        m_Tog_Notice.onValueChanged.AddListener(OnValueChangedNoticeCallback);
        m_Tog_Log.onValueChanged.AddListener(OnValueChangedTogCallback);
    }

    private void RefreshUi(Proto_SC_HpFp info)
    {
        switch (info.Type)
        {
            case "血魔池状态":
                // The flag is cleared again right after the assignment. Setting isOn to the value
                // it already has fires no event, so the flag would otherwise stay set and swallow
                // the next real click.
                changeAutoBattleFlag = true;
                m_UTog_Open.isOn = info.Status == 1;
                changeAutoBattleFlag = false;
                // Stores the status reply as m_Info so its Max becomes the cap that SetData uses
                // for both bars.
                m_Info = info;
                SetData(m_Uid);
                break;
            case "血魔池记录":
                var log = new List<Proto_HpFpLog>();
                // Each log entry arrives as serialized Proto_HpFpLog bytes and is decoded with the
                // protobuf parser. Reply types other than these two are ignored.
                foreach (ByteString bItem in info.Logs)
                {
                    byte[] b = bItem.ToByteArray();
                    var item = Proto_HpFpLog.Parser.ParseFrom(b);
                    log.Add(item);
                }
                RefreshLog(log);
                break;
        }
    }

    private void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case ROLE_TYPE_EVENT.HPFP:
                RefreshUi((Proto_SC_HpFp)_obj);
                break;
        }
    }

    private void SetData(string uid)
    {
        var info = PlayerDataHolder.GetPlayerFromUid(uid);
        // Both bars share m_Info.Max as their cap.
        m_Com_RedBat.SetData(info.hpPond, m_Info.Max);
        m_Com_BlueBat.SetData(info.mpPond, m_Info.Max);
        // Max 0 shows "0%" instead of dividing by zero. For example, hpPond 250 and Max 1000 give
        // 250/1000*100, which displays as "25.00%".
        if (m_Info.Max > 0)
        {
            m_Txt_HpPoolValue.text = string.Format("{0:f2}%", (float)info.hpPond / (float)m_Info.Max * 100);
            m_Txt_MpPoolValue.text = string.Format("{0:f2}%", ((float)info.mpPond / (float)m_Info.Max * 100));
        }
        else
        {
            m_Txt_HpPoolValue.text = "0%";
            m_Txt_MpPoolValue.text = "0%";
        }
    }

    private void RefreshNotice()
    {
        // Hides every existing row first, so rows beyond the current config count stay hidden
        // after a shrink.
        foreach (var item in noticeItem)
            item.Value.collector.gameObject.SetActive(false);

        List<HpMpPoolNoticeConfig> dataList = Manager<ConfigManager>.Instance.GetTbHpMpPoolNoticeConfig().DataList;
        for (int i = 0; i < dataList.Count; i++)
        {
            // Reuses row i when it exists. Otherwise it clones the template under the notice
            // scroll content and keys the clone by index.
            if (!noticeItem.ContainsKey(i))
            {
                GameObject go = UnityEngine.Object.Instantiate(m_Com_HpMpNotice.collector.gameObject, m_URollv_Notice.content);
                Com_HpMpNotice item = new Com_HpMpNotice();
                item.InitGeneralObjects(go);
                noticeItem.Add(i, item);
            }

            HpMpPoolNoticeConfig info = dataList[i];
            noticeItem[i].m_Txt_Name.text = info.Name;
            noticeItem[i].m_Txt_Level.text = info.Level.ToString();
            noticeItem[i].m_Txt_Base.text = info.Base.ToString();
            noticeItem[i].m_Txt_Charge.text = info.Charge + "";
            noticeItem[i].m_Txt_FinalCharge.text = info.FinalCharge.ToString();
            noticeItem[i].m_Txt_Max.text = info.Max.ToString();
            noticeItem[i].collector.gameObject.SetActive(true);
        }
    }

    private void RefreshLog(List<Proto_HpFpLog> info)
    {
        // Rows are pooled. Each row is hidden, then re-shown only if a log entry fills it.
        foreach (var item in m_LogList)
            item.collector.gameObject.SetActive(false);
        // Reverses the parsed list in place, so the last entry the server sent appears at the top.
        info.Reverse();
        for (int i = 0; i < info.Count; i++)
        {
            Com_HpMpLog log;
            if (i < m_LogList.Count)
            {
                log = m_LogList[i];
            }
            else
            {
                log = new Com_HpMpLog();
                GameObject go = UnityEngine.Object.Instantiate(m_Com_HpMpLog.collector.gameObject, m_URollv_Log.content);
                log.InitGeneralObjects(go);
                m_LogList.Add(log);
            }
            log.collector.gameObject.SetActive(true);
            var item = info[i];
            // Time is passed as a string to TimeFormat.GetDateTime and shown to the minute.
            log.m_Txt_Time.text = TimeFormat.GetDateTime(item.Time.ToString()).ToString("yyyy-MM-dd HH:mm");
            log.m_Txt_HP.text = string.Format("{0}/{1}", item.Hp, item.CurHp);
            log.m_Txt_MP.text = string.Format("{0}/{1}", item.Fp, item.CurFp);
            // An ItemId above 0 is looked up in the item config's DataMap, whose indexer throws
            // KeyNotFoundException for an id not in config. The detail reads name×count.
            if (item.ItemId > 0)
            {
                var mItem = Manager<ConfigManager>.Instance.GetTbItemConfig().DataMap[item.ItemId];
                log.m_Txt_Detail.text = string.Format("{0}×{1}", mItem.Secretname, item.Count);
            }
            else
            {
                log.m_Txt_Detail.text = "战后恢复";
            }
        }
        // Switches the shared notice/log area to the log view once the rows are filled.
        m_Obj_Notice.SetActive(false);
        m_Obj_Log.SetActive(true);
    }

    /// <summary>
    /// Turning on the notice toggle shows the notice view through OnValueChangedNoticeCallback. If
    /// the toggle was already on, no change event fires and the current view stays.
    /// </summary>
    private void OnClickDescribeCallback()
    {
        m_Obj_NoticeAndLog.SetActive(true);
        m_Tog_Notice.isOn = true;
    }

    private void OnValueChangedNoticeCallback(bool ison)
    {
        if (ison)
        {
            m_Obj_Notice.SetActive(true);
            m_Obj_Log.SetActive(false);
        }
    }

    /// <summary>
    /// Only sends the log request. The log view becomes visible when the reply arrives and
    /// RefreshLog runs.
    /// </summary>
    private void OnValueChangedTogCallback(bool ison)
    {
        if (ison)
        {
            Manager<RoleManager>.Instance.OpenHpMpLog(m_Uid);
        }
    }
}
