/*
 * Binds a test panel prefab through its ReferenceCollector and stores only that collector, with no
 * child elements bound. Clearing drops the reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_Test: IUIGeneral
{
   
    public const string RESPATH = "assets/res/prefabs/ui/panels/com_test.prefab";
    public ReferenceCollector collector;
    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // An object without a ReferenceCollector leaves the panel unbound.
        ReferenceCollector ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (ReferenceCollector != null)
        {       
            InitGeneralObjects(ReferenceCollector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var UObjects = collector.ReferenceMap;

    }
    public void ClearGeneralObjects()
    {
        collector = null;
    }
}
