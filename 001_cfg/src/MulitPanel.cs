/*
 * A panel listing up to five characters of the player's multi-character group, with a pop-up of
 * actions for the selected row. OnShow subscribes to screen-effect and team events and collects
 * the five Com_BtnMulit rows into an array. It gives each row its slot number and handlers, then
 * fills the rows through RefreshUi, which filters, sorts and copies TeamManager's player list into
 * m_Players. Selecting an online row stores m_SelectIndex and shows the action buttons, and each
 * action handler reads m_Players at that index to send its request. Update watches for mouse
 * presses outside the panel and closes it on a timer, and Open refuses to reopen while that close
 * is pending.
 */
using Google.Protobuf.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MulitPanel : UIPanel, IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/mulitpanel/mulitpanel.prefab";
    public ReferenceCollector collector = null;
    public GameObject m_Obj_Windows;
    public GameObject m_Obj_Role;
    public Com_BtnMulit m_Com_BtnMulit1;
    public Com_BtnMulit m_Com_BtnMulit2;
    public Com_BtnMulit m_Com_BtnMulit3;
    public Com_BtnMulit m_Com_BtnMulit4;
    public Com_BtnMulit m_Com_BtnMulit5;
    public GameObject m_Obj_Btn;
    public CustomButton m_Btn_OneKey;
    public CustomButton m_Btn_Switch;
    public CustomButton m_Btn_Esc;
    public CustomButton m_Btn_Call;

    /// <summary>
    /// Set by an outside press in Update. While it is set, Open is blocked and OnTimeCallback
    /// closes the panel. OnTimeCallback and OnDestroy reset it.
    /// </summary>
    private bool m_IsHideFlag;
    /// <summary>
    /// Id of the pending hide timer, where zero means none is pending.
    /// </summary>
    private int m_TimeId;
    private RectTransform m_Trn_Role;
    private RectTransform m_Trn_Btn;

    /// <summary>
    /// The rows in slot order. After RefreshUi, slot i shows m_Players[i].
    /// </summary>
    private Com_BtnMulit[] m_Btn_Mulits;
    /// <summary>
    /// Index into m_Players of the selected row, read by the Call, Esc, Switch and OneKey handlers.
    /// </summary>
    private int m_SelectIndex;
    private List<Proto_PlayerInfo> m_Players;
    /// <summary>
    /// The selected row. It is kept so its highlight can be cleared and so a repeat click on it can
    /// be detected.
    /// </summary>
    private Com_BtnMulit m_Select;
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 获取组件
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 获取组件
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        // Slots 0 to 11 must follow the prefab's ReferenceMap order, with the five rows in slots 2
        // to 6 as ExportUI. Handlers are wired later in OnShow, not here.
        this.collector = collector;
        var UnityEngineObjects = collector.ReferenceMap;
        m_Obj_Windows = UnityEngineObjects[0] as GameObject;
        m_Obj_Role = UnityEngineObjects[1] as GameObject;
        m_Com_BtnMulit1 = new Com_BtnMulit();
        m_Com_BtnMulit1.InitGeneralObjects(UnityEngineObjects[2] as ExportUI);
        m_Com_BtnMulit2 = new Com_BtnMulit();
        m_Com_BtnMulit2.InitGeneralObjects(UnityEngineObjects[3] as ExportUI);
        m_Com_BtnMulit3 = new Com_BtnMulit();
        m_Com_BtnMulit3.InitGeneralObjects(UnityEngineObjects[4] as ExportUI);
        m_Com_BtnMulit4 = new Com_BtnMulit();
        m_Com_BtnMulit4.InitGeneralObjects(UnityEngineObjects[5] as ExportUI);
        m_Com_BtnMulit5 = new Com_BtnMulit();
        m_Com_BtnMulit5.InitGeneralObjects(UnityEngineObjects[6] as ExportUI);
        m_Obj_Btn = UnityEngineObjects[7] as GameObject;
        m_Btn_OneKey = UnityEngineObjects[8] as CustomButton;
        m_Btn_Switch = UnityEngineObjects[9] as CustomButton;
        m_Btn_Esc = UnityEngineObjects[10] as CustomButton;
        m_Btn_Call = UnityEngineObjects[11] as CustomButton;
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_Windows = null;
        m_Obj_Role = null;
        m_Com_BtnMulit1.ClearGeneralObjects();
        m_Com_BtnMulit1 = null;
        m_Com_BtnMulit2.ClearGeneralObjects();
        m_Com_BtnMulit2 = null;
        m_Com_BtnMulit3.ClearGeneralObjects();
        m_Com_BtnMulit3 = null;
        m_Com_BtnMulit4.ClearGeneralObjects();
        m_Com_BtnMulit4 = null;
        m_Com_BtnMulit5.ClearGeneralObjects();
        m_Com_BtnMulit5 = null;
        m_Obj_Btn = null;
        m_Btn_OneKey = null;
        m_Btn_Switch = null;
        m_Btn_Esc = null;
        m_Btn_Call = null;
    }
    #endregion
    public MulitPanel(): base(EUILayer.Main)
    {

    }

    /// <summary>
    /// Ignored while a delayed hide is pending. Otherwise the base Open runs only when the panel is
    /// not already in the Open state.
    /// </summary>
    public void Open(int a)
    {
        if (m_IsHideFlag)
        {
            return;
        }
        if (eUIState != EUIState.Open)
        {
            base.Open();
        }
    }

    protected override void OnShow()
    {
        // Screen effects can close the panel during battle or map transitions. Team events refresh
        // the rows.
        TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent));
        TrustEventHandle(Manager<TeamManager>.Instance.OnEvent.Add(OnEvent));
        // m_Players must exist before RefreshUi fills it below.
        m_Players = new List<Proto_PlayerInfo>();
        m_Trn_Role = m_Obj_Role.GetComponent<RectTransform>();
        m_Trn_Btn = m_Obj_Btn.GetComponent<RectTransform>();
        m_Btn_Mulits = new Com_BtnMulit[5];
        m_Btn_Mulits[0] = m_Com_BtnMulit1;
        m_Btn_Mulits[1] = m_Com_BtnMulit2;
        m_Btn_Mulits[2] = m_Com_BtnMulit3;
        m_Btn_Mulits[3] = m_Com_BtnMulit4;
        m_Btn_Mulits[4] = m_Com_BtnMulit5;
        for (int i = 0; i < m_Btn_Mulits.Length; i++)
        {
            var index = i;
            var com = m_Btn_Mulits[i];
            // SignInt carries the slot number, so OnClickHead, which all five head buttons share,
            // knows which row was pressed.
            com.Btn_Head.SignInt = i;
            com.Btn_Mulit.SignInt = i;
            com.Btn_Head.SetClickListener(OnClickHead);
            // index and com are per-iteration copies, so each row's action reports its own slot
            // and component.
            com.m_Action = () =>
             {
                 OnClickMulit(index, com);
             };
        }
        m_Btn_Call.onClick.AddListener(OnClickCall); ;
        m_Btn_Esc.onClick.AddListener(OnClickLogOut);
        m_Btn_Switch.onClick.AddListener(OnClickSwitch);
        m_Btn_OneKey.onClick.AddListener(OnClickOneKey);
        RefreshUi();
        // Hides the action pop-up until a row is selected.
        m_Obj_Btn.SetActive(false);
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        // Cancels any pending hide timer before the panel's state is dropped.
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
        m_Select = null;
        m_Trn_Role = null;
        m_Trn_Btn = null;
        m_Btn_Mulits = null;
        m_Obj_Btn.SetActive(false);
        m_Players.Clear();
        m_Players = null;
        // Resets the flag so a later Open is not blocked.
        m_IsHideFlag = false;
    }

    private void OnEvent(TEAM_TYPE_EVENT type, object _obj)
    {
        // Only multi-character events matter here. The rows are rebuilt, and the pop-up and
        // selection are cleared, because the old m_SelectIndex may now point at a different
        // player.
        if (type == TEAM_TYPE_EVENT.MULTI)
        {
            RefreshUi();
            m_Obj_Btn.SetActive(false);
            if (m_Select != null)
            {
                m_Select.SetSelectStatus(false);
            }
            m_Select = null;
        }
    }

    private void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        switch (type)
        {
            // These three effects close the panel, and every other effect is ignored.
            case SCREEN_EFFECT_TYPE.BATTLE_ENTER_FRONT:
            case SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT:
            case SCREEN_EFFECT_TYPE.MAP_FRONT:
                Close();
                break;
        }
    }

    private void RefreshUi()
    {
        RepeatedField<Proto_PlayerInfo> infos = Manager<TeamManager>.Instance.MultiInfo.Players;
        m_Players.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            Proto_PlayerInfo info = infos[i];
            // Entries without a Uid are dropped, so m_Players stays compact and its indices line
            // up with the visible rows.
            if (info != null && !string.IsNullOrEmpty(info.Uid))
            {
                m_Players.Add(info);
            }
        }
        // A player counts as online when Online > 0 and Offline == 0. An online player sorts
        // before a non-online one, and otherwise ties go by ascending CreateTime. For example, A
        // online created 5, B not online created 1, and C online created 9 sort as A, C, B.
        m_Players.Sort((Proto_PlayerInfo x, Proto_PlayerInfo y) =>
        {
            if (x.Online > 0 && x.Offline == 0)
            {
                if (!(y.Online > 0 && y.Offline == 0))
                {
                    return -1;
                }
            }
            else if (!(x.Online > 0 && x.Offline == 0))
            {
                if (y.Online > 0 && y.Offline == 0)
                {
                    return 1;
                }
            }
            return x.CreateTime.CompareTo(y.CreateTime);
        });
        // Only the first five sorted players get rows. Unused slots get null, which hides them.
        for (int i = 0; i < 5; i++)
        {
            if (i < m_Players.Count)
            {
                var info = m_Players[i];
                m_Btn_Mulits[i].SetData(info);
            }
            else
            {
                m_Btn_Mulits[i].SetData(null);
            }
        }
    }

    private void OnTimeCallback()
    {
        // The timer has fired, so it is killed and its id is cleared, letting the next outside
        // press start a fresh one.
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        // Closes only if the hide is still wanted. Clearing the flag first lets a later Open go
        // through.
        if (m_IsHideFlag)
        {
            m_IsHideFlag = false;
            Close();
        }
    }

    protected override void Update()
    {
        if (gameObject.activeSelf)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // isInRole becomes true when the press is outside m_Trn_Role and, if the action
                // pop-up is showing, also outside m_Trn_Btn. A press inside either area leaves it
                // false.
                bool isInRole = false;
                if (!RectTransformUtility.RectangleContainsScreenPoint(m_Trn_Role, Input.mousePosition, UIManager.UICamera))
                {
                    if (m_Obj_Btn.activeSelf)
                    {
                        if (!RectTransformUtility.RectangleContainsScreenPoint(m_Trn_Btn, Input.mousePosition, UIManager.UICamera))
                        {
                            isInRole = true;
                        }
                    }
                    else
                    {
                        isInRole = true;
                    }
                }
                if (isInRole)
                {
                    m_IsHideFlag = true;
                    // A new outside press kills any earlier timer, so OnTimeCallback is scheduled
                    // GlobalDefine.HideTime after the latest press.
                    if (m_TimeId != 0)
                    {
                        Timer.KillInvoke(m_TimeId);
                    }
                    m_TimeId = Timer.AddTimeInvoke(GlobalDefine.HideTime, OnTimeCallback);
                }
            }
        }
    }

    private void OnClickHead(CustomButton btn)
    {
        // The slot number doubles as the index into m_Players, because the rows and m_Players
        // share one order.
        int index = btn.SignInt;
        var infos = m_Players;
        // A switch is requested only for a character other than the main one. In either case the
        // selection is cleared and the panel closes.
        if (infos[index].Uid != PlayerDataHolder.MainPlayerUid)
        {
            Manager<TeamManager>.Instance.SendMulti("头像切换角色", infos[index].Uid);
            Manager<TeamManager>.Instance.IsRefreshPos = true;
        }
        m_Obj_Btn.SetActive(false);
        if (m_Select != null)
        {
            m_Select.SetSelectStatus(false);
        }
        m_Select = null;
        Close();
    }

    private void OnClickCall()
    {
        var infos = m_Players;
        // Targets the player at the index stored by the last OnClickMulit selection.
        Manager<TeamManager>.Instance.SendMulti("召唤角色", infos[m_SelectIndex].Uid);
        m_Obj_Btn.SetActive(false);
        if (m_Select != null)
        {
            m_Select.SetSelectStatus(false);
        }
        m_Select = null;
    }

    private void OnClickLogOut()
    {
        var infos = m_Players;
        // For the main character, the account logs out through LoginManager. For any other
        // character, a multi request is sent and that character's mail red dot is cleared.
        if (infos[m_SelectIndex].Uid == PlayerDataHolder.MainPlayerUid)
        {
            Manager<LoginManager>.Instance.SendLogout();
        }
        else
        {
            Manager<TeamManager>.Instance.SendMulti("登出角色", infos[m_SelectIndex].Uid);
            Manager<ChatManager>.Instance.CleanMailRedDot(infos[m_SelectIndex].Uid);
        }
        m_Obj_Btn.SetActive(false);
        if (m_Select != null)
        {
            m_Select.SetSelectStatus(false);
        }
        m_Select = null;
    }

    private void OnClickSwitch()
    {
        var infos = m_Players;
        // Selecting another character sends the switch request and sets IsRefreshPos. Selecting
        // the main character only clears the selection.
        if (infos[m_SelectIndex].Uid != PlayerDataHolder.MainPlayerUid)
        {
            Manager<TeamManager>.Instance.SendMulti("切换角色", infos[m_SelectIndex].Uid);
            Manager<TeamManager>.Instance.IsRefreshPos = true;
        }
        m_Obj_Btn.SetActive(false);
        if (m_Select != null)
        {
            m_Select.SetSelectStatus(false);
        }
        m_Select = null;
    }

    private void OnClickOneKey()
    {
        var infos = m_Players;
        // This button is shown only when the main character is selected (see OnClickMulit).
        Manager<TeamManager>.Instance.SendMulti("一键召唤", infos[m_SelectIndex].Uid);
        m_Obj_Btn.SetActive(false);
        if (m_Select != null)
        {
            m_Select.SetSelectStatus(false);
        }
        m_Select = null;
    }


    void OnClickMulit(int index, Com_BtnMulit com)
    {
        // The uid is read before the selection state changes, for use in both branches below.
        string _uid = m_Players[index].Uid;
        if (m_Select != null)
        {
            // A second click on the selected row deselects it, hides the pop-up and returns. A
            // click on a different row only removes the old highlight and carries on.
            if (m_Select.GetHashCode() == com.GetHashCode())
            {
                m_Select.SetSelectStatus(false);
                m_Select = null;
                m_Obj_Btn.SetActive(false);
                return;
            }
            m_Select.SetSelectStatus(false);
            m_Select = null;
        }
        // The offline indicator was set by Com_BtnMulit.SetData. For an offline row nothing is
        // selected, and a login request is sent for that uid instead.
        if (!com.m_Obj_Offline.activeSelf)
        {
            m_SelectIndex = index;
            // For another character, Switch and Esc are shown, OneKey is hidden, and Call is shown
            // unless a team entry already holds that uid. For the main character only OneKey is
            // shown.
            if (PlayerDataHolder.MainPlayerUid != _uid)
            {
                bool flg = true;
                // Null team entries are skipped. Only entries whose UseFlag is 1 count as already
                // holding the player.
                foreach (Proto_TeamInfo item in PlayerDataHolder.teamData)
                {
                    if (item == null)
                        continue;
                    if (item.UseFlag == 1 && item.Player.Uid == _uid)
                    {
                        flg = false;
                        break;
                    }
                }
                if (flg)
                    m_Btn_Call.gameObject.SetActive(true);
                else
                    m_Btn_Call.gameObject.SetActive(false);

                m_Btn_Switch.gameObject.SetActive(true);
                m_Btn_OneKey.gameObject.SetActive(false);
                m_Btn_Esc.gameObject.SetActive(true);
            }
            else
            {
                m_Btn_OneKey.gameObject.SetActive(true);
                m_Btn_Switch.gameObject.SetActive(false);
                m_Btn_Call.gameObject.SetActive(false);
                m_Btn_Esc.gameObject.SetActive(false);
            }
            m_Obj_Btn.SetActive(true);
            m_Select = com;
            m_Select.SetSelectStatus(true);
        }
        else
        {
            Manager<TeamManager>.Instance.SendMulti("登陆角色", _uid);
        }
    }
}
