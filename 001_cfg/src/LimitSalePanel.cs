/*
 * Shows the limited-sale popup from ShopManager's m_LimitSaleInfo. Open copies that info and does
 * not open when it is null, so OnShow and InitItem read it without checks. OnShow writes the start
 * and end dates, wires the close and buy buttons, restores and saves the "don't show today" toggle
 * through PlayerPrefs, records today's date, and fills the item list. Each sale item is a clone of
 * the bound Com_LimitSale template, stored in m_ItemDict by list position, and OnDestroy clears
 * those clones' wrappers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LimitSalePanel : UIPanel , IUIGeneral { 
	public const string RESPATH = "assets/res/prefabs/ui/panels/limitsalepanel/limitsalepanel.prefab";
	public ReferenceCollector collector; 

	public UnityEngine.UI.Button m_Btn_BG;
	public TMPro.TextMeshProUGUI m_Txt_Start;
	public TMPro.TextMeshProUGUI m_Txt_End;
	public CustomButton m_Btn_Close;
	public Com_LimitSale m_Com_LimitSale;
	public UnityEngine.UI.ScrollRect m_URollv_ItemLIst;
	public UnityEngine.UI.Toggle m_UTog_NotShowToday;
	public CustomButton m_Btn_Buy;
	private Proto_SC_NewYearsDay2025 m_Info;
	/// <summary>
	/// Keyed by position in ShopList; it holds only the clones, not the template bound in
	/// InitGeneralObjects.
	/// </summary>
	private Dictionary<int, Com_LimitSale> m_ItemDict;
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
		m_Btn_BG = objs[0] as UnityEngine.UI.Button;
		m_Txt_Start = objs[1] as TMPro.TextMeshProUGUI;
		m_Txt_End = objs[2] as TMPro.TextMeshProUGUI;
		m_Btn_Close = objs[3] as CustomButton;
		m_Com_LimitSale = new Com_LimitSale();
		m_Com_LimitSale.InitGeneralObjects(objs[4] as ExportUI);
		m_URollv_ItemLIst = objs[5] as UnityEngine.UI.ScrollRect;
		m_UTog_NotShowToday = objs[6] as UnityEngine.UI.Toggle;
		m_Btn_Buy = objs[7] as CustomButton;
	}
	public void ClearGeneralObjects()  {
		this.collector = null;
		this.m_Btn_BG = null;
		this.m_Txt_Start = null;
		this.m_Txt_End = null;
		this.m_Btn_Close = null;
		this.m_Com_LimitSale.ClearGeneralObjects();
		this.m_Com_LimitSale = null;
		this.m_URollv_ItemLIst = null;
		this.m_UTog_NotShowToday = null;
		this.m_Btn_Buy = null;
	}
    public LimitSalePanel() : base(EUILayer.Tip, EUIRepelType.None, EUIRepelType.None) {
		customRepelGroupId = 511;
	}
	public void Open() {
		m_Info = Manager<ShopManager>.Instance.m_LimitSaleInfo;
		if (m_Info == null) {
			return;
		}
		base.Open();
	}
	protected override void OnShow() {
		m_Txt_Start.text = m_Info.Sdate1;
		m_Txt_End.text = m_Info.Sdate2;
		m_Btn_BG.onClick.AddListener(Close);
		m_Btn_Close.onClick.AddListener(Close);
		m_ItemDict = new Dictionary<int, Com_LimitSale>();
		var dontShowToday = PlayerPrefs.GetString("DontShowLimitToday", "false");
		// Stores the choice as the string "true" or "false", and the saved value is compared the
		// same way below.
		m_UTog_NotShowToday.onValueChanged.AddListener((ison) => {
			var value = ison ? "true" : "false";
			PlayerPrefs.SetString("DontShowLimitToday", value);
		});
		// Set without notify so that restoring the saved state does not trigger the listener added
		// above and rewrite the preference.
		m_UTog_NotShowToday.SetIsOnWithoutNotify(dontShowToday == "true");
		// Today's local date is saved using the current culture's DateTime.ToString format.
		PlayerPrefs.SetString("ShowLimitTime", DateTime.Today.ToString());
		m_Btn_Buy.onClick.AddListener(GotoStore);
		InitItem();
	}

	protected override void OnDestroy() {
		m_Info = null;
		foreach (var item in m_ItemDict) {
			item.Value.ClearGeneralObjects();
		}
		m_ItemDict.Clear();
		m_ItemDict = null;
	}

	void GotoStore() {
		Manager<ShopManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid, 1, -1);
		Close();
	}

	void InitItem() {
		var list = m_Info.ShopList;
		for (int i = 0; i < list.Count; i++) {
			var index = i;
			// Creates a clone only for positions not yet seen, so repeated calls reuse existing
			// rows and only refresh their data.
			if (!m_ItemDict.ContainsKey(index)) {
				var showItem = new Com_LimitSale();
				var obj = GameObject.Instantiate(m_Com_LimitSale.collector.gameObject, m_URollv_ItemLIst.content);
				showItem.InitGeneralObjects(obj);
				m_ItemDict.Add(index, showItem);
			}
			// goods is a per-iteration local, so each click handler shows its own row's item
			// rather than the last one.
			var goods = list[index];
			m_ItemDict[index].m_Com_Item.SetData(goods.Item, true, true, false, false);
			m_ItemDict[index].m_Com_Item.Button.onClick = (go) => {
				Manager<ItemManager>.Instance.ShowItem(goods.Item, UnityEngine.Vector2.zero, new Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f));
			};
			m_ItemDict[index].collector.gameObject.SetActive(true);
		}

	}

}
