/*
 * Binds the single slider of an element prefab from collector slot 0 and releases it on clear; the
 * class holds no other state or behaviour.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using UnityEngine.UI;
using Zalsabex;
using TMPro;
	
	
	
	
public class Com_Earth : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_earth.prefab";
    public ReferenceCollector collector;

    public Slider m_USld_Element;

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
        // A slot that is not a Slider makes the as-cast yield null instead of throwing.
        m_USld_Element = objs[0] as Slider;

    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_USld_Element = null;

    }

}
