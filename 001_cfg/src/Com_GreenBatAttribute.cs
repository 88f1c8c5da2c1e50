/*
 * Binds the two references of a small attribute widget, an image and a value text, from the
 * prefab's ReferenceMap and releases them in ClearGeneralObjects. It holds no other state and
 * fills nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_GreenBatAttribute : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_greenbatattribute.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Bao;
    public TextMeshProUGUI m_Txt_Value;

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
        // Index 0 must be the Image and index 1 the text; a mismatched entry becomes null through
        // the 'as' cast.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Img_Bao = objs[0] as Image;
        m_Txt_Value = objs[1] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Img_Bao = null;
        m_Txt_Value = null;
    }

}
