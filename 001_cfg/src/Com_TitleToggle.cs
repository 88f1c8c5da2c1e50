/*
 * Holds a title toggle's highlight image, name label and two further images. They are bound by
 * position from the prefab's ReferenceCollector and released by ClearGeneralObjects, with no
 * behavior of their own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_TitleToggle : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/loginpanel/com_titletoggle.prefab";
    public ReferenceCollector collector;
    public Image m_Img_highlight;
    public TextMeshProUGUI m_Txt_Name;
    public Image m_Img_Acitvity;
    public Image m_Img_Notice;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Indices 0–3 must match the collector's order. An entry of another type becomes null through
    /// `as`.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objs = collector.ReferenceMap;
        m_Img_highlight = objs[0] as Image;
        m_Txt_Name = objs[1] as TextMeshProUGUI;
        m_Img_Acitvity = objs[2] as Image;
        m_Img_Notice = objs[3] as Image;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Img_highlight = null;
        m_Txt_Name = null;
        m_Img_Acitvity = null;
        m_Img_Notice = null;
    }
}
