/*
 * Binds the four texts of one refill log row, taken in order from the ReferenceMap: time, HP, MP,
 * detail. Nothing here writes their text; whoever holds the row fills them after
 * InitGeneralObjects.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// One row of the HP/MP pool refill log (hpMpPoolPanel log page): time, HP, MP, what refilled.
/// </summary>
public class Com_HpMpLog : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/hpmppanel/com_hpmplog.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Time;
    public TextMeshProUGUI m_Txt_HP;
    public TextMeshProUGUI m_Txt_MP;
    public TextMeshProUGUI m_Txt_Detail;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
        {
            InitGeneralObjects(reference);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // The index order follows the prefab's ReferenceMap; an entry of another type comes out
        // null through as, not as an exception.
        var objs = collector.ReferenceMap;
        m_Txt_Time = objs[0] as TextMeshProUGUI;
        m_Txt_HP = objs[1] as TextMeshProUGUI;
        m_Txt_MP = objs[2] as TextMeshProUGUI;
        m_Txt_Detail = objs[3] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        // Only the references are dropped; the row's objects are not destroyed here.
        collector = null;
        m_Txt_Time = null;
        m_Txt_HP = null;
        m_Txt_MP = null;
        m_Txt_Detail = null;
    }
}
