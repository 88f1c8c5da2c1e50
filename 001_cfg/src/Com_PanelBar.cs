/*
 * Binds a bar's reduce and add buttons and its two value texts from the prefab's ReferenceMap, and
 * clears them again in ClearGeneralObjects. No listeners are attached here, so the code that owns
 * the bar wires the buttons and writes the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_PanelBar : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_panelbar.prefab";
    public ReferenceCollector collector;
    public CustomButton m_Btn_Reduce;
    public CustomButton m_Btn_Add;
    public TextMeshProUGUI m_Txt_DefaultValueIncrease;
    public TextMeshProUGUI m_Txt_AddValue;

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
        // The order is fixed: 0 is the reduce button, 1 the add button, 2 the default-increase
        // text and 3 the added-value text.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Reduce = objs[0] as CustomButton;
        m_Btn_Add = objs[1] as CustomButton;
        m_Txt_DefaultValueIncrease = objs[2] as TextMeshProUGUI;
        m_Txt_AddValue = objs[3] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Reduce = null;
        m_Btn_Add = null;
        m_Txt_DefaultValueIncrease = null;
        m_Txt_AddValue = null;
    }

}
