/*
 * Runs the on-screen auto-battle controls: total efficiency, pause and resume, stop, and links to
 * the reward and efficiency panels. OnShow subscribes to RoleManager events, creates m_effectInfo
 * and wires the buttons. When a start event or a buff event arrives, RefreshBuffData rebuilds that
 * character's efficiency entry from RoleManager's buff cache. RefreshUI then sums the main
 * player's entries and updates the pause label. Pause and resume events only relabel the button, a
 * stop event closes the panel, and the same m_effectInfo dictionary is handed to
 * OnHookEfficiencyPanel.
 */
using DG.Tweening;
using Google.Protobuf.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class OnHookWindowPanel : UIPanel ,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/onhookpanel/onhookwindowpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public GameObject m_Obj_Img;
    public TextMeshProUGUI m_Txt_Efficiency;
    public Button m_Btn_Detail;
    public Button m_Btn_Efficiency;

    public CustomButton m_Btn_Pause;
    public CustomButton m_Btn_Stop;

    /// <summary>
    /// Efficiency entries keyed by character uid and then by entry name; recreated on every show
    /// and emptied on destroy.
    /// </summary>
    private Dictionary<string, Dictionary<string, OnHookEfficiencyStruct>> m_effectInfo;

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
        m_Obj_Img = collector.ReferenceMap[1] as GameObject;
        m_Txt_Efficiency = collector.ReferenceMap[2] as TextMeshProUGUI;
        m_Btn_Detail = collector.ReferenceMap[3] as Button;
        m_Btn_Efficiency = collector.ReferenceMap[4] as Button;
        m_Btn_Pause = collector.ReferenceMap[5] as CustomButton;
        m_Btn_Stop = collector.ReferenceMap[6] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_Main = null;
        m_Obj_Img = null;
        m_Txt_Efficiency = null;
        m_Btn_Detail = null;
        m_Btn_Efficiency = null;
        m_Btn_Pause = null;
        m_Btn_Stop = null;
    }

    public OnHookWindowPanel() : base(EUILayer.Dialog, EUIRepelType.None, EUIRepelType.None, 0)
    {

    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnEvent));
        m_effectInfo = new Dictionary<string, Dictionary<string, OnHookEfficiencyStruct>>();
        
        m_Btn_Pause.onClick.AddListener(OnClickPauseCallback);
        m_Btn_Stop.onClick.AddListener(OnClickStopCallback);
        m_Btn_Detail.onClick.AddListener(OnClickDetailCallback);
        m_Btn_Efficiency.onClick.AddListener(OnClickEfficiency);
        
        // Whether the main area is visible comes from a RoleManager flag read at show time.
        m_Obj_Main.SetActive(Manager<RoleManager>.Instance.isShowOrHideOnHookWindow);
    }

    protected override void OnDestroy()
    {
        m_effectInfo.Clear();
        m_effectInfo = null;
    }

    void RefreshUI()
    {
        // Only the main player's entries count; with none stored, the text reads 0%.
        int alleffect = 0;
        if (m_effectInfo.TryGetValue(PlayerDataHolder.MainPlayerUid, out Dictionary<string, OnHookEfficiencyStruct> dir))
        {
            foreach (var VARIABLE in dir)
            {
                alleffect += VARIABLE.Value.value;
            }
        }

        m_Txt_Efficiency.text = string.Format("挂机效率{0}%", alleffect);

        RefreshPauseBtnState();
    }

    void RefreshPauseBtnState()
    {
        // Status 1 labels the button as pause and status 2 as resume; any other value leaves the
        // label unchanged.
        int status = PlayerDataHolder.playerData.encounterStatus;
        if (status == 1)
        {
            m_Btn_Pause.Title.text = "暂停挂机";
        }
        else if (status == 2)
        {
            m_Btn_Pause.Title.text = "继续挂机";
        }
    }

    void RefreshBuffData(string uid)
    {
        if (Manager<RoleManager>.Instance.m_buffInfo.TryGetValue(uid, out Proto_SC_PlayerBuff data))
        {
            // Only buff messages with this type string become an entry; other cached types leave
            // m_effectInfo untouched.
            if (data.Type == "玩家BUFF数据")
            {
                // Efficiency starts from a base of 100 and adds the Value of each buff with Id 101
                // or 2, so values of 50 and 20 give 170. The icon comes from the last such buff in
                // the list.
                int effect = 100;
                OnHookEfficiencyStruct hook;
                int countDownTime = 0;
                string iconPath = string.Empty;
                for (int i = 0; i < data.Info.Count; i++)
                {
                    if (data.Info[i].Id == 101 ||
                        data.Info[i].Id == 2)
                    {
                        effect += data.Info[i].Value;
                        iconPath = "assets/res/art/ui/atlastex/common_moli/" + data.Info[i].Icon + ".png";
                    }

                    // The countdown is taken only from Id 101 buffs whose Time is not negative.
                    // Otherwise it stays 0, which the row template treats as having no expiry.
                    if (data.Info[i].Id == 101 && data.Info[i].Time > -1)
                    {
                        countDownTime = data.Info[i].Time;
                    }
                }

                hook = new OnHookEfficiencyStruct();
                hook.name = "挂机效率";
                hook.value = effect;
                hook.countDownTime = countDownTime;
                hook.iconPath = iconPath;
                
                // All buffs fold into one entry under a fixed name, so each character holds a
                // single entry that the next buff update overwrites.
                if (m_effectInfo.TryGetValue(uid, out var dir))
                {
                    if (dir.ContainsKey(hook.name))
                    {
                        dir[hook.name] = hook;
                    }
                    else
                    {
                        dir.Add(hook.name,hook);
                    }

                    m_effectInfo[uid] = dir;
                }
                else
                {
                    dir = new Dictionary<string, OnHookEfficiencyStruct>()
                    {
                        { hook.name,hook }
                    };
                    
                    m_effectInfo.Add(uid,dir);
                }
            }
        }
    }

    void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.AUTO_BATTLE)
        {
            Proto_SC_AutoBattle data = (Proto_SC_AutoBattle)_obj;
            if (data.Type == "开始挂机")
            {
                RefreshBuffData(data.KUid);
                RefreshUI();
            }
            else if (data.Type == "暂停挂机")
            {
                RefreshPauseBtnState();
            }
            else if (data.Type == "继续挂机")
            {
                RefreshPauseBtnState();
            }
            else if (data.Type == "停止挂机")
            {
                StopOnHookCallback();
            }
        }
        else if (type == ROLE_TYPE_EVENT.PLAYER_BUFF)
        {
            // Buff events carry the uid of the affected character as their payload.
            string uid = (string)_obj;
            RefreshBuffData(uid);
            RefreshUI();
        }
    }

    void OnClickPauseCallback()
    {
        if (Manager<PlayerManager>.Instance.playerEntity.IsParty() && !Manager<PlayerManager>.Instance.playerEntity.IsLeader())
        {
            Manager<NotifyManager>.Instance.Tip("队员状态下无法操作哟");
            return;
        }
        
        // Sends the request that matches the current status; the label changes only when the
        // server's event comes back.
        int status = PlayerDataHolder.playerData.encounterStatus;
        if (status == 1)
        {
            Manager<RoleManager>.Instance.SendAutoBattle("暂停挂机",
                PlayerDataHolder.MainPlayerUid);
        }
        else if (status == 2)
        {
            Manager<RoleManager>.Instance.SendAutoBattle("继续挂机",
                PlayerDataHolder.MainPlayerUid);
        }
    }

    void OnClickStopCallback()
    {
        // The same leader-only rule as for pause: a party member who is not the leader gets a tip
        // instead of the confirmation box.
        if (Manager<PlayerManager>.Instance.playerEntity.IsParty() && !Manager<PlayerManager>.Instance.playerEntity.IsLeader())
        {
            Manager<NotifyManager>.Instance.Tip("队员状态下无法操作哟");
            return;
        }
        
        Manager<NotifyManager>.Instance.ShowMessageBox("是否停止挂机？", "温馨提示", OnMessageBoxCallback);
    }

    void OnClickDetailCallback()
    {
        UIManager.GetUIPanel<OnHookAwardPanel>().Open();
    }

    void OnClickEfficiency()
    {
        // Passes the live dictionary, not a copy, so the efficiency panel reads the same data this
        // panel keeps updating.
        UIManager.GetUIPanel<OnHookEfficiencyPanel>().Open(m_effectInfo);
    }

    void OnMessageBoxCallback()
    {
        // The stop request sent after confirmation names the main player.
        Manager<RoleManager>.Instance.SendAutoBattle("停止挂机",
            PlayerDataHolder.MainPlayerUid);
    }

    void StopOnHookCallback()
    {
        Close();
    }
}
