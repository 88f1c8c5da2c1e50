/*
 * Fills one store attribute row: it binds a name label and a value label from a
 * ReferenceCollector, then writes an attribute name and a formatted value or range into them.
 * InitGeneralObjects has to run before either SetData overload, because both write straight to the
 * labels. ClearGeneralObjects drops every reference. A modify of 0 means a flat value; any other
 * modify means a percentage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 商城属性
/// </summary>
public class Com_AttrInStore : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_attrinstore.prefab";

    #region ui
    public ReferenceCollector collector;

    public TextMeshProUGUI m_Txt_attrName;

    public TextMeshProUGUI m_Txt_attrNum;

    public string GetResPath() { return RESPATH; }

    /// <summary>
    /// If the object has no ReferenceCollector, nothing is bound and both labels stay null.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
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

        UnityEngine.Object[] objs = collector.ReferenceMap;

        // Binding is by position in ReferenceMap: slot 0 is the name label and slot 1 the value
        // label. The as cast gives null if a slot holds another type.
        m_Txt_attrName = objs[0] as TextMeshProUGUI;
        m_Txt_attrNum = objs[1] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;

        m_Txt_attrName = null;
        m_Txt_attrNum = null;
    }

    #endregion

    #region logic

    public void SetData(string name,int num,int modify)
    {
        m_Txt_attrName.text = name;

        if (modify == 0)//直接加
        {
            m_Txt_attrNum.text = num.ToString();
        }
        else//百分比
        {
            // The single value counts 100 as the baseline: 115 shows "+15%", 90 shows "-10%", and
            // 100 shows "0%".
            int value = num - 100;
            m_Txt_attrNum.text = value > 0 ?  string.Format("+{0}%",value) : string.Format("{0}%", value);
        }
    }

    public void SetData(string name, int min,int max, int modify)
    {
        m_Txt_attrName.text = name;

        if (modify == 0)//直接加
        {
            string left,right;

            // Only positive bounds get an explicit plus sign. For min -3 and max 5 the label reads
            // "-3~+5".
            if (min > 0) left = string.Format("+{0}", min);
            else left = string.Format("{0}", min);

            if (max > 0) right = string.Format("+{0}", max);
            else right = string.Format("{0}", max);
            
            // When the bounds are equal, only one value is shown, so 5 and 5 give "+5".
            if (min == max)
                m_Txt_attrNum.text = left;
            else
                m_Txt_attrNum.text = left + "~" + right;
        }
        else//百分比
        {
            string left,right;

            // Unlike the single-value overload, the bounds are not shifted by 100, so 10 and 20
            // give "+10%~+20%".
            if (min > 0) left = string.Format("+{0}%", min);
            else left = string.Format("{0}%", min);

            if (max > 0) right = string.Format("+{0}%", max);
            else right = string.Format("{0}%", max);

            if (min == max)
                m_Txt_attrNum.text = left;
            else
                m_Txt_attrNum.text = left + "~" + right;
        }
    }
    #endregion
}
