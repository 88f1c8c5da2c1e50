/*
 * Holds the two toggles of the supreme card switch view, bound by index from the
 * ReferenceCollector. It attaches no listeners and keeps no state beyond these references.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using cfg.Recharge;

/// <summary>
/// 活动-最尊卡切换界面
/// 类/Com_SupremeCardList2.cs
/// </summary>
public class Com_SupremeCardList2 : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_supremecardlist2.prefab";

    public ReferenceCollector collector;
    public CustomToggle m_UTog_Crystal;
    public CustomToggle m_UTog_Card;

    #region 系统函数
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

        UnityEngine.Object[] data = collector.ReferenceMap;
        // Index 0 must be the crystal toggle and index 1 the card toggle in the prefab's
        // ReferenceMap; an entry of another type yields null through the as cast.
        m_UTog_Crystal = data[0] as CustomToggle;
        m_UTog_Card = data[1] as CustomToggle;
    }
    public void ClearGeneralObjects()
    {
        collector = null;

        m_UTog_Crystal = null; m_UTog_Card = null;
    }
    #endregion
}
