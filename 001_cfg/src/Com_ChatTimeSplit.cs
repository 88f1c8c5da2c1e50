/*
 * Binds a single text label from a prefab's ReferenceCollector and keeps it until
 * ClearGeneralObjects nulls both references; the label is looked up, never created.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_ChatTimeSplit : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_chattimesplit.prefab";
    public TMPro.TextMeshProUGUI m_Txt_TimeSplit;
    public ReferenceCollector collector;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            this.InitGeneralObjects(tmpCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // Slot 0 of the collector's ReferenceMap must hold the TextMeshProUGUI; any other object
        // there makes the as-cast leave the label null.
        this.m_Txt_TimeSplit = objs[0] as TMPro.TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Txt_TimeSplit = null;
    }
}
