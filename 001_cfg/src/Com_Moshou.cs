/*
 * Binds four plain GameObjects and a message text of a small widget from the prefab's ReferenceMap
 * by index, and clears them again in ClearGeneralObjects. It holds no state beyond these
 * references.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_Moshou : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_moshou.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_1;
    public GameObject m_Obj_2;
    public GameObject m_Obj_3;
    public GameObject m_Obj_4;
    public TextMeshProUGUI m_Txt_Message;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
            InitGeneralObjects(refer);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Indexes 0 to 3 are the four objects in order and index 4 is the text; an entry of the
        // wrong type becomes null via 'as'.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Obj_1 = objs[0] as GameObject;
        m_Obj_2 = objs[1] as GameObject;
        m_Obj_3 = objs[2] as GameObject;
        m_Obj_4 = objs[3] as GameObject;
        m_Txt_Message = objs[4] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_1 = null;
        m_Obj_2 = null;
        m_Obj_3 = null;
        m_Obj_4 = null;
        m_Txt_Message = null;
    }

}
