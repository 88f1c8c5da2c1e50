/*
 * Drives the battle command bar for one controllable unit. Each button reports its choice to a
 * callback as an integer code plus an optional payload: 0 auto, 1 escape, 2 item slot, 3 pet
 * index, 4 position, 5 attack, 6 guard, 7 tech data and 8 variant value. SetData binds the unit's
 * uid and callback, shows the bar and picks a suggested skill for the embedded Com_Skill. The
 * skill comes from the unit's leftover battle config, or else its first tech. It becomes plain
 * attack (skill 73) when PlayerActionMagics is set or the equipped weapon does not fit the skill,
 * and it may then be pressed automatically. InitGeneralObjects must run first; ClearGeneralObjects
 * releases the widgets and the callback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using cfg.battle;
using cfg.Skill;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Proto;
using ProtoBuf;

public class Com_PlayerOperation : IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_playeroperation.prefab";

    public ReferenceCollector collector;
    public CustomButton m_Btn_AutoFight;
    public CustomButton m_Btn_More;
    public CustomButton m_Btn_Item;
    public GameObject m_Obj_ItemSelect;
    public CustomButton m_Btn_Pet;
    public CustomButton m_Btn_Position;
    public CustomButton m_Btn_Escape;
    public CustomButton m_Btn_Guard;
    public CustomButton m_Btn_Attack;
    public CustomButton m_Btn_Fairy;
    public GameObject m_Obj_FairySelect;
    public CustomButton m_Btn_Variant;
    public TextMeshProUGUI m_Txt_VariantTitle;
    public GameObject m_Obj_VariantDisable;
    public Com_Skill m_Com_Skill;
    #endregion

    //回调函数
    private Action<int ,object> m_Callback;
    /// <summary>
    /// Uid of the unit being commanded; it keys PlayerActionMagics, the player data lookups and the
    /// panels opened from here, and OnClear resets it to empty.
    /// </summary>
    private string m_Uid;

    /// <summary>
    /// Called at the end of InitGeneralObjects, only after every button field has been bound.
    /// </summary>
    private void OnInit()
    {
        m_Btn_AutoFight.onClick.AddListener(OnClickAuto);
        m_Btn_Escape.onClick.AddListener(OnClickEscape);
        m_Btn_Item.onClick.AddListener(OnClickItem);
        m_Btn_Pet.onClick.AddListener(OnClickPet);
        m_Btn_Position.onClick.AddListener(OnClickPos);
        m_Btn_More.onClick.AddListener(OnClickMore);
        m_Btn_Attack.onClick.AddListener(OnClickAttack);
        m_Btn_Guard.onClick.AddListener(OnClickGuard);
        m_Btn_Fairy.onClick.AddListener(OnClickFairy);
        m_Btn_Variant.onClick.AddListener(OnClickVariant);
    }

    private void OnClear()
    {
        m_Callback = null;
        m_Uid = "";
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var temp = collectorObj.GetComponent<ReferenceCollector>();
        if (temp != null)
            InitGeneralObjects(temp);
    }
    
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var referenceMap = collector.ReferenceMap;
        // Slots 0 to 14 must follow the collector's ReferenceMap order; an object of the wrong
        // type in a slot becomes null through 'as'.
        m_Btn_AutoFight = referenceMap[0] as CustomButton;
        m_Btn_More = referenceMap[1] as CustomButton;
        m_Btn_Item = referenceMap[2] as CustomButton;
        m_Obj_ItemSelect = referenceMap[3] as GameObject;
        m_Btn_Pet = referenceMap[4] as CustomButton;
        m_Btn_Position = referenceMap[5] as CustomButton;
        m_Btn_Escape = referenceMap[6] as CustomButton;
        m_Btn_Guard = referenceMap[7] as CustomButton;
        m_Btn_Attack = referenceMap[8] as CustomButton;
        m_Btn_Fairy = referenceMap[9] as CustomButton;
        m_Obj_FairySelect = referenceMap[10] as GameObject;
        m_Btn_Variant = referenceMap[11] as CustomButton;
        m_Txt_VariantTitle = referenceMap[12] as TextMeshProUGUI;
        m_Obj_VariantDisable = referenceMap[13] as GameObject;
        // Slot 14 holds a nested ExportUI, so the child Com_Skill is created here and bound before
        // OnInit wires the listeners.
        m_Com_Skill = new Com_Skill();
        m_Com_Skill.InitGeneralObjects(referenceMap[14] as ExportUI);
        OnInit();
    }
    
    public void ClearGeneralObjects()
    {
        // OnClear runs first so the callback and uid are cleared while the child component is
        // still reachable, then m_Com_Skill is cleared before it is dropped.
        OnClear();
        collector = null;
        m_Btn_AutoFight = null;
        m_Btn_More = null;
        m_Btn_Item = null;
        m_Obj_ItemSelect = null;
        m_Btn_Pet = null;
        m_Btn_Position = null;
        m_Btn_Escape = null;
        m_Btn_Guard = null;
        m_Btn_Attack = null;
        m_Btn_Fairy = null;
        m_Obj_FairySelect = null;
        m_Btn_Variant = null;
        m_Txt_VariantTitle = null;
        m_Obj_VariantDisable = null;
        m_Com_Skill.ClearGeneralObjects();
        m_Com_Skill = null;
    }

    
    private void OnClickFairy()
    {
        // While PlayerActionMagics is true for this unit, the fairy button does nothing, matching
        // the select marker that SetData shows in that state.
        if (Manager<BattleManager>.Instance.PlayerActionMagics[m_Uid])
            return;
        
        OpenFairy(null);
    }

    public void OpenFairy(Proto_TechData info)
    {
        // The chosen tech comes back through OnTechCallback; a non-null info is passed on to the
        // skill panel along with the uid.
        UIManager.GetUIPanel<BattleSkillPanel>().Open(m_Uid, BATTLE_SKILL_OPERATION.PLAYER,OnTechCallback,info);
    }

    void OnTechCallback(Proto_TechData info)
    {
        SetVisible(false);
        // Source 0 marks a tech picked from the skill panel, while OnClickSkillCallback sets 1 for
        // the quick skill slot, so the receiver can tell the two routes apart.
        info.Source = 0;
        m_Callback?.Invoke(7,info);
    }
    
    private void OnClickGuard()
    {
        SetVisible(false);
        m_Callback?.Invoke(6,null);
    }

    private void OnClickAttack()
    {
        SetVisible(false);
        m_Callback?.Invoke(5,null);
    }

    public void SetVisible(bool flg)
    {
        // Hiding only toggles the root object; the variant button is refreshed only when the bar
        // is shown.
        collector.gameObject.SetActive(flg);
        if (flg)
        {
            var canVariant = BattleDataHolder.CanVariant;
            // CanVariant 0 hides the button. A value of 1 labels it "变身" and any other positive
            // value "还原". A negative value keeps the button shown without updating its label or
            // state.
            m_Btn_Variant.gameObject.SetActive(canVariant != 0);
            if (canVariant > 0)
            {
                m_Txt_VariantTitle.text = (canVariant == 1 ? "变身" : "还原");
                // Once OnClickVariant has set m_HasSendVariantCmd, every later show keeps the
                // button disabled with its overlay until that shared flag is cleared.
                if (BattleDataHolder.m_HasSendVariantCmd)
                {
                    m_Btn_Variant.interactable = false;
                    m_Obj_VariantDisable.SetActive(true);
                }
                else
                {
                    m_Btn_Variant.interactable = true;
                    m_Obj_VariantDisable.SetActive(false);
                }
            }
        }
    }
    
    /// <summary>
    /// flg asks for the suggested skill to be pressed at once; the code below forces it to false
    /// for plain attack substitutions and for skills without the WHO target flag.
    /// </summary>
    public void SetData(string uid,Action<int,object> _callback ,bool flg)
    {
        m_Callback = _callback;
        m_Uid = uid;
        // Both select markers mirror the same PlayerActionMagics flag that blocks the fairy and
        // item buttons.
        m_Obj_FairySelect.SetActive(Manager<BattleManager>.Instance.PlayerActionMagics[uid]);
        m_Obj_ItemSelect.SetActive(Manager<BattleManager>.Instance.PlayerActionMagics[uid]);
        
        SetVisible(true);
        Proto_TechData _battleSkillInfo =null;
        
        //继续执行角色残留的动作
        var accID = BattleRoleContainer.AccountIndexDic[m_Uid];
        // Scans the battle characters for the one whose Index equals this account's index; the
        // loop stops at the first match whether or not an action is resumed.
        for (int i = 0; i < Manager<BattleManager>.Instance.BattleChars.Count; i++)
        {
            var chars = Manager<BattleManager>.Instance.BattleChars[i];
            if (chars.Index == accID)
            {
                if (chars.Battleconfig.Count <= 0)
                    break;
                // Battleconfig is read at index 1 once the player action phase has ended, so that
                // list needs two entries then. With only one entry, nothing is resumed.
                var battleConfigIndex = Manager<BattleManager>.Instance.FightProcessFlag.HasFlag(FightProcessFlag.PlayerActionEnd) ? 1 : 0;
                if (chars.Battleconfig.Count <= battleConfigIndex)
                    break;
                var battleConfig = chars.Battleconfig[ battleConfigIndex];
                // Types 0 to 2 resume as plain attack with TechId and SkillId 73. Type 3 resumes
                // the tech at Techindex inside the magic at Skillindex. Any other type leaves no
                // suggestion.
                switch (battleConfig.Type)
                {
                    case 0:
                    case 1:
                    case 2:
                    {
                        //直接创建一个攻击的指令
                        _battleSkillInfo = new Proto_TechData();
                        _battleSkillInfo.Use = true;
                        _battleSkillInfo.TechId = 73;
                        _battleSkillInfo.SkillId = 73;
                        _battleSkillInfo.Memo = "能以普通物理攻击给与打击";
                        _battleSkillInfo.Name = "攻击";
                        break;
                    }
                    case 3:
                    {
                        _battleSkillInfo = PlayerDataHolder.GetMagicDatasFromUid(m_Uid)[battleConfig.Skillindex].techs[(int)battleConfig.Techindex];
                        break;
                    }
                    default:
                        break;
                }
                break;        
            }
        }

        // When nothing usable was resumed, the unit's first magic slot is tried; its first tech is
        // taken only if the slot's useFlag is 1 and the tech's Use is true.
        if (_battleSkillInfo == null || _battleSkillInfo.Use == false)
        {
            var defaultMagic = PlayerDataHolder.GetMagicDatasFromUid(m_Uid)[0];
            if (defaultMagic != null && defaultMagic.useFlag == 1)
            {
                var defaultTech = defaultMagic.techs[0];
                if (defaultTech != null && defaultTech.Use == true)
                {
                    _battleSkillInfo = defaultTech;
                }
            }
        }
        
        if (_battleSkillInfo != null && _battleSkillInfo.Use == true)
        {
            // With PlayerActionMagics set, only plain attack may be suggested, so any other skill
            // is replaced and auto-press is cancelled.
            if (Manager<BattleManager>.Instance.PlayerActionMagics[uid])
            {
                if (_battleSkillInfo.SkillId != 73)
                {
                    _battleSkillInfo = new Proto_TechData();
                    _battleSkillInfo.Use = true;
                    _battleSkillInfo.TechId = 73;
                    _battleSkillInfo.SkillId = 73;
                    _battleSkillInfo.Memo = "能以普通物理攻击给与打击";
                    _battleSkillInfo.Name = "攻击";
                }
                flg = false;
            }
            
            if (string.IsNullOrEmpty(uid) == false)
            {
                //如果装备栏里的东西不满足技能需要装备的条件，默认是物理攻击
                
                SkillCommConfig comm = Manager<cfg.ConfigManager>.Instance.GetTbCommSkillConfig().GetOrDefault(_battleSkillInfo.SkillId);
                if (comm != null)
                {
                    List<ItemData> playerItems = PlayerDataHolder.GetItemDatasFromUid(uid);
                    // -1 means no usable weapon type in that hand; types of 7 or more are
                    // discarded the same way.
                    var eq1 = -1;
                    var eq2 = -1;
                    if (playerItems[(int)RoleEquipType.EQUIP_LEFT].useFlag == 1)
                    {
                        eq1 = playerItems[(int)RoleEquipType.EQUIP_LEFT].data.Type;
                    }
                    if (playerItems[(int)RoleEquipType.EQUIP_RIGHT].useFlag == 1)
                    {
                        eq2 = playerItems[(int)RoleEquipType.EQUIP_RIGHT].data.Type;
                    }
                    if (eq1 >= 7)
                    {
                        eq1 = -1;
                    }
                    if (eq2 >= 7)
                    {
                        eq2 = -1;
                    }
                    // The left hand's type wins; the right hand's type is used only when the left
                    // has none.
                    if ( eq1 != -1 || eq2 != -1)
                    {
                        if (eq1 == -1)
                        {
                            eq1 = eq2;
                        }
                    }
                    // With no weapon in either hand, bit 7 stands for bare hands, so the mask must
                    // contain 1 << 7 = 128.
                    if (eq1 == -1)
                    {
                        eq1 = 7;
                    }

                    // The skill's SKILLNEEDEQUIP mask needs the bit of the chosen weapon type. For
                    // example, an empty left hand and a right hand of type 3 give eq1 = 3, so bit
                    // 8 is tested: a mask of 8 passes, while a mask of 6 falls back to plain
                    // attack.
                    if ((comm.SKILLNEEDEQUIP & (1 << eq1)) != (1 << eq1))
                    {
                        _battleSkillInfo = new Proto_TechData();
                        _battleSkillInfo.Use = true;
                        _battleSkillInfo.TechId = 73;
                        _battleSkillInfo.SkillId = 73;
                        _battleSkillInfo.Memo = "能以普通物理攻击给与打击";
                        _battleSkillInfo.Name = "攻击";
                        flg = false;
                    }
                }
            }
            
            B_TARGET SkillTAR = (B_TARGET)_battleSkillInfo.Target;

            // Auto-press is kept only for skills whose target flags include WHO.
            if (SkillTAR.HasFlag(B_TARGET.WHO) == false)
                flg = false;
            
            m_Com_Skill.SetVisible(true);
            m_Com_Skill.SetBattleSkillData(_battleSkillInfo, OnClickSkillCallback, true);
            // The skill's own name label is hidden here, so the slot shows only its icon area.
            m_Com_Skill.m_Txt_Name.gameObject.SetActive(false);
            if (flg)
            {
                // Invoking the button runs the same path as a manual tap, so OnClickSkillCallback
                // hides the bar and reports the command.
                m_Com_Skill.Button.onClick.Invoke();
            }
        }
        else
        {
            // With no usable suggestion, the quick skill slot is hidden and only the fixed buttons
            // remain.
            m_Com_Skill.SetVisible(false);
        }
        
    }

    private void OnClickSkillCallback(object _obj)
    {
        var info = (Proto_TechData)_obj;
        info.Source = 1;
        SetVisible(false);
        // Plain attack is reported as code 5, the same as the Attack button; every other skill
        // goes out as code 7 with its data.
        if (info.SkillId == 73)
        {
            m_Callback?.Invoke(5, null);
        }
        else
        {
            m_Callback?.Invoke(7, info);
        }
    }
    
    private void OnClickAuto()
    {
        // In PvP the bar stays visible and only a tip is shown; in every other mode it reports
        // code 0 and hides.
        if (BattleDataHolder.battleModeFlag != BATTLE_TYPE.P_vs_P)
        {
            m_Callback?.Invoke(0,null);
            SetVisible(false);
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("PVP下不允许自动战斗哟", false);
        }
    }

    private void OnClickEscape()
    {
        SetVisible(false);
        m_Callback?.Invoke(1,null);
    }

    private void OnClickItem()
    {
        // Uses the same PlayerActionMagics block as the fairy button, but shows a tip instead of
        // ignoring the tap silently.
        if (Manager<BattleManager>.Instance.PlayerActionMagics[m_Uid])
        {   
            Manager<NotifyManager>.Instance.Tip("当前状态不可打开背包", false);
            return;
        }
            
        OpenItem(null);
    }

    /// <summary>
    /// Opens the bag at a fixed anchor position. A non-null item preselects the slot at its
    /// data.Index, and -1 preselects none.
    /// </summary>
    public void OpenItem(ItemData item)
    {   
        ItemSelectPanel useItemPanel = UIManager.GetUIPanel<ItemSelectPanel>();//背包用的
        var pos = new Vector2(-342.1f,366.7f);
        if (item != null)
        {
            useItemPanel.Open(m_Uid, "", OnItemCallback,OnItemConditionCallback,pos, new Vector2(1,0), new Vector2(1,0), item.data.Index, true, true);
        }
        else
        {
            useItemPanel.Open(m_Uid, "", OnItemCallback, OnItemConditionCallback, pos, new Vector2(1,0), new Vector2(1,0),-1, true, true);
        }
    }

    /// <summary>
    /// Used by the bag as a filter, with the same battle-use check that OnItemCallback repeats when
    /// a slot is chosen.
    /// </summary>
    private bool OnItemConditionCallback(int index)
    {
        List<ItemData> playerItems = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        
        var canUseInBattle = Manager<ItemManager>.Instance.CanUseInBattle(playerItems[index].data,m_Uid);
        return canUseInBattle;
    }
    
    private void OnItemCallback(int index)
    {   
        List<ItemData> playerItems = PlayerDataHolder.GetItemDatasFromUid(m_Uid);

        var canUseInBattle = Manager<ItemManager>.Instance.CanUseInBattle(playerItems[index].data,m_Uid);
        if (canUseInBattle == true)
        {
            SetVisible(false);
            // Slots below 8 are equipment: only the left and right hand slots are reported as code
            // 2, and a usable slot below 8 outside those two hides the bar without sending
            // anything. Bag slots from 8 up are always reported.
            if (index < 8)
            {
                if (index == (int)RoleEquipType.EQUIP_LEFT || index == (int)RoleEquipType.EQUIP_RIGHT)
                {
                    m_Callback?.Invoke(2, index);
                }
            }
            else
            {
                m_Callback?.Invoke(2, index);
            }
        }
        else
        {
            // Which tip appears depends on the slot range: equipment slots below 8 get the
            // cannot-unequip tip, and bag slots the cannot-use tip.
            if (index < 8 )
            {
                Manager<NotifyManager>.Instance.Tip("该装备无法卸下", false);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("该道具无法使用", false);
            }
        }
    }

    private void OnClickPet()
    {
        UIManager.GetUIPanel<BattlePetPanel>().Open(m_Uid, OnPetCallback);
    }

    private void OnPetCallback(int index)
    {
        // Unlike the other commands, choosing a pet leaves the bar visible.
        m_Callback?.Invoke(3, index);
    }
    
    private void OnClickPos()
    {
        SetVisible(false);
        m_Callback?.Invoke(4,null);
    }

    private void OnClickMore()
    {
        // Opens the common panel with argument 1 and sends nothing to the callback.
        UIManager.GetUIPanel<CommonlyPanel>().Open(1);
    }

    private void OnClickVariant()
    {
        // The flag is shared through BattleDataHolder, so later calls to SetVisible keep the
        // button disabled; the current CanVariant value is sent with code 8.
        BattleDataHolder.m_HasSendVariantCmd = true;
        m_Btn_Variant.interactable = false;
        m_Obj_VariantDisable.SetActive(true);
        m_Callback?.Invoke(8,BattleDataHolder.CanVariant);
    }
}
