/*
 * Binds a single character Image from slot 0 of a ReferenceCollector and releases it again; used
 * as a nested part of larger character blocks.
 */
using UnityEngine.UI;
using UnityEngine;
using Moli;

public class Com_UICharacterDisplay :IUIGeneral {
    public ReferenceCollector collector;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_uicharacterdisplay.prefab";
    public Image m_Img_Character;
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
        m_Img_Character = referenceMap[0] as Image;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Img_Character = null;
    }
}
