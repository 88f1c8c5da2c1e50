/*
 * Shows one row of a redeem shop. SetData looks up a DrawBoxWishRedeemMartConfig entry by id and
 * fills the limit text, description, goods count, tag sprite and button state from it. Type 1 and
 * 3 entries pay with Price[0] and send an exchange request on click. Type 2 entries link to a
 * RechargeConfig and start a recharge flow with its price. The detail button opens an item, pet or
 * currency tip, chosen by Price[0].Type. SetData must run before any click, since every handler
 * reads m_data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg.Item;
using cfg;
using cfg.Award;
using cfg.Active;
using cfg.Other;
using T_Money = cfg.Award_s;
using cfg.Mobile;
using P = ExportProtoCols;

public class Com_RewasureExchangeItem : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_rewasureexchangeitem.prefab";
    public ReferenceCollector collector;
    //---property define begin
    public TextMeshProUGUI m_Txt_Num; //横幅班组 每日限购：次数
    public TextMeshProUGUI m_Txt_Description; //横幅班组 描述
    public Image m_Img_ExchangeIcon; //横幅班组-兑换icon
    public TextMeshProUGUI m_Txt_ExchangeNum; //横幅班组-兑换icon-数量
    public CustomButton m_Btn_Go; //兑换按钮
    public Com_Money m_Com_BtnMoney; //按钮-上-麦芽/钻石 + 数量
    public CustomButton m_Btn_SoldOut; //已经兑换购完
    public CustomButton m_Btn_NeedItemDetial; //按钮-下-道具详情
    public Image m_Img_Tag; //道具标签
    //---property define end

    DrawBoxWishRedeemMartConfig m_data;
    /// <summary>
    /// Set only for Type 2 rows whose RechargeID exists in the recharge table; otherwise null.
    /// </summary>
    RechargeConfig m_config;
    string m_Uid;
    private int m_ActivityId;

    System.Action m_action;
    /// <summary>
    /// True when the row is sold out; it swaps the Go button for SoldOut and blocks
    /// OnClickBtnGoCallback.
    /// </summary>
    private bool m_isLimit = false;

    //---OnInit
    private void OnInit()
    {
        m_Btn_Go.onClick.AddListener(OnClickBtnGoCallback);
        m_Btn_NeedItemDetial.onClick.AddListener(OnClickNeedItemDetialCallBack);
    }
    //---clear
    private void OnClear()
    {
    }

    //---debug mode
    public string GetResPath() //获得prefab路径
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)   //根据物体初始化此类
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        //---property init...
        m_Txt_Num = objs[0] as TextMeshProUGUI;
        m_Txt_Description = objs[1] as TextMeshProUGUI;
        m_Img_ExchangeIcon = objs[2] as Image;
        m_Txt_ExchangeNum = objs[3] as TextMeshProUGUI;
        m_Btn_Go = objs[4] as CustomButton;
        m_Com_BtnMoney = new Com_Money();
        m_Com_BtnMoney.InitGeneralObjects(objs[5] as ExportUI);
        m_Btn_SoldOut = objs[6] as CustomButton;
        m_Btn_NeedItemDetial = objs[7] as CustomButton;
        m_Img_Tag = objs[8] as Image;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        //---property clear...
        m_Txt_Num = null;
        m_Txt_Description = null;
        m_Img_ExchangeIcon = null;
        m_Txt_ExchangeNum = null;
        m_Btn_Go = null;
        m_Com_BtnMoney.ClearGeneralObjects();
        m_Com_BtnMoney = null;
        m_Btn_SoldOut = null;
        m_Btn_NeedItemDetial = null;
        m_Img_Tag = null;
    }

    public void SetData(int id, int num, string uid, int activityId, System.Action rAction)
    {
        m_data = Manager<cfg.ConfigManager>.Instance.GetTbDrawBoxWishRedeemMartConfig().DataMap[id];


        if (m_data.Type == 2)
        {
            var madeCards = Manager<cfg.ConfigManager>.Instance.GetTbRechargeConfig().DataMap;
            if (madeCards.ContainsKey(m_data.RechargeID))
            {
                m_config = madeCards[m_data.RechargeID];
            }
            else
            {
                m_config = null;
            }

        }
        else
        {
            m_config = null;
        }

        m_Uid = uid;
        m_ActivityId = activityId;
        m_action = rAction;

        // Negative counts are clamped to zero before the limit text and the sold-out check.
        if (num < 0)
        {
            num = 0;
        }

        // The "week" case and any unknown Reset value share the same label. For example, Limit 5
        // and num 2 display 3/5.
        switch (m_data.Reset)
        {
            case "day":
                m_Txt_Num.text = $"每日限购：<color=#665A4E>{m_data.Limit - num}/{m_data.Limit}</color>";
                break;
            case "week":
                m_Txt_Num.text = $"活动限购：<color=#665A4E>{m_data.Limit - num}/{m_data.Limit}</color>";
                break;
            case "month":
                m_Txt_Num.text = $"每月限购：<color=#665A4E>{m_data.Limit - num}/{m_data.Limit}</color>";
                break;
            default:
                m_Txt_Num.text = $"活动限购：<color=#665A4E>{m_data.Limit - num}/{m_data.Limit}</color>";
                break;
        }
        // Sold out needs num at zero and a nonzero Limit: Limit 5 with num 0 is sold out, while
        // Limit 0 hides the limit text and never sells out.
        m_isLimit = num <= 0 && m_data.Limit != 0;
        m_Txt_Num.gameObject.SetActive(m_data.Limit != 0);
        m_Txt_Description.text = m_data.Desc;
        m_Txt_ExchangeNum.text = m_data.Goods.ToString();

        // Tags 1 to 3 map to three sprites; any other Tag gives an empty path, which hides the tag
        // image.
        string path = GetTagPath();

        if (path == string.Empty)
        {
            m_Img_Tag.gameObject.SetActive(false);
        }
        else
        {
            m_Img_Tag.gameObject.SetActive(true);
            m_Img_Tag.LoadSpriteFromProject(path);
        }


        m_Btn_Go.gameObject.SetActive(!m_isLimit);
        m_Btn_SoldOut.gameObject.SetActive(m_isLimit);
        SetBtnGO();
    }

    private string GetTagPath()
    {
        string path = string.Empty;
        if (m_data.Tag == 1)
        {
            path = "assets/res/art/ui/atlastex/ActivityWelfare/img_limited05.png";
        }
        else if (m_data.Tag == 2)
        {
            path = "assets/res/art/ui/atlastex/ActivityWelfare/img_limited06.png";
        }
        else if (m_data.Tag == 3)
        {
            path = "assets/res/art/ui/atlastex/ActivityWelfare/img_limited07.png";
        }

        return path;
    }
    private void SetBtnGO()
    {
        // Price[0].Type 1 or 2 shows the exchange title and the detail button. Any other type
        // hides both and shows the currency widget, with Price[0].Id cast to PROTO_CURRENCY and
        // Price[0].Count.
        if (m_data.Type == 1 || m_data.Type == 3)
        {
            if (m_data.Price[0].Type == 1)
            {
                m_Btn_Go.Title.gameObject.SetActive(true);
                m_Com_BtnMoney.collector.gameObject.SetActive(false);
                m_Btn_NeedItemDetial.gameObject.SetActive(true);

                m_Btn_Go.Title.text = "兑换";

            }
            else if (m_data.Price[0].Type == 2)
            {
                m_Btn_Go.Title.gameObject.SetActive(true);
                m_Com_BtnMoney.collector.gameObject.SetActive(false);
                m_Btn_NeedItemDetial.gameObject.SetActive(true);

                m_Btn_Go.Title.text = "兑换";
            }
            else
            {
                m_Btn_Go.Title.gameObject.SetActive(false);
                m_Btn_NeedItemDetial.gameObject.SetActive(false);
                m_Com_BtnMoney.collector.gameObject.SetActive(true);
                m_Com_BtnMoney.SetData(m_Uid, (PROTO_CURRENCY)m_data.Price[0].Id
                    , m_data.Price[0].Count, true, "#FFFCE6");
            }
        }
        else if (m_data.Type == 2)
        {
            m_Btn_Go.Title.gameObject.SetActive(true);
            m_Com_BtnMoney.collector.gameObject.SetActive(false);

            // Without a matching recharge config, the title text and the detail button keep
            // whatever state they had before.
            if (m_config != null)
            {
                m_Btn_Go.Title.text = $"{m_config.Rmb}元";
                m_Btn_NeedItemDetial.gameObject.SetActive(false);
            }
        }
    }

    private void OnClickBtnGoCallback()
    {
        if (m_isLimit)
        {
            Manager<NotifyManager>.Instance.Tip("限购次数已用完", false);
            return;
        }

        if (m_data.Type == 1 || m_data.Type == 3)
        {
            // Type 1 and 3 send the exchange request with the row's own Id and the stored activity
            // id and uid.
            Manager<ActivityManager>.Instance.SendTreasureHuntExchage("夺宝兑换", m_ActivityId, m_Uid, m_data.Id);
        }
        else if (m_data.Type == 2)
        {
            if (m_config != null)
            {
                // Builds the recharge request from the linked config's Id, price and MagicShard
                // amount, tagged with the treasureHunt type.
                RechargeTip rechargeTip = new RechargeTip();
                rechargeTip.CommodityNum = m_config.MagicShard;
                rechargeTip.MoneyNum = m_config.Rmb;
                rechargeTip.ID = m_config.Id;
                rechargeTip.Type = RechargeTipType.treasureHunt;
                rechargeTip.Uid = m_Uid;
                rechargeTip.Info = "夺宝行动";
                Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, rechargeTip);
            }
        }

        // The caller's callback runs after every click that passes the limit check, including a
        // Type 2 row with no config.
        m_action?.Invoke();
    }

    void OnClickNeedItemDetialCallBack()
    {
        // Reads Price[0] directly, so Price needs at least one entry. Type 3 also passes Count, so
        // the currency tip can show the amount.
        T_Money award = m_data.Price[0];
        if (award != null)
        {
            if (award.Type == 1)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(award.Id);
            }
            else if (award.Type == 2)
            {
                ShowPetDetial(award.Id);
            }
            else if (award.Type == 3)
            {
                ShowMoneyDetial(award.Id, award.Count);
            }
        }
    }

    void ShowPetDetial(int petId)
    {
        UIManager.GetUIPanel<TreasurePetTipsPanel>().Open(petId);
    }

    void ShowMoneyDetial(int moneyId, int num)
    {
        UIManager.GetUIPanel<TreasureMoneyTipsPanel>().Open(moneyId, num);
    }
}
