/*
 * Shows a mercenary panel with a scrolling list of mercenary heads on the left and, for the
 * selected head, its name, HP and MP bars, tribe, element values, five stats, skills and a status
 * button. InitGeneralObjects binds the prefab's ReferenceCollector entries to fields by position,
 * and ClearGeneralObjects releases them again. Open stores a Proto_SC_Accompany reply. OnShow
 * wires the buttons, subscribes to MercenaryManager events, then applies the manager's cached head
 * data followed by that reply. Each later reply arrives through OnEvent and is routed by its Type
 * string to either the head list or the player details, which share m_selectHeadIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Hotfix;
using Hotfix.Core;
using TMPro;
using System.Collections.Generic;


/// <summary>
/// A popup panel whose widgets come from a ReferenceCollector. It also implements the general
/// resource-path and bind/clear contract of IUIGeneral.
/// </summary>
public class mercenaryPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab path handed out through GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/mercenarypanel.prefab";
    /// <summary>
    /// The collector this panel was bound from. It is kept so that nested component views can reach
    /// its GameObject.
    /// </summary>
    public ReferenceCollector collector;
    #region 生成定义的声明
                public UnityEngine.UI.Button m_Btn_Background;
            public TMPro.TextMeshProUGUI m_Txt_Title;
            public UnityEngine.UI.ScrollRect m_URollv_LeftScrollView;
            public Com_PlayerHeadToggle m_Com_PlayerHeadToggle;
            public UnityEngine.UI.Image m_Img_PlayerNameBg;
            public TMPro.TextMeshProUGUI m_Txt_PlayerName;
            public UnityEngine.GameObject m_Obj_Character;
            public Com_UICharacterDisplay m_Com_UICharacterDisplay;
            public Com_RedBat m_Com_RedBat;
            public Com_BlueBat m_Com_BlueBat;
            public Com_Race m_Com_Race;
            public UnityEngine.GameObject m_Obj_Attribute;
            public Com_Attribute m_earth;
            public Com_Attribute m_water;
            public Com_Attribute m_fire;
            public Com_Attribute m_wind;
            public UnityEngine.GameObject m_Obj_AttackPower;
            public TMPro.TextMeshProUGUI m_Txt_AttackValue;
            public UnityEngine.GameObject m_Obj_DefencePower;
            public TMPro.TextMeshProUGUI m_Txt_DefenceValue;
            public UnityEngine.GameObject m_Obj_Agility;
            public TMPro.TextMeshProUGUI m_Txt_AgilityValue;
            public UnityEngine.GameObject m_Obj_MagicPower;
            public TMPro.TextMeshProUGUI m_Txt_MagicValue;
            public UnityEngine.GameObject m_Obj_Recovery;
            public TMPro.TextMeshProUGUI m_Txt_RecoveryValue;
            public UnityEngine.UI.ScrollRect m_URollv_SkillItemScrollView;
            public Com_Skill m_Com_SkillTemplate;
            public TMPro.TextMeshProUGUI m_Txt_SkillExplainText;
            public CustomButton m_Btn_StatusButton;
            public CustomButton m_Btn_Close;
            public UnityEngine.GameObject m_Obj_TabList;
            public CustomToggle m_Tog_Tab_1;
            public CustomToggle m_Tog_Tab_2;
            public CustomToggle m_Tog_Tab_3;
            public CustomToggle m_Tog_Tab_4;
            public CustomToggle m_Tog_Tab_5;
            public Com_Mulit m_Com_Mulit;
            public UnityEngine.GameObject m_Obj_Default;
            public Com_Currency m_Currency;
    #endregion 生成定义的声明
        #region 生成定义的实现
        public string GetResPath()
        { 
        	return RESPATH;
        }

        /// <summary>
        /// Looks up the ReferenceCollector on the given object and binds from it. If the object has
        /// no collector, nothing is bound and every field keeps its previous value.
        /// </summary>
        public void InitGeneralObjects(GameObject collectorObj)
        {
            ReferenceCollector tempCollector = collectorObj.GetComponent<ReferenceCollector>();
            if (tempCollector != null)
            {
                InitGeneralObjects(tempCollector);
            }
        }
        
        /// <summary>
        /// Fills each field from ReferenceMap by fixed index, so the map's order must match the
        /// field order exactly. A wrong type at an index yields null through the as-cast rather
        /// than an exception. Composite widgets such as heads, bars, elements, skills and currency
        /// are wrapped in new component objects that bind themselves from the ExportUI at their
        /// index.
        /// </summary>
        public void InitGeneralObjects(ReferenceCollector collector)
        {
            this.collector = collector;
            var refs = collector.ReferenceMap;
                m_Btn_Background = refs[0] as UnityEngine.UI.Button;
                m_Txt_Title = refs[1] as TMPro.TextMeshProUGUI;
                m_URollv_LeftScrollView = refs[2] as UnityEngine.UI.ScrollRect;
                m_Com_PlayerHeadToggle = new Com_PlayerHeadToggle();
                m_Com_PlayerHeadToggle.InitGeneralObjects(refs[3] as ExportUI);
                m_Img_PlayerNameBg = refs[4] as UnityEngine.UI.Image;
                m_Txt_PlayerName = refs[5] as TMPro.TextMeshProUGUI;
                m_Obj_Character = refs[6] as UnityEngine.GameObject;
                m_Com_UICharacterDisplay = new Com_UICharacterDisplay();
                m_Com_UICharacterDisplay.InitGeneralObjects(refs[7] as ExportUI);
                m_Com_RedBat = new Com_RedBat();
                m_Com_RedBat.InitGeneralObjects(refs[8] as ExportUI);
                m_Com_BlueBat = new Com_BlueBat();
                m_Com_BlueBat.InitGeneralObjects(refs[9] as ExportUI);
                m_Com_Race = new Com_Race();
                m_Com_Race.InitGeneralObjects(refs[10] as ExportUI);
                m_Obj_Attribute = refs[11] as UnityEngine.GameObject;
                m_earth = new Com_Attribute();
                m_earth.InitGeneralObjects(refs[12] as ExportUI);
                m_water = new Com_Attribute();
                m_water.InitGeneralObjects(refs[13] as ExportUI);
                m_fire = new Com_Attribute();
                m_fire.InitGeneralObjects(refs[14] as ExportUI);
                m_wind = new Com_Attribute();
                m_wind.InitGeneralObjects(refs[15] as ExportUI);
                m_Obj_AttackPower = refs[16] as UnityEngine.GameObject;
                m_Txt_AttackValue = refs[17] as TMPro.TextMeshProUGUI;
                m_Obj_DefencePower = refs[18] as UnityEngine.GameObject;
                m_Txt_DefenceValue = refs[19] as TMPro.TextMeshProUGUI;
                m_Obj_Agility = refs[20] as UnityEngine.GameObject;
                m_Txt_AgilityValue = refs[21] as TMPro.TextMeshProUGUI;
                m_Obj_MagicPower = refs[22] as UnityEngine.GameObject;
                m_Txt_MagicValue = refs[23] as TMPro.TextMeshProUGUI;
                m_Obj_Recovery = refs[24] as UnityEngine.GameObject;
                m_Txt_RecoveryValue = refs[25] as TMPro.TextMeshProUGUI;
                m_URollv_SkillItemScrollView = refs[26] as UnityEngine.UI.ScrollRect;
                m_Com_SkillTemplate = new Com_Skill();
                m_Com_SkillTemplate.InitGeneralObjects(refs[27] as ExportUI);
                m_Txt_SkillExplainText = refs[28] as TMPro.TextMeshProUGUI;
                m_Btn_StatusButton = refs[29] as CustomButton;
                m_Btn_Close = refs[30] as CustomButton;
                m_Obj_TabList = refs[31] as UnityEngine.GameObject;
                m_Tog_Tab_1 = refs[32] as CustomToggle;
                m_Tog_Tab_2 = refs[33] as CustomToggle;
                m_Tog_Tab_3 = refs[34] as CustomToggle;
                m_Tog_Tab_4 = refs[35] as CustomToggle;
                m_Tog_Tab_5 = refs[36] as CustomToggle;
                m_Com_Mulit = new Com_Mulit();
                m_Com_Mulit.InitGeneralObjects(refs[37] as ExportUI);
                m_Obj_Default = refs[38] as UnityEngine.GameObject;
                m_Currency = new Com_Currency();
                m_Currency.InitGeneralObjects(refs[39] as ExportUI);
        }

        /// <summary>
        /// Nested components are cleared before their references are dropped. This only works after
        /// InitGeneralObjects has run, since calling ClearGeneralObjects on a null component would
        /// throw.
        /// </summary>
        public void ClearGeneralObjects()
        {
            collector = null;
            m_Btn_Background = null;
            m_Txt_Title= null;
            m_URollv_LeftScrollView= null;
            m_Com_PlayerHeadToggle.ClearGeneralObjects();
            m_Com_PlayerHeadToggle= null;
            m_Img_PlayerNameBg= null;
            m_Txt_PlayerName= null;
            m_Obj_Character= null;
            m_Com_UICharacterDisplay.ClearGeneralObjects();
            m_Com_UICharacterDisplay= null;
            m_Com_RedBat.ClearGeneralObjects();
            m_Com_RedBat= null;
            m_Com_BlueBat.ClearGeneralObjects();
            m_Com_BlueBat= null;
            m_Com_Race.ClearGeneralObjects();
            m_Com_Race= null;
            m_Obj_Attribute= null;
            m_earth.ClearGeneralObjects();
            m_earth= null;
            m_water.ClearGeneralObjects();
            m_water= null;
            m_fire.ClearGeneralObjects();
            m_fire= null;
            m_wind.ClearGeneralObjects();
            m_wind= null;
            m_Obj_AttackPower= null;
            m_Txt_AttackValue= null;
            m_Obj_DefencePower= null;
            m_Txt_DefenceValue= null;
            m_Obj_Agility= null;
            m_Txt_AgilityValue= null;
            m_Obj_MagicPower= null;
            m_Txt_MagicValue= null;
            m_Obj_Recovery= null;
            m_Txt_RecoveryValue= null;
            m_URollv_SkillItemScrollView= null;
            m_Com_SkillTemplate.ClearGeneralObjects();
            m_Com_SkillTemplate= null;
            m_Txt_SkillExplainText= null;
            m_Btn_StatusButton= null;
            m_Btn_Close= null;
            m_Obj_TabList= null;
            m_Tog_Tab_1= null;
            m_Tog_Tab_2= null;
            m_Tog_Tab_3= null;
            m_Tog_Tab_4= null;
            m_Tog_Tab_5= null;
            m_Com_Mulit.ClearGeneralObjects();
            m_Com_Mulit= null;
            m_Obj_Default= null;
            m_Currency.ClearGeneralObjects();
            m_Currency= null;
        }
        #endregion 生成定义的实现

    /// <summary>
    /// Index into m_headInfoList of the selected head. -1 means no head is selected.
    /// refreshHeadInfo sets it through the toggles, and refreshPlayerInfo and the status button
    /// read it.
    /// </summary>
    private int m_selectHeadIndex = -1;

    public List<Proto_MercenaryHeadInfo> m_headInfoList;
    public Proto_MercenaryPlayerInfo m_playerInfo;

    /// <summary>
    /// Character preview created in OnShow on top of m_Com_UICharacterDisplay and destroyed in
    /// OnDestroy.
    /// </summary>
    private UICharacterDisplay mCharacterDisplay;
    private MEventHandle m_EventHandle;
    /// <summary>
    /// Title label of the status button. refreshPlayerInfo rewrites it to match the selected head's
    /// Status.
    /// </summary>
    private TextMeshProUGUI m_Txt_Status;
    /// <summary>
    /// Pool of instantiated head items. Items are reused across refreshes and only hidden, never
    /// destroyed, until OnDestroy.
    /// </summary>
    private List<Com_PlayerHeadToggle> m_playerHeadTog;
    /// <summary>
    /// Pool of instantiated skill items, handled the same way as m_playerHeadTog.
    /// </summary>
    private List<Com_Skill> m_skillLists;

    /// <summary>
    /// The reply passed to Open. OnShow reads its PlayerInfo and applies it.
    /// </summary>
    private Proto_SC_Accompany m_Info;

    public mercenaryPanel() : base(EUILayer.Center, EUIRepelType.PopUpLow, EUIRepelType.Show, 0)
    {
        // Overrides the repel group id kept by UIPanel.
        customRepelGroupId = 511;
    }

    /// <summary>
    /// m_Info and isOpen are set before the base Open, because OnShow reads m_Info. While isOpen is
    /// true, head selection does not send a data request.
    /// </summary>
    public void Open(Proto_SC_Accompany info)
    {
        m_Info = info;
        isOpen = true;
        this.Open();
    }
    /// <summary>
    /// 显示的时候
    /// </summary>
    protected override void OnShow()
    {
        m_Txt_Title.text = "佣 兵";
        // Builds the character preview before any refresh, since refreshPlayerInfo calls
        // SetCharacter on it.
        mCharacterDisplay = UICharacterDisplay.Create(m_Com_UICharacterDisplay, true, null);
        m_playerInfo = m_Info.PlayerInfo;
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        // The handle is kept so that OnDestroy can unsubscribe. Each manager event is passed to
        // OnEvent.
        m_EventHandle = Manager<MercenaryManager>.Instance.OnEvent.Add(OnEvent);
        m_Btn_StatusButton.onClick.AddListener(() =>
        {
            string _type = "";
            // Status 1 sends "休息" and any other value sends "出战". Both go with the selected head's
            // Id, so this relies on a head having been selected.
            if (m_headInfoList[m_selectHeadIndex].Status == 1)
            {
                _type = "休息";
            }
            else
            {
                _type = "出战";
            }

            Manager<MercenaryManager>.Instance.SendMercenary(_type, m_headInfoList[m_selectHeadIndex].Id);
        });
        // The button's title label is cached so that refreshPlayerInfo can relabel it.
        m_Txt_Status = m_Btn_StatusButton.Title;
        m_playerHeadTog = new List<Com_PlayerHeadToggle>();
        m_skillLists = new List<Com_Skill>();

        // The head data must be applied first. That pass selects a head and sets
        // m_selectHeadIndex, which refreshPlayerInfo then uses to index m_headInfoList when m_Info
        // is applied next.
        RefreshUi(Manager<MercenaryManager>.Instance.headData);
        RefreshUi(m_Info);
        // From here on, clicking a head requests that mercenary's data from the server.
        isOpen = false;
    }
    protected override void OnDestroy()
    {
        // Unsubscribing stops OnEvent from refreshing a panel whose widgets are being released.
        Manager<MercenaryManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        m_Txt_Status = null;
        // Each pooled head and skill item is unbound before the pools are emptied and dropped.
        foreach (Com_PlayerHeadToggle item in m_playerHeadTog)
        {
            item.ClearGeneralObjects();
        }
        m_playerHeadTog.Clear();
        m_playerHeadTog = null;
        foreach (Com_Skill item in m_skillLists)
        {
            item.ClearGeneralObjects();
        }
        m_skillLists.Clear();
        m_skillLists = null;

        mCharacterDisplay.Destroy();
        mCharacterDisplay = null;
        m_Txt_Status = null;

        m_Info = null;
        // The selection and isOpen are reset so that a later Open starts from the first head.
        m_selectHeadIndex = -1;
        isOpen = false;

        // Drops the head data cached in the manager, which the next OnShow would otherwise apply
        // again.
        Manager<MercenaryManager>.Instance.headData = null;
    }

    /// <summary>
    /// Dispatches on info.Type. "头像数据" replaces the head list with a copy of HeadInfoList and
    /// rebuilds the heads. "佣兵数据" replaces the player info and redraws the details. Any other Type
    /// is ignored.
    /// </summary>
    private void RefreshUi(Proto_SC_Accompany info)
    {
        switch (info.Type)
        {
            case "头像数据":
                m_headInfoList = new List<Proto_MercenaryHeadInfo>(info.HeadInfoList);
                refreshHeadInfo();
                break;
            case "佣兵数据":
                m_playerInfo = info.PlayerInfo;
                refreshPlayerInfo();
                break;
        }
    }

    /// <summary>
    /// Handler for MercenaryManager events. It casts the payload to Proto_SC_Accompany, so any
    /// other payload type throws.
    /// </summary>
    private void OnEvent(object _obj)
    {
        RefreshUi((Proto_SC_Accompany)_obj);
    }

    /// <summary>
    /// Redraws the right side from m_playerInfo. It needs m_selectHeadIndex to be a valid index
    /// into m_headInfoList, because it reads that head's Status for the button label.
    /// </summary>
    private void refreshPlayerInfo()
    {
        m_Txt_PlayerName.text = m_playerInfo.Name;
        m_Com_RedBat.SetData(m_playerInfo.MinHp, m_playerInfo.MaxHp);
        m_Com_BlueBat.SetData(m_playerInfo.MinMp, m_playerInfo.MaxMp);
        m_Com_Race.SetData(m_playerInfo.Tribe);

        // GraNo is cast to uint for the preview. The remaining arguments are passed as zeros and
        // an empty string.
        mCharacterDisplay.SetCharacter((uint)m_playerInfo.GraNo, 0, 0, "");
        // An element widget is shown only when its value is above zero, and its text is set only
        // then. For example, Earth 0 hides the earth widget, while Fire 30 shows it with "30".
        m_earth.collector.gameObject.SetActive(m_playerInfo.Earth > 0);
        if (m_playerInfo.Earth > 0)
        {
            m_earth.m_Txt_Value.text  = m_playerInfo.Earth.ToString();
        }
        m_water.collector.gameObject.SetActive(m_playerInfo.Water > 0);
        if (m_playerInfo.Water > 0)
        {
            m_water.m_Txt_Value.text = m_playerInfo.Water.ToString();
        }
        m_fire.collector.gameObject.SetActive(m_playerInfo.Fire > 0);
        if (m_playerInfo.Fire > 0)
        {
            m_fire.m_Txt_Value.text = m_playerInfo.Fire.ToString();
        }
        m_wind.collector.gameObject.SetActive(m_playerInfo.Wind> 0);
        if (m_playerInfo.Wind > 0)
        {
            m_wind.m_Txt_Value.text = m_playerInfo.Wind.ToString();
        }

        m_Txt_AttackValue.text = m_playerInfo.AttackPower.ToString();
        m_Txt_DefenceValue.text = m_playerInfo.DefencePower.ToString();
        m_Txt_AgilityValue.text = m_playerInfo.Agility.ToString();
        m_Txt_MagicValue.text = m_playerInfo.MagicPower.ToString();
        m_Txt_RecoveryValue.text = m_playerInfo.Recovery.ToString();

        // Usenum fills both placeholders, so the HP pool cost and the MP pool cost shown are
        // always the same number.
        m_Txt_SkillExplainText.text = string.Format("佣兵每场战斗需要消耗血池<color=#EC630E>{0}点</color>,魔池<color=#EC630E>{1}点</color>,单个池子点数不够,自动消耗另一个池,消耗增加<color=#EC630E>1.5倍</color>",
            m_playerInfo.Usenum, m_playerInfo.Usenum);

        // Status 1 labels the button "休 息" and any other value labels it "出 战". This matches the
        // command the button's listener sends.
        if (m_headInfoList[m_selectHeadIndex].Status == 1)
        {
            m_Txt_Status.text = "休 息";
        }
        else
        {
            m_Txt_Status.text = "出 战";
        }

        // Skill items are pooled. All of them are hidden first, the first N are reused, and more
        // are cloned from the template only when needed. For example, with 3 pooled items and 5
        // skills, 3 are reused and 2 are created. With 2 skills, the third item stays hidden.
        foreach (Com_Skill item in m_skillLists)
        {
            item.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_playerInfo.Skill.Count; i++)
        {
            Com_Skill skill;
            if (m_skillLists.Count > i)
            {
                skill = m_skillLists[i];
            }
            else
            {
                // The clone is parented under the skill scroll view's content, so it appears in
                // that list.
                GameObject obj = GameObject.Instantiate(m_Com_SkillTemplate.collector.gameObject, m_URollv_SkillItemScrollView.content);
                skill = new Com_Skill();
                skill.InitGeneralObjects(obj);
                m_skillLists.Add(skill);
            }

            skill.collector.gameObject.SetActive(true);
            // Clicking a skill casts the payload to Proto_MercenarySkillInfo and asks SkillManager
            // to show it at a fixed screen position.
            skill.SetData(m_playerInfo.Skill[i], (info) =>
            {
                Proto_MercenarySkillInfo _info = (Proto_MercenarySkillInfo)info;
                Manager<SkillManager>.Instance.ShowSkill(_info, new Vector2(420, 360));
            });
        }
    }

    private bool isOpen = false;
    /// <summary>
    /// Records the selected index. It requests that mercenary's data only outside the opening pass,
    /// because during OnShow the details come from m_Info instead.
    /// </summary>
    private void onClickHead(Com_PlayerHeadToggle head, int index)
    {
        m_selectHeadIndex = index;
        if (!isOpen)
        {
            Manager<MercenaryManager>.Instance.SendMercenary("佣兵数据", m_headInfoList[index].Id);
        }
    }
    /// <summary>
    /// Rebuilds the head list with the same pooling as the skill list. It then turns on the toggle
    /// of the head to select, and onClickHead runs from that toggle's listener.
    /// </summary>
    private void refreshHeadInfo()
    {
        Com_PlayerHeadToggle needClick = null;

        foreach (Com_PlayerHeadToggle item in m_playerHeadTog)
        {
            item.collector.gameObject.SetActive(false);
        }
        // With no heads, or a selection past the end of the list, -1 makes the list start again
        // at its first head.
        if (m_selectHeadIndex >= m_headInfoList.Count)
        {
            m_selectHeadIndex = -1;
        }

        for (int i = 0; i < m_headInfoList.Count; i++)
        {
            Com_PlayerHeadToggle head;
            // Copied per iteration so that each listener closure captures its own index rather
            // than the loop variable.
            var index = i;

            if (m_playerHeadTog.Count > i)
            {
                head = m_playerHeadTog[i];
            }
            else
            {
                head = new Com_PlayerHeadToggle();
                var template = GameObject.Instantiate(m_Com_PlayerHeadToggle.collector, m_URollv_LeftScrollView.content);
                head.InitGeneralObjects(template);
                m_playerHeadTog.Add(head);
            }
            
            head.collector.gameObject.SetActive(true);
            head.SetData(m_headInfoList[i]);
            // All heads share the ToggleGroup on the scroll content, which allows only one head to
            // be on at a time.
            head.Toggle.group = m_URollv_LeftScrollView.content.GetComponent<ToggleGroup>();
            head.Toggle.onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    // Turning on the head that is already selected does not send another request.
                    if (m_selectHeadIndex != index)
                    {
                        onClickHead(head, index);
                    }
                }
                // Runs for both on and off, so the head's own visual state follows the toggle in
                // either direction.
                m_playerHeadTog[index].SetOnClickToggle(ison);
            });
            // The previous selection is kept across refreshes. With no selection, the first head
            // is picked. If the list shrank below the old index, the selection was reset above, so
            // the first head is picked.
            if ((i == 0 && m_selectHeadIndex == -1) || i == m_selectHeadIndex)
            {
                needClick = head;
            }
        }
        // With an empty head list needClick stays null, nothing is turned on, and
        // m_selectHeadIndex stays -1.
        if (needClick != null)
        {
            needClick.Toggle.IsOn = true;
        }
    }
}
