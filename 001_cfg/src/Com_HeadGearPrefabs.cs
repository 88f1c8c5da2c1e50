/*
 * Holds typed references to the head-gear entry prefab's select and icon images, its name and
 * state texts and its dot object, filled from the collector's ReferenceMap and cleared together.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_HeadGearPrefabs : IUIGeneral
{
    public string GetResPath() => RESPATH;
    public ReferenceCollector collector;
    public Image m_Img_Select;
    public Image m_Img_Icon;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_State;
    public GameObject m_Obj_Dot;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Reads slots 0 through 4 by index, so the map needs at least five entries; with fewer, an
        // out-of-range exception is thrown before the later fields are set.
        var objs = collector.ReferenceMap;
        m_Img_Select = objs[0] as Image;
        m_Img_Icon = objs[1] as Image;
        m_Txt_Name = objs[2] as TextMeshProUGUI;
        m_Txt_State = objs[3] as TextMeshProUGUI;
        m_Obj_Dot = objs[4] as GameObject;
    }
    public void ClearGeneralObjects()
    { 
        collector = null;
        m_Img_Select = null;
        m_Img_Icon = null;
        m_Txt_Name = null;
        m_Txt_State = null;
        m_Obj_Dot = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/panels/effectsmanagementpanel/com_headgearprefabs.prefab";
}
