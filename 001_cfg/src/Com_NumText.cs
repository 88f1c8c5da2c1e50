/*
 * Wraps a single number text, bound from index 0 of the prefab's ReferenceMap and released in
 * ClearGeneralObjects; it formats nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_NumText : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_numtext.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Num;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // Without a ReferenceCollector the text stays unbound, and later writes to m_Txt_Num would
        // hit null.
        ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
            InitGeneralObjects(refer);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Txt_Num = objs[0] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Num = null;
    }

}
