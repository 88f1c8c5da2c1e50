/*
 * Binds one reward cell of the egg layer list from a prefab's ReferenceCollector. Reference 0 must
 * be the effect image and reference 1 the item widget.
 */
using UnityEngine;
using UnityEngine.UI;

public class Com_EasterEggIttem: IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_eastereggittem.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Effect;
    public Com_Item m_Com_Item;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Img_Effect = objs[0] as Image;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[1] as ExportUI);
    }

    /// <summary>
    /// The child item widget is cleared first, so this must only run after InitGeneralObjects.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Img_Effect = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
    }
}
