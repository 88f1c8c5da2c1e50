/*
 * Shows a list of random attribute rows, one for each id in the input that has an entry in the
 * item manager's EquipIntensify table. InitGeneralObjects binds the root transform and a template
 * row by their position in the reference map, then creates an empty pool of rows. SetData hides
 * every pooled row first, then fills rows in order, reusing pooled ones or cloning the template.
 * ClearGeneralObjects releases the pooled rows before the template.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using Debug = UnityLogUtils.LogUtils;
public class Com_RandomAttributes:IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/makepanel/com_randomattributes.prefab";
	
	public ReferenceCollector collector;
	public RectTransform m_Tran_AttrRoot;
	public Com_RandomAttr m_Com_RandomAttr;

	/// <summary>
	/// Pool of cloned rows that only ever grows; rows beyond the current data stay hidden rather
	/// than being destroyed.
	/// </summary>
	private List<Com_RandomAttr> m_attrs;

	private void OnInit()
	{
		m_attrs = new List<Com_RandomAttr>();
	}

	private void OnClear()
	{
		foreach(Com_RandomAttr com in m_attrs)
		{
			com.ClearGeneralObjects();
		}
		m_attrs.Clear();
		// After this, SetData would throw until InitGeneralObjects runs again and recreates the
		// pool.
		m_attrs = null;
	}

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
		// The indices must follow the order of the prefab's reference map.
		m_Tran_AttrRoot = objs[0] as RectTransform;
		m_Com_RandomAttr = new Com_RandomAttr();
		m_Com_RandomAttr.InitGeneralObjects(objs[1] as ExportUI);

		OnInit();
	}

	/// <summary>
	/// 清除部分内容使对象回归没实例化以前的状态
	/// </summary>
	public void ClearGeneralObjects()
	{
		OnClear();
		collector = null;
		m_Tran_AttrRoot = null;
		m_Com_RandomAttr.ClearGeneralObjects();
		m_Com_RandomAttr = null;
	}
	//You can write below this line.
	public void SetData(List<int> idInfos)
	{
		// Every row is hidden first, so rows left over from a longer earlier list do not stay
		// visible.
		foreach(Com_RandomAttr com in m_attrs)
		{
			com.collector.gameObject.SetActive(false);
		}

		Dictionary<int , cfg.Item.EquipForceAttrPoolConfig> configs = Manager<ItemManager>.Instance.EquipIntensify;
		for(int i=0; i<idInfos.Count; ++i)
		{
			if(configs.TryGetValue(idInfos[i], out cfg.Item.EquipForceAttrPoolConfig config))
			{
				Com_RandomAttr com;
				// An existing row is reused only when the pool already holds more than i rows;
				// otherwise the template's GameObject is cloned under the attribute root and
				// appended.
				if(m_attrs.Count > i)
				{
					com = m_attrs[i];
				}
				else
				{
					com = new Com_RandomAttr();
					GameObject gobj = UnityEngine.Object.Instantiate<GameObject>(m_Com_RandomAttr.collector.gameObject, m_Tran_AttrRoot);
					com.InitGeneralObjects(gobj);
					m_attrs.Add(com);
				}
				com.collector.gameObject.SetActive(true);
				com.m_Txt_Attr.text = config.Desctibe;
				// For example, a StarLevel of 3 is shown as "+3".
				com.m_Txt_StarNum.text = string.Format("+{0}", config.StarLevel);
			}
		}
	}
}
