/*
 * Groups lottery pool entries by level and shows one scrolling row per level, highest level first.
 * Open(list) builds the level-to-entries dictionary before the panel opens; OnShow wires both
 * close buttons and sizes the LoopListView2 to the number of levels. The list view then calls
 * OnGetJackpotItemByIndex for each visible row, which reuses one Com_JackpotTemplate wrapper per
 * pooled row object. OnDestroy clears those wrappers, and closing sends EXIT_ITEMINFO to the item
 * manager before closing the panel.
 */
using System;
using System.Collections.Generic;
using Hotfix;
using Moli;
using UnityEngine.UI;
using static UnityEngine.UI.CanvasScaler;
using SuperScrollView;
using UnityEngine;

public partial class ActivityJackpotPanel : UIPanel
{
    /// <summary>
    /// Entries grouped by level; rebuilt on every Open(list), and its key count is the row count.
    /// </summary>
    private Dictionary<JackpotLevel, List<Proto_LotteryPool>> m_info;
    /// <summary>
    /// Row wrappers keyed by the hash code of the pooled list item they wrap.
    /// </summary>
    private Dictionary<int, Com_JackpotTemplate> m_jackpotTempDics;
    private int m_pageCount;
    public GameObject SelectItem;
    public ActivityJackpotPanel() : base(EUILayer.Popup, EUIRepelType.Deny, (EUIRepelType.Panel | EUIRepelType.Mask | EUIRepelType.Touch))
    {
    }

    public void Open(List<Proto_LotteryPool> info)
    {
        // A fresh dictionary drops any grouping from an earlier call; entries with the same Level
        // keep their input order.
        m_info = new Dictionary<JackpotLevel, List<Proto_LotteryPool>>();
        for (int i = 0; i< info.Count; i++)
        {
            if (m_info.TryGetValue((JackpotLevel)info[i].Level, out var values))
            {
                values.Add(info[i]);
            }
            else
            {
                List<Proto_LotteryPool> temp = new List<Proto_LotteryPool>();
                temp.Add(info[i]);
                m_info.Add((JackpotLevel)info[i].Level, temp);
            }
        }
        Open();
    }

    protected override void OnShow()
    {
        m_jackpotTempDics = new Dictionary<int, Com_JackpotTemplate>();
        m_Btn_Background.onClick.AddListener(ClosePanel);
        m_Btn_Close.onClick.AddListener(ClosePanel);
        RefreshJackpotScrollView();
    }

    protected override void OnDestroy()
    {
        SelectItem = null;
        m_info.Clear();
        m_info = null;
        if (m_jackpotTempDics != null)
        {
            foreach (var temp in m_jackpotTempDics.Values)
            {
                temp.ClearGeneralObjects();
            }
            m_jackpotTempDics.Clear();
            m_jackpotTempDics = null;
        }
    }

    void RefreshJackpotScrollView()
    {
        // One row per distinct level, so with three levels the callback is asked for indices 0 to
        // 2.
        m_Rollv_JackpotScrollView.gameObject.GetComponent<LoopListView2>().InitListView(m_info.Count, OnGetJackpotItemByIndex);
    }

    LoopListViewItem2 OnGetJackpotItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0 || index >= m_info.Count)
        {
            return null;
        }
        var temp = listView.NewListViewItem("Com_JackpotTemplate");
        // Index maps to level Count - index, so the levels present must be exactly 1..Count: with
        // 3 levels, index 0 gives level 3 and index 2 gives level 1; any gap in the levels makes
        // this lookup throw.
        var jackolotsInfo = m_info[(JackpotLevel)(m_info.Count - index)];
        var itemHashCode = temp.GetHashCode();
        Com_JackpotTemplate jackpotTemp;
        // A recycled row object returns the same wrapper, so InitGeneralObjects runs once per row
        // object and only SetData repeats.
        if (m_jackpotTempDics.ContainsKey(itemHashCode))
        {
            jackpotTemp = m_jackpotTempDics[itemHashCode];
        }
        else
        {
            jackpotTemp = new Com_JackpotTemplate();
            jackpotTemp.InitGeneralObjects(temp.gameObject);
            m_jackpotTempDics.Add(itemHashCode, jackpotTemp);
        }
        jackpotTemp.SetData(SelectItem, jackolotsInfo, (JackpotLevel)(m_info.Count - index));

        return temp;
    }
    void ClosePanel()
    {
        Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
        Close();
    }
}
