/*
 * Binds a single text label from its prefab's ReferenceCollector, with no behavior beyond
 * assigning and clearing that reference.
 */
using Hotfix.GUI;
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Com_CollenctTable : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/collectionpanel/com_collencttable.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Value;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }
    
    /// <summary>
    /// 统一初始化组件方式
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        // Slot 0 must hold a TextMeshProUGUI; any other type makes the cast throw, and an empty
        // map throws on indexing.
        m_Txt_Value = (TextMeshProUGUI)objs[0];
    }

    /// <summary>
    /// 清理统一获取的组件方式
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;

        m_Txt_Value = null;
    }
}
