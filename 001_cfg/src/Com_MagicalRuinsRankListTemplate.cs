/// <summary>
/// Com_MagicalRuinsRankListTemplate。
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

/// <summary>
/// Drives one ranking row: a badge or number for the rank, name and score texts, and a looping grid
/// of award cells filled lazily from the stored award list.
/// </summary>
public class Com_MagicalRuinsRankListTemplate : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/magicalruinspanel/com_magicalruinsranklisttemplate.prefab";

	public ReferenceCollector collector;

	public Image m_Img_RankingImage;
	public TextMeshProUGUI m_Txt_OneText;
	public TextMeshProUGUI m_Txt_TwoText;
	public TextMeshProUGUI m_Txt_ThreeText;
	public LoopGridScroll m_GRoll_ItemList;

	public Com_Item m_Com_Item;

	/// <summary>
	/// Wrappers for recycled grid cells, keyed by each cell GameObject's hash code, so a cell
	/// handed back again reuses its Com_Item; created in OnInit and emptied in OnClear.
	/// </summary>
	Dictionary<int, Com_Item> m_itemList; //奖励List
	
	/// <summary>
	/// Read whenever grid cells become valid and again when an award is clicked, so it must stay
	/// set while the grid can call back.
	/// </summary>
	Proto_AwardList m_awardInfo;

	public string GetResPath() { return RESPATH; }

	/// <summary>
	/// 初始化节点数据。
	/// </summary>
	/// <param name="collectorObj">节点parent</param>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		if(collector!=null)
		{
			InitGeneralObjects(collector);
		}
	}
	/// <summary>
	/// 初始化节点数据。
	/// </summary>
	/// <param name="collector">Collector.</param>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		
		// Slots are read by position, so the collector's order must be: 0 image, 1 to 3 texts, 4
		// grid, 5 the nested item UI.
		var objArr = collector.ReferenceMap;
		this.m_Img_RankingImage = objArr[0] as Image;
		this.m_Txt_OneText = objArr[1] as TextMeshProUGUI;
		this.m_Txt_TwoText = objArr[2] as TextMeshProUGUI;
		this.m_Txt_ThreeText = objArr[3] as TextMeshProUGUI;
		this.m_GRoll_ItemList = objArr[4] as LoopGridScroll;
		this.m_Com_Item = new Com_Item();
		this.m_Com_Item.InitGeneralObjects(objArr[5] as ExportUI);


		// Creates the cell cache that ItemListCallback and OnClear rely on, so binding must come
		// before any SetData.
		OnInit();
	}

	/// <summary>
	/// 清理节点数据
	/// </summary>
	public void ClearGeneralObjects()
	{
		// OnClear walks the cell cache, so this relies on InitGeneralObjects having run first.
		OnClear();
		this.collector = null;

		this.m_Img_RankingImage = null;
		this.m_Txt_OneText = null;
		this.m_Txt_TwoText = null;
		this.m_Txt_ThreeText = null;
		this.m_GRoll_ItemList = null;

		this.m_Com_Item.ClearGeneralObjects();
		this.m_Com_Item = null;
	}
	
	 void OnInit()
	{
		m_itemList = new Dictionary<int, Com_Item>();
		
	}
	
	 void OnClear()
	{
		foreach (KeyValuePair<int ,Com_Item> itemPair in m_itemList)
		{
			itemPair.Value.ClearGeneralObjects();
		}
		m_itemList.Clear();
		m_itemList = null;
		
		m_awardInfo = null;
	}
	
	#region 

	public void SetData(Proto_PlayerInfo playerInfo, Proto_AwardList awardInfo)
	{
		m_awardInfo = awardInfo;
		m_Txt_TwoText.text = playerInfo.Name;
		m_Txt_ThreeText.text = playerInfo.Score.ToString();
		// A missing or empty award list hides the grid instead of loading zero cells.
		if (awardInfo != null && awardInfo.List.Count > 0)
		{
			// The callback is assigned before Load so the cells that Load makes valid are filled
			// from m_awardInfo.
			m_GRoll_ItemList.OnCellValid = ItemListCallback;
			m_GRoll_ItemList.Load(awardInfo.List.Count);
			m_GRoll_ItemList.gameObject.SetActive(true);
		}
		else
		{
			m_GRoll_ItemList.gameObject.SetActive(false);
		}
	}

	public void SetEffectByRanking(int index)
	{
		// Ranks of 3 or less show the badge and hide the number text, larger ranks the reverse;
		// e.g. rank 2 loads img_no2.png and rank 7 shows "7".
		m_Img_RankingImage.gameObject.SetActive(index <= 3);
		m_Txt_OneText.gameObject.SetActive(index > 3);

		if (index <= 3)
		{
			m_Img_RankingImage.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/Leaderboard/img_no{0}.png", index), null, false, true);
		}
		else
		{
			m_Txt_OneText.text = index.ToString();
		}
	}

	/// <summary>
	/// Create ItemBoxs.
	/// </summary>
	void ItemListCallback(int rIndex, GameObject rObj)
	{
		int index = rIndex;
		int hashCode = rObj.GetHashCode();
		Com_Item itemTemplate;
		if (m_itemList.ContainsKey(hashCode))
		{
			itemTemplate = m_itemList[hashCode];
		}
		else
		{
			itemTemplate = new Com_Item();
			itemTemplate.InitGeneralObjects(rObj);
			m_itemList.Add(hashCode, itemTemplate);
		}
		itemTemplate.collector.gameObject.SetActive(true);

		// Tp 1 fills the cell as an item with a click that opens its info; Tp 3 treats Id as a
		// PROTO_CURRENCY; any other Tp leaves what the recycled cell last showed.
		if (m_awardInfo.List[index].Tp == 1) //物品
		{
			itemTemplate.SetData(m_awardInfo.List[index].Item, m_awardInfo.List[index].Count, false, true);

			// The delegate captures index and reads m_awardInfo at click time, not when the cell
			// was filled.
			itemTemplate.Button.onClick = delegate (GameObject obj) {
				Manager<ItemManager>.Instance.ShowItemTemplate(m_awardInfo.List[index].Item.Id, new Vector2(50f, 0f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null, false);
			};

		}
		else if(m_awardInfo.List[index].Tp == 3) //货币
		{
			itemTemplate.SetCurrencyData((PROTO_CURRENCY)m_awardInfo.List[index].Id, m_awardInfo.List[index].Count);
		}

	}

	#endregion
}
