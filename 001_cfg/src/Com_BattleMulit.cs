/*
 * Drives a row of five player slots for a multi-character team in battle, so the user can pick
 * which character an automatic action or a buff applies to. SetData either hands the given uid
 * straight back to the caller through the callback or, for auto modes with more than one team
 * member, shows the row and calls Refresh. Refresh and SetBuffCallBack build m_Players by
 * filtering and sorting the team list, fill the slots in order, and then click a slot
 * programmatically to restore a selection. Each slot's click handler is the single path that
 * records the choice: it sets BattleManager.AutoUid, moves the highlight, dispatches an event and
 * invokes the stored callback.
 */
using Hotfix.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Com_BattleMulit : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battlemulit.prefab";

    public ReferenceCollector collector;
    //visible
    public Com_PlayerMulit m_Com_PlayerMulit1;
    public Com_PlayerMulit m_Com_PlayerMulit2;
    public Com_PlayerMulit m_Com_PlayerMulit3;
    public Com_PlayerMulit m_Com_PlayerMulit4;
    public Com_PlayerMulit m_Com_PlayerMulit5;

    /// <summary>
    /// Receives the chosen uid. It is replaced on every SetData or SetBuffCallBack call.
    /// </summary>
    private Action<string> m_Callback;
    /// <summary>
    /// Slot array in display order. The slot index also indexes m_Players.
    /// </summary>
    private Com_PlayerMulit[] m_ComPlayers;
    /// <summary>
    /// Highlight object of the currently selected slot. It is hidden before another one is shown.
    /// </summary>
    private GameObject m_Select;
    /// <summary>
    /// Filtered, sorted players currently shown. Slot i represents m_Players[i].
    /// </summary>
    private List<Proto_PlayerInfo> m_Players;

    private void OnInit()
    {
        m_Players = new List<Proto_PlayerInfo>();
        m_ComPlayers = new Com_PlayerMulit[5];
        m_ComPlayers[0] = m_Com_PlayerMulit1;
        m_ComPlayers[1] = m_Com_PlayerMulit2;
        m_ComPlayers[2] = m_Com_PlayerMulit3;
        m_ComPlayers[3] = m_Com_PlayerMulit4;
        m_ComPlayers[4] = m_Com_PlayerMulit5;

        for (int i = 0; i < 5; i++)
        {
            // The index is copied because each closure needs its own slot number. Capturing the
            // shared loop variable i would give every closure its final value.
            int index = i;
            m_ComPlayers[i].Button.onClick.AddListener(() =>
            {
                // Clicks on slots with no player behind them do nothing.
                if (index < m_Players.Count)
                {
                    Manager<BattleManager>.Instance.AutoUid = m_Players[index].Uid;
                    if (m_Select != null)
                        m_Select.SetActive(false);
                    m_Select = m_ComPlayers[index].m_Com_PlayerHead.m_Obj_Select;
                    m_Select.SetActive(true);
                    // Every selection, including one triggered from code, dispatches this event
                    // and calls the callback.
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SETTING_AUTO_SWITCH, null);
                    m_Callback?.Invoke(m_Players[index].Uid);
                }
            });
        }
    }

    private void OnClear()
    {
        m_Callback = null;
        m_ComPlayers = null;
        m_Select = null;
        // OnClear clears the list and then drops it. ClearGeneralObjects calls OnClear before
        // releasing the slots.
        m_Players.Clear();
        m_Players = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var e = collectorObj.GetComponent<ReferenceCollector>();
        if (e != null)
        {
            InitGeneralObjects(e);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        // Each slot is a nested component built from its own ExportUI reference, again by fixed
        // index order.
        m_Com_PlayerMulit1 = new Com_PlayerMulit();
        m_Com_PlayerMulit1.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_PlayerMulit2 = new Com_PlayerMulit();
        m_Com_PlayerMulit2.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_PlayerMulit3 = new Com_PlayerMulit();
        m_Com_PlayerMulit3.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_PlayerMulit4 = new Com_PlayerMulit();
        m_Com_PlayerMulit4.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_PlayerMulit5 = new Com_PlayerMulit();
        m_Com_PlayerMulit5.InitGeneralObjects(objs[4] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Com_PlayerMulit1.ClearGeneralObjects();
        m_Com_PlayerMulit1 = null;
        m_Com_PlayerMulit2.ClearGeneralObjects();
        m_Com_PlayerMulit2 = null;
        m_Com_PlayerMulit3.ClearGeneralObjects();
        m_Com_PlayerMulit3 = null;
        m_Com_PlayerMulit4.ClearGeneralObjects();
        m_Com_PlayerMulit4 = null;
        m_Com_PlayerMulit5.ClearGeneralObjects();
        m_Com_PlayerMulit5 = null;
    }

    public void SetVisible(bool flg)
    {
        // Visibility of the whole row is toggled through the collector's GameObject.
        collector.gameObject.SetActive(flg);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="type"></param>
    /// <param name="_callback"></param>
    public void SetData(string uid, BATTLE_SKILL_OPERATION type, Action<string> _callback)
    {
        m_Callback = _callback;
        // Enum values without a case only store the callback and change nothing else.
        switch (type)
        {
            // Player and pet operations skip selection: the passed uid goes straight to the
            // callback and the row is hidden.
            case BATTLE_SKILL_OPERATION.PLAYER:
                m_Callback?.Invoke(uid);
                SetVisible(false);
                break;
            case BATTLE_SKILL_OPERATION.PET:
                m_Callback?.Invoke(uid);
                SetVisible(false);
                break;
            case BATTLE_SKILL_OPERATION.AUTO_ONE:
                {
                    // With one team member or none, the row stays hidden and the passed uid is
                    // returned immediately. Otherwise the row is shown and Refresh picks a
                    // character.
                    int count = Manager<TeamManager>.Instance.GetTeamMulitCount();
                    SetVisible(count > 1);
                    if (count <= 1)
                    {
                        m_Callback?.Invoke(uid);
                        return;
                    }
                       
                    Refresh();
                }
                break;
            case BATTLE_SKILL_OPERATION.AUTO_TWO:
                {
                    int count = Manager<TeamManager>.Instance.GetTeamMulitCount();
                    SetVisible(count > 1);
                    if (count <= 1)
                    {
                        m_Callback?.Invoke(uid);
                        return;
                    }
                    Refresh();
                }
                break;
        }
    }

    private void Refresh()
    {
        // The previous auto target is read before the list is rebuilt, so that it can be restored.
        string uid = Manager<BattleManager>.Instance.AutoUid;
        m_Players.Clear();
        for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
        {
            Proto_PlayerInfo info = Manager<TeamManager>.Instance.MultiInfo.Players[i];
            // Only team members that have a uid and an Online value of at least 1 are kept.
            if (!string.IsNullOrEmpty(info.Uid) && info.Online >= 1 && Manager<TeamManager>.Instance.IsTeam(info.Uid))
            {
                m_Players.Add(info);
            }
        }
        // Members with Online > 0 and Offline == 0 sort ahead of the rest, and ties are broken by
        // CreateTime. For example, A (Online 1, Offline 0, CreateTime 200) sorts before B (Online
        // 1, Offline 1, CreateTime 100) despite its later time.
        m_Players.Sort((Proto_PlayerInfo x, Proto_PlayerInfo y) =>
        {
            if (x.Online > 0 && x.Offline == 0 && (y.Online <= 0 || y.Offline != 0))
            {
                return -1;
            }
            if ((x.Online <= 0 || x.Offline != 0) && y.Online > 0 && y.Offline == 0)
            {
                return 1;
            }
            return x.CreateTime.CompareTo(y.CreateTime);
        });
        int key = -1;
        int count = m_Players.Count;
        // Only the first five sorted players get a slot. Every slot is hidden first, so slots left
        // over from a longer earlier list do not stay visible.
        for (int i = 0; i < 5; i++)
        {
            m_ComPlayers[i].SetVisible(false);
            if (i < count)
            {
                var info = m_Players[i];
                if (info != null && !string.IsNullOrEmpty(info.Uid) && info.Online >= 1)
                {
                    var play = PlayerDataHolder.GetPlayerFromUid(m_Players[i].Uid);
                    m_ComPlayers[i].SetVisible(true);
                    m_ComPlayers[i].SetData(play);
                    if (m_Players[i].Uid == uid)
                    {
                        key = i;
                    }
                }
            }
        }
        // If the previous auto target is still shown, its slot is clicked again, which reapplies
        // the highlight and fires the callback. Otherwise AutoUid is cleared and no callback runs.
        if (key != -1)
        {
            m_ComPlayers[key].Button.onClick.Invoke();
        }
        else
        {
            Manager<BattleManager>.Instance.AutoUid = "";
        }
    }

    /// <summary>
    /// BUFF设置
    /// </summary>
    /// <param name="_callback"></param>
    public void SetBuffCallBack(Action<string> _callback)
    {
        m_Callback = _callback;
        //1、显示在线的角色
        if (Manager<TeamManager>.Instance.MultiInfo.Players.Count > 1)
        {
            int onlineCount = 0;
            foreach (var item in Manager<TeamManager>.Instance.MultiInfo.Players)
            {
                if (!string.IsNullOrEmpty(item.Uid) && item.Online >= 1)
                {
                    onlineCount += 1;
                }
            }
            if (onlineCount > 1)
            {
                SetVisible(true);
            }
            else
            {
                SetVisible(false);
            }
        }
        else
        {
            SetVisible(false);
        }


        // The list keeps online entries without the IsTeam filter that Refresh applies.
        m_Players.Clear();
        for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
        {
            Proto_PlayerInfo info = Manager<TeamManager>.Instance.MultiInfo.Players[i];
            if (!string.IsNullOrEmpty(info.Uid) && info.Online >= 1)
            {
                m_Players.Add(info);
            }
        }
        m_Players.Sort((Proto_PlayerInfo x, Proto_PlayerInfo y) =>
        {
            if (x.Online > 0 && x.Offline == 0 && (y.Online <= 0 || y.Offline != 0))
            {
                return -1;
            }
            if ((x.Online <= 0 || x.Offline != 0) && y.Online > 0 && y.Offline == 0)
            {
                return 1;
            }
            return x.CreateTime.CompareTo(y.CreateTime);
        });

        int count = m_Players.Count;
        for (int i = 0; i < 5; i++)
        {
            m_ComPlayers[i].SetVisible(false);
            if (i < count)
            {
                var info = m_Players[i];
                if (info != null && !string.IsNullOrEmpty(info.Uid) && info.Online >= 1)
                {
                    var play = PlayerDataHolder.GetPlayerFromUid(m_Players[i].Uid);
                    m_ComPlayers[i].SetVisible(true);
                    m_ComPlayers[i].SetData(play);
                }
            }
        }
        // The slot that holds the selected character is clicked. Because of the bound check, a
        // selected character sorted past the fifth place gets no slot clicked and so no callback.
        for (int i = 0; i < m_Players.Count; i++)
        {
            if (m_Players[i].Uid == PlayerDataHolder.SelectPlayerUid)
            {
                if (m_ComPlayers.Length > i)
                {
                    m_ComPlayers[i].Button.onClick?.Invoke();
                }
            }
        }
    }

}
