/// <summary>
/// Shows a store skin's name, duration and character preview. Init binds two labels and a nested
/// Com_Character, and OnInit then wraps it in a UICharacterEntity. Clearing destroys that entity
/// first. SetData takes the name from the first item entry, the duration in seconds from Args[2]
/// and the character id from Args[1].
/// </summary>
public class Com_SkinInfoInStore : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_skininfoinstore.prefab";
	public ReferenceCollector collector;
	public TMPro.TextMeshProUGUI m_Txt_SkinName;
	public TMPro.TextMeshProUGUI m_Txt_SkinTime;
	public Com_Character m_Com_Character;
	private UICharacterEntity mCharacterEntity;
	void OnInit()
	{
		mCharacterEntity = new UICharacterEntity(m_Com_Character.ToCharacterDisplyer());
	}
	void OnClear()
	{
		mCharacterEntity.Destroy();
		mCharacterEntity = null;
	}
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
		m_Txt_SkinName = referenceMap[0] as TMPro.TextMeshProUGUI;
		m_Txt_SkinTime = referenceMap[1] as TMPro.TextMeshProUGUI;
		m_Com_Character = new Com_Character();
		m_Com_Character.InitGeneralObjects(referenceMap[2] as ExportUI);
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		OnClear();
		collector = null;
		m_Txt_SkinName = null;
		m_Txt_SkinTime = null;
		m_Com_Character.ClearGeneralObjects();
		m_Com_Character = null;
	}

	public void SetData(Proto_ShopItemData skinData)
	{
		if (skinData == null)
			return;
		m_Txt_SkinName.text = skinData.Item[0].Item.Name;
		// A duration of zero or less shows a fixed permanent label instead of a time.
		if (skinData.Args[2] <= 0)
		{
			m_Txt_SkinTime.text = "永久";
		}
		else
		{
			var span = System.TimeSpan.FromSeconds(skinData.Args[2]);
			string timeText = "";
			// Only the largest nonzero unit is shown. For example, 90000 seconds is 1 day and 1
			// hour, and only the day count is displayed.
			if (span.Days > 0)
				timeText += string.Format("{0}天", span.Days);
			else if (span.Hours > 0)
				timeText += string.Format("{0}小时", span.Hours);
			else if (span.Minutes > 0)
				timeText += string.Format("{0}分", span.Minutes);
			m_Txt_SkinTime.text = timeText;
		}
		// The character id from Args[1] is cast to uint. The other arguments are zero and an empty
		// string.
		mCharacterEntity.UIDisplaySys.SetCharacter((uint)skinData.Args[1], 0u, 0u, "");
	}
}
