/*
 * Drives the equipment intensify tab. On the left, a scrolling list shows the items returned for
 * one uid; on the right, it shows the selected item's attributes, its current and pending random
 * attributes, and the costs to intensify and refine. Open stores the uid that OnShow uses to load
 * the list and hook events, and OnDestroy undoes the subscription and releases the per-cell
 * components. Cells are bound lazily through the scroll view callback. Selecting a cell, or a data
 * change for the same uid, sets the selection and refreshes the right side. The three action
 * buttons only send requests through the make manager, each carrying a label, the uid and the item
 * index.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using Debug = UnityLogUtils.LogUtils;
public class IntensifyChildPanel:UIChild,IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/makepanel/intensifychildpanel.prefab";
	
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_LeftEmpty;
	public LoopGridScroll m_GRoll_ItemListScrollView;
	public Com_MakeLeftItemListBtn m_Com_LeftItemTemplate;
	public GameObject m_Obj_Show;
	public Com_ItemAttributes m_Com_ItemAttributes;
	public Com_RandomAttributes m_Com_CurrRandomAttributes;
	public Com_RandomAttributes m_Com_RandomAttributes;
	public Com_Item m_Com_EquipItem;
	public TextMeshProUGUI m_Txt_IntensifyCount;
	public Com_Money m_Com_IntensifyMoney;
	public CustomButton m_Btn_Intensify;
	public Com_Money m_Com_RefineMoney;
	public CustomButton m_Btn_Refine;
	public CustomButton m_Btn_Replace;
	public GameObject m_Obj_RightEmpty;
	public CustomButton m_Btn_IntensifyTips;
	public Com_MakePanelTips m_Com_MakePanelTips;

	/// <summary>
	/// 获取当前面板的资源路径。
	/// </summary>
	/// <returns></returns>
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// 给Data脚本传入当前全局字典
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null) {
			InitGeneralObjects(collector);
		}
	}
	/// <summary>
	/// 在Data脚本上的字典中获取各种控件或值
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		var objs = collector.ReferenceMap;
		// The indices must follow the prefab's reference map order; each Com_ field wraps its
		// ExportUI entry in a newly created component object.
		m_Txt_LeftEmpty = objs[0] as TextMeshProUGUI;
		m_GRoll_ItemListScrollView = objs[1] as LoopGridScroll;
		m_Com_LeftItemTemplate = new Com_MakeLeftItemListBtn();
		m_Com_LeftItemTemplate.InitGeneralObjects(objs[2] as ExportUI);
		m_Obj_Show = objs[3] as GameObject;
		m_Com_ItemAttributes = new Com_ItemAttributes();
		m_Com_ItemAttributes.InitGeneralObjects(objs[4] as ExportUI);
		m_Com_CurrRandomAttributes = new Com_RandomAttributes();
		m_Com_CurrRandomAttributes.InitGeneralObjects(objs[5] as ExportUI);
		m_Com_RandomAttributes = new Com_RandomAttributes();
		m_Com_RandomAttributes.InitGeneralObjects(objs[6] as ExportUI);
		m_Com_EquipItem = new Com_Item();
		m_Com_EquipItem.InitGeneralObjects(objs[7] as ExportUI);
		m_Txt_IntensifyCount = objs[8] as TextMeshProUGUI;
		m_Com_IntensifyMoney = new Com_Money();
		m_Com_IntensifyMoney.InitGeneralObjects(objs[9] as ExportUI);
		m_Btn_Intensify = objs[10] as CustomButton;
		m_Com_RefineMoney = new Com_Money();
		m_Com_RefineMoney.InitGeneralObjects(objs[11] as ExportUI);
		m_Btn_Refine = objs[12] as CustomButton;
		m_Btn_Replace = objs[13] as CustomButton;
		m_Obj_RightEmpty = objs[14] as GameObject;
		m_Btn_IntensifyTips = objs[15] as CustomButton;
		m_Com_MakePanelTips = new Com_MakePanelTips();
		m_Com_MakePanelTips.InitGeneralObjects(objs[16] as ExportUI);

	}

	/// <summary>
	/// 清除部分内容使对象回归没实例化以前的状态
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Txt_LeftEmpty = null;
		m_GRoll_ItemListScrollView = null;
		m_Com_LeftItemTemplate.ClearGeneralObjects();
		m_Com_LeftItemTemplate = null;
		m_Obj_Show = null;
		m_Com_ItemAttributes.ClearGeneralObjects();
		m_Com_ItemAttributes = null;
		m_Com_CurrRandomAttributes.ClearGeneralObjects();
		m_Com_CurrRandomAttributes = null;
		m_Com_RandomAttributes.ClearGeneralObjects();
		m_Com_RandomAttributes = null;
		m_Com_EquipItem.ClearGeneralObjects();
		m_Com_EquipItem = null;
		m_Txt_IntensifyCount = null;
		m_Com_IntensifyMoney.ClearGeneralObjects();
		m_Com_IntensifyMoney = null;
		m_Btn_Intensify = null;
		m_Com_RefineMoney.ClearGeneralObjects();
		m_Com_RefineMoney = null;
		m_Btn_Refine = null;
		m_Btn_Replace = null;
		m_Obj_RightEmpty = null;
		m_Btn_IntensifyTips = null;
		m_Com_MakePanelTips.ClearGeneralObjects();
		m_Com_MakePanelTips = null;

	}
	//You can write below this line.

	private List<ItemData> m_DataList;
	private ItemData m_currData;
	private string m_Uid;
	/// <summary>
	/// Keyed by the cell GameObject's hash code, so a recycled cell gets back the component that
	/// was bound to it.
	/// </summary>
	private Dictionary<int, Com_MakeLeftItemListBtn> m_LeftItemDic;
	/// <summary>
	/// Defaults to 0; it is used both to highlight the matching cell and to reselect after data
	/// changes.
	/// </summary>
	private int m_selectLeftItemIndex;

	public void Open(UIBase ui, Transform trans, string uid)
	{
		// OnShow reads m_Uid to load the list, so the uid is assigned before the base open.
		m_Uid = uid;
		base.Open(ui, trans);
	}

	protected override void OnShow()
	{
		// Paired with the unsubscribe in OnDestroy, so a destroyed panel stops reacting to item
		// changes.
		PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
		m_DataList = Manager<MakeManager>.Instance.GetIntensifyItems(m_Uid);
		m_LeftItemDic = new Dictionary<int, Com_MakeLeftItemListBtn>();

		// Set before RefreshLeftItem calls Load, so the cells created there get bound through this
		// callback.
		m_GRoll_ItemListScrollView.OnCellValid = ItemListCellCallBack;

		m_Btn_Intensify.onClick.AddListener(OnClickIntensifyCallback);
		m_Btn_Refine.onClick.AddListener(OnClickRefineCallback);
		m_Btn_Replace.onClick.AddListener(OnClickReplaceCallback);
		m_Btn_IntensifyTips.onClick.AddListener(OnClcikTipsCallabck);

		RefreshLeftItem();
	}
	protected override void OnDestroy()
	{
		PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
		m_DataList.Clear();
		m_DataList = null;
		// Only cells that were actually bound have entries, so only their components are cleared.
		foreach(var item in m_LeftItemDic)
		{
			item.Value.ClearGeneralObjects();
		}
		m_LeftItemDic.Clear();
		m_LeftItemDic = null;
	}

	private void RefreshLeftItem()
	{
		if(m_DataList != null && m_DataList.Count > 0)
		{
			m_GRoll_ItemListScrollView.gameObject.SetActive(true);
			m_Txt_LeftEmpty.gameObject.SetActive(false);

			m_Obj_Show.SetActive(true);
			m_Obj_RightEmpty.SetActive(false);
			
			m_GRoll_ItemListScrollView.Load(m_DataList.Count, 0);
			// A full refresh always resets the selection to the first item.
			OnClickItemCallBack(m_DataList[0].data, 0);
		}
		else
		{
			m_GRoll_ItemListScrollView.gameObject.SetActive(false);
			m_Txt_LeftEmpty.gameObject.SetActive(true);

			m_Obj_Show.SetActive(false);
			m_Obj_RightEmpty.SetActive(true);
		}
	}

	private void ItemListCellCallBack(int rIndex, GameObject rObj)
	{
		int hasId = rObj.GetHashCode();
		Com_MakeLeftItemListBtn com_itemBtn;
		// A new component is created and initialised only once per cell object; later visits just
		// rebind data.
		if (m_LeftItemDic.ContainsKey(hasId))
		{
			com_itemBtn = m_LeftItemDic[hasId];
		}
		else
		{
			com_itemBtn = new Com_MakeLeftItemListBtn();
			com_itemBtn.InitGeneralObjects(rObj);
			m_LeftItemDic.Add(hasId, com_itemBtn);
			// Init runs only on first creation, so the click callback is not registered twice on a
			// recycled cell.
			com_itemBtn.Init(OnClickItemCallBack);
		}
		com_itemBtn.SetIntensifyData(m_DataList[rIndex].data, rIndex);
		// Only the cell whose index equals the stored selection is drawn as selected.
		com_itemBtn.SetItemSelected(rIndex == m_selectLeftItemIndex, MakeViewType.Intensify);
	}

	private void OnClickItemCallBack(Proto_ItemData rData , int rIndex)
	{
		m_selectLeftItemIndex = rIndex;
		// m_currData is looked up by index so RefreshAttr can read the random attribute lists,
		// while rData fills the item display and the "+N" level text.
		m_currData = m_DataList[rIndex];
		m_Com_EquipItem.SetData(rData, false, true, true, true);
		m_Txt_IntensifyCount.text = string.Format("+{0}", rData.FroceNum);
		RefreshAttr();
		// The scroll view is refreshed so the selection highlight moves to the new cell.
		m_GRoll_ItemListScrollView.Refresh();
	}

	private void RefreshAttr()
	{
		m_Com_ItemAttributes.SetData(m_currData.data.Equip, m_currData.data.Modify);
		m_Com_CurrRandomAttributes.SetData(m_currData.IntensifyInfo);
		m_Com_RandomAttributes.SetData(m_currData.IntensifyInfoTemp);

		Dictionary<int, cfg.Item.EquipForceCostConfig> costConfig = Manager<ItemManager>.Instance.CostConfig;
		// The cost shown is for the next level, capped at 16: FroceNum 3 reads cost row 4, and
		// FroceNum 16 stays on row 16. The config must hold that key, and only the first cost
		// entry is used.
		int temp = m_currData.data.FroceNum + 1;
		if(temp > 16)
		{
			temp = 16;
		}
		m_Com_IntensifyMoney.SetData(m_Uid, (PROTO_CURRENCY)costConfig[temp].Cost[0].Id, costConfig[temp].Cost[0].Count, true, "#008000");

		cfg.Item.TbEquipForceBaseConfig refineCofinfig = Manager<ItemManager>.Instance.forceBaseConfig;
		// The refine cost comes from the first RefineCost entry of the base config and does not
		// depend on the item's level.
		m_Com_RefineMoney.SetData(m_Uid, (PROTO_CURRENCY)refineCofinfig.RefineCost[0].Id, refineCofinfig.RefineCost[0].Count, true, "#008000");
	}

	public void OnItemDataChanged(string uid)
	{
		// Events for other uids are ignored.
		if (uid != m_Uid)
		{
			return;
		}
		m_DataList = Manager<MakeManager>.Instance.GetIntensifyItems(m_Uid);
		// When the list is empty, RefreshLeftItem shows the empty state; when the old index is out
		// of range, it selects item 0.
		if (m_DataList == null || m_DataList.Count == 0 || m_selectLeftItemIndex >= m_DataList.Count)
		{
			RefreshLeftItem();
			return;
		}
		m_GRoll_ItemListScrollView.Load(m_DataList.Count, 0);
		// The item is reselected by its old index after the list is reloaded, falling back to the
		// first item when the list shrank past it.
		OnClickItemCallBack(m_DataList[m_selectLeftItemIndex].data, m_selectLeftItemIndex);
	}

	private void OnClickIntensifyCallback()
	{
		// The intensify, refine and replace handlers differ only in the label string; all three
		// act on the selected item's Index.
		Manager<MakeManager>.Instance.SendIntensifyMessage("装备强化", m_Uid, m_currData.data.Index);
	}

	private void OnClickRefineCallback()
	{
		Manager<MakeManager>.Instance.SendIntensifyMessage("装备精炼", m_Uid, m_currData.data.Index);
	}

	private void OnClickReplaceCallback()
	{
		Manager<MakeManager>.Instance.SendIntensifyMessage("属性替换", m_Uid, m_currData.data.Index);
	}

	private void OnClcikTipsCallabck()
	{
		// The tips panel is activated, then filled with a fixed title and text and placed at a
		// fixed position.
		m_Com_MakePanelTips.collector.gameObject.SetActive(true);
		m_Com_MakePanelTips.SetData("强化说明", "强化属性说明：\r\n强化属性提升每次强化增加原基础属性的3%\r\n强化属性提升公式：原装备属性*（1+0.03*强化等级）\r\n强化等级说明：\r\n强化等级随着品质提升\r\n普通：无法强化\r\n优良最高+4、完美+8、非凡+12、无暇+16\r\n随机属性说明：\r\n根据不同品质的装备会有不同数量的随机属性\r\n普通：无、优良1条、完美2条、非凡3条、无暇4条\r\n随机属性根据装备强化等级给予随机强化1条属性\r\n强化+4、+8、+12、+16时会随机强化1条属性\r\n同一条属性可被强化多次\r\n精炼说明\r\n精炼可重置随机属性\r\n重置时随机属性及等级也随机变化");
		m_Com_MakePanelTips.SetPosition(new Vector2(152, 296));
	}
}
