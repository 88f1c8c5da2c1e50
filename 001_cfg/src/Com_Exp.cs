/*
 * Binds three text labels (title, message and time) from collector slots 0 to 2 and releases them
 * on clear. No text is set here, so callers write to the public fields directly.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using UnityEngine.UI;
using Zalsabex;
using TMPro;
	
	
	
	
public class Com_Exp : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_exp.prefab";
    public ReferenceCollector collector;

    public TextMeshProUGUI m_Txt_Title;
public TextMeshProUGUI m_Txt_Message;
public TextMeshProUGUI m_Txt_Time;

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
        // The positional slots fix the mapping: 0 is the title, 1 the message and 2 the time;
        // reordering the prefab's references swaps the labels.
        m_Txt_Title = objs[0] as TextMeshProUGUI;
        m_Txt_Message = objs[1] as TextMeshProUGUI;
        m_Txt_Time = objs[2] as TextMeshProUGUI;

    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Title = null;
m_Txt_Message = null;
m_Txt_Time = null;

    }

}
