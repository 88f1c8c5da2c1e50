/*
 * Binds the six texts of one rules table row from the ReferenceMap in a fixed order. The fields
 * are public and nothing here writes them, so the holder of the row fills each one after
 * InitGeneralObjects.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// One row of the HP/MP pool rules table (hpMpPoolPanel notice page): level name, level, base, charge, final charge, cap.
/// </summary>
public class Com_HpMpNotice : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/hpmppanel/com_hpmpnotice.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Level;
    public TextMeshProUGUI m_Txt_Base;
    public TextMeshProUGUI m_Txt_Charge;
    public TextMeshProUGUI m_Txt_FinalCharge;
    public TextMeshProUGUI m_Txt_Max;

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
        // Indexes 0 to 5 must match the prefab's order: a reordered map puts values under the
        // wrong column, and an entry that is not a text becomes null.
        var objs = collector.ReferenceMap;
        m_Txt_Name = objs[0] as TextMeshProUGUI;
        m_Txt_Level = objs[1] as TextMeshProUGUI;
        m_Txt_Base = objs[2] as TextMeshProUGUI;
        m_Txt_Charge = objs[3] as TextMeshProUGUI;
        m_Txt_FinalCharge = objs[4] as TextMeshProUGUI;
        m_Txt_Max = objs[5] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        // Clearing only drops the references, leaving the row's objects in place.
        collector = null;
        m_Txt_Name = null;
        m_Txt_Level = null;
        m_Txt_Base = null;
        m_Txt_Charge = null;
        m_Txt_FinalCharge = null;
        m_Txt_Max = null;
    }
}
