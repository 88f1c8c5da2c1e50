/// <summary>
/// Wraps one sale-entry prefab by building a nested Com_Item from the first ReferenceMap entry.
/// LimitSalePanel keeps one instance as a template and clones it for each sale item.
/// ClearGeneralObjects clears the nested item before dropping it.
/// </summary>
public class Com_LimitSale : IUIGeneral {
	public const string RESPATH = "assets/res/prefabs/ui/panels/limitsalepanel/com_limitsale.prefab";
	public ReferenceCollector collector; 

	public Com_Item m_Com_Item;
	public string GetResPath() {
		return RESPATH;
	}
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)  {
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null) {
			this.InitGeneralObjects(collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector collector)  {
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(objs[0] as ExportUI);
	}
	public void ClearGeneralObjects()  {
		this.collector = null;
		this.m_Com_Item.ClearGeneralObjects();
		this.m_Com_Item = null;
	}
}
