/*
 * Shows one score-milestone row of a seven-day activity. SetData writes the required score and
 * lays out the reward items. SetButton switches the claim button between the three ButtonState
 * values. Reward rows are clones of the template Com_Item under the scroll content; they are kept
 * in m_ItemList and reused on later SetData calls. A click in the claimable state sends the stored
 * uid and config id, so SetData must run before that click.
 */
using System;
using System.Collections.Generic;
using cfg;
using DG.Tweening;
using Hotfix;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// UI代码生成工具自动生成，请勿手动修改

public class Com_Btn_Chest : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_btn_chest.prefab";
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_JIFen ;
	public Com_Item m_Com_Item ;
	public ScrollRect m_Rollv_ComItem ;
	public CustomButton m_Btn_Receive ;
	public GameObject m_Obj_JianTou ;
	public Image m_Img_Receive ;
	/// <summary>
	/// Holds the config from the last SetData call; the click handler and the reward tooltips read
	/// it again when clicked.
	/// </summary>
	cfg.Active.New7DayScoreAwardConfig m_data = null;
	string m_Uid = null;
	List<Com_Item> m_ItemList= null;
	void OnInit()
	{
		m_ItemList = new List<Com_Item>();
	}
	void OnClear()
	{
		// The check is needed because the list only exists after OnInit has run.
		if (m_ItemList != null)
		{
			foreach (var item in m_ItemList)
			{
				item.ClearGeneralObjects();
			}

			m_ItemList.Clear();
			m_ItemList = null;
		}

		m_data = null;
	}

	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		var _collector = collectorObj.GetComponent<ReferenceCollector>();
		if(_collector != null)
		{
			InitGeneralObjects(_collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector _collector)
	{
		collector = _collector;
		var _collectorObjects = _collector.ReferenceMap;
		m_Txt_JIFen  = _collectorObjects[0] as TextMeshProUGUI;
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(_collectorObjects[1] as ExportUI);
		m_Rollv_ComItem  = _collectorObjects[2] as ScrollRect;
		m_Btn_Receive  = _collectorObjects[3] as CustomButton;
		m_Obj_JianTou  = _collectorObjects[4] as GameObject;
		m_Img_Receive  = _collectorObjects[5] as Image;

		OnInit();
	}
	
	public void ClearGeneralObjects()
	{
	    OnClear();
		collector = null;
		m_Txt_JIFen = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Rollv_ComItem = null;
		m_Btn_Receive = null;
		m_Obj_JianTou = null;
		m_Img_Receive = null;
	}
	
	//=====================================以下为外部调用函数=======================================//
	
	public void SetData(cfg.Active.New7DayScoreAwardConfig data,string uid)
	{
		m_data = data;
		m_Uid = uid;
		m_Txt_JIFen.text = $"积分达到<color=#EC6E23>{data.NeedScore}</color>";
		ShowItem();
	}

	public enum ButtonState
	{
		UnReach = 0,
		Reach = 1,
		Get = 2,
	}

	public void SetButton(ButtonState state)
	{
		// The outline is fetched on every call, so the button title must carry a TMP_Outline.
		var btnOutLine = m_Btn_Receive.Title.GetComponent<TMP_Outline>();
		// The switch is on the int value; values outside 0 to 2 return without changing anything.
		switch ((int)state)
		{
			case 0:
				m_Btn_Receive.gameObject.SetActive(true);
				m_Img_Receive.gameObject.SetActive(false);
				// In the unreached state the button component is disabled, and its sprite and
				// outline colour differ from the claimable state.
				m_Btn_Receive.enabled = false;
				m_Btn_Receive.image.LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Elravex/btn_universal_03.png");
				m_Btn_Receive.Title.text="未达成";
				btnOutLine.effectColor = new Color32(148, 133, 107, 255);
				btnOutLine.Refresh();
				break;
			case 1:
				m_Btn_Receive.gameObject.SetActive(true);
				m_Img_Receive.gameObject.SetActive(false);
				m_Btn_Receive.image.LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Elravex/btn_universal_01.png");
				m_Btn_Receive.enabled = true;
				m_Btn_Receive.Title.text="领 取";
				btnOutLine.effectColor = new Color32(91, 104, 38, 255);
				btnOutLine.Refresh();
				// Listeners are reset before adding, so repeated Reach calls leave exactly one
				// handler.
				m_Btn_Receive.onClick.RemoveAllListeners();
				m_Btn_Receive.onClick.AddListener(OnClickCallback);
				break;
			case 2:
				// In the claimed state only visibility changes; the sprite, text and enabled flag
				// keep whatever an earlier state set.
				m_Btn_Receive.gameObject.SetActive(false);
				m_Img_Receive.gameObject.SetActive(true);
				break;
			default:
				return;
		}
	}

	void OnClickCallback()
	{
		Manager<ActivityManager>.Instance.SendSevenDay("七日活动宝箱奖励领取",m_Uid,m_data.Id);
	}

	void ShowItem()
	{
		if (m_data != null)
		{
			for (var i = 0; i < m_data.GoAward.Count; i++)
			{
				// i is copied for the tooltip closure, which reads m_data when the row is clicked.
				var index = i;
				Com_Item item;
				// A cached row at this index is reused, otherwise a new one is cloned. Cached rows
				// beyond the current award count keep their present visibility.
				if (m_ItemList.Count > i)
				{
					item = m_ItemList[i];
				}
				else
				{
					item = new Com_Item();
					GameObject obj = GameObject.Instantiate(m_Com_Item.collector.gameObject,m_Rollv_ComItem.content);
					item.InitGeneralObjects(obj);
					m_ItemList.Add(item);
				}

				// Type 1 rows show an item with a tooltip and type 3 rows show a currency. This
				// loop does not activate rows of any other type.
				if (m_data.GoAward[i].Type == 1)
				{
					item.collector.gameObject.SetActive(true);
					item.SetDataById(m_data.GoAward[i].Id,m_data.GoAward[i].Count,false);
                    item.m_Button.onClick.RemoveAllListeners();
					item.m_Button.onClick.AddListener(() =>
					{
						ShowItemTip(m_data.GoAward[index].Id);
					});
				}

				if (m_data.GoAward[i].Type == 3)
				{
					item.collector.gameObject.SetActive(true);
					var currencyData = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(m_data.GoAward[i].Id);
					if (currencyData != null)
					{
						item.SetCurrenyData(currencyData.Image, m_data.GoAward[i].Count);
					}
					else
					{
						item.SetEmpty();
					}
				}
			}
		}
	}
	void ShowItemTip(int id)
	{
		Manager<ItemManager>.Instance.ShowItemTemplate(id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
	}
}
