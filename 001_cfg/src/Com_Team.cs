/*
 * Drives the team list in the mission sidebar. It binds five member slots and a row of operation
 * buttons from the prefab, then redraws the slots from PlayerDataHolder.teamData whenever party
 * info changes or the team manager raises a MULTI event. Clicking a slot highlights it and opens a
 * tip whose visible buttons come from the operation flags that slot reports. Each tip button sends
 * its operation for the remembered member Uid and closes the tip. SetData must hand over the team
 * toggle before any refresh, and OnUpdate, called from the panel's Update, closes the tip on
 * clicks outside it.
 */
using DG.Tweening;
using Hotfix.Core;
using System;
using UnityEngine;
using UnityEngine.UI;
using static PlayerDataHolder;

public class Com_Team : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/missionsidebarpanel/com_team.prefab";
    public ReferenceCollector collector;
    public ScrollRect m_URollv_Main;
    public Com_TeamItem m_Com_TeamItem1;
    public Com_TeamItem m_Com_TeamItem2;
    public Com_TeamItem m_Com_TeamItem3;
    public Com_TeamItem m_Com_TeamItem4;
    public Com_TeamItem m_Com_TeamItem5;
    public GameObject m_Obj_TeamTip;
    public CustomButton m_Btn_TeamSetup;
    public CustomButton m_Btn_Recruitment;
    public CustomButton m_Btn_TeamDismiss;
    public CustomButton m_Btn_TeamKick;
    public CustomButton m_Btn_TeamLeader;
    public CustomButton m_Btn_TeamInfo;
    public CustomButton m_Btn_TeamLeave;
    public CustomButton m_Btn_Overlap;

    /// <summary>
    /// Slot components in display order, so index i matches teamData[i] and the SignInt tag put on
    /// slot i's head button.
    /// </summary>
    Com_TeamItem[] m_Com_TeamItems;
    /// <summary>
    /// Uid of the member whose slot last opened the tip; every tip button sends its operation for
    /// this Uid.
    /// </summary>
    string m_Uid;
    Toggle m_Tog_Team;

    MEventHandle m_Mevent;
    /// <summary>
    /// Selection highlight of the slot that currently owns the tip, or null. Comparing it with a
    /// slot's m_Obj_Select tells whether the same slot was clicked twice.
    /// </summary>
    GameObject m_Select;
    /// <summary>
    /// Requires InitGeneralObjects to have filled every field first, because it wires listeners
    /// onto the bound buttons and slots. The index tag on each head button lets the single shared
    /// OnClickPlayerHead handler find which slot was pressed.
    /// </summary>
    void OnInit()
    {
        m_Mevent = Manager<TeamManager>.Instance.OnEvent.Add(OnEvent);
        {
            m_Com_TeamItems = new Com_TeamItem[5];
            m_Com_TeamItems[0] = m_Com_TeamItem1;
            m_Com_TeamItems[1] = m_Com_TeamItem2;
            m_Com_TeamItems[2] = m_Com_TeamItem3;
            m_Com_TeamItems[3] = m_Com_TeamItem4;
            m_Com_TeamItems[4] = m_Com_TeamItem5;
        }

        m_Btn_Recruitment.onClick.AddListener(OnClickRecruitment);
        m_Btn_TeamSetup.onClick.AddListener(OnClickSetup);
        m_Btn_TeamDismiss.onClick.AddListener(OnClickDismiss);
        m_Btn_TeamKick.onClick.AddListener(OnClickKick);
        m_Btn_TeamLeader.onClick.AddListener(OnClickLeader);
        m_Btn_TeamLeave.onClick.AddListener(OnClickLeave);
        m_Btn_TeamInfo.onClick.AddListener(OnClickInfo);
        m_Btn_Overlap.onClick.AddListener(OnClickOverlap);
        PlayerDataHolder.OnPartyInfoChanged += OnPartyInfoChanged;

        for (int i = 0; i < 5; i++)
        {
            m_Com_TeamItems[i].m_Com_PlayerHead.button.SignInt = i;
            m_Com_TeamItems[i].m_Com_PlayerHead.button.SetClickListener(OnClickPlayerHead);
        }
    }
    /// <summary>
    /// Undoes each subscription made in OnInit. The static OnPartyInfoChanged event would otherwise
    /// keep holding this instance's handler and keep calling RefreshUi after the objects are
    /// cleared.
    /// </summary>
    void OnClear()
    {
        Manager<TeamManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
        m_Com_TeamItems = null;
        PlayerDataHolder.OnPartyInfoChanged -= OnPartyInfoChanged;
        m_Btn_Recruitment.onClick.RemoveListener(OnClickRecruitment);
        m_Btn_TeamSetup.onClick.RemoveListener(OnClickSetup);
        m_Btn_TeamDismiss.onClick.RemoveListener(OnClickDismiss);
        m_Btn_TeamKick.onClick.RemoveListener(OnClickKick);
        m_Btn_TeamLeader.onClick.RemoveListener(OnClickLeader);
        m_Btn_TeamLeave.onClick.RemoveListener(OnClickLeave);
        m_Btn_TeamInfo.onClick.RemoveListener(OnClickInfo);
        m_Btn_Overlap.onClick.RemoveListener(OnClickOverlap);
        m_Tog_Team = null;
        m_Select = null;
    }

    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// Fields are read from the collector by fixed position: 0 is the scroll view, 1 to 5 are the
    /// member slots, 6 is the tip and 7 to 14 are the buttons. The prefab's reference order must
    /// stay in step with these indices.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        {
            m_URollv_Main = objs[0] as ScrollRect;
            {
                m_Com_TeamItem1 = new Com_TeamItem();
                m_Com_TeamItem1.InitGeneralObjects(objs[1] as ExportUI);
            }
            {
                m_Com_TeamItem2 = new Com_TeamItem();
                m_Com_TeamItem2.InitGeneralObjects(objs[2] as ExportUI);
            }
            {
                m_Com_TeamItem3 = new Com_TeamItem();
                m_Com_TeamItem3.InitGeneralObjects(objs[3] as ExportUI);
            }
            {
                m_Com_TeamItem4 = new Com_TeamItem();
                m_Com_TeamItem4.InitGeneralObjects(objs[4] as ExportUI);
            }
            {
                m_Com_TeamItem5 = new Com_TeamItem();
                m_Com_TeamItem5.InitGeneralObjects(objs[5] as ExportUI);
            }
            m_Obj_TeamTip = objs[6] as GameObject;
            m_Btn_TeamSetup = objs[7] as CustomButton;
            m_Btn_Recruitment = objs[8] as CustomButton;
            m_Btn_TeamDismiss = objs[9] as CustomButton;
            m_Btn_TeamKick = objs[10] as CustomButton;
            m_Btn_TeamLeader = objs[11] as CustomButton;
            m_Btn_TeamInfo = objs[12] as CustomButton;
            m_Btn_TeamLeave = objs[13] as CustomButton;
            m_Btn_Overlap = objs[14] as CustomButton;
        }
        // Runs last so every button and slot it touches is already bound.
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        // Runs before the fields are nulled, because removing the listeners needs the buttons
        // still set.
        OnClear();
        collector = null;
        {
            m_URollv_Main = null;
            {
                m_Com_TeamItem1.ClearGeneralObjects();
                m_Com_TeamItem1 = null;
            }
            {
                m_Com_TeamItem2.ClearGeneralObjects();
                m_Com_TeamItem2 = null;
            }
            {
                m_Com_TeamItem3.ClearGeneralObjects();
                m_Com_TeamItem3 = null;
            }
            {
                m_Com_TeamItem4.ClearGeneralObjects();
                m_Com_TeamItem4 = null;
            }
            {
                m_Com_TeamItem5.ClearGeneralObjects();
                m_Com_TeamItem5 = null;
            }
            m_Obj_TeamTip = null;
            m_Btn_TeamSetup = null;
            m_Btn_Recruitment = null;
            m_Btn_TeamDismiss = null;
            m_Btn_TeamKick = null;
            m_Btn_TeamLeader = null;
            m_Btn_TeamInfo = null;
            m_Btn_TeamLeave = null;
            m_Btn_Overlap = null;
        }
    }

    /// <summary>
    /// Only the MULTI event leads to a redraw; every other team event type is ignored here.
    /// </summary>
    void OnEvent(TEAM_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case TEAM_TYPE_EVENT.MULTI:
                {
                    //多倍经验变动
                    RefreshUi();
                }
                break;
            default:
                break;
        }
    }

    void OnPartyInfoChanged()
    {
        RefreshUi();
    }

    /// <summary>
    /// Remembers the Uid for the tip buttons, shows the tip for any type other than NONE, and shows
    /// each button whose flag is set. The recruitment button has no flag of its own and follows
    /// TEAM_SETUP. Example: a leader clicking their own slot passes TEAM_SETUP, TEAM_DISMISS and
    /// TEAM_OVERLAP, so setup, recruitment, dismiss and overlap show, while kick, leader, leave and
    /// info hide.
    /// </summary>
    void OnClickTeam(TEAM_OPERATION_TYPE type, string uid)
    {
        m_Uid = uid;
        m_Obj_TeamTip.SetActive(type != TEAM_OPERATION_TYPE.NONE);
        m_Btn_TeamSetup.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_SETUP));
        m_Btn_TeamDismiss.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_DISMISS));
        m_Btn_TeamKick.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_KICK));
        m_Btn_TeamLeader.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_LEADER));
        m_Btn_TeamLeave.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_LEAVE));
        m_Btn_TeamInfo.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_INFO));

        //特殊处理
        m_Btn_Recruitment.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_SETUP));
        m_Btn_Overlap.gameObject.SetActive(type.HasFlag(TEAM_OPERATION_TYPE.TEAM_OVERLAP));

    }

    /// <summary>
    /// SignInt was set to the slot index in OnInit, so index picks the slot whose Uid is queried.
    /// The player info panel opens later from the ShowPlayerInfo callback, while the tip closes at
    /// once.
    /// </summary>
    void OnClickPlayerHead(CustomButton _btn)
    {
        int index = _btn.SignInt;
        PlayerDataHolder.initQueryCharacterInfo(m_Com_TeamItems[index].Uid, null, ShowPlayerInfo);
        ShowTip(false);
    }

    /// <summary>
    /// 传入Tog_Team
    /// </summary>
    /// <param name="tog"></param>
    public void SetData(Toggle tog)
    {
        // Must run before RefreshUi, which reads this toggle's isOn.
        m_Tog_Team = tog;
    }

    /// <summary>
    /// Wraps the queried player info with ismid set to true and opens the player info panel with
    /// it.
    /// </summary>
    void ShowPlayerInfo(Proto_PlayerInfo info)
    {
        PlayerInfoData data = new PlayerInfoData();
        data.info = info;
        data.ismid = true;
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(data, "");
    }

    public void RefreshUi()
    {
        // A team counts as absent when teamData is null, or when slot 0, the slot the items treat
        // as leader, is missing or has UseFlag 0.
        bool isEmpty = teamData == null || teamData[0] == null || teamData[0].UseFlag==0;
        // The whole team view is shown or hidden only while the team toggle is on, so a refresh
        // while the task tab is open leaves visibility alone.
        if (m_Tog_Team.isOn)
        {
            collector.gameObject.SetActive(!isEmpty);
        }
        // When there is no team the method stops here, so the slots keep whatever they showed
        // before.
        if (isEmpty==true)
        {
            return;
        }
        // All slots are hidden first, so members who left do not stay visible.
        for (int i = 0; i < m_Com_TeamItems.Length; i++)
        {
            m_Com_TeamItems[i].SetEmpty();
        }
        // Only entries with UseFlag 1 are shown again. The loop reads teamData[0] to teamData[4],
        // so teamData needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            // A per-iteration copy, so each callback closure keeps its own slot index instead of
            // the shared loop variable's final value.
            int index = i;
            Proto_TeamInfo info = teamData[i];
            if (info != null && info.UseFlag == 1)
            {
                m_Com_TeamItems[i].SetData(info, (type, uid) =>
                {
                    // Clicking the slot that already holds the highlight works as a toggle: the
                    // highlight and tip close and nothing else happens. Clicking another slot
                    // first clears the old highlight.
                    if (m_Select != null)
                    {
                        m_Select.SetActive(false);
                        if (m_Select == m_Com_TeamItems[index].m_Obj_Select)
                        {
                            ShowTip(false);
                            return;
                        }
                    }
                    m_Select = null;

                    // A NONE type leaves no slot highlighted, and OnClickTeam then hides the tip.
                    if (type!= TEAM_OPERATION_TYPE.NONE)
                    {
                        m_Select = m_Com_TeamItems[index].m_Obj_Select;
                        m_Select.SetActive(true);
                    }

                    OnClickTeam(type, uid);
                });
            }
        }
    }

    /// <summary>
    /// Each tip button handler below acts on m_Uid, the member stored by OnClickTeam, and then
    /// closes the tip and clears the highlight through ShowTip(false).
    /// </summary>
    void OnClickInfo()
    {
        PlayerDataHolder.initQueryCharacterInfo(m_Uid, null, ShowPlayerInfo);
        ShowTip(false);
    }

    void OnClickRecruitment()
    {
        Manager<TeamManager>.Instance.SendOperation("队伍召集", m_Uid);
        ShowTip(false);
    }

    /// <summary>
    /// Setup opens the team settings instead of sending an operation, so it does not use m_Uid.
    /// </summary>
    void OnClickSetup()
    {
        Manager<TeamManager>.Instance.OpenTeamSetting();
        ShowTip(false);
    }

    void OnClickDismiss()
    {
        Manager<TeamManager>.Instance.SendOperation("解散队伍", m_Uid);
        ShowTip(false);
    }

    void OnClickKick()
    {
        Manager<TeamManager>.Instance.SendOperation("踢出队伍", m_Uid);
        ShowTip(false);
    }

    void OnClickLeader()
    {
        Manager<TeamManager>.Instance.SendOperation("转让队伍", m_Uid);
        ShowTip(false);
    }

    void OnClickLeave()
    {
        Manager<TeamManager>.Instance.SendOperation("离开队伍", m_Uid);
        ShowTip(false);
    }

    void OnClickOverlap()
    {
        Manager<TeamManager>.Instance.SendOperation("重叠站位", m_Uid);
        ShowTip(false);
    }

    /// <summary>
    /// Showing only activates the tip. Hiding also turns off and forgets the selected slot's
    /// highlight, so the next slot click starts with no selection.
    /// </summary>
    void ShowTip(bool flg)
    {
        if (flg)
        {
            m_Obj_TeamTip.SetActive(true);
        }
        else
        {
            m_Obj_TeamTip.SetActive(false);
            if (m_Select != null)
            {
                m_Select.SetActive(false);
            }
            m_Select = null;
        }
    }

    /// <summary>
    /// A left-button press while the tip is open closes it only when the pointer is outside both
    /// the tip and the member scroll view. Presses inside the scroll view are left to the slot
    /// buttons, which do their own toggling.
    /// </summary>
    public void OnUpdate()
    {
        if (m_Obj_TeamTip.activeSelf && Input.GetMouseButtonDown(0))
        {
            RectTransform rectTip = m_Obj_TeamTip.GetComponent<RectTransform>();

            //点击空白区，关闭队伍Tip
            RectTransform rectPillar = m_URollv_Main.GetComponent<RectTransform>();
            // Both rects are tested against Input.mousePosition using UIManager.UICamera for the
            // screen-point conversion.
            if (!RectTransformUtility.RectangleContainsScreenPoint(rectTip, Input.mousePosition, UIManager.UICamera) &&
                !RectTransformUtility.RectangleContainsScreenPoint(rectPillar, Input.mousePosition, UIManager.UICamera))
            {
                ShowTip(false);
            }
        }
    }
}
