/*
 * Builds and drives the battle command panel. InitGeneralObjects wraps nineteen ExportUI
 * references from the ReferenceCollector in Com_Skill widgets, then OnInit gathers the fifteen
 * numbered slots into m_ComSkills and hooks up the attack, defense and none buttons. SetData picks
 * a view from the BATTLE_SKILL_OPERATION: view 0 fills the slots from the unit's MagicData, and
 * view 1 fills them from its battle pet's skills. It then restores the highlight for a previously
 * chosen info. Every click, on a fixed button or a slot, moves the single m_Select highlight and
 * passes a Proto_TechData to the callback stored by SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class Com_BattleSkill : IUIGeneral
{
    #region general
    public const  string      RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battleskill.prefab";
    public ReferenceCollector collector;
    #endregion
    public Com_Skill m_Com_Attack;
    public Com_Skill m_Com_Defense;
    public Com_Skill m_Com_Skill1;
    public Com_Skill m_Com_Skill2;
    public Com_Skill m_Com_Skill3;
    public Com_Skill m_Com_Skill4;
    public Com_Skill m_Com_Skill5;
    public Com_Skill m_Com_Skill6;
    public Com_Skill m_Com_Skill7;
    public Com_Skill m_Com_Skill8;
    public Com_Skill m_Com_Skill9;
    public Com_Skill m_Com_Skill10;
    public Com_Skill m_Com_Skill11;
    public Com_Skill m_Com_Skill12;
    public Com_Skill m_Com_Skill13;
    public Com_Skill m_Com_Skill14;
    public Com_Skill m_Com_Skill15;
    public Com_Skill m_Com_None;
    public Com_Skill m_Com_Variant;

    /// <summary>
    /// Stored by SetData and invoked with the Proto_TechData of every selection, both from the
    /// fixed buttons and from the slot handlers built in SetData.
    /// </summary>
    private Action<object> m_Callback;
    private string m_Uid;
    private BATTLE_SKILL_OPERATION m_Type;
    /// <summary>
    /// Slots Skill1 to Skill15 in order, so index i lines up with MagicData key i in SetData and
    /// with pet skill i in view 1; built in OnInit and dropped in OnClear.
    /// </summary>
    private Com_Skill[] m_ComSkills;
    /// <summary>
    /// The one selection marker currently shown; each selection path hides the previous marker
    /// before showing its own, so at most one is active at a time.
    /// </summary>
    private GameObject m_Select;
    private int m_VariantState;
        
    /// <summary>
    /// Must run after the Com_Skill fields are assigned, which InitGeneralObjects does just before
    /// calling it; the fifteen slots get their click handlers later through SetData, not here.
    /// </summary>
    private void OnInit()
    {
        m_ComSkills = new Com_Skill[15];
        m_ComSkills[0] = m_Com_Skill1;
        m_ComSkills[1] = m_Com_Skill2;
        m_ComSkills[2] = m_Com_Skill3;
        m_ComSkills[3] = m_Com_Skill4;
        m_ComSkills[4] = m_Com_Skill5;
        m_ComSkills[5] = m_Com_Skill6;
        m_ComSkills[6] = m_Com_Skill7;
        m_ComSkills[7] = m_Com_Skill8;
        m_ComSkills[8] = m_Com_Skill9;
        m_ComSkills[9] = m_Com_Skill10;
        m_ComSkills[10] = m_Com_Skill11;
        m_ComSkills[11] = m_Com_Skill12;
        m_ComSkills[12] = m_Com_Skill13;
        m_ComSkills[13] = m_Com_Skill14;
        m_ComSkills[14] = m_Com_Skill15;

        m_Com_None.Button.onClick.AddListener(OnClickNone);
        m_Com_Attack.Button.onClick.AddListener(OnClickAttack);
        m_Com_Defense.Button.onClick.AddListener(OnClickDefense);
    }
    /// <summary>
    /// Resets only per-use state; the child widgets themselves are released by ClearGeneralObjects
    /// after this returns.
    /// </summary>
    private void OnClear()
    {
        m_Callback = null;
        m_ComSkills = null;
        m_Uid = "";
        m_Select = null;
    }

    #region external
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// If the object has no ReferenceCollector, nothing is bound and every widget field stays
    /// unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector t_ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (null != t_ReferenceCollector)
        {
            InitGeneralObjects(t_ReferenceCollector);
        }
    }

    /// <summary>
    /// ReferenceMap order is fixed: 0 attack, 1 defense, 2 to 16 Skill1 to Skill15, 17 none, 18
    /// variant; reordering the prefab's map would bind the wrong widgets.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] _rObjects = collector.ReferenceMap;
        m_Com_Attack = new Com_Skill();
        m_Com_Attack.InitGeneralObjects(_rObjects[0] as ExportUI);
        m_Com_Defense = new Com_Skill();
        m_Com_Defense.InitGeneralObjects(_rObjects[1] as ExportUI);
        m_Com_Skill1 = new Com_Skill();
        m_Com_Skill1.InitGeneralObjects(_rObjects[2] as ExportUI);
        m_Com_Skill2 = new Com_Skill();
        m_Com_Skill2.InitGeneralObjects(_rObjects[3] as ExportUI);
        m_Com_Skill3 = new Com_Skill();
        m_Com_Skill3.InitGeneralObjects(_rObjects[4] as ExportUI);
        m_Com_Skill4 = new Com_Skill();
        m_Com_Skill4.InitGeneralObjects(_rObjects[5] as ExportUI);
        m_Com_Skill5 = new Com_Skill();
        m_Com_Skill5.InitGeneralObjects(_rObjects[6] as ExportUI);
        m_Com_Skill6 = new Com_Skill();
        m_Com_Skill6.InitGeneralObjects(_rObjects[7] as ExportUI);
        m_Com_Skill7 = new Com_Skill();
        m_Com_Skill7.InitGeneralObjects(_rObjects[8] as ExportUI);
        m_Com_Skill8 = new Com_Skill();
        m_Com_Skill8.InitGeneralObjects(_rObjects[9] as ExportUI);
        m_Com_Skill9 = new Com_Skill();
        m_Com_Skill9.InitGeneralObjects(_rObjects[10] as ExportUI);
        m_Com_Skill10 = new Com_Skill();
        m_Com_Skill10.InitGeneralObjects(_rObjects[11] as ExportUI);
        m_Com_Skill11 = new Com_Skill();
        m_Com_Skill11.InitGeneralObjects(_rObjects[12] as ExportUI);
        m_Com_Skill12 = new Com_Skill();
        m_Com_Skill12.InitGeneralObjects(_rObjects[13] as ExportUI);
        m_Com_Skill13 = new Com_Skill();
        m_Com_Skill13.InitGeneralObjects(_rObjects[14] as ExportUI);
        m_Com_Skill14 = new Com_Skill();
        m_Com_Skill14.InitGeneralObjects(_rObjects[15] as ExportUI);
        m_Com_Skill15 = new Com_Skill();
        m_Com_Skill15.InitGeneralObjects(_rObjects[16] as ExportUI);
        m_Com_None = new Com_Skill();
        m_Com_None.InitGeneralObjects(_rObjects[17] as ExportUI);
        m_Com_Variant = new Com_Skill();
        m_Com_Variant.InitGeneralObjects(_rObjects[18] as ExportUI);

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs first so the slot array and callback are dropped before the widgets they
        // point to are cleared.
        OnClear();
        collector                  = null;
        m_Com_Attack.ClearGeneralObjects();
        m_Com_Attack = null;
        m_Com_Defense.ClearGeneralObjects();
        m_Com_Defense = null;
        m_Com_Skill1.ClearGeneralObjects();
        m_Com_Skill1 = null;
        m_Com_Skill2.ClearGeneralObjects();
        m_Com_Skill2 = null;
        m_Com_Skill3.ClearGeneralObjects();
        m_Com_Skill3 = null;
        m_Com_Skill4.ClearGeneralObjects();
        m_Com_Skill4 = null;
        m_Com_Skill5.ClearGeneralObjects();
        m_Com_Skill5 = null;
        m_Com_Skill6.ClearGeneralObjects();
        m_Com_Skill6 = null;
        m_Com_Skill7.ClearGeneralObjects();
        m_Com_Skill7 = null;
        m_Com_Skill8.ClearGeneralObjects();
        m_Com_Skill8 = null;
        m_Com_Skill9.ClearGeneralObjects();
        m_Com_Skill9 = null;
        m_Com_Skill10.ClearGeneralObjects();
        m_Com_Skill10 = null;
        m_Com_Skill11.ClearGeneralObjects();
        m_Com_Skill11 = null;
        m_Com_Skill12.ClearGeneralObjects();
        m_Com_Skill12 = null;
        m_Com_Skill13.ClearGeneralObjects();
        m_Com_Skill13 = null;
        m_Com_Skill14.ClearGeneralObjects();
        m_Com_Skill14 = null;
        m_Com_Skill15.ClearGeneralObjects();
        m_Com_Skill15 = null;
        m_Com_None.ClearGeneralObjects();
        m_Com_None = null;
        m_Com_Variant.ClearGeneralObjects();
        m_Com_Variant = null;
    }
    #endregion

    #region function
    /// <summary>
    /// Builds a fresh attack entry (TechId 7300, SkillId 73) on each click; SetData treats SkillId
    /// 73 as this entry when restoring the attack highlight.
    /// </summary>
    private void OnClickAttack()
    {
        Proto_TechData data = new Proto_TechData();
        data.Use = true;
        data.TechId = 7300;
        data.SkillId = 73;
        data.Memo = "能以普通物理攻击给与打击";
        data.Name = "攻击";

        if (m_Select != null)
            m_Select.SetActive(false);
        m_Select = m_Com_Attack.m_Obj_Select;
        m_Select.SetActive(true);

        if(m_Callback != null)
            m_Callback(data);

    }
    /// <summary>
    /// Same flow as attack with TechId 7400 and SkillId 74, which SetData matches to restore the
    /// defense highlight.
    /// </summary>
    private void OnClickDefense()
    {
        Proto_TechData data = new Proto_TechData();
        data.Use = true;
        data.TechId = 7400;
        data.SkillId = 74;
        data.Memo = "能防守来自物理攻击的打击";
        data.Name = "防御";

        if (m_Select != null)
            m_Select.SetActive(false);
        m_Select = m_Com_Defense.m_Obj_Select;
        m_Select.SetActive(true);

        if (m_Callback != null)
            m_Callback(data);
    }
    /// <summary>
    /// Unlike attack and defense, this also hides the whole panel after reporting; TechId and Index
    /// are -1 and SkillId 170 is what SetData matches to re-highlight this button in AUTO_TWO.
    /// </summary>
    private void OnClickNone()
    {
        Proto_TechData data = new Proto_TechData();
        data.Use = true;
        data.TechId = -1;
        data.SkillId = 170;
        data.Index = -1;
        data.Memo = "什么都不做";
        data.Name = "待机";

        if (m_Select != null)
            m_Select.SetActive(false);
        m_Select = m_Com_None.m_Obj_Select;
        m_Select.SetActive(true);

        if (m_Callback != null)
            m_Callback(data);

        SetVisible(false);
    }
    #endregion

    #region logic

    /// <summary>
    /// Toggles the collector's root GameObject, which holds every widget of this panel.
    /// </summary>
    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }
    /// <summary>
    /// Clears any old highlight, shows the panel and stores uid and callback, then runs two
    /// switches: the first picks _viewType and which fixed buttons show, the second fills the
    /// slots. info is the earlier choice, used only to re-highlight, and may be swapped for the
    /// attack entry below.
    /// </summary>
    public void SetData(string uid, BATTLE_SKILL_OPERATION type,Action<object> _callback,Proto_TechData info)
    {

        // A type not listed in the first switch leaves this at 0, so the slots are filled as in
        // the player view.
        int _viewType = 0;
        if (m_Select != null)
        {
            m_Select.SetActive(false);
            m_Select = null;
        }

        SetVisible(true);
       
        m_Uid = uid;
        m_Callback = _callback;

        m_Type = type;
        switch (m_Type)
        {
            case BATTLE_SKILL_OPERATION.PLAYER:
                _viewType = 0;
                m_Com_None.SetVisible(false);
                m_Com_Attack.SetVisible(false);
                m_Com_Defense.SetVisible(false);
                break;
            case BATTLE_SKILL_OPERATION.PET:
                _viewType = 1;
                m_Com_None.SetVisible(true);
                m_Com_Attack.SetVisible(false);
                m_Com_Defense.SetVisible(false);
                break;
            case BATTLE_SKILL_OPERATION.AUTO_ONE:
                // A unit that CheckRide reports as riding is shown the pet view with only the none
                // button, instead of attack and defense.
                Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.AUTO_SKILL_ONE,uid);
                if (BattleRoleContainer.CheckRide(uid) == true)
                {
                    _viewType = 1;
                    m_Com_None.SetVisible(true);
                    m_Com_Attack.SetVisible(false);
                    m_Com_Defense.SetVisible(false);
                    // Only the local type changes, not m_Type. The final highlight checks of each
                    // view read type, while the auto checks read m_Type. For example, a rider in
                    // AUTO_ONE with info SkillId 170 gets the none highlight through the AUTO_TWO
                    // check in view 1.
                    type = BATTLE_SKILL_OPERATION.AUTO_TWO;
                }
                else
                {
                    // The view comes from GetAutoSkillType; a result other than 0 or 1 matches no
                    // case below, so no slot is filled or cleared.
                    _viewType = Manager<BattleManager>.Instance.GetAutoSkillType(m_Uid, 0);
                    m_Com_None.SetVisible(false);
                    m_Com_Attack.SetVisible(true);
                    m_Com_Defense.SetVisible(true);
                }
                break;
            case BATTLE_SKILL_OPERATION.AUTO_TWO:
                Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.AUTO_SKILL_TWO, uid);
                // Same as AUTO_ONE but reads GetAutoSkillType with 1; 0 shows attack and defense,
                // any other value shows none.
                _viewType = Manager<BattleManager>.Instance.GetAutoSkillType(m_Uid, 1);
                if(_viewType == 0)
                {
                    m_Com_None.SetVisible(false);
                    m_Com_Attack.SetVisible(true);
                    m_Com_Defense.SetVisible(true);
                }
                else
                {
                    m_Com_None.SetVisible(true);
                    m_Com_Attack.SetVisible(false);
                    m_Com_Defense.SetVisible(false);
                }
                break;
        }

        switch (_viewType)
        {
            
            case 0:
                bool _isShow = true;
                Proto_BattleConfig _config = null;

                // For AUTO_ONE the config is fetched only when GetAutoSkillType(uid, 1) returns 0;
                // otherwise _config stays null and the skill list is shown.
                if(m_Type == BATTLE_SKILL_OPERATION.AUTO_ONE)
                {
                    if (Manager<BattleManager>.Instance.GetAutoSkillType(uid, 1) == 0)
                    {
                        _config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 0,1, 0);
                    }
                    if (_config != null && _config.Type == 3)
                    {
                        _isShow = false;
                        // When config Type is 3 the skill list is hidden. A stored choice other
                        // than attack (73) or defense (74) is replaced by the attack entry, sent
                        // with SendBattleConfig(m_Uid, 0, 0) and announced with SHOW_AUTO_UI.
                        if (info != null && info.SkillId != 73 && info.SkillId != 74)
                        {
                            info = new Proto_TechData();
                            info.Use = true;
                            info.TechId = 7300;
                            info.SkillId = 73;
                            info.Memo = "能以普通物理攻击给与打击";
                            info.Name = "攻击";
                            Manager<BattleManager>.Instance.SendBattleConfig(m_Uid, 0, 0);
                            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_AUTO_UI, true);
                        }
                    }
                }
                else if(m_Type == BATTLE_SKILL_OPERATION.AUTO_TWO)
                {
                    // For AUTO_TWO this path applies only when the current account's player has
                    // battlePetID -1, and the fallback is sent with third argument 1 instead of 0.
                    if(PlayerDataHolder.GetPlayerFromUid(BattleDataHolder.CurrentAccount).battlePetID == -1)
                    {
                        _config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 0, 0, 0);
                        if(_config.Type == 3)
                        {   
                            _isShow = false;
                            if (info != null && info.SkillId != 73 && info.SkillId != 74)
                            {
                                info = new Proto_TechData();
                                info.Use = true;
                                info.TechId = 7300;
                                info.SkillId = 73;
                                info.Memo = "能以普通物理攻击给与打击";
                                info.Name = "攻击";
                                Manager<BattleManager>.Instance.SendBattleConfig(m_Uid, 0, 1);
                                Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.SHOW_AUTO_UI, true);
                            }
                        }
                    }
                }

                if (_isShow == true)
                {
                    // Slots map one to one to MagicData keys 0 to 14; keys outside that range are
                    // ignored, and a missing key clears its slot with SetData(null).
                    Dictionary<int, MagicData> _magicInfo = PlayerDataHolder.GetMagicDatasFromUid(uid);
                    for (int i = 0; i < 15; i++)
                    {
                        if (_magicInfo.ContainsKey(i))
                        {
                            // Copies the loop index so each handler captures its own slot;
                            // capturing i directly would leave every handler reading 15 after the
                            // loop ends.
                            int _Index = i;
                            MagicData t_MagicData = _magicInfo[i];
                            m_ComSkills[i].SetData(t_MagicData, null, (_obj) => {

                                if (m_Select != null)
                                    m_Select.SetActive(false);
                                m_Select = m_ComSkills[_Index].m_Obj_Select;
                                m_Select.SetActive(true);

                                m_Callback(_obj);
                            }, false, m_Uid);

                            // The slot's Call runs only when the stored choice's SkillId matches
                            // this skill and its useFlag is 1.
                            if(info != null && t_MagicData.useFlag == 1)
                            {
                                if(info.SkillId == t_MagicData.skillId)
                                {
                                    m_ComSkills[i].Call();
                                }
                            }
                        }
                        else
                        {
                            m_ComSkills[i].SetData(null);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 15; i++)
                    {
                        m_ComSkills[i].SetData(null);
                    }
                }

                // Checks the local type, so a rider switched to AUTO_TWO above also reaches this
                // highlight step.
                if(type == BATTLE_SKILL_OPERATION.AUTO_ONE || type == BATTLE_SKILL_OPERATION.AUTO_TWO)
                {
                    if(info != null && info.SkillId == 73)
                    {
                        if (m_Select != null)
                            m_Select.SetActive(false);
                        m_Select = m_Com_Attack.m_Obj_Select;
                        m_Select.SetActive(true);
                    }
                    else if (info != null && info.SkillId == 74)
                    {
                        if (m_Select != null)
                            m_Select.SetActive(false);
                        m_Select = m_Com_Defense.m_Obj_Select;
                        m_Select.SetActive(true);
                    }
                }
                break;

            case 1:
                // The none button's root is shown only outside the auto modes, overriding the
                // SetVisible(true) from the first switch.
                m_Com_None.collector.gameObject.SetActive(m_Type != BATTLE_SKILL_OPERATION.AUTO_ONE && m_Type != BATTLE_SKILL_OPERATION.AUTO_TWO);
                List<PetData> _petsData = PlayerDataHolder.GetPetDatasFromUid(uid);
                PlayerData _player = PlayerDataHolder.GetPlayerFromUid(uid);
                // battlePetID is used directly as an index into the pet list, so it must be a
                // valid position there for this view.
                PetData _petData = _petsData[(int)_player.battlePetID];
                List<Proto_TechData> _newData = SetPetSkillsData(new List<Proto_TechData>(_petData.data.PetSkills),_petData.data.Tribe);

                // All fifteen slots are hidden first so slots past the pet's skill count stay
                // hidden; _newData must hold at most 15 entries to fit m_ComSkills.
                for (int i = 0; i < 15; i++)
                {
                    m_ComSkills[i].SetVisible(false);
                }

                for (int i = 0; i < _newData.Count; i++)
                {
                    Proto_TechData _data = _newData[i];
                    int _Index = i;
                    // A skill is enabled only when its Fp cost is no more than the pet's Mp; for
                    // example Fp 20 against Mp 15 gives a disabled slot.
                    bool _isEnable = _data.Fp <= _petData.data.Mp;
                    m_ComSkills[i].SetBattlePetSkillData(_data, (_obj) => {

                        // A manual pet choice closes the panel, as OnClickNone does; in the auto
                        // modes the panel stays open.
                        if (m_Type != BATTLE_SKILL_OPERATION.AUTO_ONE && m_Type != BATTLE_SKILL_OPERATION.AUTO_TWO)
                        {
                            SetVisible(false);
                        }

                        if (m_Select != null)
                            m_Select.SetActive(false);
                        m_Select = m_ComSkills[_Index].m_Obj_Select;
                        m_Select.SetActive(true);
                        m_Callback(_obj);
                    }, _isEnable);

                    // Moves the highlight to each slot whose SkillId matches the stored choice, so
                    // the last matching slot keeps it.
                    if(info != null)
                    {
                        if(info.SkillId == _data.SkillId)
                        {
                            if (m_Select != null)
                                m_Select.SetActive(false);
                            m_Select = m_ComSkills[i].m_Obj_Select;
                            m_Select.SetActive(true);
                        }
                    }
                }

                if(type == BATTLE_SKILL_OPERATION.AUTO_TWO && info != null && info.SkillId == 170)
                {
                    if (m_Select != null)
                        m_Select.SetActive(false);
                    m_Select = m_Com_None.m_Obj_Select;
                    m_Select.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Returns a copy of data in which each entry of m_Uid's SolderMagicDataDic with a matching
    /// tribe fills the first skill whose Use is false. For example, [A used, B unused, C unused]
    /// with matches X and Y gives [A, X, Y]. A third match finds no free entry and is dropped.
    /// m_Uid must already be set by SetData.
    /// </summary>
    List<Proto_TechData> SetPetSkillsData(List<Proto_TechData> data,int tribe)
    {
        List<Proto_TechData> _result = new List<Proto_TechData>();
        for(int i = 0; i < data.Count; i++)
        {
            _result.Add(data[i]);
        }
        if (Manager<PetManager>.Instance.SolderMagicDataDic.ContainsKey(m_Uid))
        {
            foreach (var tempMagic in Manager<PetManager>.Instance.SolderMagicDataDic[m_Uid].Values)
            {
                if (tempMagic.tribe == tribe)
                {
                    Proto_TechData _syMagic = new Proto_TechData();
                    _syMagic.SkillId = tempMagic.skillId;
                    _syMagic.Name = tempMagic.name;
                    _syMagic.Memo = tempMagic.memo;
                    _syMagic.Level = tempMagic.level;
                    // Marking the new entry used stops the next matching entry from overwriting
                    // it.
                    _syMagic.Use = true;
                    for(int i = 0; i < _result.Count; i++)
                    {
                        if (_result[i].Use == false)
                        {
                            _result[i] = _syMagic;
                            break;
                        }
                    }
                }
            }
        }
        return _result;
    }
    #endregion
}
