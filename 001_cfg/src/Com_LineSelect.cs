/*
 * Drives one row of the server line list. After the ReferenceMap is bound by fixed index, OnInit
 * caches the row's RectTransform and CustomToggle and puts the four status objects in a lookup
 * array. LineSelectPanel calls SetData for each shown server, which refreshes every visual from
 * the GameServerInfo and stores the callback the toggle fires when the row is selected.
 * ClearGeneralObjects runs OnClear before nulling the bound references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Com_LineSelect : IUIGeneral {
	public const string RESPATH = "assets/res/prefabs/ui/panels/lineselectpanel/com_lineselect.prefab";
	public ReferenceCollector collector; 

	public UnityEngine.UI.Image m_Img_bgSingle;
	public UnityEngine.UI.Image m_Img_bgDouble;
	public TMPro.TextMeshProUGUI m_Txt_LineNum;
	public UnityEngine.GameObject m_Obj_StatusGreen;
	public UnityEngine.GameObject m_Obj_StatusOrange;
	public UnityEngine.GameObject m_Obj_StatusRed;
	public UnityEngine.GameObject m_Obj_StatusGrey;
	public UnityEngine.GameObject m_Obj_Mobi;
	public UnityEngine.GameObject m_Obj_Budiao;
	public TMPro.TextMeshProUGUI m_Txt_Mobi;
	public UnityEngine.GameObject m_Obj_Select;

	public string GetResPath() {
		return RESPATH;
	}
	public void InitGeneralObjects(UnityEngine.GameObject collectorObj)  {
		ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
		if (collector != null) {
			this.InitGeneralObjects(collector);
		}
	}
	/// <summary>
	/// Indices must match the prefab's ReferenceMap order; a missing or mistyped entry leaves that
	/// field null through the as cast.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)  {
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		m_Img_bgSingle = objs[0] as UnityEngine.UI.Image;
		m_Img_bgDouble = objs[1] as UnityEngine.UI.Image;
		m_Txt_LineNum = objs[2] as TMPro.TextMeshProUGUI;
		m_Obj_StatusGreen = objs[3] as UnityEngine.GameObject;
		m_Obj_StatusOrange = objs[4] as UnityEngine.GameObject;
		m_Obj_StatusRed = objs[5] as UnityEngine.GameObject;
		m_Obj_StatusGrey = objs[6] as UnityEngine.GameObject;
		m_Obj_Mobi = objs[7] as UnityEngine.GameObject;
		m_Obj_Budiao = objs[8] as UnityEngine.GameObject;
		m_Txt_Mobi = objs[9] as TMPro.TextMeshProUGUI;
		m_Obj_Select = objs[10] as UnityEngine.GameObject;
		OnInit();
	}
	public void ClearGeneralObjects()  {
		OnClear();
		this.collector = null;
		this.m_Img_bgSingle = null;
		this.m_Img_bgDouble = null;
		this.m_Txt_LineNum = null;
		this.m_Obj_StatusGreen = null;
		this.m_Obj_StatusOrange = null;
		this.m_Obj_StatusRed = null;
		this.m_Obj_StatusGrey = null;
		this.m_Obj_Mobi = null;
		this.m_Obj_Budiao = null;
		this.m_Txt_Mobi = null;
		this.m_Obj_Select = null;
	}

	private Action<GameServerInfo> m_Callback;
	private GameServerInfo m_Info;
	CustomToggle m_Toggle;
	/// <summary>
	/// Indexed by GameServerInfo.hot: 0 grey, 1 green, 2 orange, 3 red.
	/// </summary>
	private GameObject[] m_Hots;
	private GameObject m_SelectHot;

	private RectTransform m_Tran_Main;

	private void OnInit() {
		m_Tran_Main = collector.GetComponent<RectTransform>();
		m_Hots = new GameObject[4];
		m_Hots[0] = m_Obj_StatusGrey;
		m_Hots[1] = m_Obj_StatusGreen;
		m_Hots[2] = m_Obj_StatusOrange;
		m_Hots[3] = m_Obj_StatusRed;

		m_Toggle = collector.GetComponent<CustomToggle>();
		m_Toggle.onValueChanged.AddListener(OnClickToggle);
	}

	private void OnClear() {
		m_Callback = null;
		m_Toggle = null;
		m_Hots = null;
		m_SelectHot = null;
		m_Tran_Main = null;
	}

	public void SetData(GameServerInfo info, ToggleGroup group, Action<GameServerInfo> _callback) {
		m_Info = info;
		m_Callback = _callback;
		m_Toggle.group = group;

		m_Obj_Select.SetActive(info.index == PlayerDataHolder.currentServerInfo.index);
		m_Txt_LineNum.text = info.name;
		// Hides all four status objects first so a recycled row never keeps the previous server's
		// status, then hot picks one; for example, hot 2 shows only the orange object. A hot value
		// outside 0 to 3 throws IndexOutOfRangeException.
		for (int i = 0; i < m_Hots.Length; i++) {
			m_Hots[i].gameObject.SetActive(false);
		}
		m_SelectHot = null;
		m_SelectHot = m_Hots[info.hot];
		m_SelectHot.SetActive(true);
		m_Obj_Mobi.SetActive(true);
		// The marker shows for any mobiFlag other than 1, and the label text below uses the same
		// test.
		m_Obj_Budiao.SetActive(info.mobiFlag != 1);
		m_Txt_Mobi.text = info.mobiFlag == 1 ? "掉魔石" : "不掉魔石";

		// Alternates backgrounds by parity; for example, index 4 shows the single background and
		// index 5 the double one.
		m_Img_bgSingle.gameObject.SetActive(info.index % 2 == 0);
		m_Img_bgDouble.gameObject.SetActive(info.index % 2 == 1);
		m_Tran_Main.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);
	}

	/// <summary>
	/// Only a switch to on reports the row, so the group turning the previous row off fires no
	/// callback.
	/// </summary>
	private void OnClickToggle(bool ison) {
		if (ison) {
			m_Callback?.Invoke(m_Info);
		}
	}

}
