/*
 * Shows a character's info in a panel with four content tabs: role, skills, dress-up effects and
 * figure. OnShow subscribes to player data, role, skin and red-point events, marks every tab as
 * needing a build, adds a listener per tab toggle and registers OnChangeUid with m_Com_Mulit. When
 * the uid changes, OnChangeUid stores the uid and player data, resets the build flags and turns a
 * tab on. That tab's handler builds its sub-panel once per uid and shows only that sub-panel.
 * Later events are forwarded only to sub-panels that are currently visible, and Update closes the
 * position popup on an outside click and spawns bullets while the effects tab is on.
 */
using cfg;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoleInfoPanel : UIPanel, IUIGeneral
    {
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/roleinfopanel.prefab";
    /// <summary>
    /// ReferenceCollector
    /// </summary>
    public ReferenceCollector collector;
    /// <summary>
    /// m_Btn_Background
    /// </summary>
    public Button m_Btn_Background;
    /// <summary>
    /// m_Txt_Title
    /// </summary>
    public TextMeshProUGUI m_Txt_Title;
    /// <summary>
    /// m_Btn_Close
    /// </summary>
    public CustomButton m_Btn_Close;
    /// <summary>
    /// m_Obj_TabList
    /// </summary>
    public GameObject m_Obj_TabList;
    /// <summary>
    /// m_Tog_Tab_1
    /// </summary>
    public CustomToggle m_Tog_Tab_1;
    /// <summary>
    /// m_Tog_Tab_2
    /// </summary>
    public CustomToggle m_Tog_Tab_2;
    /// <summary>
    /// m_Tog_Tab_3
    /// </summary>
    public CustomToggle m_Tog_Tab_3;
    /// <summary>
    /// m_Tog_Tab_4
    /// </summary>
    public CustomToggle m_Tog_Tab_4;
    /// <summary>
    /// m_Tog_Tab_5
    /// </summary>
    public CustomToggle m_Tog_Tab_5;
    /// <summary>
    /// m_Com_Mulit
    /// </summary>
    public Com_Mulit m_Com_Mulit;
    /// <summary>
    /// m_Obj_Default
    /// </summary>
    public GameObject m_Obj_Default;
    /// <summary>
    /// m_Com_RolePanel
    /// </summary>
    public Com_RolePanel m_Com_RolePanel;
    /// <summary>
    /// m_Com_SkillPanel
    /// </summary>
    public Com_SkillPanel m_Com_SkillPanel;
    /// <summary>
    /// m_Com_EffectsPanel
    /// </summary>
    public Com_EffectsPanel m_Com_EffectsPanel;
    /// <summary>
    /// m_Com_FigurePanel
    /// </summary>
    public Com_FigurePanel m_Com_FigurePanel;
    /// <summary>
    /// m_Currency
    /// </summary>
    public Com_Currency m_Currency;
    //End

    private string m_Uid;
    /// <summary>
    /// Fetched in OnChangeUid and passed to the role and effects sub-panels when they are built.
    /// </summary>
    private PlayerData m_playerData;
    /// <summary>
    /// These four flags mean "rebuild this sub-panel before showing it"; they are set in OnShow and
    /// OnChangeUid, and a successful job switch sets the skill flag.
    /// </summary>
    private bool playerInfoInit = false;
    private bool playerSkillInit = false;
    private bool playerEffectsInit = false;
    private bool palyerFigureInit = false;
    /// <summary>
    /// Set by Open; it makes OnChangeUid pick the effects tab and is passed to the effects panel
    /// once, then cleared by PlayerEffectsInit.
    /// </summary>
    private bool m_OpenFromBullet = false;
    /// <summary>
    /// Time accumulated while the effects tab is on; reset after each bullet spawn.
    /// </summary>
    private float m_BulletCheckDur = 0;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Entries 9 and 11 to 15 are ExportUI objects; each sub-component is created fresh here and
    /// binds itself from its entry.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);
        m_Obj_Default = objs[10] as GameObject;
        m_Com_RolePanel = new Com_RolePanel();
        m_Com_RolePanel.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_SkillPanel = new Com_SkillPanel();
        m_Com_SkillPanel.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_EffectsPanel = new Com_EffectsPanel();
        m_Com_EffectsPanel.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_FigurePanel = new Com_FigurePanel();
        m_Com_FigurePanel.InitGeneralObjects(objs[14] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[15] as ExportUI);

        //end InitGeneralObjects
    }

    /// <summary>
    /// Each sub-component is cleared before its reference is dropped, so this must follow
    /// InitGeneralObjects or the calls hit null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Com_RolePanel.ClearGeneralObjects();
        m_Com_RolePanel = null;
        m_Com_SkillPanel.ClearGeneralObjects();
        m_Com_SkillPanel = null;
        m_Com_EffectsPanel.ClearGeneralObjects();
        m_Com_EffectsPanel = null;
        m_Com_FigurePanel.ClearGeneralObjects();
        m_Com_FigurePanel = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        //end ClearGeneralObjects
    }

    public RoleInfoPanel() : base(EUILayer.Back, EUIRepelType.Default, EUIRepelType.DefaultRepelled)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// The flag is stored before opening because OnChangeUid and PlayerEffectsInit read it.
    /// </summary>
    public void Open(bool OpenFromBullet = false)
    {
        m_OpenFromBullet = OpenFromBullet;
        base.Open();
    }

    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnSkillEvent));
        TrustEventHandle(Manager<SkinManager>.Instance.OnEvent.Add(OnEffectsEvent));
        TrustEventHandle(Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointCallback));

        // All four flags start true so the first selection of each tab builds its sub-panel.
        playerInfoInit = true;
        playerSkillInit = true;
        playerEffectsInit = true;
        palyerFigureInit = true;
        // Only the switch-on event is handled; the handler for the tab being switched off does
        // nothing.
        m_Tog_Tab_1.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
            {
                m_Txt_Title.text = "角色信息";
                PlayerInfoInit();
                // Unlike the build step, the refresh and data reload run on every selection of
                // this tab.
                m_Com_RolePanel.OnClickRefreshData();
                m_Com_RolePanel.LoadPlayerDataChange(m_Uid);
                // If no red-point info exists for this uid, the current red-point display is left
                // as it is.
                var redPointInfo = Manager<RedDotManager>.Instance.GetRedPointInfoByType(PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_PLAYER, m_Uid);
                if (redPointInfo != null) {
                    m_Com_RolePanel.RefreshRedPoint(redPointInfo);
                }
                m_Com_RolePanel.collector.gameObject.SetActive(true);
                m_Com_SkillPanel.collector.gameObject.SetActive(false);
                m_Com_EffectsPanel.collector.gameObject.SetActive(false);
                m_Com_FigurePanel.collector.gameObject.SetActive(false);
            }
        });

        m_Tog_Tab_2.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
            {
                m_Txt_Title.text = "角色技能";
                PlayerSkillInit();
                m_Com_SkillPanel.collector.gameObject.SetActive(true);
                m_Com_RolePanel.collector.gameObject.SetActive(false);
                m_Com_EffectsPanel.collector.gameObject.SetActive(false);
                m_Com_FigurePanel.collector.gameObject.SetActive(false);
            }
        });

        // Here the effects panel is refreshed after it is made visible, whereas the figure tab
        // refreshes before.
        m_Tog_Tab_3.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
            {
                m_Txt_Title.text = "角色装扮";
                PlayerEffectsInit();
                m_Com_SkillPanel.collector.gameObject.SetActive(false);
                m_Com_RolePanel.collector.gameObject.SetActive(false);
                m_Com_EffectsPanel.collector.gameObject.SetActive(true);
                m_Com_FigurePanel.collector.gameObject.SetActive(false);
                m_Com_EffectsPanel.OnClickEffectRefresh();
            }
        });

        m_Tog_Tab_4.onValueChanged.AddListener(delegate (bool ison)
        {
            if (ison)
            {
                m_Txt_Title.text = "更换形象";
                PlayerFigureInit();
                m_Com_FigurePanel.OnClickFigureRefresh();
                m_Com_SkillPanel.collector.gameObject.SetActive(false);
                m_Com_RolePanel.collector.gameObject.SetActive(false);
                m_Com_EffectsPanel.collector.gameObject.SetActive(false);
                m_Com_FigurePanel.collector.gameObject.SetActive(true);
            }
        });

        // OnChangeUid is the callback m_Com_Mulit uses to report the selected uid.
        m_Com_Mulit.Init(OnChangeUid, "", true);

        NeedUpdate = true;
    }

    /// <summary>
    /// Only the player-data subscription is removed here; the uid and bullet flag are reset so a
    /// reopen starts clean.
    /// </summary>
    protected override void OnDestroy()
    {
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
        m_Uid = "";
        m_OpenFromBullet = false;
    }

    protected override void Update()
    {
        base.Update();
        // A press outside the set-position group's rect, tested in the UI camera's screen space,
        // hides the group; a press inside leaves it open.
        if (Input.GetMouseButtonDown(0) && m_Com_RolePanel.m_Obj_SetPosGroup.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(m_Com_RolePanel.m_Obj_SetPosGroup.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
        {
            m_Com_RolePanel.m_Obj_SetPosGroup.SetActive(false);
        }
        if (m_Tog_Tab_3.isOn) 
        {
            // At a steady 60 fps (about 0.0167 s per frame) the sum passes 0.2 on the 13th frame;
            // resetting to 0 drops the overshoot, so spawns come slightly less often than every
            // 0.2 s.
            m_BulletCheckDur += Timer.deltaTime;
            if (m_BulletCheckDur > 0.2f) {
                m_Com_EffectsPanel.SpwanBullet();
                m_BulletCheckDur = 0;
            }
        }
    }

    /// <summary>
    /// Builds the role sub-panel only once per uid; the flag is cleared so later selections skip
    /// the build.
    /// </summary>
    private void PlayerInfoInit()
    {
        if (playerInfoInit)
        {
            m_Com_RolePanel.ShowRolePanel(m_playerData, m_Uid);
            playerInfoInit = false;
        }
    }

    private void PlayerSkillInit()
    {
        if (playerSkillInit)
        {
            m_Com_SkillPanel.ShowSkillPanel(m_Uid);
            playerSkillInit = false;
        }
    }

    private void PlayerEffectsInit()
    {
        if (playerEffectsInit)
        {
            m_Com_EffectsPanel.ShowEffectsPanel(m_playerData, m_Uid, m_OpenFromBullet);
            playerEffectsInit = false;
            // The bullet flag is consumed on the first build, so later rebuilds for another uid
            // open normally.
            m_OpenFromBullet = false;
        }
    }

    private void PlayerFigureInit()
    {
        if (palyerFigureInit)
        {
            m_Com_FigurePanel.ShowFigurePanel(m_Uid);
            palyerFigureInit = false;
        }
    }

    /// <summary>
    /// A new character invalidates every built tab. Setting a toggle on afterwards through IsOn
    /// fires its handler even when it is already on, which rebuilds with the new data.
    /// </summary>
    private void OnChangeUid(string uid)
    {
        playerInfoInit = true;
        playerSkillInit = true;
        playerEffectsInit = true;
        palyerFigureInit = true;

        // The uid and player data are stored before a toggle is turned on, because the tab handler
        // it fires reads both.
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);

        m_playerData = PlayerDataHolder.GetPlayerFromUid(uid);

        // The bullet flag decides the starting tab; the flag stays set until the effects tab is
        // built.
        if (m_OpenFromBullet) {
            m_Tog_Tab_3.IsOn = true;
        } else {
            m_Tog_Tab_1.IsOn = true;
        }
    }

    private void OnPlayerDataChanged(string uid)
    {
        // Events for other uids, and events while the panel object is inactive, are ignored.
        if (m_Uid == uid && transform.gameObject.activeSelf)
        {
            // Only visible sub-panels are refreshed; the figure sub-panel gets no player-data
            // update here.
            if (m_Com_RolePanel.collector.gameObject.activeSelf)
            {
                m_Com_RolePanel.LoadPlayerDataChange(uid);
            }

            if (m_Com_SkillPanel.collector.gameObject.activeSelf)
            {
                m_Com_SkillPanel.PlayerDataSkillUpdate();
            }

            if (m_Com_EffectsPanel.collector.gameObject.activeSelf)
            {
                m_Com_EffectsPanel.PlayerEffectsUpdate();
            }
        }
    }

    private void OnRedPointCallback(string uid, object obj)
    {
        // The uid argument is not compared with m_Uid, and an obj that is not a Proto_SC_RedPoint
        // is passed on as null.
        Proto_SC_RedPoint redPointInfo = obj as Proto_SC_RedPoint;
        m_Com_RolePanel.RefreshRedPoint(redPointInfo);
    }

    private void OnSkillEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case ROLE_TYPE_EVENT.SKILL_EXCHANGE:
            {
                m_Com_SkillPanel.RefreshSkill();
            }
            break;
            case ROLE_TYPE_EVENT.CHANGE_JOB:
            {
                var data = _obj as Proto_SC_JobSwitch;
                // A successful switch only marks the skill tab for a rebuild on its next
                // selection; other change-job replies update the job list only while the role
                // sub-panel is visible.
                if(data.Type == "切换成功")
                {
                    playerSkillInit = true;
                }else
                if(m_Com_RolePanel.collector.gameObject.activeSelf)
                {
                    m_Com_RolePanel.ShowJobList(data);
                }
            }
            break;
            case ROLE_TYPE_EVENT.BP_EVENT:
            {
                var data = _obj as Proto_SC_PlayerPoint;
                // The names are copied into a new list; one reply type opens the BP window,
                // another refreshes the names, and any other type is ignored.
                if(data.Type == "获取BP名字")
                {
                    List<string> lstName = new List<string>(data.Name);
                    m_Com_RolePanel.OpenBpWin(lstName);
                }else
                if(data.Type == "修改BP名字")
                {
                    List<string> lstName = new List<string>(data.Name);
                    m_Com_RolePanel.RefreshBPName(lstName);
                }
            }
            break;
        }
    }

    private void OnEffectsEvent(SKIN_TYPE_EVENT type, object _obj)
    {
        // Every skin event is passed to the effects sub-panel, whether or not it is visible.
        m_Com_EffectsPanel.OnEffectsEvent(type, _obj);
    }

    //End
}
