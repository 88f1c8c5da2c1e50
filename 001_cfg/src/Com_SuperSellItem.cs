/*
 * Shows one flash-sale entry in a list cell and drives its buy button. InitGeneralObjects binds
 * the widgets from the ReferenceCollector and hooks the buy click. SetData then fills in the item,
 * prices and stock and picks a phase: before StartTime a start countdown runs with the button
 * hidden, and afterwards CheckEndTime shows the button, runs an end countdown and sets the button
 * state through CheckBuyState. The two Timer instances are created on first need, reused when
 * SetData runs again on a recycled cell, and destroyed by ClearGeneralObjects. OnClickBuy either
 * sends the purchase request directly or passes it through a recharge confirmation whose callback
 * sends the same request.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using cfg.Monster;
using cfg.Item;
using SimpleJSON;


public class Com_SuperSellItem : IUIGeneral
{
    /// <summary>
    /// Prefab path this component is built from, returned by GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/supersellpanel/com_supersellitem.prefab";

    public ReferenceCollector collector;
    public Com_Item m_Com_Item;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public TMPro.TextMeshProUGUI m_Txt_LeftGoods;
    public TMPro.TextMeshProUGUI m_Txt_Origin;
    public TMPro.TextMeshProUGUI m_Txt_Sell;
    public GameObject m_Obj_StartTime;
    public TMPro.TextMeshProUGUI m_Txt_StartTime;
    public TMPro.TextMeshProUGUI m_Txt_EndTime;
    public CustomButton m_Btn_Buy;
    /// <summary>
    /// Both timers are created on first need and kept for later SetData calls; only OnClear
    /// destroys and nulls them.
    /// </summary>
    private Timer startTimer;
    private Timer endTimer;
    /// <summary>
    /// Last entry passed to SetData. Every countdown and the click handlers read it, so SetData
    /// must run before either timer ticks or the button is pressed.
    /// </summary>
    private Proto_FlashSale_Item m_Info;
    private string m_Uid;
    private int m_StoreType;
    /// <summary>
    /// Runs at the end of InitGeneralObjects, so it depends on m_Btn_Buy already being assigned.
    /// </summary>
    private void OnInit()
    {
        this.m_Btn_Buy.onClick.AddListener(OnClickBuy);
    }

    private void OnClear()
    {
        startTimer?.Destroy();
        startTimer = null;
        endTimer?.Destroy();
        endTimer = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, which leaves every widget field
    /// unassigned.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
        {
            InitGeneralObjects(c);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Slots are read by position, so the prefab's ReferenceMap order must match indexes 0 to
        // 8. A slot of another type becomes null through the as cast.
        var objs = collector.ReferenceMap;
                        m_Com_Item = new Com_Item();
                m_Com_Item.InitGeneralObjects(objs[0] as ExportUI);
                m_Txt_Name = objs[1] as TMPro.TextMeshProUGUI;
                m_Txt_LeftGoods = objs[2] as TMPro.TextMeshProUGUI;
                m_Txt_Origin = objs[3] as TMPro.TextMeshProUGUI;
                m_Txt_Sell = objs[4] as TMPro.TextMeshProUGUI;
                m_Obj_StartTime = objs[5] as GameObject;
                m_Txt_StartTime = objs[6] as TMPro.TextMeshProUGUI;
                m_Txt_EndTime = objs[7] as TMPro.TextMeshProUGUI;
                m_Btn_Buy = objs[8] as CustomButton;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // The timers are destroyed first so that no countdown callback fires against the widgets
        // nulled below.
        OnClear();
        this.collector = null;
                m_Com_Item.ClearGeneralObjects();
                m_Com_Item = null;
                m_Txt_Name = null;
                m_Txt_LeftGoods = null;
                m_Txt_Origin = null;
                m_Txt_Sell = null;
                m_Obj_StartTime = null;
                m_Txt_StartTime = null;
                m_Txt_EndTime = null;
                m_Btn_Buy = null;
    }

    public void SetData(Proto_FlashSale_Item info, string uid, int storeType)
    {
        m_Info = info;
        m_Uid = uid;
        m_StoreType = storeType;
        // GoodsType 1 and 2 show currency config entries 0 and 1 with info.Money and no click
        // action. GoodsType 3 shows the configured item and opens its detail on click. Any other
        // value leaves a recycled cell's previous display in place.
        switch (m_Info.GoodsType)
        {
            case 1:
                cfg.Currency.CurrencyTypeConfig currencyConfig = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(0);
                m_Com_Item.SetCurrenyData(currencyConfig.Image, info.Money, -1);
                m_Txt_Name.text = currencyConfig.Name;
                m_Com_Item.Button.onClick = null;
                break;

            case 2:
                cfg.Currency.CurrencyTypeConfig currencyConfig1 = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(1);
                m_Com_Item.SetCurrenyData(currencyConfig1.Image, info.Money, -1);
                m_Txt_Name.text = currencyConfig1.Name;
                m_Com_Item.Button.onClick = null;
                break;
            case 3:
                m_Com_Item.SetData(m_Info.Item, true, false, true, false);
                m_Txt_Name.text = m_Info.Item.Name;
                // The lambda reads m_Info when clicked, so it always shows the entry bound most
                // recently.
                m_Com_Item.Button.onClick = (GameObject a) => {
                    Manager<ItemManager>.Instance.ShowItem(m_Info.Item, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                };
                break;
        }
        // Store type 0 gets one price label and every other store type gets the other. The same
        // split picks the end label and the buy text further down.
        string sellDesc = m_StoreType == 0 ? "秒杀价" : "特价";
        // BuyType 1 and 2 show prices with the sprite index that ChatManager maps to the gold or
        // crystal resource name, while 3 shows a plain yuan price. Other values leave both texts
        // as they were.
        switch (m_Info.BuyType)
        {
            case 1:
                var goldName1 = Manager<RoleManager>.Instance.GetCurrenyResName(PROTO_CURRENCY.PROTO_CURRENCY_GOLD);
                m_Txt_Origin.text = string.Format("原价：<sprite={0}><color=#ec6e23>{1}</color>", Manager<ChatManager>.Instance.OtherAssetDic[goldName1], m_Info.OrgPrice.ToString());
                m_Txt_Sell.text = string.Format("{0}：<sprite={1}><color=#ec6e23>{2}</color>", sellDesc, Manager<ChatManager>.Instance.OtherAssetDic[goldName1], m_Info.NowPrice.ToString());
                break;
            case 2:
                var cyrName1 = Manager<RoleManager>.Instance.GetCurrenyResName(PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL);
                m_Txt_Origin.text = string.Format("原价：<sprite={0}><color=#ec6e23>{1}</color>", Manager<ChatManager>.Instance.OtherAssetDic[cyrName1], m_Info.OrgPrice.ToString());
                m_Txt_Sell.text = string.Format("{0}：<sprite={1}><color=#ec6e23>{2}</color>", sellDesc, Manager<ChatManager>.Instance.OtherAssetDic[cyrName1], m_Info.NowPrice.ToString());
                break;
            case 3:
                m_Txt_Origin.text = "原价：￥<color=#ec6e23>" + m_Info.OrgPrice.ToString() + "</color>";
                m_Txt_Sell.text = sellDesc + "：￥<color=#ec6e23>" + m_Info.NowPrice.ToString() + "</color>";
                break;
        }

        m_Txt_LeftGoods.text = m_Info.Nums.ToString();
        // Example: StartTime 1000 and server time 940 give 60, so the sale has not begun. The
        // start timer runs, the buy button is hidden and the end text is cleared. At 0 or below,
        // CheckEndTime takes over.
        int nowTime = TimeManager.GetServerTime();
        int startTime = m_Info.StartTime - nowTime;
        if (startTime > 0)
        {
            // The remaining seconds plus 3600 go to Timer.Create for a new timer or to SetLoop for
            // a reused one. ReStart follows in both cases so a reused timer runs again.
            int endStartTime = startTime + 3600;
            if (startTimer == null)
            {
                startTimer = Timer.Create(OnStartTimeCountDown, 1f, endStartTime, false, 1f);
            }
            else
            {
                startTimer.SetLoop(endStartTime);
            }
            startTimer.ReStart();
            m_Obj_StartTime.SetActive(true);
            m_Btn_Buy.gameObject.SetActive(false);
            endTimer?.Stop();
            m_Txt_EndTime.text = "";
            // Paints the first value at once instead of waiting for the first tick.
            OnStartTimeCountDown();
        }
        else
        {
            CheckEndTime();
        }
    }

    /// <summary>
    /// Tick for the start phase. Example: 90061 seconds is 1 day and 1:01:01, shown as 01:01:01:01,
    /// while 3661 shows 01:01:01 with no day field. TimeSpan.Hours stays below 24, so days need
    /// their own field. Once the start time has passed, it switches to CheckEndTime.
    /// </summary>
    private void OnStartTimeCountDown()
    {
        int nowTime = TimeManager.GetServerTime();
        int time = m_Info.StartTime - nowTime;
        if (time >= 0)
        {
            TimeSpan t = TimeSpan.FromSeconds(time);
            if (t.Days > 0)
            {
                m_Txt_StartTime.text = t.Days.ToString("D2") + ":" + t.Hours.ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
            }
            else
            {
                m_Txt_StartTime.text = t.Hours.ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
            }
        }
        else
        {
            CheckEndTime();
        }
    }

    /// <summary>
    /// Moves the cell into the sale phase. The end timer and the button state are set only while
    /// time remains. In every case the start group is hidden, the button shown and the start timer
    /// stopped. One OnEndTimeCountDown call then paints the end text, or the final button state if
    /// the sale is already over.
    /// </summary>
    private void CheckEndTime()
    {
        int nowTime = TimeManager.GetServerTime();
        int endTime = m_Info.EndTime - nowTime;
        if (endTime > 0)
        {
            int endStartTime = endTime + 3600;
            if (endTimer == null)
            {
                endTimer = Timer.Create(OnEndTimeCountDown, 1f, endStartTime, false, 1f);
            }
            else
            {
                endTimer.SetLoop(endStartTime);
            }
            endTimer.ReStart();
            CheckBuyState();
        }
        m_Obj_StartTime.SetActive(false);
        m_Btn_Buy.gameObject.SetActive(true);
        startTimer?.Stop();
        OnEndTimeCountDown();
    }

    /// <summary>
    /// Tick for the sale phase. It uses the same time format as the start countdown, prefixed by a
    /// label chosen by store type. When time runs out it stops the end timer, clears the text and
    /// lets CheckBuyState show the final state.
    /// </summary>
    private void OnEndTimeCountDown()
    {
        int nowTime = TimeManager.GetServerTime();
        int time = m_Info.EndTime - nowTime;
        if (time >= 0)
        {
            TimeSpan t = TimeSpan.FromSeconds(time);
            string desc = m_StoreType == 0 ? "秒杀结束" : "活动结束";
            if (t.Days > 0)
            {
                m_Txt_EndTime.text = desc + "：" + t.Days.ToString("D2") + ":" + t.Hours.ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
            }
            else
            {
                m_Txt_EndTime.text = desc + "：" + t.Hours.ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
            }
        }
        else
        {
            //显示未购买不显示倒计时，显示已经购买了的结束时不显示倒计时
            endTimer?.Stop();
            m_Txt_EndTime.text = "";
            CheckBuyState();
        }
    }

    /// <summary>
    /// Checks run in priority order. A PayTime not earlier than now wins even past the end time or
    /// at zero stock. Next comes an ended sale, then Nums at or below 0, and only then the normal
    /// buy label. Only the gray look and the title change here, and OnClickBuy does not read this
    /// state.
    /// </summary>
    private void CheckBuyState()
    {
        if (m_Info.PayTime >= TimeManager.GetServerTime())
        {
            m_Btn_Buy.SetGray(false);//可以点击，可以调整界面
            m_Btn_Buy.Title.text = "继续支付";
        }
        else if (m_Info.EndTime <= TimeManager.GetServerTime())
        {
            m_Btn_Buy.SetGray(true);
            m_Btn_Buy.Title.text = "已过期";
        }
        else if (m_Info.Nums <= 0)
        {
            m_Btn_Buy.SetGray(true);
            m_Btn_Buy.Title.text = "售 罄";
        }
        else
        {
            m_Btn_Buy.SetGray(false);
            string desc = m_StoreType == 0 ? "抢 购" : "购 买";
            m_Btn_Buy.Title.text = desc;
        }
    }

    /// <summary>
    /// Item goods need a free bag cell first. A return of 0 from GetFirtEmptyCell counts as a full
    /// bag and stops the purchase with a tip.
    /// </summary>
    private void OnClickBuy()
    {
        if (m_Info.GoodsType == 3 && Manager<ItemManager>.Instance.GetFirtEmptyCell(m_Uid) == 0)
        {
            Manager<NotifyManager>.Instance.Tip("没有空的背包栏位了", false);
            return;
        }

        // Currency prices (BuyType 1 or 2) send the purchase straight away, with the message kind
        // chosen by store type 0 or 1. Any other store type sends nothing.
        if (m_Info.BuyType == 1 || m_Info.BuyType == 2)
        {
            if (m_StoreType == 0)
            {
                Manager<ActivityManager>.Instance.SendSuperSellMsg("购买商品", m_Uid, m_Info.GoodsId);
            }
            else if (m_StoreType == 1)
            {
                Manager<ActivityManager>.Instance.SendSuperSellSingle("购买商品", m_Uid, m_Info.GoodsId);
            }

        }
        else
        {
            // Any other BuyType goes through the recharge flow. The tip carries the price,
            // ChargeId and uid, and RechargeManager receives it together with the uid.
            // RechargeTipCallback is set as its RechargeAction and sends the same purchase message
            // as the direct path.
            RechargeTip tips = new RechargeTip();
            tips.Info = string.Format("确认花费￥{0}参与秒杀", m_Info.NowPrice);
            tips.MoneyNum = m_Info.NowPrice;
            tips.ID = m_Info.ChargeId;
            tips.Type = RechargeTipType.superSell;
            tips.Uid = m_Uid;
            tips.RechargeAction = RechargeTipCallback;
            Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tips);
        }
    }

    private void RechargeTipCallback()
    {
        if (m_StoreType == 0)
        {
            Manager<ActivityManager>.Instance.SendSuperSellMsg("购买商品", m_Uid, m_Info.GoodsId);
        }
        else if (m_StoreType == 1)
        {
            Manager<ActivityManager>.Instance.SendSuperSellSingle("购买商品", m_Uid, m_Info.GoodsId);
        }
    }
}
