/// <summary>
/// Binds the widgets of a trade row: an item-or-pet icon, name and time labels, a price, a reward
/// button and a completion image. It has no setter or listener of its own, so callers fill and wire
/// these fields after InitGeneralObjects.
/// </summary>
public class Com_TradeItem : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_tradeitem.prefab";
	public ReferenceCollector collector;
	public Com_PetAndItem m_Com_PetAndItem;
	public TMPro.TextMeshProUGUI m_Txt_Name;
	public TMPro.TextMeshProUGUI m_Txt_Time;
	public Com_Money m_Com_Money;
	public CustomButton m_Btn_GetReward;
	public UnityEngine.UI.Image m_Img_Completed;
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
		// The icon and money components are nested and bound from their own ExportUI slots.
		// ClearGeneralObjects clears each one before dropping its reference.
		m_Com_PetAndItem = new Com_PetAndItem();
		m_Com_PetAndItem.InitGeneralObjects(referenceMap[0] as ExportUI);
		m_Txt_Name = referenceMap[1] as TMPro.TextMeshProUGUI;
		m_Txt_Time = referenceMap[2] as TMPro.TextMeshProUGUI;
		m_Com_Money = new Com_Money();
		m_Com_Money.InitGeneralObjects(referenceMap[3] as ExportUI);
		m_Btn_GetReward = referenceMap[4] as CustomButton;
		m_Img_Completed = referenceMap[5] as UnityEngine.UI.Image;
	}

	public void ClearGeneralObjects()
	{
		collector = null;
		m_Com_PetAndItem.ClearGeneralObjects();
		m_Com_PetAndItem = null;
		m_Txt_Name = null;
		m_Txt_Time = null;
		m_Com_Money.ClearGeneralObjects();
		m_Com_Money = null;
		m_Btn_GetReward = null;
		m_Img_Completed = null;
	}
}
