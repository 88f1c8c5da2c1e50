/*
 * Shows a seven-slot sign-in child view with a countdown to the next midnight and a buy button for
 * the advanced tier. Open stores the activity data and uid before base.Open. OnShow wires the
 * button, fills the countdown, clones one template per day and hides the buy block when AdvVip is
 * set. A Timer callback rewrites the countdown and is destroyed in OnDestroy.
 */
using cfg.Active;
using cfg.Other;
using proto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SingInChildPanel : UIChild, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/singinchildpanel.prefab";
    #region 赋值参数
    public ReferenceCollector collector;
    public TMPro.TextMeshProUGUI m_Txt_Time;
    public GameObject m_Obj_Advanced;
    public CustomButton m_Btn_BuyAdvanced;
    public RectTransform m_Tran_SingInRoot;
    public Com_SingInTemplate m_Com_SingInTemplate;
    #endregion

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            InitGeneralObjects(refer);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Txt_Time = objs[0] as TMPro.TextMeshProUGUI;
        m_Obj_Advanced = objs[1] as GameObject;
        m_Btn_BuyAdvanced = objs[2] as CustomButton;
        m_Tran_SingInRoot = objs[3] as RectTransform;
        m_Com_SingInTemplate = new Com_SingInTemplate();
        m_Com_SingInTemplate.InitGeneralObjects(objs[4] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Txt_Time = null;
        m_Obj_Advanced = null;
        m_Btn_BuyAdvanced = null;
        m_Tran_SingInRoot = null;
        m_Com_SingInTemplate.ClearGeneralObjects();
        m_Com_SingInTemplate = null;
    }

    private Proto_SC_Activity m_info;
    private string m_Uid;
    private Timer m_Time;
    /// <summary>
    /// Fields are assigned before base.Open so that OnShow reads this call's data.
    /// </summary>
    public void Open(UIBase ui, Transform trans, Proto_SC_Activity info, string uid)
    {
        m_info = info;
        m_Uid = uid;
        base.Open(ui, trans);
    }

    protected override void OnShow()
    {
        m_Btn_BuyAdvanced.onClick.AddListener(OnClickBuyAdvancedCallback);
        RefreshUI();
        m_Obj_Advanced.SetActive(!m_info.AdvVip);//没领取高级vip，显示购买按钮，反之则不显示
    }
    protected override void OnDestroy()
    {
        m_Time?.Destroy();
        m_Time = null;
    }


    /// <summary> 刷新面板 </summary>
    private void RefreshUI()
    {
        SetTime();
        InitSingInRoot();
    }
    /// <summary> 设置剩余时间 </summary>
    private void SetTime()
    {
        // The offset from GetCvsSTime is added to the local clock, then the seconds to that day's
        // midnight are counted. For example, 22:30:00 gives 5400 seconds, shown as 01 and 30.
        var time = TimeManager.GetCvsSTime();
        var date = System.DateTime.Now.AddSeconds(time);
        var nowdate = (int)(date.Date.AddDays(1) - date).TotalSeconds;

        var t = System.TimeSpan.FromSeconds(nowdate);
        m_Txt_Time.text = string.Format("剩余时间：<color=#fff7b0>{0:D2}时{1:D2}分</color>", t.Hours, t.Minutes);
        // The timer is created once and reused; later calls reset its loop count to the new
        // seconds before restarting.
        if (m_Time is null)
        {
            m_Time = Timer.Create(OnTimeCall, 1, nowdate);
        }
        else
        {
            m_Time.SetLoop(nowdate);
        }
        m_Time.ReStart();
    }

    private void OnTimeCall()
    {
        // CurLoopTimes is formatted as seconds, matching the loop count set to the seconds left in
        // SetTime.
        var t = System.TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        m_Txt_Time.text = string.Format("剩余时间：<color=#fff7b0>{0:D2}时{1:D2}分</color>", t.Hours, t.Minutes);
    }

    /// <summary> 初始化签到内容 </summary>
    private void InitSingInRoot()
    {
        // Fixed at seven slots, so WekItem, VipItem, Month and AdvMonth must each hold at least
        // seven entries or indexing throws.
        for (var i = 0; i < 7; i++)
        {
            var go = new Com_SingInTemplate();
            var obj = UnityEngine.Object.Instantiate(m_Com_SingInTemplate.collector.gameObject, m_Tran_SingInRoot);
            go.InitGeneralObjects(obj);
            var wAwardInfo = m_info.WekItem[i];
            var vAwardInfo = m_info.VipItem[i];
            var wFlag = m_info.Month[i];
            var vFlag = m_info.AdvMonth[i];
            go.collector.gameObject.SetActive(true);
            // i is passed as the zero-based day index, together with the activity id, uid and
            // AdvVip.
            go.SetData(wAwardInfo, vAwardInfo, wFlag, vFlag, i, m_info.ActivityId, m_Uid, m_info.AdvVip);
        }
    }

    private void OnClickBuyAdvancedCallback()
    {
        var tipInfo = new RechargeTip();
        // Recharge config row 29 supplies the price, so DataMap must contain that key.
        tipInfo.ID = 29;
        TbRechargeConfig tbRechargeConfig = Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig();
        tipInfo.MoneyNum = tbRechargeConfig.DataMap[29].Rmb;
        tipInfo.Type = RechargeTipType.supreCard;
        tipInfo.Uid = m_Uid;
        tipInfo.Info = "高级签到";

        // The tip goes to RechargeManager with the uid; nothing on this panel is refreshed after
        // the request.
        Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tipInfo);
    }
}
