/*
 * Runs the payment dialog that follows a recharge choice. Open accepts only when
 * RechargeManager.RechargeTipData has the requested id; it then keeps that tip and the platform
 * dictionary, and uses MoneyNum as the custom minimum. OnShow wires listeners, seeds both amount
 * inputs, fills the pay-way dropdown and selects the first platform, which sets m_plat and
 * possibly m_maxMoney. It then lays out the form by tip Type. Confirm either sends a custom
 * magic-core amount kept between m_minMoney and m_maxMoney, or a fixed recharge by ID. ShowPayCode
 * then switches to a QR-code view whose capture can be saved to the gallery.
 */
using System.Collections.Generic;
using DG.Tweening;
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RechargeTipPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/rechargepanel/rechargetippanel.prefab";
    public ReferenceCollector collector;
    public CustomButton             m_Btn_Bg;
    public CustomButton             m_Btn_SubClose;
    public GameObject               m_Obj_Way;
    public TextMeshProUGUI          m_Txt_CommodityWay;
    public TextMeshProUGUI          m_Txt_Commodity;
    public TMP_InputField           m_ITxt_Commodity;
    public Image                    m_Img_Commodity;
    public TextMeshProUGUI          m_Txt_Money;
    public TMP_InputField           m_ITxt_Money;
    public Image                    m_Img_Money;
    public TextMeshProUGUI          m_Txt_Tip;
    public TMP_CustomDropdown       m_Drd_PayWay;
    public CustomButton             m_Btn_Confirm;
    public GameObject               m_Obj_PayCode;
    public TextMeshProUGUI          m_Txt_PayMoney;
    public Image                    m_Img_PayMoney;
    public TextMeshProUGUI          m_Txt_CommodityCode;
    public RawImage                 m_RImg_PayCode;
    public TextMeshProUGUI          m_Txt_PayMessage;
    public CustomButton             m_Btn_SaveCode;

    #region 模板方法

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(referenceCollector!=null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }
    
    /// <summary>
    /// The twenty slots are read strictly by position, 0 through 19, so the prefab's ReferenceMap
    /// order must match these assignments.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Bg = objs[0] as CustomButton;
        m_Btn_SubClose = objs[1] as CustomButton;
        m_Obj_Way = objs[2] as GameObject;
        m_Txt_CommodityWay = objs[3] as TextMeshProUGUI;
        m_Txt_Commodity = objs[4] as TextMeshProUGUI;
        m_ITxt_Commodity = objs[5] as TMP_InputField;
        m_Img_Commodity = objs[6] as Image;
        m_Txt_Money = objs[7] as TextMeshProUGUI;
        m_ITxt_Money = objs[8] as TMP_InputField;
        m_Img_Money = objs[9] as Image;
        m_Txt_Tip = objs[10] as TextMeshProUGUI;
        m_Drd_PayWay = objs[11] as TMP_CustomDropdown;
        m_Btn_Confirm = objs[12] as CustomButton;
        m_Obj_PayCode = objs[13] as GameObject;
        m_Txt_PayMoney = objs[14] as TextMeshProUGUI;
        m_Img_PayMoney = objs[15] as Image;
        m_Txt_CommodityCode = objs[16] as TextMeshProUGUI;
        m_RImg_PayCode = objs[17] as RawImage;
        m_Txt_PayMessage = objs[18] as TextMeshProUGUI;
        m_Btn_SaveCode = objs[19] as CustomButton;
    }           

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Btn_SubClose = null;
        m_Obj_Way = null;
        m_Txt_CommodityWay = null;
        m_Txt_Commodity = null;
        m_ITxt_Commodity = null;
        m_Img_Commodity = null;
        m_Txt_Money = null;
        m_ITxt_Money = null;
        m_Img_Money = null;
        m_Txt_Tip = null;
        m_Drd_PayWay = null;
        m_Btn_Confirm = null;
        m_Obj_PayCode = null;
        m_Txt_PayMoney = null;
        m_Img_PayMoney = null;
        m_Txt_CommodityCode = null;
        m_RImg_PayCode = null;
        m_Txt_PayMessage = null;
        m_Btn_SaveCode = null;
    }

    #endregion
    public RechargeTipPanel():base(EUILayer.Dialogue,Moli.EUIRepelType.Normal, Moli.EUIRepelType.Pops_ClosePartialOnStack,(int)EEasyButton.None)
    {
        // Shares this group id with RechargePanel.
        customRepelGroupId = 511;
    }
    /// <summary>
    /// The tip accepted by Open. Its Type picks the layout, ID and Uid go into the request, and
    /// MoneyNum is both the shown price and the custom minimum.
    /// </summary>
    private RechargeTip m_Data;
    /// <summary>
    /// Keys are platform ids sent to RechargeManager; values are the labels listed in the dropdown.
    /// </summary>
    private Dictionary<string, string> m_canPlatsDic;
    /// <summary> 打开界面(传入对应的参数,不要修改参数,需要另写函数) </summary>
    public void Open(int id,Dictionary<string, string> dic)
    {
        RechargeTip data = Manager<RechargeManager>.Instance.RechargeTipData;
        // On a mismatch, the panel shows a tip and returns before base.Open, so OnShow never runs
        // with a stale tip.
        if (data.ID == id)
        {
            this.m_Data = data;
            this.m_canPlatsDic = dic;
            this.m_minMoney = this.m_Data.MoneyNum;
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("数据错误");
            this.Close();
            return;
        }
       
        base.Open();
    }

    cfg.Other.TbRechargeBaseConfig m_baseConfig;
    /// <summary>
    /// Upper bound for a custom amount. OnShow resets it to m_minMoney, and a platform raises it
    /// only when its key appears in MagicCoreMaxClustom. With MoneyNum 30 and no entry, the custom
    /// range is exactly 30 to 30. Switching to a platform without an entry keeps the previous
    /// value.
    /// </summary>
    private int m_maxMoney;
    protected override void OnShow()
    {
        m_baseConfig = Manager<cfg.ConfigManager>.Instance.GetTbRechargeBaseConfig();
        // Reset before SetPayWayValue, because that call runs DropdownValueChanged and may
        // overwrite this value for the first platform.
        m_maxMoney = m_minMoney;
        
        m_Btn_SubClose.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Confirm.onClick.AddListener(OnClickConfirmCallback);
        m_Btn_SaveCode.onClick.AddListener(OnClickSaveCodeCallback);
        
        m_ITxt_Commodity.onValueChanged.AddListener(OnValueChangeCommodityCallback);
        m_ITxt_Commodity.onEndEdit.AddListener(OnEndCommodityCallback);
        m_ITxt_Money.onValueChanged.AddListener(OnValueChangeMoneyCallback);
        m_ITxt_Money.onEndEdit.AddListener(OnEndMoneyCallback);
        
        // The listeners are attached first so that these assignments also set m_customMoney to the
        // minimum. No clamp happens here, since max equals min at this point.
        m_ITxt_Commodity.text = m_minMoney.ToString();
        m_ITxt_Money.text = m_minMoney.ToString();
        
        m_Obj_Way.SetActive(true);
        m_Obj_PayCode.SetActive(false);
        // Must run before the layout switch so that m_plat and m_maxMoney are set before any
        // confirm.
        SetPayWayValue();
        switch (m_Data.Type)
        {
            case RechargeTipType.common:
                ShowCommon();
                break;
            case RechargeTipType.invest:
                ShowInvest();
                break;
            case RechargeTipType.supreCard:
                ShowSuperCard();
                break;
            case RechargeTipType.superSell:
                ShowSuperSell();
                break;
            case RechargeTipType.treasureHunt:
                ShowTreasureHuntSell();
                break;
            case RechargeTipType.magicCore:
                ShowMagicCore();
                break;
            case RechargeTipType.customMagicCore:
                ShowMagicCoreCustom();
                break;
            case RechargeTipType.battleSpeed:
                ShowBatttleSpeedSell();
                break;
        }
        
    }
    
    protected override void OnDestroy()
    {
        // The stored reference is the dictionary passed to Open, so Clear also empties it for any
        // other holder.
        m_canPlatsDic.Clear();
        m_canPlatsDic = null;
    }

    /// <summary>
    /// 设置支付方式的下拉列表
    /// </summary>
    private void SetPayWayValue()
    {
        m_Drd_PayWay.Rotation_Z = 180f;
        // Options follow the dictionary's enumeration order, so index 0 is its first entry. An
        // empty dictionary leaves no option 0 for the invoke below to read.
        m_Drd_PayWay.options.Clear();
        foreach (var plat in m_canPlatsDic)
        {
            m_Drd_PayWay.options.Add(new TMP_Dropdown.OptionData(plat.Value));
        }
        m_Drd_PayWay.onValueChanged.AddListener(DropdownValueChanged);
        m_Drd_PayWay.value = 0;
        // Setting value to 0 when it is already 0 does not raise the event, so the handler is
        // invoked directly to set m_plat for the initial choice.
        m_Drd_PayWay.onValueChanged?.Invoke(0);
    }
    
    private string m_plat;
    /// <summary>
    /// Maps the selected index back to a platform key by matching the display label; duplicate
    /// labels resolve to the first key found. If nothing matches, m_plat stays empty.
    /// </summary>
    private void DropdownValueChanged(int value)
    {
        m_plat = string.Empty;
        foreach (var plat in m_canPlatsDic)
        {
            if (plat.Value == m_Drd_PayWay.options[value].text)
            {
                m_plat = plat.Key;
                break;
            }
        }
        foreach (var dic in m_baseConfig.MagicCoreMaxClustom)
        {
            if (m_plat==dic.Key)
            {
               m_maxMoney = dic.Value;
            }
        }
    }

    /// <summary>
    /// 常规充值提示
    /// </summary>
    private void ShowCommon()
    {
        m_Txt_CommodityWay.text = "鼠钻数量";
        m_Txt_Commodity.text = m_Data.CommodityNum.ToString();
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_Img_Commodity.LoadSpriteFromProject(Manager<RoleManager>.Instance.GetCurrenyRes(PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL));
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(true);
    }
    /// <summary>
    /// 基金购买提示
    /// </summary>
    private void ShowInvest()
    {
        m_Txt_CommodityWay.text = "购买类型";
        m_Txt_Commodity.text = m_Data.Info;
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(false);
    }
    /// <summary>
    /// 至尊卡购买提示
    /// </summary>
    private void ShowSuperCard()
    {
        m_Txt_CommodityWay.text = "购买类型";
        m_Txt_Commodity.text = m_Data.Info;
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(false);
    }
    /// <summary>
    /// 至尊礼包购买提示
    /// </summary>
    private void ShowSuperSell()
    {
        m_Txt_CommodityWay.text = "购买类型";
        m_Txt_Commodity.text = m_Data.Info;
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(false);
    }
    /// <summary>
    /// 探宝礼包购买提示
    /// </summary>
    private void ShowTreasureHuntSell()
    {
        m_Txt_CommodityWay.text = "购买类型";
        m_Txt_Commodity.text = m_Data.Info;
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(false);
    }
    /// <summary>
    /// 魔核充值提示
    /// </summary>
    private void ShowMagicCore()
    {
        m_Txt_CommodityWay.text = "魔核数量";
        m_Txt_Commodity.text = m_Data.CommodityNum.ToString();
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_Img_Commodity.LoadSpriteFromProject(Manager<RoleManager>.Instance.GetCurrenyRes(PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE));
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(true);
    }
    /// <summary>
    /// 魔核充值自定义提示(需要设置最大值最小值)
    /// </summary>
    private void ShowMagicCoreCustom()
    {
        m_Txt_CommodityWay.text = "魔核数量";
        m_Txt_Commodity.text = m_Data.Info;
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_Img_Commodity.LoadSpriteFromProject(Manager<RoleManager>.Instance.GetCurrenyRes(PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE));
        m_ITxt_Commodity.gameObject.SetActive(true);
        m_ITxt_Money.gameObject.SetActive(true);
        m_Txt_Commodity.gameObject.SetActive(false);
        m_Txt_Money.gameObject.SetActive(false);
        m_Img_Commodity.gameObject.SetActive(true);
    }
    /// <summary>
    /// 战斗速度提示
    /// </summary>
    private void ShowBatttleSpeedSell()
    {
        m_Txt_CommodityWay.text = "购买类型";
        m_Txt_Commodity.text = m_Data.Info;
        m_Txt_Money.text = m_Data.MoneyNum.ToString();
        m_Txt_Tip.text = "如果支付遇到问题请截图联系客服处理！";
        m_ITxt_Commodity.gameObject.SetActive(false);
        m_ITxt_Money.gameObject.SetActive(false);
        m_Txt_Commodity.gameObject.SetActive(true);
        m_Txt_Money.gameObject.SetActive(true);
        m_Img_Commodity.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确认购买(请求一个充值链接)
    /// </summary>
    private void OnClickConfirmCallback()
    {
        //单独请求:魔核充值请求充值链接
        if (m_Data.Type == RechargeTipType.customMagicCore)
        {
            // With min 30 and max 500, an entry of 20 or 600 shows a tip, and 100 is sent. Typing
            // already clamps to the max, but a later platform switch can lower m_maxMoney below
            // the entered value, which this branch catches.
            if (m_customMoney < m_minMoney)
            {
                Manager<NotifyManager>.Instance.Tip($"自定义充值不低于{m_minMoney}哟");
                return;
            }
            if (m_customMoney <= m_maxMoney)
            {
                Manager<RechargeManager>.Instance.SendC2SRechargeMagicCore(m_Data.Uid,m_plat,m_customMoney);
            } else {
                Manager<NotifyManager>.Instance.Tip($"当前平台自定义充值不高于{m_maxMoney}哟");
                return;
            }
        }
        else {
           // Other types charge the fixed offer by its ID on the selected platform.
           Manager<RechargeManager>.Instance.SendC2SRecharge(m_Data.Uid,m_plat,m_Data.ID);
        }
        //点击回调
        m_Data.RechargeAction?.Invoke();
    }
    
    /// <summary>
    /// 显示充值链接信息
    /// </summary>
    /// <param name="url">链接</param>
    /// <param name="orderId">订单id</param>
    /// <param name="message">客服信息</param>
    public void ShowPayCode(string url,string orderId,string message)
    {
        QRCodeTool codeTool = new QRCodeTool();
        // The texture is the image's rect size floored plus 13 on each axis; a 300.6 by 300.6 rect
        // gives 313 by 313.
        Vector2Int size = Vector2Int.FloorToInt(m_RImg_PayCode.rectTransform.sizeDelta) + Vector2Int.one * 13;
        Texture2D texture = codeTool.NormalEncodeQRCode(url, size);
        m_RImg_PayCode.texture = texture;
        
        //设置表现
        if (m_Data.Type == RechargeTipType.customMagicCore)
        {
            m_Txt_PayMoney.text = m_customMoney.ToString();
        }
        else
        {
            m_Txt_PayMoney.text = m_Data.MoneyNum.ToString();
        }
        m_Txt_CommodityCode.text = orderId;
        m_Txt_PayMessage.text = message;
        
        // Swaps the form for the code view; m_Obj_Way stays hidden until OnShow runs again.
        m_Obj_PayCode.SetActive(true);
        m_Obj_Way.SetActive(false);
    }
    /// <summary>
    /// 保存图片回调
    /// </summary>
    private void OnClickSaveCodeCallback()
    {
        // Only the pay-code area is captured, not the whole screen.
        UIManager.CaptureScreenTexture(OnCaptureCallback,m_Obj_PayCode.transform.rectTransform());
    }

    private void OnCaptureCallback(Texture2D texture2D)
    {
      // The capture is scaled to 512 through CommonUtils.ScaleImg. The name uses minute times 60
      // plus second: at 12:34:56 that is 34*60+56, giving TestSave2096.png, so names repeat every
      // hour. The captured texture is destroyed once the save call has been made.
      NativeGallery.SaveImageToGallery(CommonUtils.ScaleImg(texture2D,512), "Moli", $"TestSave{System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second}.png", OnSaveImageCallback);
      Object.Destroy(texture2D);
    }

    /// <summary>
    /// The panel closes after either outcome.
    /// </summary>
    private void OnSaveImageCallback(bool success, string path)
    {
        if (success)
        {
            Manager<NotifyManager>.Instance.Tip("保存成功");
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("保存失败");
        }
        Log.Debug($"====================>SaveImageToGallery:{success}, path={path}, {Application.persistentDataPath}");
        Close();
    }
    
    //输入框值改变回调
    private void OnValueChangeCommodityCallback(string value)
    {
        // Typing 800 when the max is 500 writes "500" back. That re-enters this callback and
        // leaves m_customMoney at 500.
        if (m_customMoney != value.ToInt())
        {
            m_customMoney = value.ToInt();
            if (m_customMoney> m_maxMoney)
            {
                m_ITxt_Commodity.text = m_maxMoney.ToString();
            }
        }
    }

    /// <summary>
    /// Mirrors the commodity handler; both fields feed the same m_customMoney, because in custom
    /// mode count and price are one number.
    /// </summary>
    private void OnValueChangeMoneyCallback(string value)
    {
        if (m_customMoney != value.ToInt())
        {
            m_customMoney = value.ToInt();
            if (m_customMoney> m_maxMoney)
            {
                m_ITxt_Money.text = m_maxMoney.ToString();
            }
        }
    }

    private int m_customMoney;
    private int m_minMoney;
    /// <summary>
    /// Copies the shared value into the other field when editing ends. That field's change handler
    /// then sees an equal value and does nothing.
    /// </summary>
    private void OnEndCommodityCallback(string value)
    {
        m_ITxt_Money.text = m_customMoney.ToString();
    }

    private void OnEndMoneyCallback(string value)
    {
        m_ITxt_Commodity.text = m_customMoney.ToString();
    }
}
