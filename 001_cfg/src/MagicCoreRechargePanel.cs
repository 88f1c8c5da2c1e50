/*
 * Lists magic-core recharge offers for a selected uid and turns a click into a recharge request to
 * RechargeManager. InitGeneralObjects binds the prefab, including a template Com_MagicCoreRecharge
 * card that is cloned once per offer. OnShow wires the close and custom-recharge buttons and hands
 * OnChangeUid to m_Com_Mulit. Only that callback builds the list and sets the currency display, so
 * no cards appear until a uid has been reported. Each card passes its RechargeConfig back through
 * OnClickItemCallback, which packs it with the current m_Uid.
 */
using Define;
using Hotfix;
using cfg;
using System.Collections.Generic;
using System;
using cfg.Other;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MagicCoreRechargePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/rechargepanel/magiccorerechargepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public ScrollRect m_URollv_ScrollView;
    public Com_MagicCoreRecharge m_Com_MagicCoreRecharge;
    public CustomButton m_Btn_CustomRecharge;
    public Com_Currency m_Currency;
    /// <summary>
    /// Open sets this and every OnChangeUid replaces it; it is read when a request is sent.
    /// </summary>
    private string m_Uid;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tempCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tempCollector != null)
            InitGeneralObjects(tempCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);
        m_Obj_Default = objs[10] as GameObject;
        m_URollv_ScrollView = objs[11] as ScrollRect;
        // Kept as a template: SetRechargeBtn clones its root object for each offer, and this
        // instance itself never receives data.
        m_Com_MagicCoreRecharge = new Com_MagicCoreRecharge();
        m_Com_MagicCoreRecharge.InitGeneralObjects(objs[12] as ExportUI);
        m_Btn_CustomRecharge = objs[13] as CustomButton;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[14] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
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
        m_URollv_ScrollView = null;
        m_Com_MagicCoreRecharge.ClearGeneralObjects();
        m_Com_MagicCoreRecharge = null;
        m_Btn_CustomRecharge = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }

    public MagicCoreRechargePanel() : base(layer: EUILayer.Panel, customRepelType: EUIRepelType.Empty, customPenetrateMaskRepelType: EUIRepelType.RectPenetrate, customMaskFlags: 0)
    {
        this.customRepelGroupId = 511;
    }

    public void Open(string uid)
    {
        // Stored before Open, so a custom recharge sent before the first OnChangeUid still carries
        // this uid.
        m_Uid = uid;
        this.Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "魔核充值";
        m_Btn_Background.onClick.AddListener(this.Close);
        m_Btn_Close.onClick.AddListener(this.Close);
        m_Btn_CustomRecharge.onClick.AddListener(OnClickCustomRechargeCallback);
        m_Com_Mulit.Init(OnChangeUid);
    }

    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);
        // Switching uid rebuilds the whole list from MigicCoreCommonList.
        SetRechargeBtn(Manager<RechargeManager>.Instance.MigicCoreCommonList);
    }

    protected override void OnDestroy()
    {

    }

    void SetRechargeBtn(List<RechargeConfig> rData)
    {
        // Old cards are removed first, so repeated uid changes do not stack duplicate cards.
        m_URollv_ScrollView.content.RemoveChildren();
        for (int i = 0; i < rData.Count; i++)
        {
            var index = i;
            var com_Recharge = new Com_MagicCoreRecharge();
            // Instantiating a component clones its whole GameObject under the scroll content and
            // returns the clone's ReferenceCollector. That return type selects the
            // ReferenceCollector overload of InitGeneralObjects.
            var go = UnityEngine.Object.Instantiate(m_Com_MagicCoreRecharge.collector, m_URollv_ScrollView.content);
            com_Recharge.InitGeneralObjects(go);
            com_Recharge.SetData(rData[index], OnClickItemCallback);
            // Clones are activated explicitly, so they show even if the template object is hidden.
            com_Recharge.collector.gameObject.SetActive(true);
        }
    }

    private void OnClickItemCallback(RechargeConfig info)
    {
        // The card displays ShowMagicShard, but the request carries MagicShard.
        var tipData = new RechargeTip()
        {
            CommodityNum = info.MagicShard, //实际充值魔核数额
            MoneyNum = info.Rmb,  //充值价格
            ID = info.Id,  //充值ID
            Type = RechargeTipType.magicCore,
            Uid = m_Uid,
        };
        Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tipData);
    }

    private void OnClickCustomRechargeCallback()
    {
        // No fixed offer is chosen here, so amount, price and ID are zero and a separate
        // RechargeManager method sends the request.
        var tipData = new RechargeTip()
        {
            CommodityNum = 0, //实际充值魔核数额
            MoneyNum = 0,  //充值价格
            ID = 0,  //充值ID
            Type = RechargeTipType.customMagicCore,
            Uid = m_Uid,
        };
        Manager<RechargeManager>.Instance.SendS2CGetPlatsMagicCore(m_Uid, tipData);
    }
}
