/*
 * Builds a commodity cell from three collector slots: a nested item widget, a nested money widget
 * and a name label. The nested widgets are created here and initialized from ExportUI entries, so
 * ClearGeneralObjects clears each of them before dropping its reference. No click handlers or data
 * setters are defined in this class.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using UnityEngine.UI;
using Zalsabex;
using TMPro;
using PZLBase;
	
	
	
	
public class Com_Commodity : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_commodity.prefab";
    public ReferenceCollector collector;

    public Com_Item m_Com_Item;
public Com_Money m_Com_Money;
public TextMeshProUGUI m_Txt_Name;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        m_Com_Item = new Com_Item();
        // The order of ReferenceMap entries fixes the mapping: slot 0 must be the item widget's
        // ExportUI, slot 1 the money widget's, and slot 2 the label.
        m_Com_Item.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[1] as ExportUI);
        m_Txt_Name = objs[2] as TextMeshProUGUI;

    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Com_Item.ClearGeneralObjects();
m_Com_Item = null;
m_Com_Money.ClearGeneralObjects();
m_Com_Money = null;
m_Txt_Name = null;

    }

}
