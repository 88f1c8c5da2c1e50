/*
 * Binds the name and value text fields of one pet attribute row from slots 0 and 1 of the
 * collector's ReferenceMap. ClearGeneralObjects drops them along with the collector. Callers write
 * the texts directly, since the type adds no behaviour of its own.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 宠物属性分配菜单
/// </summary>
public class Com_SolserRoleAttr : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petsolderpanel/com_solserroleattr.prefab";
    public ReferenceCollector collector; 
	public TextMeshProUGUI m_Txt_Name;
	public TextMeshProUGUI m_Txt_Value;
    #region 编辑器生成代码

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        // If the object has no ReferenceCollector, nothing is bound and both text fields stay
        // null.
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
		m_Txt_Name= objs[0] as TextMeshProUGUI;
		m_Txt_Value= objs[1] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
		collector = null;
		m_Txt_Name = null;
		m_Txt_Value = null;
    }

    #endregion
}
