/*
 * Binds one slider from slot 0 of a ReferenceCollector for the wind prefab and releases it in
 * ClearGeneralObjects.
 */
using UnityEngine.UI;
using UnityEngine;
using Moli;

public class Com_Wind :IUIGeneral {
    public ReferenceCollector collector;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_wind.prefab";
    public Slider m_USld_Element;
    public string GetResPath()
    {
        return RESPATH;
    }


    /// <summary>
    /// Does nothing when the object has no ReferenceCollector.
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
        var referenceMap = collector.ReferenceMap;
        // If slot 0 holds no Slider the as cast leaves the field null.
        m_USld_Element = referenceMap[0] as Slider;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_USld_Element = null;
    }
}
