/*
 * Drives the player's skill screen opened from an NPC. One pooled list of rows switches between
 * three views: skills the NPC offers, the player's skill slots that a chosen skill can go into,
 * and the player's skills that can be forgotten. OnShow wires the buttons, subscribes to
 * SkillManager and PlayerDataHolder events, and lets RefreshUI pick the starting view from
 * m_Info.Type. Row toggle listeners set two fields, selectCanLearnIndex and playerIndex, and the
 * confirm buttons read them before sending a request through SkillManager. RefreshSkillList
 * rebinds listeners on every redraw, and GetSkillObj clones rows on demand and keeps them keyed by
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLearnSkillPanel : UIPanel, IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/skillpanel/playerlearnskillpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public Com_Mulit m_Com_Mulit;
    public CustomButton m_Btn_Close;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public GameObject m_Obj_PlayerCanLearn;
    public CustomButton m_Btn_GoToLearn;
    public GameObject m_Obj_PlayerLearn;
    public CustomButton m_Btn_playerSure;
    public CustomButton m_Btn_playerBack;
    public GameObject m_Obj_delPlayer;
    public CustomButton m_Btn_delPlayerSure;
    public ScrollRect m_URollv_SkillList;
    public Com_LearnSkillList m_Com_LearnSkillList;

    public string GetResPath()
    {
        return RESPATH;
    }

	/// <summary>
	/// Binds only when the object carries a ReferenceCollector; otherwise every field keeps its
	/// previous value.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		ReferenceCollector refCollector = collectorObj.GetComponent<ReferenceCollector>();
		if (refCollector != null)
		{
			InitGeneralObjects(refCollector);
		}
	}
    /// <summary>
    /// Binds fields by position in ReferenceMap, so each index must match the order in which
    /// references were stored in the collector. An 'as' cast yields null when the object at an
    /// index has another type. Entries 6 and 17 are ExportUI objects wrapped in new Com_Mulit and
    /// Com_LearnSkillList instances, and the latter is the template row that GetSkillObj clones.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Obj_TabList = objs[1] as GameObject;
        m_Tog_Tab_1 = objs[2] as CustomToggle;
        m_Tog_Tab_2 = objs[3] as CustomToggle;
        m_Tog_Tab_3 = objs[4] as CustomToggle;
        m_Tog_Tab_4 = objs[5] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((objs[6] as ExportUI));
        m_Btn_Close = objs[7] as CustomButton;
        m_Txt_Title = objs[8] as TMPro.TextMeshProUGUI;
        m_Obj_PlayerCanLearn = objs[9] as GameObject;
        m_Btn_GoToLearn = objs[10] as CustomButton;
        m_Obj_PlayerLearn = objs[11] as GameObject;
        m_Btn_playerSure = objs[12] as CustomButton;
        m_Btn_playerBack = objs[13] as CustomButton;
        m_Obj_delPlayer = objs[14] as GameObject;
        m_Btn_delPlayerSure = objs[15] as CustomButton;
        m_URollv_SkillList = objs[16] as ScrollRect;
        m_Com_LearnSkillList = new Com_LearnSkillList();
        m_Com_LearnSkillList.InitGeneralObjects((objs[17] as ExportUI));
    }

    /// <summary>
    /// Releases the nested components before dropping them, so it expects InitGeneralObjects to
    /// have run first, since m_Com_Mulit and m_Com_LearnSkillList are dereferenced here.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
        m_Obj_PlayerCanLearn = null;
        m_Btn_GoToLearn = null;
        m_Obj_PlayerLearn = null;
        m_Btn_playerSure = null;
        m_Btn_playerBack = null;
        m_Obj_delPlayer = null;
        m_Btn_delPlayerSure = null;
        m_URollv_SkillList = null;
        m_Com_LearnSkillList.ClearGeneralObjects();
        m_Com_LearnSkillList = null;
    }
    /// <summary>
    /// Server data for the current session, set on open and replaced on each PLAYER skill event;
    /// its Skill list backs the learnable view, and selectCanLearnIndex indexes into it.
    /// </summary>
    Proto_SC_Skill m_Info;
    int npcObjIndex;
    /// <summary>
    /// Rows cloned by GetSkillObj, keyed by list position; rows are only hidden between views and
    /// stay cached until OnDestroy clears them.
    /// </summary>
    Dictionary<int, Com_LearnSkillList> skillObjDict;

    /// <summary>
    /// Handle returned when subscribing to SkillManager.OnEvent, kept so OnDestroy can remove the
    /// same subscription.
    /// </summary>
    Hotfix.Core.MEventHandle m_EventHandle;
    enum SKILL_LIST_TYPE
    {
        ///可学习的技能列表
        CAN_LEARN_SKILL,
        ///玩家已经学习的技能列表
        SELF_SKILL_LEARN,
        ///玩家已经学习可以遗忘的技能
        SELF_SKILL_DEL
    }
    /// <summary>
    /// Index into m_Info.Skill of the chosen learnable skill, or -1 when none. It survives the
    /// switch to the slot view because RefreshSkillList resets it only for the learnable view.
    /// </summary>
    int selectCanLearnIndex = -1;
    /// <summary>
    /// Position of the chosen row in the player's skill list, or -1 when none; it serves both as
    /// the target slot when learning and as the skill to forget.
    /// </summary>
    int playerIndex = -1;
    /// <summary>
    /// Group id 511 is the same value SkillLearnPanel sets.
    /// </summary>
    public PlayerLearnSkillPanel() : base(EUILayer.MIDDLE, EUIRepelType.SATELLITE, EUIRepelType.HIDE_PLAYER_GUIDE)
    {
        customRepelGroupId = 511;
    }
    /// <summary>
    /// m_Info must be set before the panel shows, because RefreshUI, called from OnShow, reads its
    /// Type and Objindex.
    /// </summary>
    public void Open(Proto_SC_Skill info)
    {
        m_Info = info;
        base.Open();
    }
    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(Close);             //设置点击事件
        m_Btn_Background.onClick.AddListener(Close);        //设置点击事件
        skillObjDict = new Dictionary<int, Com_LearnSkillList>();
        m_EventHandle = Manager<SkillManager>.Instance.OnEvent.Add(OnEvent);
        // Moving to the slot view needs a learnable skill chosen first; otherwise a tip is shown
        // and the view stays as it is.
        m_Btn_GoToLearn.onClick.AddListener(() => {
            if (selectCanLearnIndex == -1)
            {
                Manager<NotifyManager>.Instance.Tip("请选择要学习的技能", false);
                return;
            }
            RefreshSkillList(SKILL_LIST_TYPE.SELF_SKILL_LEARN);
        });
        m_Btn_playerSure.onClick.AddListener(OnplayerSureBtnClick);
        m_Btn_playerBack.onClick.AddListener(() => {
            RefreshSkillList(SKILL_LIST_TYPE.CAN_LEARN_SKILL);
        });
        m_Btn_delPlayerSure.onClick.AddListener(OndelPlayerSureBtnClick);
        // These handlers redraw the visible view when skill or player data change; OnDestroy
        // unsubscribes both so the static events no longer reference this panel.
        PlayerDataHolder.OnMagicDataChanged += OnMagicDataChanged;
		PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
		RefreshUI();
    }
    /// <summary>
    /// Clears every cloned row's bindings, then drops the SkillManager and PlayerDataHolder
    /// subscriptions added in OnShow.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var kvp in skillObjDict)
        { 
            kvp.Value.ClearGeneralObjects();
        }
        skillObjDict.Clear();
        skillObjDict = null;
        Manager<SkillManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        PlayerDataHolder.OnMagicDataChanged -= OnMagicDataChanged;
		PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
    }
    /// <summary>
    /// Both selections are required: playerIndex picks the slot and selectCanLearnIndex picks the
    /// NPC skill. The skill's Index field, not its list position, is sent together with the NPC's
    /// object index.
    /// </summary>
    private void OnplayerSureBtnClick()
    {
        if (playerIndex < 0)
        {
            Manager<NotifyManager>.Instance.Tip("您尚未选中替换技能位置", false);
            return;
        }
        if (selectCanLearnIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请重新选择要学习的技能", false);
            return;
        }
        Manager<SkillManager>.Instance.SendSkillMessage(m_Info.Type, playerIndex, npcObjIndex, m_Info.Skill[selectCanLearnIndex].Index, -1);
    }
    /// <summary>
    /// Does nothing when no row is chosen. The confirm callback reads playerIndex again when the
    /// player accepts, so it uses the selection at that moment.
    /// </summary>
    private void OndelPlayerSureBtnClick()
    {
        if (playerIndex != -1)
        {
            MagicData magicData = PlayerDataHolder.magicDatas[playerIndex];
            string str = $"您是否确认遗忘技能【<color=#FF0000>{magicData.name}</color>】？";
            Manager<NotifyManager>.Instance.ShowMessageBox(str, "", () => {
                Manager<SkillManager>.Instance.SendSkillMessage(m_Info.Type, PlayerDataHolder.magicDatas[playerIndex].index, npcObjIndex, -1);
            }, "遗 忘");
        }
    }
    
    /// <summary>
    /// Redraws whichever view's container is active; when neither learn container is active, the
    /// forget view is redrawn.
    /// </summary>
    private void OnMagicDataChanged(Dictionary<int, MagicData> magicDatas)
    {
        if (m_Obj_PlayerCanLearn.gameObject.activeSelf) {
            RefreshSkillList(SKILL_LIST_TYPE.CAN_LEARN_SKILL);
		}
        else if(m_Obj_PlayerLearn.gameObject.activeSelf)
        {
            RefreshSkillList(SKILL_LIST_TYPE.SELF_SKILL_LEARN);
        }
        else
        {
            RefreshSkillList(SKILL_LIST_TYPE.SELF_SKILL_DEL);
        }
    }

	/// <summary>
	/// Only the slot view reads playerData (HaveSkillLimit), so only that view is redrawn.
	/// </summary>
	private void OnPlayerDataChanged(string uid)
	{
        if (m_Obj_PlayerLearn.gameObject.activeSelf )
        {
            RefreshSkillList(SKILL_LIST_TYPE.SELF_SKILL_LEARN);
        }

	}

	/// <summary>
	/// Clears the slot choice and records the NPC object index sent with later requests, then
	/// chooses the first view by the session type string; any other type leaves the list as it was.
	/// </summary>
	private void RefreshUI()
    {
        playerIndex = -1;
        npcObjIndex = 0;
        // 每次打开的时候需要记录NPC ObjIndex
        npcObjIndex = m_Info.Objindex;
        if (m_Info.Type == "人物学习技能")
        {
            RefreshSkillList(SKILL_LIST_TYPE.CAN_LEARN_SKILL);
        }
        else if (m_Info.Type == "人物技能遗忘")
        {
            RefreshSkillList(SKILL_LIST_TYPE.SELF_SKILL_DEL);
        }
    }
    /// <summary>
    /// Only PLAYER events apply; the payload replaces m_Info and RefreshUI rebuilds the panel from
    /// it.
    /// </summary>
    private void OnEvent(SKILL_EVENT_TYPE type, object obj)
    {
		if (type == SKILL_EVENT_TYPE.PLAYER)
		{
            m_Info = obj as Proto_SC_Skill;
            RefreshUI();
		}
    }
    /// <summary>
    /// Turns every pooled row off and strips its toggle and lock listeners before the chosen view
    /// re-enables and rebinds the rows it needs, so rows left over from a longer list stay hidden.
    /// </summary>
    private void RefreshSkillList(SKILL_LIST_TYPE type)
    {
        foreach (var kvp in skillObjDict)
		{
            kvp.Value.collector.gameObject.SetActive(false);
            kvp.Value.toggle.onValueChanged.RemoveAllListeners();
            // Listeners are removed first, so turning the toggle off here does not fire a handler
            // that would clear the selection indices.
            if (kvp.Value.toggle.isOn)
            {
                kvp.Value.toggle.isOn = false;
            }
            kvp.Value.m_Btn_Lock.onClick.RemoveAllListeners();
        }
        switch (type)
        {
            case SKILL_LIST_TYPE.CAN_LEARN_SKILL:
                selectCanLearnIndex = -1;
                m_Txt_Title.text = "学习职业技能";
                m_Obj_PlayerCanLearn.gameObject.SetActive(true);
                m_Obj_PlayerLearn.gameObject.SetActive(false);
                m_Obj_delPlayer.gameObject.SetActive(false);
                for (int i = 0; i < m_Info.Skill.Count; i++)
                {
                    // Copy of i for the closure; without it each listener would see the loop
                    // variable's final value.
                    var index = i;
                    Com_LearnSkillList obj = GetSkillObj(index);
					obj.collector.gameObject.SetActive(true);
					obj.SetData(m_Info.Skill[index]);
					obj.toggle.onValueChanged.AddListener((bool ison) =>
					{

						if (ison)
						{
							selectCanLearnIndex = index;
							// The same fixed position is passed to ShowSkill in every view.
							Vector2 pos = new Vector2(-440, 196);
							Manager<SkillManager>.Instance.ShowSkill(m_Info.Skill[index], pos);
						}
						else
						{
							selectCanLearnIndex = -1;
						}
					});
				}
                break;
            case SKILL_LIST_TYPE.SELF_SKILL_LEARN:
                {
                    // Slot rows below HaveSkillLimit are open, either holding an in-use skill or
                    // empty but selectable; the rest are locked. For example, with HaveSkillLimit
                    // 3 and five entries, rows 0 to 2 are selectable and rows 3 and 4 show the
                    // lock button.
                    playerIndex = -1;
                    m_Txt_Title.text = "选择栏位";
                    m_Obj_PlayerCanLearn.gameObject.SetActive(false);
                    m_Obj_PlayerLearn.gameObject.SetActive(true);
                    m_Obj_delPlayer.gameObject.SetActive(false);
                    var playerSkills = PlayerDataHolder.GetMagicDatasFromUid(PlayerDataHolder.MainPlayerUid);
                    PlayerData data = PlayerDataHolder.playerData;
                    for (int i = 0; i < playerSkills.Count; i++)
                    {
                        var index = i;
                        Com_LearnSkillList obj = GetSkillObj(index);
                        obj.collector.gameObject.SetActive(true);
                        if (index < data.HaveSkillLimit)
                        {
                            MagicData magicData = playerSkills[index];
                            if (magicData != null && magicData.useFlag == 1)
                            {
                                obj.SetData(magicData);
                                obj.toggle.onValueChanged.AddListener((bool ison) => {

                                    if (ison)
                                    {
                                        playerIndex = index;
                                        if (playerSkills[index] != null && playerSkills[index].useFlag == 1)
                                        {
                                            Vector2 pos = new Vector2(-440, 196);
                                            Manager<SkillManager>.Instance.ShowSkill(playerSkills[index], pos);
                                        }
                                    }
                                    else
                                    {
                                        playerIndex = -1;
                                    }
                                });
                            }
                            else
                            {
                                obj.SetEmpty();
                                obj.toggle.onValueChanged.AddListener((bool ison)=>{
                                    if (ison)
                                    {
                                        playerIndex = index;
                                    }
                                    else
                                    {
                                        playerIndex = -1;
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Locked rows get no toggle listener, so choosing one leaves
                            // playerIndex unchanged; the lock button sends a request through
                            // RoleManager instead.
                            obj.SetLock();
                            obj.m_Btn_Lock.onClick.AddListener(() => {
                                
                                Manager<RoleManager>.Instance.SendPlayerSkills("新增技能栏");

                            });

                        }
                    }
                }
                break;
            case SKILL_LIST_TYPE.SELF_SKILL_DEL:
                {
                    playerIndex = -1;
                    m_Txt_Title.text = "遗忘技能";
                    m_Obj_PlayerCanLearn.gameObject.SetActive(false);
                    m_Obj_PlayerLearn.gameObject.SetActive(false);
                    m_Obj_delPlayer.gameObject.SetActive(true);
                    var playerSkills = PlayerDataHolder.GetMagicDatasFromUid(PlayerDataHolder.MainPlayerUid);
                    for (int i = 0; i < playerSkills.Count; i++)
                    {
                        // Rows are made only for in-use skills but keep the list position as key,
                        // so keys can have gaps. For example, if entries 0 and 2 are in use and
                        // entry 1 is unused, rows 0 and 2 show and row 1 stays hidden.
                        if (playerSkills[i] == null || playerSkills[i].useFlag == 0) continue;
                        var index = i;
                        Com_LearnSkillList obj = GetSkillObj(index);
                        obj.SetData(playerSkills[i]);
                        obj.collector.gameObject.SetActive(true);
                        obj.toggle.onValueChanged.AddListener((bool ison) => {

                            if (ison)
                            {
                                playerIndex = index;
                                Vector2 pos = new Vector2(-440, 196);
                                Manager<SkillManager>.Instance.ShowSkill(playerSkills[index], pos);
                            }
                            else
                            {
                                playerIndex = -1;
                            }
                        });
                    }
                }
                
                break;
            default:
                break;
        }
    }
	/// <summary>
	/// Returns the cached row for the index, or clones the template row under the scroll view
	/// content and caches it. Either way its toggle listeners are cleared so the caller binds fresh
	/// ones.
	/// </summary>
	private Com_LearnSkillList GetSkillObj(int index)
	{
		Com_LearnSkillList obj;
		if (skillObjDict.ContainsKey(index))
		{
			obj = skillObjDict[index];
		}
		else
		{
			GameObject go = UnityEngine.Object.Instantiate(m_Com_LearnSkillList.collector.gameObject, m_URollv_SkillList.content);
			obj = new Com_LearnSkillList();
			obj.InitGeneralObjects(go);
			skillObjDict.Add(index, obj);
		}
		obj.toggle.onValueChanged.RemoveAllListeners();
		return obj;

	}
}
