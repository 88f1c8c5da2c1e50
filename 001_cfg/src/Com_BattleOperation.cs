/*
 * Drives the battle operation area of the battle panel. It binds child panels from the prefab's
 * ReferenceCollector (skill list, player, pet, auto-fight and countdown) and subscribes to
 * BattleManager battle events and EventCenter screen effects. It then switches which child panel
 * is visible as those events arrive. Choices made in the child panels come back through callbacks,
 * which turn them into BattleManager event dispatches tagged with the uid stored by SetData.
 * InitGeneralObjects must run first, SetData before any operation events, and ClearGeneralObjects
 * last.
 */
using Hotfix;
using Hotfix.Core;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Com_BattleOperation : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battleoperation.prefab";

    #region Main
    public ReferenceCollector collector;
    public GameObject m_Obj_Attr;
    public CustomButton m_Btn_Attr;
    public Com_UseSkill m_Com_UseSkill;
    public Com_PlayerOperation m_Com_PlayerOperation;
    public Com_PetOperation m_Com_PetOperation;
    public Com_BattleAutoFight m_Com_BattleAutoFight;
    public Com_BattleCountDown m_Com_BattleCountDown;
    #endregion
    
    /// <summary>
    /// Uid of the player currently being operated, set only by SetData. It is passed to the player
    /// and pet panels and used to look up that player's items and record, so until SetData runs
    /// these calls receive null.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Handles returned by the two Add calls, kept so OnClear removes exactly these listeners from
    /// BattleManager.OnEvent and EventCenter.ScreenEffect.
    /// </summary>
    private MEventHandle m_Event;
    private MEventHandle m_Event1;

    /// <summary>
    /// Called at the end of InitGeneralObjects, after m_Btn_Attr is bound; run any earlier, the
    /// AddListener call would hit a null button.
    /// </summary>
    void OnInit()
    {
        m_Event = Manager<BattleManager>.Instance.OnEvent.Add(OnEvent);
        m_Btn_Attr.onClick.AddListener(OnClickAttr);
        m_Event1 = SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent);
    }
    /// <summary>
    /// Runs first inside ClearGeneralObjects, so no battle or screen event reaches the handlers
    /// after the child panels below have been cleared and nulled.
    /// </summary>
    void OnClear()
    {
        Manager<BattleManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;

        SingletonExt<EventCenter>.Instance.ScreenEffect.Remove(m_Event1);
        m_Event1 = null;
    }
    #region ExtraUIBind
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// ReferenceMap slots are positional: 0 is the attribute object, 1 the attribute button, and 2
    /// to 6 are nested exports, each wrapped in a new child component. Reordering the prefab's
    /// references shifts every slot. An as-cast that misses yields null rather than throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var _arr = collector.ReferenceMap;
        m_Obj_Attr = _arr[0] as GameObject;
        m_Btn_Attr = _arr[1] as CustomButton;

        m_Com_UseSkill = new Com_UseSkill();
        m_Com_UseSkill.InitGeneralObjects(_arr[2] as ExportUI);

        m_Com_PlayerOperation = new Com_PlayerOperation();
        m_Com_PlayerOperation.InitGeneralObjects(_arr[3] as ExportUI);

        m_Com_PetOperation = new Com_PetOperation();
        m_Com_PetOperation.InitGeneralObjects(_arr[4] as ExportUI);

        m_Com_BattleAutoFight = new Com_BattleAutoFight();
        m_Com_BattleAutoFight.InitGeneralObjects(_arr[5] as ExportUI);

        m_Com_BattleCountDown = new Com_BattleCountDown();
        m_Com_BattleCountDown.InitGeneralObjects(_arr[6] as ExportUI);

        OnInit();
    }

    /// <summary>
    /// Releases every child panel this binding created, then drops the reference so a later
    /// InitGeneralObjects builds fresh ones.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;
        this.m_Obj_Attr = null;
        this.m_Btn_Attr = null;

        m_Com_UseSkill.ClearGeneralObjects();
        m_Com_UseSkill = null;

        m_Com_PlayerOperation.ClearGeneralObjects();
        m_Com_PlayerOperation = null;

        m_Com_PetOperation.ClearGeneralObjects();
        m_Com_PetOperation = null;

        m_Com_BattleAutoFight.ClearGeneralObjects();
        m_Com_BattleAutoFight = null;

        m_Com_BattleCountDown.ClearGeneralObjects();
        m_Com_BattleCountDown = null;
    }
    #endregion

    #region Event
    /// <summary>
    /// BATTLE_ENTER_BACK hides only the attribute button, which returns on the next ROUND event.
    /// BATTLE_OUT_FRONT hides all five child panels but leaves the button alone. Any other effect
    /// type changes nothing.
    /// </summary>
    void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        switch (type)
        {
            case SCREEN_EFFECT_TYPE.BATTLE_ENTER_BACK:
                m_Btn_Attr.gameObject.SetActive(false);
                break;
            case SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT:
                m_Com_UseSkill.SetVisible(false);
                m_Com_PlayerOperation.SetVisible(false);
                m_Com_PetOperation.SetVisible(false);
                m_Com_BattleCountDown.SetVisible(false);
                m_Com_BattleAutoFight.SetVisible(false);
                break;
        }

    }
    /// <summary>
    /// Maps BattleManager events to panel visibility. The payload type depends on the event, and
    /// each cast or unboxing throws if the sender passes another type. Events this class dispatches
    /// itself, such as AUTO_OPERATION, match no case and fall through.
    /// </summary>
    void OnEvent(BATTLE_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case BATTLE_TYPE_EVENT.BATTLE_RUN:
                {
                    // Only a true payload hides the panels. False changes nothing, and the
                    // auto-fight panel keeps its state in both cases.
                    var run = (bool)_obj;
                    if (run)
                    {
                        m_Com_UseSkill.SetVisible(false);
                        m_Com_BattleCountDown.SetVisible(false);
                        m_Com_PetOperation.SetVisible(false);
                        m_Com_PlayerOperation.SetVisible(false);
                    }
                    break;
                }
            case BATTLE_TYPE_EVENT.SHOW_PLAYER_UI:
                {
                    // With false, only the skill and player panels are hidden and the pet and auto
                    // panels keep their state. With true, the player panel is refilled for m_Uid
                    // and the other two are hidden.
                    var flg = (bool)_obj;
                    m_Com_UseSkill.SetVisible(false);
                    m_Com_PlayerOperation.SetVisible(flg);
                    if (flg)
                    {
                        m_Com_PlayerOperation.SetData(m_Uid, OnPlayerOperaionCallback, false);
                        m_Com_PetOperation.SetVisible(false);
                        m_Com_BattleAutoFight.SetVisible(false);
                    }
                    break;
                }
            case BATTLE_TYPE_EVENT.SHOW_SKILL_PET:
                {
                    // The return callback given here decides which operation panel reappears when
                    // the skill list closes: the pet panel for this event, the player panel for
                    // SHOW_SKILL_PLAYER and SHOW_SKILL_ITEM.
                    m_Com_UseSkill.SetData(OnReturnPetTechCallback, (Proto_TechData)_obj);
                    break;
                }
            case BATTLE_TYPE_EVENT.SHOW_PET_UI:
                {
                    m_Com_UseSkill.SetVisible(false);
                    m_Com_PlayerOperation.SetVisible(false);
                    m_Com_PetOperation.SetData(OnPetOperationCallback, m_Uid, false);
                    m_Com_BattleAutoFight.SetVisible(false);
                    break;
                }
            case BATTLE_TYPE_EVENT.SHOW_SKILL_ITEM:
                {
                    m_Com_UseSkill.SetData(OnUseItemCallback, (ItemData)_obj);
                    break;
                }
            case BATTLE_TYPE_EVENT.SHOW_SKILL_PLAYER:
                {
                    m_Com_UseSkill.SetData(OnReturnPlayerTechCallback, (Proto_TechData)_obj);
                    break;
                }
            case BATTLE_TYPE_EVENT.SHOW_AUTO_UI:
                {
                    SetAutoBattle((bool)_obj);
                    break;
                }
            case BATTLE_TYPE_EVENT.ROUND:
                {
                    // Brings back the attribute button that BATTLE_ENTER_BACK hid.
                    m_Btn_Attr.gameObject.SetActive(true);
                    break;
                }
        }
    }
    #endregion

    #region UIEvent
    /// <summary>
    /// Type 0 forwards the chosen tech as the pet's action. Every other type value is treated as a
    /// request for auto battle.
    /// </summary>
    private void OnPetOperationCallback(int type, Proto_TechData info)
    {
        if (type == 0)
        {
            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_PET_TECH_OPERATION, info);
        }
        else
        {
            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.AUTO_OPERATION, true);
        }
    }
    /// <summary>
    /// Rebuilds the player panel for m_Uid, hides the other panels and opens the item view on the
    /// item the skill list returned.
    /// </summary>
    private void OnUseItemCallback(object _obj)
    {
        m_Com_UseSkill.SetVisible(false);
        m_Com_PlayerOperation.SetData(m_Uid, OnPlayerOperaionCallback, false);
        m_Com_PetOperation.SetVisible(false);
        m_Com_BattleAutoFight.SetVisible(false);
        m_Com_PlayerOperation.OpenItem((ItemData)_obj);

    }
    /// <summary>
    /// When on, only the auto panel shows. When off and BattleManager.CmdRunningFlag is set, the
    /// auto panel stays visible but both skill widgets and labels are hidden. Otherwise the auto
    /// panel is hidden as well.
    /// </summary>
    void SetAutoBattle(bool flg)
    {
        if (flg)
        {
            m_Com_UseSkill.SetVisible(false);
            m_Com_PlayerOperation.SetVisible(false);
            m_Com_PetOperation.SetVisible(false);
            m_Com_BattleAutoFight.SetVisible(true);
        }
        else
        {
            
            if (Manager<BattleManager>.Instance.CmdRunningFlag)
            {
                m_Com_BattleAutoFight.SetVisible(true);
                m_Com_BattleAutoFight.m_Com_Skill1.SetVisible(false);
                m_Com_BattleAutoFight.m_Com_Skill2.SetVisible(false);
                m_Com_BattleAutoFight.m_Txt_Skill1.gameObject.SetActive(false);
                m_Com_BattleAutoFight.m_Txt_Skill2.gameObject.SetActive(false);

            }
            else
            {
                m_Com_BattleAutoFight.SetVisible(false);
            }
        }
    }
    /// <summary>
    /// Turns the player panel's numeric action code into a battle event: 0 auto, 1 escape, 2 item,
    /// 3 pet, 4 position, 5 attack, 6 guard, 7 tech, 8 variant. Any other code is ignored.
    /// </summary>
    private void OnPlayerOperaionCallback(int type, object _obj)
    {
        switch (type)
        {
            case 0:
                {
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.AUTO_OPERATION, true);

                    break;
                }
            case 1:
                {
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_ESCAPE_OPERATION, null);

                    break;
                }
            case 2:
                // The payload is an index into the item list of the player with m_Uid. For
                // example, 2 dispatches the third item.
                List<ItemData> items = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
                int idx = (int)_obj;
                Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_ITEM_OPERATION, items[idx]);
                break;
            case 3:
                {
                    // A value of -1 sends PLAYER_PET_BACK_OPERATION, but only when the player
                    // record's battlePetID is not -1. Any other value is passed on as the
                    // PLAYER_PET_OUT_OPERATION payload. The player panel is hidden only when an
                    // event is actually sent.
                    if ((int)_obj == -1)
                    {
                        var proto = PlayerDataHolder.GetPlayerFromUid(m_Uid);
                        if (proto.battlePetID != -1)
                        {
                            m_Com_PlayerOperation.SetVisible(false);
                            Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_PET_BACK_OPERATION, null);
                        }
                    }
                    else
                    {
                        m_Com_PlayerOperation.SetVisible(false);
                        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_PET_OUT_OPERATION, _obj);
                    }

                    break;
                }
            case 4:
                {
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_POS_OPERATION, null);
                    break;
                }
            case 5:
                {
                    // Builds a fresh tech for the plain attack, with TechId and SkillId 73 and Use
                    // set. Because OnReturnPlayerTechCallback skips SkillId 73, this tech is never
                    // reopened there.
                    Proto_TechData common = new Proto_TechData();
                    common.Use = true;
                    common.TechId = 73;
                    common.SkillId = 73;
                    common.Memo = "能以普通物理攻击给与打击";
                    common.Name = "攻击";
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_ATTACK_OPERATION, common);
                    break;
                }
            case 6:
                {
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_GUARD_OPERATION, null);
                    break;
                }
            case 7:
                {
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_TECH_OPERATION, (Proto_TechData)_obj);
                    break;
                }
            case 8:
                {
                    Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.PLAYER_VARIANT_OPERATION, _obj);
                    break;
                }
        }
    }
    /// <summary>
    /// Restores the pet panel after the skill list closes. The returned tech is reopened only when
    /// it is non-null, Use is set and Source is 0.
    /// </summary>
    private void OnReturnPetTechCallback(object _obj)
    {
        var tech = (Proto_TechData)_obj;
        m_Com_UseSkill.SetVisible(false);
        m_Com_PlayerOperation.SetVisible(false);
        m_Com_PetOperation.SetData(OnPetOperationCallback, m_Uid, false);
        if (tech != null)
        {
            if (tech.Use && tech.Source == 0)
                m_Com_PetOperation.OpenTech(tech);
        }
        m_Com_BattleAutoFight.SetVisible(false);
    }
    /// <summary>
    /// The player-side counterpart of OnReturnPetTechCallback. Reopening here needs a SkillId other
    /// than 73, the attack built in case 5, plus Source 0; Use is not checked.
    /// </summary>
    private void OnReturnPlayerTechCallback(object _obj)
    {
        var tech = (Proto_TechData)_obj;
        m_Com_UseSkill.SetVisible(false);
        m_Com_PlayerOperation.SetData(m_Uid, OnPlayerOperaionCallback, false);
        if (tech != null)
        {
            if (tech.SkillId != 73 && tech.Source == 0)
                m_Com_PlayerOperation.OpenFairy(tech);
        }
        m_Com_PetOperation.SetVisible(false);
        m_Com_BattleAutoFight.SetVisible(false);
    }

    /// <summary>
    /// Opens the BattleTipPanel that UIManager returns for this type.
    /// </summary>
    private void OnClickAttr()
    {
        var panel = UIManager.GetUIPanel<BattleTipPanel>();
        panel.Open();
    }
    #endregion

    public void SetEnabled(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    /// <summary>
    /// Entry point for each operated player. It stores the uid the callbacks rely on, shows the
    /// root, and hides the skill, player and pet panels, leaving the auto and countdown panels as
    /// they were.
    /// </summary>
    public void SetData(string uid)
    {
        m_Uid = uid;
        SetEnabled(true);
        m_Com_UseSkill.SetVisible(false);
        m_Com_PlayerOperation.SetVisible(false);
        m_Com_PetOperation.SetVisible(false);
    }
}
