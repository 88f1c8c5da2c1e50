/*
 * Shows a current/maximum value on a slider with a matching "current/max" label and a mark shown
 * only when the bar is full. The slider is the component on the collector's root and is found in
 * OnInit, so InitGeneralObjects must run before SetData.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 捕捉分数Hotfix
/// </summary>
public class Com_RedBat : IUIGeneral
{
    private Slider m_Slider;

    public ReferenceCollector collector;
    public Image m_Img_Full;
    public TextMeshProUGUI m_Txt_Value;

    /// <summary>
    /// Despite its name, min is the current value: the slider always runs from 0 to max. For
    /// example 30 and 50 fill three fifths of the bar, read "30/50" and hide the full mark.
    /// </summary>
    public void SetData(int min, int max)
    {
        m_Slider.minValue = 0;
        m_Slider.maxValue = max;
        m_Slider.value = min;
        m_Txt_Value.text = $"{min}/{max}";
        // The full mark appears only on exact equality, so a value above max does not show it.
        m_Img_Full.gameObject.SetActive(min == max);
    }

    private void OnInit()
    {
        m_Slider = collector.gameObject.GetComponent<Slider>();
    }

    private void OnClear()
    {
        m_Slider = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/com_redbat.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Img_Full = referenceMap[0] as Image;
        m_Txt_Value = referenceMap[1] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Full = null;
        m_Txt_Value = null;
    }
}
