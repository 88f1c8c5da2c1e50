/*
 * Lets the player choose how many of one stored item to take out, then sends that request. Open
 * records the item and its index. OnShow fills the item display and a quantity selector built from
 * the item's stack count Pile. Max jumps to that count, and Submit sends the chosen number through
 * CollectionManager with the currently selected player uid, then closes.
 */
using Google.Protobuf.Collections;
using Hotfix.Core;
using Hotfix.GUI;
using Moli;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CollectionPickPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/collectionpanel/collectionpickpanel.prefab";

    public ReferenceCollector collector;
    public CustomButton m_Btn_Bg;
    public Com_Item m_Com_Item;
    public Com_Quantity m_Com_Quantity;
    public TextMeshProUGUI m_Txt_SubTitle;
    public CustomButton m_Btn_Cancel;
    public TextMeshProUGUI m_Txt_CancelText;
    public CustomButton m_Btn_Submit;
    public TextMeshProUGUI m_Txt_SubmitText;
    public CustomButton m_Btn_Max;

    Proto_ItemData m_Info;
    /// <summary>
    /// Supplied by the caller and passed unchanged as the index argument of the SendArea request.
    /// </summary>
    int m_Index;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }
    
    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_Btn_Bg = (CustomButton)objs[0];
        // Nested components are wrapper objects created here and bound to the ExportUI in their
        // slot, so they exist only after this call.
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects((ExportUI)objs[1]);
        m_Com_Quantity = new Com_Quantity();
        m_Com_Quantity.InitGeneralObjects((ExportUI)objs[2]);
        m_Txt_SubTitle = (TextMeshProUGUI)objs[3];
        m_Btn_Cancel = (CustomButton)objs[4];
        m_Txt_CancelText = (TextMeshProUGUI)objs[5];
        m_Btn_Submit = (CustomButton)objs[6];
        m_Txt_SubmitText = (TextMeshProUGUI)objs[7];
        m_Btn_Max = (CustomButton)objs[8];
    }

    /// <summary>
    /// 清理统一获取的组件方式
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;

        m_Btn_Bg = null;
        // Wrappers are cleared before being dropped; calling this before InitGeneralObjects throws
        // because they are still null.
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Com_Quantity.ClearGeneralObjects();
        m_Com_Quantity = null;
        m_Txt_SubTitle = null;
        m_Btn_Cancel = null;
        m_Txt_CancelText = null;
        m_Btn_Submit = null;
        m_Txt_SubmitText = null;
        m_Btn_Max = null;
    }

    public CollectionPickPanel():
        base(EUILayer.Panel, 
            EUIRepelType.Default, 
            EUIRepelType.Default, 0)
    {
    }

    public void Open(Proto_ItemData info, int index)
    {
        m_Info = info;
        m_Index = index;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Cancel.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);
        m_Btn_Cancel.onClick.AddListener(Close);
        m_Btn_Submit.onClick.AddListener(OnClickSubmit);
        m_Btn_Max.onClick.AddListener(OnClickMax);
        m_Com_Item.SetData(m_Info, true, true, true, false);
        // The selector gets 1 and then Pile twice; OnClickMax later sets it to the same Pile, so a
        // stack of 12 can be raised straight to 12.
        m_Com_Quantity.SetData(1, m_Info.Pile, m_Info.Pile, null);
    }

    protected override void OnDestroy()
    {
        m_Info = null;
        m_Index = 0;
    }

    void OnClickSubmit()
    {
        // The uid comes from the current selection in PlayerDataHolder, not from the item. The
        // amount is whatever the selector holds at click time.
        Manager<CollectionManager>.Instance.SendArea("取出物品", PlayerDataHolder.SelectPlayerUid, m_Index, m_Com_Quantity.GetNum(), -1, 0);
        Close();
    }

    void OnClickMax()
    {
        m_Com_Quantity.SetNum(m_Info.Pile);
    }
}
