/*
 * Shows the rewards one character gathered during auto-battle and lets the player stop
 * auto-battle. OnShow subscribes to RoleManager events and wires the buttons, the grid callback
 * and the character switcher. The switcher's OnChangeUid callback either asks the server for fresh
 * reward data or redraws from cached data. The server's answer arrives as an AUTO_BATTLE event and
 * leads to RefreshUi, which draws the elapsed time, runs a timer and reloads the reward grid; the
 * grid then calls OnItemListCallback for each visible cell. OnDestroy releases the cell wrappers
 * and the timer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Google.Protobuf.Collections;
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OnHookAwardPanel : UIPanel ,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/onhookpanel/onhookawardpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public TextMeshProUGUI m_Txt_Time;
    public LoopGridScroll m_GRoll_ItemScrollView;
    public Com_Item m_Com_Item;
    public CustomButton m_Btn_Stop;
    public CustomButton m_Btn_Cancel;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Null;
    public TextMeshProUGUI m_Txt_Null;

    /// <summary>
    /// Character whose rewards are shown; OnChangeUid sets it and every refresh reads it.
    /// </summary>
    string m_Uid;
    List<Proto_AutoBattle_Reward> m_RewardList;
    Timer m_Time;
    /// <summary>
    /// Seconds since auto-battle began; RefreshUi recomputes it from server time and OnTimeCall
    /// advances it.
    /// </summary>
    int m_time;
    /// <summary>
    /// Cell wrappers keyed by the hash code of the recycled cell GameObject, so each cell is bound
    /// only once.
    /// </summary>
    Dictionary<int, Com_Item> m_Items;
    
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector coll = collectorObj.GetComponent<ReferenceCollector>();
        if (coll != null)
        {
            InitGeneralObjects(coll);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        m_Obj_Main = collector.ReferenceMap[0] as GameObject;
        m_Txt_Time = collector.ReferenceMap[1] as TextMeshProUGUI;
        m_GRoll_ItemScrollView = collector.ReferenceMap[2] as LoopGridScroll;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(collector.ReferenceMap[3] as ExportUI);
        m_Btn_Stop = collector.ReferenceMap[4] as CustomButton;
        m_Btn_Cancel = collector.ReferenceMap[5] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(collector.ReferenceMap[6] as ExportUI);
        m_Obj_Null = collector.ReferenceMap[7] as GameObject;
        m_Txt_Null = collector.ReferenceMap[8] as TextMeshProUGUI;
    }
    
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_Main = null;
        m_Txt_Time = null;
        m_GRoll_ItemScrollView = null;
        // Nested components clear their own references before the field is dropped.
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Btn_Stop = null;
        m_Btn_Cancel = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Null = null;
        m_Txt_Null = null;
    }

    public OnHookAwardPanel() : base(EUILayer.Dialog, EUIRepelType.None, EUIRepelType.None, 0)
    {

    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnEvent));
        
        m_Items = new Dictionary<int, Com_Item>();
        m_Btn_Cancel.onClick.AddListener(OnClickCancelCallback);
        m_Btn_Stop.onClick.AddListener(OnClickStopCallback);
        m_GRoll_ItemScrollView.OnCellValid = OnItemListCallback;
        // Passes OnChangeUid as the switch callback, with the currently selected character as the
        // starting value.
        m_Com_Mulit.Init(OnChangeUid, PlayerDataHolder.SelectPlayerUid);
    }

    protected override void OnDestroy()
    {
        foreach (var item in m_Items)
        {
            item.Value.ClearGeneralObjects();
        }
        
        m_Items.Clear();
        m_Items = null;
        
        m_Time?.Destroy();
        m_Time = null;
    }

    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        // Requests are limited to one every 60 seconds per character. With a stored time of 1000,
        // a switch at 1070 sends a new request and stores 1070, while a switch at 1050 redraws
        // from cached data. A stored time of zero or less always sends a request.
        int oldtime = Manager<RoleManager>.Instance.GetOnHookRewardTimeByUid(uid);
        if (oldtime > 0)
        {
            if (TimeManager.GetServerTime() - oldtime > 60)
            {
                Manager<RoleManager>.Instance.SendAutoBattle("奖励查看", m_Uid);
                Manager<RoleManager>.Instance.SetOnHookRewardTimeByUid(uid, TimeManager.GetServerTime());
            }
            else
            {
                RefreshUi();
            }
        }
        else
        {
            Manager<RoleManager>.Instance.SendAutoBattle("奖励查看", m_Uid);
            Manager<RoleManager>.Instance.SetOnHookRewardTimeByUid(uid, TimeManager.GetServerTime());
        }
    }

    void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.AUTO_BATTLE)
        {
            Proto_SC_AutoBattle data = (Proto_SC_AutoBattle)_obj;
            // This type string is the same one OnChangeUid sends, so the answer to that request
            // triggers the redraw; the stop answer closes the panel instead.
            if (data.Type == "奖励查看")
            {
                RefreshUi();
            }
            else if (data.Type == "停止挂机")
            {
                Close();
            }
        }
    }

    void RefreshUi()
    {
        int time = 0;
        if (Manager<RoleManager>.Instance.OnHookStartTime.ContainsKey(m_Uid))
        {
            time = Manager<RoleManager>.Instance.OnHookStartTime[m_Uid];
        }

        // With no start time for this character, the timer is destroyed and the duration reads 0.
        // Otherwise the elapsed seconds are formatted; for example, 90061 s shows as 01天01时01分.
        if (time > 0)
        {
            m_time = TimeManager.GetServerTime() - time;
            TimeSpan _time = TimeSpan.FromSeconds(m_time);
            m_Txt_Time.text =
                string.Format("当前挂机时长：<color=#EC630E>{0:D2}天{1:D2}时{2:D2}分</color>", _time.Days, _time.Hours, _time.Minutes);

            // The timer is created once and then reused across refreshes.
            if (m_Time == null)
            {
                m_Time = Timer.Create(OnTimeCall,1,-1, false, 1);
            }
            
            m_Time.ReStart();
        }
        else
        {
            m_Time?.Destroy();
            m_Time = null;
            
            m_Txt_Time.text = "当前挂机时长：<color=#EC630E>0</color>";
        }
        
        RefreshItemList();
    }

    void OnTimeCall()
    {
        // Each tick adds one to the elapsed count locally instead of reading server time again.
        m_time ++;
        TimeSpan _time = TimeSpan.FromSeconds(m_time);
        m_Txt_Time.text =
            string.Format("当前挂机时长：<color=#EC630E>{0:D2}天{1:D2}时{2:D2}分</color>", _time.Days, _time.Hours, _time.Minutes);
    }

    void RefreshItemList()
    {
        m_RewardList = Manager<RoleManager>.Instance.GetRewardListInfoByUid(m_Uid);
        // A null or empty list hides the grid and shows the empty-state object instead.
        if (m_RewardList != null && m_RewardList.Count > 0)
        {
            m_GRoll_ItemScrollView.Load(m_RewardList.Count);
            m_GRoll_ItemScrollView.gameObject.SetActive(true);
            m_Obj_Null.SetActive(false); 
        }
        else
        {
            m_GRoll_ItemScrollView.gameObject.SetActive(false);
            m_Obj_Null.SetActive(true);
        }
    }

    void OnItemListCallback(int index, GameObject _obj)
    {
        Com_Item item;
        // Cells are reused while scrolling, so the wrapper is looked up by the cell object and
        // only its data is rewritten.
        int id = _obj.GetHashCode();
        Proto_AutoBattle_Reward data = m_RewardList[index];
        if (m_Items.ContainsKey(id))
        {
            item = m_Items[id];
        }
        else
        {
            item = new Com_Item();
            item.InitGeneralObjects(_obj);
            m_Items.Add(id, item);
        }

        // Type 2 entries show an item and Type 1 entries an experience amount; other Type values
        // set nothing.
        if (data.Type == 2)
        {
            item.SetData(data.Item);
        }
        else if (data.Type == 1)
        {
            item.SetEXPData("com_img_exp",data.Exp);
        }
    }

    void OnClickStopCallback()
    {
        // A party member who is not the leader gets a tip and cannot stop auto-battle.
        if (Manager<PlayerManager>.Instance.playerEntity.IsParty() && !Manager<PlayerManager>.Instance.playerEntity.IsLeader())
        {
            Manager<NotifyManager>.Instance.Tip("队员状态下无法操作哟");
            return;
        }
        
        Manager<NotifyManager>.Instance.ShowMessageBox("是否停止挂机？", "温馨提示", OnMessageBoxCallback);
    }

    void OnMessageBoxCallback()
    {
        // The stop request always names the main player, not the character held in m_Uid.
        Manager<RoleManager>.Instance.SendAutoBattle("停止挂机",
            PlayerDataHolder.MainPlayerUid);
    }

    void OnClickCancelCallback()
    {
        Close();
    }
}
