/*
 * Binds the two text labels of one member entry from a ReferenceCollector, taking ReferenceMap
 * slot 0 as the name label and slot 1 as the count label. ClearGeneralObjects drops those
 * references again.
 */
using UnityEngine;
using Moli;
using DG.Tweening;
using TMPro;

public class Com_Member:IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/redpacketpanel/com_member.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI          m_Txt_Name;
    public TextMeshProUGUI          m_Txt_GetNum;

    #region 模板方法

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // The `as` casts give null instead of throwing when a slot holds another type, so a
        // reordered prefab shows up later as null labels.
        m_Txt_Name = objs[0] as TextMeshProUGUI;
        m_Txt_GetNum = objs[1] as TextMeshProUGUI;
    }   

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Name = null;
        m_Txt_GetNum = null;
    }

    #endregion
}
