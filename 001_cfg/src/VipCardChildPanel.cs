/*
 * Activity child panel for two buyable cards, driven by a Proto_SC_Activity snapshot and a uid
 * passed to Open. InitGeneralObjects binds widgets from the ReferenceCollector by fixed index.
 * OnShow adds click handlers, fills prices and tip text from config, then calls RefreshUI.
 * RefreshUI chooses the buy, claim or renew buttons by comparing each card's expiry time with the
 * server time. The handlers never change m_info; they only send recharge or activity requests with
 * the stored uid and activity id. RefreshUI runs only from OnShow, so the buttons show the info
 * given at Open time.
 */
using cfg;
using System;
using UnityEngine;
using UnityEngine.UI;

public class VipCardChildPanel : UIChild, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/vipcardchildpanel.prefab";
    public ReferenceCollector collector;
    public TMPro.TextMeshProUGUI m_Txt_Discounts;
    public Button m_Btn_EnjoySelect;
    public GameObject m_Obj_EnjoySelect;
    public CustomButton m_Btn_BuyEnjoy;
    public CustomButton m_Btn_EnjoyReceived;
    public CustomButton m_Btn_Receive;
    public Button m_Btn_CardSelect;
    public GameObject m_Obj_CardSelect;
    public CustomButton m_Btn_BuyPlayCard;
    public CustomButton m_Btn_PlayReceived;
    public CustomButton m_Btn_Detail;
    public Com_ActivityTips m_Com_ActivityTips;
    /// <summary>
    /// Set by Open and read by RefreshUI and every click handler, so it must be set before the
    /// panel shows. Set back to null in OnDestroy.
    /// </summary>
    private Proto_SC_Activity m_info;
    private string m_Uid;
    public string GetResPath()
    {
        return "assets/res/prefabs/ui/panels/activitypanel/vipcardchildpanel.prefab";
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector component = collectorObj.GetComponent<ReferenceCollector>();
        if (component != null)
        {
            this.InitGeneralObjects(component);
        }
    }

    /// <summary>
    /// Indexes must follow the order of the prefab's ReferenceCollector. An entry of the wrong type
    /// becomes null through the as cast, not an exception. Index 11 is a nested ExportUI that is
    /// wrapped in its own Com_ActivityTips.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        object[] referenceMap = collector.ReferenceMap;
        this.m_Txt_Discounts = referenceMap[0] as TMPro.TextMeshProUGUI;
        this.m_Btn_EnjoySelect = referenceMap[1] as Button;
        this.m_Obj_EnjoySelect = referenceMap[2] as GameObject;
        this.m_Btn_BuyEnjoy = referenceMap[3] as CustomButton;
        this.m_Btn_EnjoyReceived = referenceMap[4] as CustomButton;
        this.m_Btn_Receive = referenceMap[5] as CustomButton;
        this.m_Btn_CardSelect = referenceMap[6] as Button;
        this.m_Obj_CardSelect = referenceMap[7] as GameObject;
        this.m_Btn_BuyPlayCard = referenceMap[8] as CustomButton;
        this.m_Btn_PlayReceived = referenceMap[9] as CustomButton;
        this.m_Btn_Detail = referenceMap[10] as CustomButton;
        this.m_Com_ActivityTips = new Com_ActivityTips();
        this.m_Com_ActivityTips.InitGeneralObjects(referenceMap[11] as ExportUI);
    }

    /// <summary>
    /// The tips component is cleared before its field is nulled, so InitGeneralObjects has to have
    /// run first.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Txt_Discounts = null;
        this.m_Btn_EnjoySelect = null;
        this.m_Obj_EnjoySelect = null;
        this.m_Btn_BuyEnjoy = null;
        this.m_Btn_EnjoyReceived = null;
        this.m_Btn_Receive = null;
        this.m_Btn_CardSelect = null;
        this.m_Obj_CardSelect = null;
        this.m_Btn_BuyPlayCard = null;
        this.m_Btn_PlayReceived = null;
        this.m_Btn_Detail = null;
        this.m_Com_ActivityTips.ClearGeneralObjects();
        this.m_Com_ActivityTips = null;
    }

    /// <summary>
    /// The info and uid are stored before base.Open, so they are in place for OnShow and RefreshUI.
    /// </summary>
    public void Open(UIBase ui, Transform trans, Proto_SC_Activity info, string uid)
    {
        this.m_info = info;
        this.m_Uid = uid;
        base.Open(ui, trans);
    }

    protected override void OnShow()
    {
        ((UnityEngine.UI.Button)this.m_Btn_BuyEnjoy).onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickBuyEnjoyCallback));
        ((UnityEngine.UI.Button)this.m_Btn_Receive).onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickReceivedEnjoyCallback));
        ((UnityEngine.UI.Button)this.m_Btn_BuyPlayCard).onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickPlayBuyCallback));
        this.m_Btn_PlayReceived.onClick.AddListener(this.OnClickPlayReceivedCallback);
        this.m_Btn_EnjoyReceived.onClick.AddListener(this.OnClickEnjoyReceivedCallback);
        this.m_Btn_EnjoySelect.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickSelectCallback));
        this.m_Btn_CardSelect.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickPlayCardSelectCallback));
        ((UnityEngine.UI.Button)this.m_Btn_Detail).onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClickDetailCallback));
        ((TMPro.TMP_Text)this.m_Btn_BuyEnjoy.Title).text = string.Format("{0}元", (object)Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig().DataMap[27].Rmb);
        ((TMPro.TMP_Text)this.m_Btn_BuyPlayCard.Title).text = string.Format("{0}元", (object)Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig().DataMap[28].Rmb);
        ((TMPro.TMP_Text)this.m_Com_ActivityTips.m_Txt_Message).text = Manager<cfg.ConfigManager>.Instance.GetTbAdvVipCardConfig().Message;
        // Prices above come from recharge config entries 27 and 28, the same ids the buy handlers
        // put on their tips.
        this.RefreshUI();
    }

    protected override void OnDestroy()
    {
        m_info = null;
    }
    
    /// <summary>
    /// Expiry times and the server time are compared in the same units; a positive remainder means
    /// the card is active. The first card has three states: not active shows buy, active with
    /// TqkbDay shows the received button, and active without it shows receive. Example: TqkTime
    /// equal to now+100 with TqkbDay false leaves only m_Btn_Receive visible. The second card has
    /// only buy or received.
    /// </summary>
    private void RefreshUI()
    {
        if (m_info.TqkTime - TimeManager.GetServerTime() > 0)
        {
            if (m_info.TqkbDay)
            {
                m_Btn_BuyEnjoy.gameObject.SetActive(false);
                m_Btn_EnjoyReceived.gameObject.SetActive(true);
                m_Btn_Receive.gameObject.SetActive(false);
            }
            else
            {
                m_Btn_BuyEnjoy.gameObject.SetActive(false);
                m_Btn_EnjoyReceived.gameObject.SetActive(false);
                m_Btn_Receive.gameObject.SetActive(true);
            }            
        }
        else
        {
            m_Btn_BuyEnjoy.gameObject.SetActive(true);
            m_Btn_EnjoyReceived.gameObject.SetActive(false);
            m_Btn_Receive.gameObject.SetActive(false);
        }

        if (m_info.ZzkTime - TimeManager.GetServerTime() > 0)
        {
            m_Btn_BuyPlayCard.gameObject.SetActive(false);
            m_Btn_PlayReceived.gameObject.SetActive(true);
        }
        else
        {
            m_Btn_BuyPlayCard.gameObject.SetActive(true);
            m_Btn_PlayReceived.gameObject.SetActive(false);
        }            

        // The two markers mirror the server's flags directly.
        m_Obj_EnjoySelect.SetActive(m_info.TqkDele);
        m_Obj_CardSelect.SetActive(m_info.Noencount);
    }

    /// <summary>
    /// The price is read from config entry 27 again at click time, so it matches the button title.
    /// The request goes to RechargeManager together with the uid.
    /// </summary>
    private void OnClickBuyEnjoyCallback()
    {
        RechargeTip tip = new RechargeTip();
        tip.ID = 27;
        tip.MoneyNum = Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig().DataMap[27].Rmb;
        tip.Type = RechargeTipType.supreCard;
        tip.Uid = m_Uid;
        tip.Info = "畅享卡";
        Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tip);
    }

    /// <summary>
    /// Claims the first card's daily reward through an activity request carrying the stored
    /// activity id.
    /// </summary>
    private void OnClickReceivedEnjoyCallback()
    {
        Manager<ActivityManager>.Instance.SendActivity("领取每日奖励", m_Uid, 0, m_info.ActivityId, "", 0);
    }

    private void OnClickPlayBuyCallback()
    {
        RechargeTip tip = new RechargeTip();
        tip.ID = 28;
        tip.MoneyNum = Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig().DataMap[28].Rmb;
        tip.Type = RechargeTipType.supreCard;
        tip.Uid = m_Uid;
        tip.Info = "畅玩卡";
        Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tip);
    }

    /// <summary>
    /// Sends the opposite of the current TqkDele flag. The flag is not changed locally, so the
    /// marker updates only when RefreshUI runs on new info.
    /// </summary>
    private void OnClickSelectCallback()
    {
        if (m_info.TqkDele)
        {
            Manager<ActivityManager>.Instance.SendActivity("关闭自动销毁卡片", m_Uid, 0, m_info.ActivityId, "", 0);
        }
        else
        {
            Manager<ActivityManager>.Instance.SendActivity("开启自动销毁卡片", m_Uid, 0, m_info.ActivityId, "", 0);
        }        
    }

    /// <summary>
    /// Same toggle pattern as above, for the Noencount flag.
    /// </summary>
    private void OnClickPlayCardSelectCallback()
    {
        if (m_info.Noencount)
        {
            Manager<ActivityManager>.Instance.SendActivity("关闭走路不遇敌", m_Uid, 0, m_info.ActivityId, "", 0);
        }
        else
        {
            Manager<ActivityManager>.Instance.SendActivity("开启走路不遇敌", m_Uid, 0, m_info.ActivityId, "", 0);
        }        
    }

    /// <summary>
    /// Opens the tips by activating the nested collector's GameObject; the tip text was set in
    /// OnShow.
    /// </summary>
    private void OnClickDetailCallback()
    {
        this.m_Com_ActivityTips.collector.gameObject.SetActive(true);
    }

    /// <summary>
    /// 2592000 seconds is 30 days, added on top of the time left to show the projected total.
    /// Example: leftSeconds 90000 gives left.Days 1, and 2682000 seconds gives extend.Days 31. Days
    /// truncates partial days.
    /// </summary>
    private void OnClickPlayReceivedCallback()
    {
        int leftSeconds = m_info.ZzkTime - TimeManager.GetServerTime();
        TimeSpan left = TimeSpan.FromSeconds(leftSeconds);//剩余
        TimeSpan extend = TimeSpan.FromSeconds(leftSeconds + 2592000);    //延长至
        string messageContent = string.Format("您已开通畅玩卡，是否追加三十天？\n当前剩余时长：{0:D2}天\n续费后累计时长：{1:D2}天", left.Days, extend.Days);
        Manager<NotifyManager>.Instance.ShowMessageBox(messageContent, "续费", () =>
        {
            // The balance is checked when the player confirms, not when the box opens. If it is
            // short, the recharge panel opens instead of sending the request.
            if (PlayerDataHolder.playerData.MagicCore >= Manager<cfg.ConfigManager>.Instance.GetTbAdvVipCardConfig().SupermeCost)
            {
                Manager<ActivityManager>.Instance.SendActivity("续费畅玩卡", m_Uid, 0, m_info.ActivityId, "", 0);
                return;
            }

            UIManager.GetUIPanel<MagicCoreRechargePanel>().Open();
        }, string.Empty, string.Empty, MessageBoxType.Confirm, null);
    }

    /// <summary>
    /// Mirrors the second card's renewal, but uses the first card's expiry time and PricilegeCost.
    /// </summary>
    private void OnClickEnjoyReceivedCallback()
    {
        int leftSeconds = m_info.TqkTime - TimeManager.GetServerTime();
        TimeSpan left = TimeSpan.FromSeconds(leftSeconds);//剩余
        TimeSpan extend = TimeSpan.FromSeconds(leftSeconds + 2592000);    //延长至
        string messageContent = string.Format("您已开通畅享卡，是否追加三十天？\n当前剩余时长：{0:D2}天\n续费后累计时长：{1:D2}天", left.Days, extend.Days);
        Manager<NotifyManager>.Instance.ShowMessageBox(messageContent, "续费", () =>
        {
            if (PlayerDataHolder.playerData.MagicCore >= Manager<cfg.ConfigManager>.Instance.GetTbAdvVipCardConfig().PricilegeCost)
            {
                Manager<ActivityManager>.Instance.SendActivity("续费畅享卡", m_Uid, 0, m_info.ActivityId, "", 0);
                return;
            }

            UIManager.GetUIPanel<MagicCoreRechargePanel>().Open();
        }, string.Empty, string.Empty, MessageBoxType.Confirm, null);
    }
}
