/*
 * Shows a scrollable list of recharge offers for the uid chosen in m_Com_Mulit. InitGeneralObjects
 * binds fourteen ReferenceMap slots by position and builds sub-components for slots 2, 11 and 13.
 * OnShow wires the close buttons and hands OnChangeUid to m_Com_Mulit. Each uid change updates
 * m_Currency and rebuilds the rows from RechargeManager.CommonList, cloning m_Com_Recharge's
 * collector once per entry. Clicking a row packs that offer into a RechargeTip and sends it with
 * the current uid through RechargeManager.SendS2CGetPlats.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using DG.Tweening;
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RechargePanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/rechargepanel/rechargepanel.prefab";
    public ReferenceCollector collector;
    public Button                   m_Btn_Background;
    public TextMeshProUGUI          m_Txt_Title;
    public Com_Recharge             m_Com_Recharge;
    public ScrollRect               m_URollv_ScrollView;
    public CustomButton             m_Btn_Close;
    public GameObject               m_Obj_TabList;
    public CustomToggle             m_Tog_Tab_1;
    public CustomToggle             m_Tog_Tab_2;
    public CustomToggle             m_Tog_Tab_3;
    public CustomToggle             m_Tog_Tab_4;
    public CustomToggle             m_Tog_Tab_5;
    public Com_Mulit                m_Com_Mulit;
    public GameObject               m_Obj_Default;
    public Com_Currency             m_Currency;
    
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
    
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        // This instance serves only as the row template: SetRechargeBtn instantiates its collector
        // for every entry.
        m_Com_Recharge = new Com_Recharge();
        m_Com_Recharge.InitGeneralObjects(objs[2] as ExportUI);
        m_URollv_ScrollView = objs[3] as ScrollRect;
        m_Btn_Close = objs[4] as CustomButton;
        m_Obj_TabList = objs[5] as GameObject;
        m_Tog_Tab_1 = objs[6] as CustomToggle;
        m_Tog_Tab_2 = objs[7] as CustomToggle;
        m_Tog_Tab_3 = objs[8] as CustomToggle;
        m_Tog_Tab_4 = objs[9] as CustomToggle;
        m_Tog_Tab_5 = objs[10] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[11] as ExportUI);
        m_Obj_Default = objs[12] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[13] as ExportUI);
    }           

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        // The sub-components are cleared before their fields are nulled, so this must run only
        // after InitGeneralObjects; a second call would dereference null.
        m_Com_Recharge.ClearGeneralObjects();
        m_Com_Recharge = null;
        m_URollv_ScrollView = null;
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
    }

    #endregion
    public RechargePanel():base(EUILayer.Dialogue,Moli.EUIRepelType.PushHideAllOnStack, Moli.EUIRepelType.Pops_ClosePartialOnStack,(int)EEasyButton.None)
    {
        customRepelGroupId = 511;
    }
    
    /// <summary>
    /// Set by Open and replaced on every OnChangeUid. Row click handlers read this field when
    /// clicked, so they always send the uid selected at that moment, not the one current when the
    /// row was built.
    /// </summary>
    private string m_Uid;
    /// <summary> 打开界面(传入对应的参数,不要修改参数,需要另写函数) </summary>
    public void Open(string uid)
    {
        // Stored before base.Open so that OnShow can pass it to m_Com_Mulit as the starting
        // selection.
        m_Uid = uid;
        base.Open();
    }
    protected override void OnShow()
    {
        m_Txt_Title.text = "充 值";
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        // Init is expected to call OnChangeUid, which is the only place the list gets built; the
        // selector starts from the uid passed to Open.
        m_Com_Mulit.Init(OnChangeUid, m_Uid, true);
    }

    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);
        SetRechargeBtn(Manager<RechargeManager>.Instance.CommonList);
    }

    protected override void OnDestroy()
    {
    }

    private void SetRechargeBtn(List<cfg.Other.RechargeConfig> rData)
    {
        // Old rows are removed first, so each uid change rebuilds the list instead of appending to
        // it.
        m_URollv_ScrollView.content.RemoveChildren();
        for (int i = 0; i < rData.Count; i++)
        {
            // The for-loop variable is one variable shared by all iterations. Without this copy,
            // every click handler would read the final value, rData.Count, and index past the
            // list.
            int index = i;
            Com_Recharge item = new Com_Recharge();
            ReferenceCollector referenceCollector = Object.Instantiate(m_Com_Recharge.collector, m_URollv_ScrollView.content);
            item.InitGeneralObjects(referenceCollector);
            // Ids above 6 share the last icon: Id 3 loads img_mojing03, while Id 9 loads
            // img_mojing06.
            int img_index = rData[i].Id >6 ? 6:rData[i].Id;
            item.m_Img_Icon.LoadSpriteFromProject($"assets/res/art/ui/atlastex/moli_recharge/img_mojing0{img_index}.png");
            item.m_Txt_Money.text = $"{rData[i].ShowMagicShard}鼠钻";
            item.m_Txt_Rmb.text = $"{rData[i].Rmb}元";
            // Both branches set the badge explicitly, so a cloned row never keeps the template's
            // badge state; Uppro of zero or less hides it.
            if (rData[i].Uppro >0)
            {
                item.m_Obj_Title.SetActive(true);
                item.m_Txt_Discount.text = $"赠送{rData[i].Uppro}%";
            }
            else
            {
                item.m_Obj_Title.SetActive(false);
            }
            item.collector.gameObject.SetActive(true);
            var btn = item.collector.GetComponent<CustomButton>();
            // Clearing first leaves the button with only this row's handler.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                // Built at click time from rData[index]. CommodityNum takes MagicShard, while the
                // row label shows ShowMagicShard.
                RechargeTip data = new RechargeTip()
                {
                    CommodityNum = rData[index].MagicShard,
                    MoneyNum = rData[index].Rmb,
                    ID = rData[index].Id,
                    Type = RechargeTipType.common,
                    Uid = m_Uid
                };
             // RechargeTipPanel.Open later accepts only when RechargeManager.RechargeTipData
             // carries this tip's ID.
             Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid,data);
            });
        }
    }
}
