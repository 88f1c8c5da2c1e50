/// <summary>
/// A reusable store cell with an item-or-pet icon, two name labels and a price, filled by one of
/// several setters for different data sources. Init binds the nested Com_PetAndItem and Com_Money,
/// and OnInit then takes the Toggle from the collector's own GameObject. Every setter writes the
/// same text to both labels, and SetNameColor chooses which one is visible. Most setters hide the
/// money component, update it and show it again.
/// </summary>
public class Com_StoreItem : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_storeitem.prefab";
	public ReferenceCollector collector;
	public Com_PetAndItem m_Com_PetAndItem;
	public TMPro.TextMeshProUGUI m_Txt_Name;
	public TMPro.TextMeshProUGUI m_Txt_UnName;
	public Com_Money m_Com_Money;
	public UnityEngine.UI.Toggle toggle;
	/// <summary>
	/// Only SetData(int, int, PROTO_CURRENCY) sets this, to the bag slot being shown. OnClear
	/// resets it to -1.
	/// </summary>
	public int m_ItemIndex;
	void OnInit()
	{
		toggle = collector.gameObject.GetComponent<UnityEngine.UI.Toggle>();
	}
	void OnClear()
	{
		toggle = null;
		m_ItemIndex = -1;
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
		m_Com_PetAndItem = new Com_PetAndItem();
		m_Com_PetAndItem.InitGeneralObjects(referenceMap[0] as ExportUI);
		m_Txt_Name = referenceMap[1] as TMPro.TextMeshProUGUI;
		m_Txt_UnName = referenceMap[2] as TMPro.TextMeshProUGUI;
		m_Com_Money = new Com_Money();
		m_Com_Money.InitGeneralObjects(referenceMap[3] as ExportUI);
		OnInit();
	}

	public void ClearGeneralObjects()
	{
		OnClear();
		collector = null;
		m_Com_PetAndItem.ClearGeneralObjects();
		m_Com_PetAndItem = null;
		m_Txt_Name = null;
		m_Txt_UnName = null;
		m_Com_Money.ClearGeneralObjects();
		m_Com_Money = null;
	}

	public void SetData(Proto_CommodityInfo info, int index,bool isShowQuality = false)
	{
		if (info == null)
			return;
		// Listeners are removed before either branch adds one, so a reused cell never keeps a
		// handler for an earlier item.
		m_Com_PetAndItem.button.onClick.RemoveAllListeners();
		// Type 1 means an item. Any other value is treated as a pet.
		if (info.Type == 1)
		{
			m_Com_PetAndItem.SetData(info.Item, isShowQuality);
			// Even indexes place the tooltip at the left column and odd indexes at the right. For
			// example, index 3 uses x = 101.9.
			var pos = index % 2 == 0 ? new UnityEngine.Vector2(-221.4f, -186.2f) : new UnityEngine.Vector2(101.9f, -186.2f);
			m_Com_PetAndItem.button.onClick.AddListener(() => Manager<ItemManager>.Instance.ShowItem(info.Item,pos,new UnityEngine.Vector2(0.5f, 1),new UnityEngine.Vector2(0.5f,1),new UnityEngine.Vector2(0.5f, 1)));
			m_Txt_Name.text = info.Item.Name;
			m_Txt_UnName.text = info.Item.Name;
		}
		else
		{
			m_Com_PetAndItem.SetData(info.Pet);
			m_Com_PetAndItem.button.onClick.AddListener(() => Manager<PetManager>.Instance.ShowPetInfoWindow(info.Pet));
			m_Txt_Name.text = info.Pet.Name;
			m_Txt_UnName.text = info.Pet.Name;
		}
		// A PricType of 0 selects DARKCOIN. Every other value selects SEASHELL_COIN.
		var type = info.PricType == 0 ? PROTO_CURRENCY.DARKCOIN : PROTO_CURRENCY.SEASHELL_COIN;
		m_Com_Money.collector.gameObject.SetActive(false);
		m_Com_Money.SetStoreItemData(PlayerDataHolder.MainPlayerUid, type, info.Pric);
		m_Com_Money.collector.gameObject.SetActive(true);
	}

	public void SetShopItemData(Proto_ShopItemData info,PROTO_CURRENCY moneyType,string uid,int classIndex)
	{
		if (info == null)
			return;
		// Only Item[0] sets the labels. Tp 1 uses the item name. Tp 3 looks up the currency config
		// by id and appends the count. Any other Tp leaves the labels as they were.
		m_Com_PetAndItem.SetData(info, classIndex);
		if (info.Item[0].Tp == 1)
		{
			m_Txt_Name.text = info.Item[0].Item.Name;
			m_Txt_UnName.text = info.Item[0].Item.Name;
		}
		else if(info.Item[0].Tp == 3)
		{
			var datas = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().DataMap;
			m_Txt_Name.text = string.Format("{0}{1}", datas[info.Item[0].Id].Name, info.Item[0].Count);
			m_Txt_UnName.text = string.Format("{0}{1}", datas[info.Item[0].Id].Name, info.Item[0].Count);
		}
		// A positive Special price replaces Price. Special 80 with Price 100 shows 80, and Special
		// 0 shows 100.
		int num = info.Special > 0 ? info.Special : info.Price;
		m_Com_Money.collector.gameObject.SetActive(false);
		m_Com_Money.SetData(uid, moneyType,num, true, "#04ed1a");
		m_Com_Money.collector.gameObject.SetActive(true);
	}

	public void SetSimpleData(int grano,int price, PROTO_CURRENCY moneyType, string name)
	{
		m_Txt_Name.text = name;
		m_Txt_UnName.text = name;
		m_Com_PetAndItem.SetItemIcom(grano);
		m_Com_Money.collector.gameObject.SetActive(false);
		m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, moneyType, price, true, "#04ed1a");
		m_Com_Money.collector.gameObject.SetActive(true);
	}

	public void SetStoreExchange(cfg.Award_s info)
	{
		var datas = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().DataMap;
		var data = datas[info.Id];
		m_Txt_Name.text = data.Secretname;
		m_Txt_UnName.text = data.Secretname;
		m_Com_PetAndItem.SetData(info);
		// Unlike the other setters, this one leaves the money component hidden.
		m_Com_Money.collector.gameObject.SetActive(false);
	}

	public void SetData(int selfItemIndex,int moneyNum,PROTO_CURRENCY moneyType)
	{
		m_ItemIndex = selfItemIndex;
		// selfItemIndex indexes the main player's item list directly and is stored in m_ItemIndex.
		ItemData info = PlayerDataHolder.GetItemDatasFromUid(PlayerDataHolder.MainPlayerUid)[selfItemIndex];
		m_Txt_Name.text = info.data.Name;
		m_Txt_UnName.text = info.data.Name;
		m_Com_PetAndItem.SetData(info.data, false);
		m_Com_Money.collector.gameObject.SetActive(false);
		m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, moneyType, moneyNum,false, "#04ed1a");
		m_Com_Money.collector.gameObject.SetActive(true);
	}

	public void SetData(Proto_ShopExchangeItemData info)
	{
		if (info == null)
			return;
		m_Txt_Name.text = info.Name;
		m_Txt_UnName.text = info.Name;
		m_Com_PetAndItem.SetItemIcom(info.Grano);
		m_Com_Money.collector.gameObject.SetActive(false);
		// Here the money component shows a required item with its needed and current counts
		// instead of a currency amount.
		m_Com_Money.SetItem(info.NeedGrano, info.NeedTotal, info.NeedNow, "#04ed1a");
		m_Com_Money.collector.gameObject.SetActive(true);
	}

	public void SetData(Proto_Auction info)
	{
		if (info == null)
			return;
		if (info.Type == 1)
		{
			m_Com_PetAndItem.SetData(info.Item,false);
			m_Txt_Name.text = info.Item.Name;
			m_Txt_UnName.text = info.Item.Name;
			m_Com_PetAndItem.button.onClick.RemoveAllListeners();
			// Auction items open their info panel at the origin with centered anchors, instead of
			// the column positions used by the commodity setter.
			m_Com_PetAndItem.button.onClick.AddListener(() => Manager<ItemManager>.Instance.ShowItem(info.Item, UnityEngine.Vector2.zero, new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.NONE, null, null, false));
		}
		else
		{
			m_Com_PetAndItem.SetData(info.Pet);
			m_Txt_Name.text = info.Pet.Name;
			m_Txt_UnName.text = info.Pet.Name;
			m_Com_PetAndItem.button.onClick.RemoveAllListeners();
			m_Com_PetAndItem.button.onClick.AddListener(() => Manager<PetManager>.Instance.ShowPetInfoWindow(info.Pet));
		}
		var type = info.PricType == 0 ? PROTO_CURRENCY.DARKCOIN : PROTO_CURRENCY.SEASHELL_COIN;
		m_Com_Money.collector.gameObject.SetActive(false);
		m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, type, info.Pric, true, "#04ed1a");
		m_Com_Money.collector.gameObject.SetActive(true);
	}

	public void SetNameColor(bool isclick)
	{
		// Both labels hold the same text. true shows m_Txt_Name and hides m_Txt_UnName, and false
		// does the reverse.
		m_Txt_Name.gameObject.SetActive(isclick);
		m_Txt_UnName.gameObject.SetActive(!isclick);
	}
}
