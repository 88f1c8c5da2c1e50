using TMPro;
using UnityEngine;

/// <summary>
/// A left-menu entry of the GM shops: its label and the marker shown while it is selected. The
/// entry's own button sits on the collector's GameObject.
/// </summary>
public class Com_MenuTemplate : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/gm/com_menutemplate.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Text;
    public GameObject m_Obj_Select;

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
        Object[] refs = collector.ReferenceMap;
        m_Txt_Text = refs[0] as TextMeshProUGUI;
        m_Obj_Select = refs[1] as GameObject;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Text = null;
        m_Obj_Select = null;
    }
}
