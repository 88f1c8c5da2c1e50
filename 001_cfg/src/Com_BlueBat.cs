/*
 * Drives a Slider-based bar with a "current/max" label and shows a full marker once the two are
 * equal. The Slider comes from the collector's own object in OnInit, so InitGeneralObjects must
 * run before SetData.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class Com_BlueBat : IUIGeneral
{
    private Slider m_Slider;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_bluebat.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Full;
    public TextMeshProUGUI m_Txt_Value;
    /// <summary>
    /// The min argument is the current value, and the slider always spans 0 to max. SetData(30,
    /// 100) puts the slider at 30, prints "30/100" and hides the full image. SetData(100, 100)
    /// shows the full image.
    /// </summary>
    public void SetData(int min, int max)
    {
        m_Slider.minValue = 0;
        m_Slider.maxValue = max;
        m_Slider.value = min;
        m_Txt_Value.text = string.Format("{0}/{1}", min, max);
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
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            this.InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Img_Full = objs[0] as Image;
        m_Txt_Value = objs[1] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        this.m_Img_Full = null;
        this.m_Txt_Value = null;
    }
}
