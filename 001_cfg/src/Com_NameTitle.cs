/*
 * Wraps a single name text bound from index 0 of the prefab's ReferenceMap. Com_FirstRecharge, for
 * example, writes the pet name and the item name into m_Txt_Name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_NameTitle : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_nametitle.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // If the object has no ReferenceCollector, m_Txt_Name stays unbound.
        ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
            InitGeneralObjects(refer);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Txt_Name = objs[0] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Name = null;
    }

}
