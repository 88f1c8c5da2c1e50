/*
 * The binding half of Com_Action: it stores the ReferenceCollector, then calls OnInit, and on
 * clear calls OnClear before dropping the collector. Because of that order, the hand-written hooks
 * can still use the collector in both directions.
 */
using Moli;
using UnityEngine;
using UnityEngine.UI;

public partial class Com_Action : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_action.prefab";
    public ReferenceCollector collector;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] mMap = collector.ReferenceMap;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
    }
}
