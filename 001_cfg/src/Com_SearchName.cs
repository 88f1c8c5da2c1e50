/// <summary>
/// Binds the single name label of the search-name prefab. There is no data method, so callers set
/// m_Txt_Name.text directly after InitGeneralObjects.
/// </summary>
public class Com_SearchName : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_searchname.prefab";
	public ReferenceCollector collector;
	public TMPro.TextMeshProUGUI m_Txt_Name;
	public string GetResPath()
	{
		return RESPATH;
	}
	
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
	{
		ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
		if(referenceCollector != null)
		{
			InitGeneralObjects(referenceCollector);
		}
	}
	
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var referenceMap = collector.ReferenceMap;
		// Slot 0 must hold the label. A component of any other type leaves the field null.
		m_Txt_Name = referenceMap[0] as TMPro.TextMeshProUGUI;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_Txt_Name = null;
	}
}
