/*
 * Holds references to a simpler recharge card's icon, title, discount and price texts. It binds
 * them by position from the prefab's ReferenceCollector and drops them on clear. Unlike
 * Com_MagicCoreRecharge, it has no data binding or click handling of its own.
 */
using Define;
using Hotfix;
using cfg;
using cfg.Other;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_Recharge : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/rechargepanel/com_recharge.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Icon;
    public GameObject m_Obj_Title;
    public TextMeshProUGUI m_Txt_Discount;
    public TextMeshProUGUI m_Txt_Money;
    public TextMeshProUGUI m_Txt_Rmb;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tempCollector = collectorObj.GetComponent<ReferenceCollector>();
        // Without a ReferenceCollector on the object the call does nothing, and every field stays
        // null.
        if (tempCollector != null)
            InitGeneralObjects(tempCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // Positions 0 to 4 must match the ReferenceMap order in the prefab, or the casts yield
        // null.
        var objs = collector.ReferenceMap;
        m_Img_Icon = objs[0] as Image;
        m_Obj_Title = objs[1] as GameObject;
        m_Txt_Discount = objs[2] as TextMeshProUGUI;
        m_Txt_Money = objs[3] as TextMeshProUGUI;
        m_Txt_Rmb = objs[4] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Img_Icon = null;
        m_Obj_Title = null;
        m_Txt_Discount = null;
        m_Txt_Money = null;
        m_Txt_Rmb = null;
    }
}
