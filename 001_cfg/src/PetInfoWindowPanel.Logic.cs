/*
 * Shows one pet's details in a pop-up and reports the chosen action back to the caller. Open
 * copies the caller's PetInfoData into a fresh PetData, keeps the two callbacks and the click
 * type, then opens the panel. OnShow wires the buttons and the three tabs and fills the left-hand
 * summary through RefreshLeftInfo. The personality tip builds its entries from a template and
 * reuses them on later openings, keeping one highlighted entry in m_lastSelectPresonlity. Put-in
 * and withdraw pass the pet's Index to m_Callback before closing, while the close and background
 * buttons call m_HideCallback instead.
 */
using System;
using System.Collections.Generic;
using cfg;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public partial class PetInfoWindowPanel : UIPanel
{
	/// <summary>
	/// Receives the chosen action and the pet's Index; only the put-in and withdraw handlers invoke
	/// it.
	/// </summary>
	System.Action<PET_INFO_CLICK_TYPE, int> m_Callback;

	/// <summary>
	/// Invoked only by MyClose, so closing through put-in or withdraw never calls it.
	/// </summary>
	System.Action m_HideCallback;
	PET_INFO_CLICK_TYPE m_Type;
	PetData m_Data;
	UICharacterEntity mCharacterEntity;
	/// <summary>
	/// Pool of personality entry views; it only grows, is reused on each tip opening and is
	/// released in OnDestroy.
	/// </summary>
	List<Com_PetPresonalityTemp> m_presonalityList;
	/// <summary>
	/// Selection marker of the highlighted personality entry, hidden again when another entry is
	/// picked.
	/// </summary>
	private GameObject m_lastSelectPresonlity;

	public PetInfoWindowPanel() : base(layer: EUILayer.PopUp, repel: EUIRepelType.LockBeneath,
		repelOption: EUIRepelOption.ExceptLayers | EUIRepelOption.ExceptMaterialSlots
	)
	{
	}

	public void Open(PetInfoData info)
	{
		// m_Data must be set before the panel shows, because OnShow reads it right away through
		// RefreshLeftInfo.
		m_Data = new PetData();
		m_Data.data = info.info;
		m_Callback = info._callback;
		m_HideCallback = info._hidecallback;
		m_Type = info.type;

		base.Open();
	}

	protected override void OnShow()
	{
		// Created here and destroyed in OnDestroy, so OnDestroy relies on OnShow having run.
		mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
		m_presonalityList = new List<Com_PetPresonalityTemp>();
		m_Btn_Close.onClick.AddListener(MyClose);
		m_Btn_Background.onClick.AddListener(MyClose);

		m_Com_GostEquip.collector.gameObject.SetActive(
			!Manager<LoginManager>.Instance.IsAdvancedVerSion);//根据高级版本隐藏幽灵装
		// Uses the opposite condition to the ghost equipment above, so only one of the two is
		// visible.
		m_Btn_Presonality.gameObject.SetActive(Manager<LoginManager>.Instance.IsAdvancedVerSion);
		m_Btn_Presonality.onClick.AddListener(OnClickPresonalityCallback);
		m_Btn_PresonalityClose.onClick.AddListener(OnClickPresonalityCloseCallback);
		m_Btn_PutIn.onClick.AddListener(OnClickPutIn);
		m_Btn_Withdraw.onClick.AddListener(OnClickWithdraw);

		// Clicking the rare panel hides it; SetRare also hides it on every refresh.
		m_Obj_Rare.GetComponent<Button>().onClick.AddListener((() => { m_Obj_Rare.SetActive(false); }));
		RefreshLeftInfo(m_Data);

		// Each tab fills its component only when switched on, then hides the other two views.
		m_Tog_Tab_1.onValueChanged.AddListener(ison =>
		{
			if (ison)
			{
				m_Com_PetAttribute.SetData(m_Data);
				m_Com_PetAttribute.SetBpData(m_Data);
				m_Com_PetAttribute.collector.gameObject.SetActive(true);
				m_Com_PetAttributeBar.collector.gameObject.SetActive(false);
				m_Com_PetSkill.collector.gameObject.SetActive(false);
			}
		});
		m_Tog_Tab_2.onValueChanged.AddListener(ison =>
		{
			if (ison)
			{
				m_Com_PetAttributeBar.SetData(m_Data, true);
				m_Com_PetAttribute.collector.gameObject.SetActive(false);
				m_Com_PetAttributeBar.collector.gameObject.SetActive(true);
				m_Com_PetSkill.collector.gameObject.SetActive(false);
			}
		});
		m_Tog_Tab_3.onValueChanged.AddListener(ison =>
		{
			if (ison)
			{
				m_Com_PetSkill.SetData(m_Data, PlayerDataHolder.MainPlayerUid);
				m_Com_PetAttribute.collector.gameObject.SetActive(false);
				m_Com_PetAttributeBar.collector.gameObject.SetActive(false);
				m_Com_PetSkill.collector.gameObject.SetActive(true);
			}
		});
		// Set after all three listeners are added, so if this raises onValueChanged, tab 1's
		// handler is already attached.
		m_Tog_Tab_1.IsOn = true;
	}

	protected override void OnDestroy()
	{
		mCharacterEntity.Destroy();
		mCharacterEntity = null;
		m_Data = null;
		// Each pooled entry drops its references before the pool itself is cleared.
		foreach (var item in m_presonalityList)
		{
			item.ClearGeneralObjects();
		}

		m_presonalityList.Clear();
		m_presonalityList = null;
		m_lastSelectPresonlity = null;
	}


	void RefreshLeftInfo(PetData info)
	{
		string name = "";
		// A non-empty FreeName wins over the configured Name.
		if (string.IsNullOrEmpty(info.data.FreeName))
		{
			name = info.data.Name;
		}
		else
		{
			name = info.data.FreeName;
		}

		m_Txt_PetName.text = name;
		mCharacterEntity.SetPetData(info);
		m_Txt_Rate.text = info.data.Power.ToString();
		m_Com_Race.SetData(info.data.Tribe);
		SetAttribute(m_Com_AttributeLand, info.data.Earth);
		SetAttribute(m_Com_AttributeWater, info.data.Water);
		SetAttribute(m_Com_AttributeFire, info.data.Fire);
		SetAttribute(m_Com_AttributeWind, info.data.Wind);
		SetRare(info.data);
		m_Com_GostEquip.SetData(info.data.Equip, PlayerDataHolder.MainPlayerUid, info.data.Index);
		m_Img_Health.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.data.Injury));
		// NONE hides both action buttons; any value not listed leaves them as they were.
		switch (m_Type)
		{
			case PET_INFO_CLICK_TYPE.NONE:
				m_Btn_PutIn.gameObject.SetActive(false);
				m_Btn_Withdraw.gameObject.SetActive(false);
				break;
			case PET_INFO_CLICK_TYPE.PUTIN:
				m_Btn_PutIn.gameObject.SetActive(true);
				m_Btn_Withdraw.gameObject.SetActive(false);
				break;
			case PET_INFO_CLICK_TYPE.TAKEOUT:
				m_Btn_Withdraw.gameObject.SetActive(true);
				m_Btn_PutIn.gameObject.SetActive(false);
				break;
			default:
				break;
		}
	}

	void SetRare(Proto_PetInfo data)
	{
		m_Obj_Rare.SetActive(false);
		// The status gets now minus total, e.g. now 120 and total 130 pass -10 along with
		// data.Rare.
		int now = Manager<PetManager>.Instance.GetPetNowBaseValue(data);
		int total = Manager<PetManager>.Instance.GetPetTotalBaseValue(data);
		m_Com_PetAttribute.m_Com_PetAttrStatus.SetData(now - total, data.Rare);
	}

	void SetAttribute(Com_Attribute com, int num)
	{
		// Zero or negative hides the row; otherwise integer division by 10 is shown, e.g. 35 shows
		// 3 and 9 shows 0 while the row stays visible.
		if (num > 0)
		{
			com.collector.gameObject.SetActive(true);
			com.m_Txt_Value.text = (num / 10).ToString();
		}
		else { com.collector.gameObject.SetActive(false); }
	}

	private void OnClickPresonalityCallback()
	{
		SetPresonalityTip();
	}

	private void OnClickPresonalityCloseCallback()
	{
		m_Obj_PresonalityTip.SetActive(false);
	}

	private void SetPresonalityTip()
	{
		//全部隐藏
		foreach (var item in m_presonalityList)
		{
			item.collector.gameObject.SetActive(false);
		}


		//宠物性格列表
		var presonlityList = this.m_Data.PetPresonality;
		// With no personalities the tip stays closed and only a notice is shown.
		if (presonlityList.Count > 0)
		{
			for (int i = 0; i < presonlityList.Count; i++)
			{
				//拿性格数据
				var config = Manager<ConfigManager>.Instance.GetTbPetAdvAttrAListConfig()
					.DataMap[presonlityList[i]];

				//初始化性格模板
				Com_PetPresonalityTemp temp = null;
				// Reuse the pooled entry at index i, or clone the template under the root and add
				// it to the pool; pooled entries beyond the current count stay hidden by the loop
				// above.
				if (m_presonalityList.Count > i)
				{
					temp = m_presonalityList[i];
				}
				else
				{
					temp = new Com_PetPresonalityTemp();
					var obj = UnityEngine.GameObject.Instantiate(m_Com_PetPresonalityTemp.collector.gameObject,
						m_Tran_PresonalityRoot);
					temp.InitGeneralObjects(obj);
					m_presonalityList.Add(temp);
				}

				//打开性格模板并赋予数据
				temp.collector.gameObject.SetActive(true);
				temp.SetData(config, OnClikTempCallback);
				// The background cycles through four sprites by id % 4 + 1, e.g. id 6 loads
				// icon_label03.
				temp.m_Img_Bg.LoadSpriteFromProject($"assets/res/art/ui/atlastex/Pet/icon_label0{presonlityList[i] % 4 + 1}.png");
			}

			//默认选择第一个点击
			if (m_presonalityList.Count > 0)
			{
				this.m_presonalityList[0].m_Btn_Click.onClick?.Invoke();
			}

			m_Obj_PresonalityTip.SetActive(true);
		}
		else
		{
			Manager<NotifyManager>.Instance.Tip("此宠物无性格！");
		}
	}

	private void OnClikTempCallback(string desc,GameObject selectObj)
	{
		// Nothing to hide on the first pick, since the marker starts as null.
		if (m_lastSelectPresonlity != null)
		{
			m_lastSelectPresonlity.SetActive(false);
		}

		m_lastSelectPresonlity = selectObj;
		m_lastSelectPresonlity.SetActive(true);
		m_Txt_PresonalityDetail.text = desc;
	}
	private void OnClickPutIn()
	{
		// Closes without invoking m_HideCallback.
		m_Callback?.Invoke(PET_INFO_CLICK_TYPE.PUTIN, m_Data.data.Index);
		Close();
	}

	private void OnClickWithdraw()
	{
		m_Callback?.Invoke(PET_INFO_CLICK_TYPE.TAKEOUT, m_Data.data.Index);
		Close();
	}

	void MyClose()
	{
		// Used by the close and background buttons; the hide callback runs before Close.
		m_HideCallback?.Invoke();
		Close();
	}
}
