/*
 * Fills a progress bar and its label, either as a "current/max" pair or as a percentage. The
 * Slider is taken from the collector's GameObject in OnInit, so either SetData method needs
 * InitGeneralObjects to have run first.
 */
using cfg;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_GreenBatEpx : IUIGeneral
{
    public const string RESPATH = RESNAME.PREFABS_UI_COMMON_COM_GREENBATEPX_PREFAB;


    /// <summary>
    /// A max of -1 means the cap has been reached: the bar is drawn full and the label reads "MAX".
    /// Otherwise, for example SetData(40, 100) draws a bar at 40 of 100 labelled "40/100".
    /// </summary>
    public void SetData(long min,long max)
    {
        m_Slider.minValue = 0;

        if (max != -1)
        {
            m_Slider.maxValue = max;
            m_Slider.value = min;
            m_Txt_Value.text = string.Format("{0}/{1}", min, max);
        }
        else
        {
            m_Slider.maxValue = 1;
            m_Slider.value = 1;
            m_Txt_Value.text = "MAX";
        }    
    }
    
    public void SetPersentsData(float min, float max)
    {
        m_Slider.minValue = 0;
        m_Slider.maxValue = max;
        m_Slider.value = min;
        // Example: min 1 and max 3 give 33.333…, shown as "33.33%" by the two-decimal format.
        var value =(float) min / max*100;
        m_Txt_Value.text = value.ToString("F2") + "%";
    }

    private Slider m_Slider;
    private void OnInit()
    {
        m_Slider = collector.gameObject.GetComponent<Slider>();
    }

    private void OnClear()
    {
        m_Slider = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    #region Android
   public TextMeshProUGUI m_Txt_Value;
    #endregion
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }

    public ReferenceCollector collector = null;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        UnityEngine.Object[] objs = collector.ReferenceMap;

        {
            m_Txt_Value = objs[0] as TextMeshProUGUI;
        }

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Txt_Value = null;
    }
}
