/*
 * Shows the cost in a message box entry with its currency icon and forwards clicks to a handler
 * the caller supplies. SetData stores the box data and index and calls Refresh, which prints Need
 * and turns the text red when Nums is below it. InitGeneralObjects binds three references and,
 * through OnInit, hooks the CustomButton on the collector's object to OnClikCallback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using MOBA.Database;
using PROTOTYPE;

using TMPro;

public class Com_Money1 : IUIGeneral
{
    private string m_Uid;
    
    private CustomButton Button;
    private Action<Proto_MessageBox, int> m_Callback;
    public Proto_MessageBox m_info = null;
    private int m_Index;
    #region 成员变量
    #endregion
    #region 面板变量
    public const string RESPATH = "assets/res/prefabs/ui/common/com_money1.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Select;
    public Image m_Img_MoneyIcon;
    public TextMeshProUGUI m_Txt_Money;
    #endregion
    #region 面板方法
    #endregion
    #region 自身方法

    /// <summary>
    /// 刷新
    /// </summary>
    public void SetData( string uid, Proto_MessageBox rInfo,int rIndex)
    {
        m_Uid = uid;
        m_info = rInfo;
        m_Index = rIndex;
        // MoneyType is cast straight to PROTO_CURRENCY to pick the icon.
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_MoneyIcon, Manager<RoleManager>.Instance.GetCurrenyRes((PROTO_CURRENCY)rInfo.MoneyType), null, false, true);
        Refresh();
    }

    void Refresh()
    {
        var hasMoney = m_info.Nums;
        var costMoney = m_info.Need;
        m_Txt_Money.text = costMoney.ToString();
        // Example: Nums 80 with Need 100 shows "100" in red, while Nums 100 shows it in white, so
        // an equal amount counts as enough.
        m_Txt_Money.color = hasMoney < costMoney ? Color.red : (Color)new Color32(255, 255, 255, 255);

    }

    public void SetOnClickCallback (Action<Proto_MessageBox,int> clickCallback)
    {
        m_Callback = clickCallback;
    }

    void OnClikCallback()
    {
        // Passes the stored box and index; nothing happens until SetOnClickCallback supplies a
        // handler.
        m_Callback?.Invoke(m_info,m_Index);
    }



    #endregion
    #region UI持有对象的方法
    private void OnInit()
    {   
        // The button is looked up on the collector's own object; without one, clicks are never
        // forwarded.
        Button = collector.GetComponent<CustomButton>();
        if(Button!=null)
        {
            Button.onClick.AddListener(OnClikCallback);
        }

    }

    private void OnClear()
    {
        // Releases the stored box data; ClearGeneralObjects clears the view references after this.
        m_info = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        // ReferenceMap order: slot 0 is m_Img_Select, slot 1 the icon and slot 2 the amount label.
        m_Img_Select = refs[0] as Image;
        m_Img_MoneyIcon = refs[1] as Image;
        m_Txt_Money = refs[2] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Select = null;
        m_Img_MoneyIcon = null;
        m_Txt_Money = null;
    }

    #endregion
}
