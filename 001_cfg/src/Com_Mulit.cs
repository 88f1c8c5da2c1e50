/*
 * Shows a selectable row of up to five team members and reports the chosen one through a
 * caller-supplied callback. InitGeneralObjects binds the prefab's references and then runs OnInit,
 * which wires each slot button to OnClickMulit and subscribes to the role event bus and to
 * player-data changes; ClearGeneralObjects undoes this through OnClear. Init or InitByPlayerTrade
 * then fills m_Players, whose index i always matches slot m_Coms[i], and simulates a click on the
 * chosen slot. Slot clicks are broadcast as CHANGE_PLAYER so other open instances follow the same
 * selection, and the switch button collapses or expands the list with three paired tweens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix;
using Hotfix.Core;
using TPD.VoiceModular;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class Com_Mulit : IUIGeneral
{
    /// <summary>
    /// Five slot views filled in OnInit; slot i displays and selects m_Players[i].
    /// </summary>
    private Com_PlayerMulit[] m_Coms;
    /// <summary>
    /// Players currently shown, in slot order; left empty when Init finds fewer than two online
    /// players.
    /// </summary>
    private List<Proto_PlayerInfo> m_Players;
    /// <summary>
    /// True only while Init simulates its initial click, so OnClickMulit keeps
    /// PlayerDataHolder.SelectPlayerUid instead of overwriting it with the uid of the fallback
    /// slot.
    /// </summary>
    private bool m_Flag;
    /// <summary>
    /// Selection marker of the slot picked last; it is hidden before the next one is shown.
    /// </summary>
    private GameObject m_Select;
    private Action<string> m_Callback;
    private Tweener m_TweenAdd;
    private Tweener m_TweenPlayerAlpha;
    private Tweener m_TweenPlayerSize;
    /// <summary>
    /// Previous and current slot indices, both 0 after OnClear; ReturnLastSelect swaps them by
    /// selecting the previous one.
    /// </summary>
    private int m_LastSelectIndex;
    private int m_NowSelectIndex;
    /// <summary>
    /// Follows a selection made in another instance. The sender passes its own collector
    /// GameObject, so events raised by this instance are skipped, and hidden instances ignore them.
    /// The matching slot is clicked with m_IsDipatch set so its listener does not broadcast again,
    /// which would bounce the event between instances. If no listed player has SelectPlayerUid,
    /// nothing changes.
    /// </summary>
    private void OnEvent(ROLE_TYPE_EVENT type, Object _obj)
    {
        if (type == ROLE_TYPE_EVENT.CHANGE_PLAYER && (_obj as GameObject).GetHashCode() != this.collector.gameObject.GetHashCode() && this.collector.gameObject.activeSelf)
        {
            for (int i = 0; i < this.m_Players.Count; i++)
            {
                if (this.m_Players[i].Uid == PlayerDataHolder.SelectPlayerUid)
                {
                    m_IsDipatch = true;
                    this.m_Coms[i].Button.onClick.Invoke();
                    m_IsDipatch = false;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Refreshes the slot of a player whose data changed; with one or no listed players the panel
    /// is hidden and nothing is redrawn.
    /// </summary>
    private void OnPlayerDataChanged(string uid)
    {
        if (this.m_Players.Count > 1)
        {
            for (int i = 0; i < this.m_Players.Count; i++)
            {
                if (this.m_Players[i].Uid == uid)
                {
                    this.m_Coms[i].SetData(this.m_Players[i]);
                }
            }
        }
    }
    /// <summary>
    /// The three tweens move together, and m_TweenAdd's direction decides for all of them: forward
    /// rotates the icon to -540 degrees, fades the list to transparent and shrinks its height to 0,
    /// while backwards restores it. Because they were built paused with auto-kill off, they can be
    /// replayed in either direction any number of times.
    /// </summary>
    private void OnClickSwitch()
    {
        if (this.m_TweenAdd.isBackwards)
        {
            this.m_TweenAdd.PlayForward();
            this.m_TweenPlayerAlpha.PlayForward();
            this.m_TweenPlayerSize.PlayForward();
        }
        else
        {
            this.m_TweenAdd.PlayBackwards();
            this.m_TweenPlayerAlpha.PlayBackwards();
            this.m_TweenPlayerSize.PlayBackwards();
        }
    }
    /// <summary>
    /// Rebuilds the list from the team's online players and selects SelectPlayerUid, or the first
    /// slot when that uid is absent. A non-empty uid first replaces the stored selection. Call this
    /// after InitGeneralObjects, since it uses the slots and the list built by OnInit.
    /// </summary>
    public void Init(Action<string> _callback, string uid = "", bool isNeedSetPos = true)
    {
        if (!string.IsNullOrEmpty(uid))
        {
            PlayerDataHolder.SelectPlayerUid = uid;
        }
        // Old tweens are killed before new ones replace them, so an earlier tween cannot keep
        // driving the same transform alongside a new one.
        if (this.m_TweenAdd != null)
        {
            this.m_TweenAdd.Kill();
        }
        if (this.m_TweenPlayerAlpha != null)
        {
            this.m_TweenPlayerAlpha.Kill();
        }
        if (this.m_TweenPlayerSize != null)
        {
            this.m_TweenPlayerSize.Kill();
        }
        // The tweens start from the panel's current height and alpha, so these are reset to 488
        // and 1 first. PlayBackwards then leaves them at that expanded start, marked backwards, so
        // the first OnClickSwitch collapses the list.
        if (isNeedSetPos)
        {
            var size = m_Tran_MulitPlayers.sizeDelta;
            size.y = 488;
            m_Tran_MulitPlayers.sizeDelta = size;
            m_Tran_MulitPlayers.GetComponent<CanvasGroup>().alpha = 1;
            this.m_TweenAdd = this.m_Img_Add.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, -540), 0.292f).SetEase(Ease.Linear).SetAutoKill(false).Pause();
            this.m_TweenPlayerAlpha = this.m_Tran_MulitPlayers.GetComponent<CanvasGroup>().DOFade(0 , 0.292f).SetEase(Ease.OutQuad).SetAutoKill(false).Pause();
            this.m_TweenPlayerSize = m_Tran_MulitPlayers.DOSizeDelta(new Vector2(m_Tran_MulitPlayers.sizeDelta.x, 0), 0.333f).SetEase(Ease.OutQuad).SetAutoKill(false).Pause();
            this.m_TweenAdd.PlayBackwards();
            this.m_TweenPlayerAlpha.PlayBackwards();
            this.m_TweenPlayerSize.PlayBackwards();
        }
        
        this.m_Callback = _callback;
        this.m_Players.Clear();
        // Only entries that have a uid and an Online value of at least 1 are kept.
        var temp = new List<Proto_PlayerInfo>();
        if (Manager<TeamManager>.Instance.MultiInfo != null)
        {
            for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
            {
                Proto_PlayerInfo playerInfo = Manager<TeamManager>.Instance.MultiInfo.Players[i];
                if (!string.IsNullOrEmpty(playerInfo.Uid))
                {
                    if (playerInfo.Online >= 1)
                    {
                        temp.Add(playerInfo);
                    }
                }
            }
        }
        // Two or more online players show the panel; otherwise the path below hides it.
        if (temp.Count > 1)
        {
            // Every kept entry has Online >= 1, so the split rests on Offline. Entries with
            // Offline == 0 come first and the rest after, each group ordered by ascending
            // CreateTime. Example: A (Offline 0, CreateTime 9) sorts before B (Offline 1,
            // CreateTime 3).
            temp.Sort((x, y) =>
            {
                if (x.Online > 0 && x.Offline == 0)
                {
                    if (y.Online <= 0 || y.Offline != 0)
                    {
                        return -1;
                    }
                }
                if (y.Online > 0 && y.Offline == 0)
                {
                    if (x.Online <= 0 || x.Offline != 0)
                    {
                        return 1;
                    }
                }
                return x.CreateTime.CompareTo(y.CreateTime);
            });
            for (int i = 0; i < temp.Count; i++)
            {
                this.m_Players.Add(temp[i]);
            }
            // Falls back to slot 0 when SelectPlayerUid matches no listed player.
            int num = 0;
            this.collector.gameObject.SetActive(true);
            // Every slot is hidden first, and only the first m_Players.Count slots get data below;
            // with five slots, the list here can hold at most five players.
            for (int j = 0; j < this.m_Coms.Length; j++)
            {
                this.m_Coms[j].SetVisible(false);
            }
            for (int k = 0; k < this.m_Players.Count; k++)
            {
                this.m_Coms[k].SetData(this.m_Players[k]);
                if (this.m_Players[k].Uid == PlayerDataHolder.SelectPlayerUid)
                {
                    num = k;
                }
            }
            // The simulated click still fires the callback and broadcasts CHANGE_PLAYER, because
            // only m_IsDipatch suppresses the broadcast.
            this.m_Flag = true;
            this.m_Coms[num].Button.onClick.Invoke();
            this.m_Flag = false;
            return;
        }
        // With fewer than two online players the panel is hidden and the caller receives the
        // stored selection directly; m_Players stays empty.
        this.collector.gameObject.SetActive(false);
        if (this.m_Callback != null)
        {
            this.m_Callback.Invoke(PlayerDataHolder.SelectPlayerUid);
        }
    }
    /// <summary>
    /// Shared by slot clicks, Init, InitByPlayerTrade and ReturnLastSelect. It stores the selected
    /// uid unless m_Flag is set, moves the selection marker to the given slot, shifts the current
    /// index into m_LastSelectIndex and reports the uid.
    /// </summary>
    private void OnClickMulit(int index)
    {
        if (!this.m_Flag)
        {
            PlayerDataHolder.SelectPlayerUid = this.m_Players[index].Uid;
        }
        if (this.m_Select != null)
        {
            this.m_Select.SetActive(false);
        }
        this.m_LastSelectIndex = m_NowSelectIndex;
        m_NowSelectIndex = index;
        this.m_Select = this.m_Coms[index].m_Com_PlayerHead.m_Obj_Select;
        this.m_Select.SetActive(true);
        if (this.m_Callback != null)
        {
            this.m_Callback.Invoke(this.m_Players[index].Uid);
        }
    }

    /// <summary>
    /// Calls OnClickMulit directly rather than through the button, so no CHANGE_PLAYER is
    /// broadcast. The indices swap: with last 0 and now 2, it selects 0 and leaves last at 2, so a
    /// second call returns to 2.
    /// </summary>
    public void ReturnLastSelect()
    {
        OnClickMulit(this.m_LastSelectIndex);
    }
    
    /// <summary>
    /// Shows the main player followed by the partner uid and selects slot 0. Returns false and
    /// hides the panel when uid is empty, when there is no team info, or when uid is not present
    /// with Online &gt;= 1.
    /// </summary>
    public bool InitByPlayerTrade(Action<string> _callback, string uid)
    {
        if (string.IsNullOrEmpty(uid) || Manager<TeamManager>.Instance.MultiInfo == null)
        {
            this.collector.gameObject.SetActive(false);
            return false;
        }

        var bFind = false;
        for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
        {
            Proto_PlayerInfo playerInfo = Manager<TeamManager>.Instance.MultiInfo.Players[i];
            if (!string.IsNullOrEmpty(playerInfo.Uid))
            {
                if (playerInfo.Uid == uid)
                {
                    if (playerInfo.Online >= 1)
                    {
                        bFind = true;
                        break;
                    }
                }
            }
        }

        if (!bFind)
        {
            this.collector.gameObject.SetActive(false);
            return false;
        }
        
        if (this.m_TweenAdd != null)
        {
            this.m_TweenAdd.Kill();
        }
        if (this.m_TweenPlayerAlpha != null)
        {
            this.m_TweenPlayerAlpha.Kill();
        }
        if (this.m_TweenPlayerSize != null)
        {
            this.m_TweenPlayerSize.Kill();
        }
        
        // Same tween setup as Init, but the expanded height is 213 instead of 488.
        var size = m_Tran_MulitPlayers.sizeDelta;
        size.y = 213;
        m_Tran_MulitPlayers.sizeDelta = size;
        m_Tran_MulitPlayers.GetComponent<CanvasGroup>().alpha = 1;
        this.m_TweenAdd = this.m_Img_Add.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, -540), 0.292f).SetEase(Ease.Linear).SetAutoKill(false).Pause();
        this.m_TweenPlayerAlpha = this.m_Tran_MulitPlayers.GetComponent<CanvasGroup>().DOFade(0 , 0.292f).SetEase(Ease.OutQuad).SetAutoKill(false).Pause();
        this.m_TweenPlayerSize = m_Tran_MulitPlayers.DOSizeDelta(new Vector2(m_Tran_MulitPlayers.sizeDelta.x, 0), 0.333f).SetEase(Ease.OutQuad).SetAutoKill(false).Pause();
        this.m_TweenAdd.PlayBackwards();
        this.m_TweenPlayerAlpha.PlayBackwards();
        this.m_TweenPlayerSize.PlayBackwards();
        
        this.m_Callback = _callback;
        this.m_Players.Clear();
        // The main player is added first, without an Online check, so it lands in slot 0 and the
        // partner in slot 1.
        for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
        {
            Proto_PlayerInfo playerInfo = Manager<TeamManager>.Instance.MultiInfo.Players[i];
            if (!string.IsNullOrEmpty(playerInfo.Uid))
            {
                if (playerInfo.Uid == PlayerDataHolder.MainPlayerUid)
                {
                    this.m_Players.Add(playerInfo);
                    break;
                }
            }
        }
        
        for (int i = 0; i < Manager<TeamManager>.Instance.MultiInfo.Players.Count; i++)
        {
            Proto_PlayerInfo playerInfo = Manager<TeamManager>.Instance.MultiInfo.Players[i];
            if (!string.IsNullOrEmpty(playerInfo.Uid))
            {
                if (playerInfo.Uid == uid)
                {
                    this.m_Players.Add(playerInfo);
                    break;
                }
            }
        }
        this.collector.gameObject.SetActive(true);
        for (int j = 0; j < this.m_Coms.Length; j++)
        {
            this.m_Coms[j].SetVisible(false);
        }
        for (int k = 0; k < this.m_Players.Count; k++)
        {
            this.m_Coms[k].SetData(this.m_Players[k]);
        }
        // Clicks slot 0 with m_Flag false, so SelectPlayerUid becomes that slot's uid, the
        // callback fires and CHANGE_PLAYER is broadcast.
        this.m_Coms[0].Button.onClick.Invoke();
        return true;
    }
    /// <summary>
    /// Handle returned by RoleManager's OnEvent.Add, kept so OnClear can remove the same
    /// subscription.
    /// </summary>
    private MEventHandle m_Handle;
    /// <summary>
    /// Runs at the end of InitGeneralObjects, once the five slot fields and the switch button are
    /// bound.
    /// </summary>
    private void OnInit()
    {
        this.m_Handle = Manager<RoleManager>.Instance.OnEvent.Add(OnEvent);
        this.m_Players = new List<Proto_PlayerInfo>();
        this.m_Coms = new Com_PlayerMulit[5];
        this.m_Coms[0] = this.m_Com_PlayerMulit1;
        this.m_Coms[1] = this.m_Com_PlayerMulit2;
        this.m_Coms[2] = this.m_Com_PlayerMulit3;
        this.m_Coms[3] = this.m_Com_PlayerMulit4;
        this.m_Coms[4] = this.m_Com_PlayerMulit5;
        for (int i = 0; i < this.m_Coms.Length; i++)
        {
            Com_PlayerMulit com_PlayerMulit = this.m_Coms[i];
            // Copied on each iteration so every listener keeps its own slot index instead of
            // sharing the loop variable.
            var index = i;
            com_PlayerMulit.Button.onClick.AddListener(delegate()
            {
                this.OnClickMulit(index);
                // Broadcasting with this collector's GameObject lets OnEvent in other instances
                // recognise this sender and skip their own events.
                if (!m_IsDipatch) {
                    Manager<RoleManager>.Instance.OnEvent.Dispatch(ROLE_TYPE_EVENT.CHANGE_PLAYER, this.collector.gameObject);
                }
            });
        }
        this.m_Btn_Switch.onClick.AddListener(delegate()
        {
            this.OnClickSwitch();
        });
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
    }

    /// <summary>
    /// Set while OnEvent replays a remote selection, so the slot listener does not broadcast it
    /// back.
    /// </summary>
    private bool m_IsDipatch;
    /// <summary>
    /// Undoes OnInit: drops the lists, kills the tweens, resets the indices and unsubscribes from
    /// both event sources, so OnEvent and OnPlayerDataChanged no longer reach a cleared instance.
    /// </summary>
    private void OnClear()
    {
        m_IsDipatch = false;
        this.m_Players.Clear();
        this.m_Players = null;
        this.m_Coms = null;
        this.m_Select = null;
        this.m_Callback = null;
        if (this.m_TweenAdd != null)
        {
            this.m_TweenAdd.Kill();
        }
        if (this.m_TweenPlayerAlpha != null)
        {
            this.m_TweenPlayerAlpha.Kill();
        }
        if (this.m_TweenPlayerSize != null)
        {
            this.m_TweenPlayerSize.Kill();
        }
        this.m_TweenAdd = null;
        this.m_TweenPlayerAlpha = null;
        this.m_TweenPlayerSize = null;
        this.m_LastSelectIndex = 0;
        this.m_NowSelectIndex = 0;
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
        Manager<RoleManager>.Instance.OnEvent.Remove(this.m_Handle);
        this.m_Handle = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/com_mulit.prefab";
    /// <summary>
    /// Returns the prefab asset path this view is loaded from.
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// The ReferenceMap order is fixed by the prefab: 0 switch button, 1 rotating icon, 2 player
    /// list panel, 3 to 7 the five slot views. OnInit must run last because it reads these fields.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        this.m_Btn_Switch = referenceMap[0] as CustomButton;
        this.m_Img_Add = referenceMap[1] as Image;
        this.m_Tran_MulitPlayers = referenceMap[2] as RectTransform;
        this.m_Com_PlayerMulit1 = new Com_PlayerMulit();
        this.m_Com_PlayerMulit1.InitGeneralObjects((referenceMap[3] as ExportUI));
        this.m_Com_PlayerMulit2 = new Com_PlayerMulit();
        this.m_Com_PlayerMulit2.InitGeneralObjects((referenceMap[4] as ExportUI));
        this.m_Com_PlayerMulit3 = new Com_PlayerMulit();
        this.m_Com_PlayerMulit3.InitGeneralObjects((referenceMap[5] as ExportUI));
        this.m_Com_PlayerMulit4 = new Com_PlayerMulit();
        this.m_Com_PlayerMulit4.InitGeneralObjects((referenceMap[6] as ExportUI));
        this.m_Com_PlayerMulit5 = new Com_PlayerMulit();
        this.m_Com_PlayerMulit5.InitGeneralObjects((referenceMap[7] as ExportUI));
        this.OnInit();
    }

    /// <summary>
    /// OnClear runs first so subscriptions are removed before the fields are cleared. The slot
    /// views are then cleared through their own fields, since OnClear has already dropped m_Coms.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
        this.m_Btn_Switch = null;
        this.m_Img_Add = null;
        this.m_Tran_MulitPlayers = null;
        this.m_Com_PlayerMulit1.ClearGeneralObjects();
        this.m_Com_PlayerMulit1 = null;
        this.m_Com_PlayerMulit2.ClearGeneralObjects();
        this.m_Com_PlayerMulit2 = null;
        this.m_Com_PlayerMulit3.ClearGeneralObjects();
        this.m_Com_PlayerMulit3 = null;
        this.m_Com_PlayerMulit4.ClearGeneralObjects();
        this.m_Com_PlayerMulit4 = null;
        this.m_Com_PlayerMulit5.ClearGeneralObjects();
        this.m_Com_PlayerMulit5 = null;
    }

    /// <summary>
    /// Bound by InitGeneralObjects from ReferenceMap; m_Tran_MulitPlayers is the panel that the
    /// switch tweens fade and resize.
    /// </summary>
    public ReferenceCollector collector;
    public CustomButton m_Btn_Switch;
    public Image m_Img_Add;
    public RectTransform m_Tran_MulitPlayers;
    public Com_PlayerMulit m_Com_PlayerMulit1;
    public Com_PlayerMulit m_Com_PlayerMulit2;
    public Com_PlayerMulit m_Com_PlayerMulit3;
    public Com_PlayerMulit m_Com_PlayerMulit4;
    public Com_PlayerMulit m_Com_PlayerMulit5;
}
