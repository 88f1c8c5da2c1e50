/*
 * Shows a currency or item amount next to its icon, coloured by whether the owner can afford it.
 * SetData and SetStoreItemData take a uid and currency type, compare against RoleManager's current
 * balance and store the result in IsFlag; SetItem compares counts the caller passes in.
 * InitGeneralObjects binds the image and label and subscribes to PlayerDataHolder.OnGoldChanged,
 * which re-runs Refresh for the matching uid; ClearGeneralObjects unsubscribes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using MOBA.Database;
using PROTOTYPE;

using TMPro;

public class Com_Money : IUIGeneral
{
    private string m_Uid;
    private PROTO_CURRENCY m_Type;
    public int m_Num=0;
    private bool m_isCompare;
    /// <summary>
    /// True when the last compared balance was at least m_Num; false when no comparison was made.
    /// </summary>
    public bool IsFlag = false;
    /// <summary>
    /// Rich text colour for an affordable or uncompared amount, set by SetData and SetItem.
    /// </summary>
    private string greenColor;
    #region 成员变量
    #endregion
    #region 面板变量
    public const string RESPATH = "assets/res/prefabs/ui/common/com_money.prefab";
    public ReferenceCollector collector;
    public Image m_Img_MoneyIcon;
    public TextMeshProUGUI m_Txt_Money;
    #endregion
    #region 面板方法
    #endregion
    #region 自身方法

  
   
   /// <summary>
   /// 刷新
   /// </summary>
    public void SetData(string uid, PROTO_CURRENCY type, int num, bool isCompare = true, string green = "#008000")
    {
        m_Uid = uid;
        m_Type = type;
        m_Num = num;
        m_isCompare = isCompare;
        greenColor = green;
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_MoneyIcon, Manager<RoleManager>.Instance.GetCurrenyRes(type), null, false, true);

        Refresh();
    }
    /// <summary>
    /// 刷新
    /// </summary>
    public void SetStoreItemData(string uid, PROTO_CURRENCY type, int num)
    {
        m_Uid = uid;
        m_Type = type;
        m_Num = num;
        SpriteLoaderExtension.LoadSpriteFromProject(m_Img_MoneyIcon, Manager<RoleManager>.Instance.GetCurrenyRes(type), null, false, true);
        string str = "";
        IsFlag = false;
        int Have = Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, m_Type);
        // An affordable store price gets its colour from its size: below 100000, below 1000000, or
        // higher. For example, 250000 uses the middle colour and is shown as 250,000 by N0. An
        // unaffordable price always uses the shortfall colour.
        IsFlag = Have >= m_Num;
        if (IsFlag)
        {
            if (m_Num < 100000)
            {
                str = "<color=#04ed1a>" + m_Num.ToString("N0") + "</color>";
            }
            else if (m_Num < 1000000)
            {
                str = "<color=#FDF731>" + m_Num.ToString("N0") + "</color>";
            }
            else
            {
                str = "<color=#37E2F5>" + m_Num.ToString("N0") + "</color>";
            }
        }
        else
        {
            str = "<color=#f7534b>" + m_Num.ToString("N0") + "</color>";
        }
        m_Txt_Money.text = str;
    }
    public void SetItem(int grano, int needNum, int haveNum, string green = "#008000")
    {
        // Clearing m_isCompare stops OnGoldChanged from replacing this item text with a currency
        // comparison.
        m_isCompare = false;
        // The icon is loaded by item grano rather than by currency type.
        ExternalAbManager.LoadSpriteAsync(m_Img_MoneyIcon, (uint)grano);
        greenColor = green;
        string str = "";
        if (haveNum < needNum)
        {
            str = $"<color=#f7534b>{needNum}</color>";
        }
        else
        {
            str = $"<color={greenColor}>{needNum}</color>";
        }
        m_Txt_Money.text = str;
    }
    void Refresh()
    {
        string str = "";
        IsFlag = false;
        if (m_isCompare)
        {
            int Have = Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, m_Type);
            IsFlag = Have >= m_Num;
            if (IsFlag)
                str = "<color=" + greenColor + ">" + m_Num.ToString("N0") + "</color>";
            else
                str = "<color=#f7534b>" + m_Num.ToString("N0") + "</color>";
        }
        else
        {
            // Without comparison the number is printed with no group separators, e.g. 12345 rather
            // than 12,345.
            str = $"<color={greenColor}>{m_Num}</color>";
        }
        m_Txt_Money.text = str;
    }
    void OnGoldChanged(string uid)
    {
        // Only changes for the displayed uid, in comparison mode, trigger a refresh; changes for
        // other owners are ignored.
        if (uid == m_Uid && m_isCompare)
        {
            Refresh();
        }
    }
    #endregion
    #region UI持有对象的方法
    private void OnInit()
    {
        PlayerDataHolder.OnGoldChanged += OnGoldChanged;
    }

    private void OnClear()
    {
        // The event is static, so without this a cleared view would stay referenced and keep
        // refreshing.
        PlayerDataHolder.OnGoldChanged -= OnGoldChanged;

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
        m_Img_MoneyIcon = refs[0] as Image;
        m_Txt_Money = refs[1] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_MoneyIcon = null;
        m_Txt_Money = null;
    }

    #endregion
}
