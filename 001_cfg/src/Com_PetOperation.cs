/*
 * Pet command bar for the pet's battle turn. It has auto-fight, skill-list and more buttons, plus
 * a quick-skill slot (Com_Skill). SetData stores the callback and player uid, shows the bar and
 * picks a skill to preset. It tries the matching pet's first battle config entry first (type 3 is
 * a stored skill index, type 4 is a built-in standby entry) and falls back to the pet's first
 * skill. Results go out through m_Callback: code 0 with the chosen skill, or code 1 with null for
 * auto fight. Every path that reports through m_Callback also hides the bar.
 */
using System;
using UnityEngine;


public class Com_PetOperation : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_petoperation.prefab";

    #region 控件声明
    public ReferenceCollector collector;
    public CustomButton m_Btn_AutoFight;
    public CustomButton m_Btn_Skill;
    public CustomButton m_Btn_More;
    public Com_Skill m_Com_Skill;
    #endregion

    /// <summary>
    /// The first argument is 1 for auto fight and 0 for a chosen skill. The second argument is the
    /// skill, or null for auto fight.
    /// </summary>
    private Action<int, Proto_TechData> m_Callback;
    /// <summary>
    /// Player uid used for the BattleSkillPanel and for the player and pet lookups in SetData.
    /// </summary>
    private String m_Uid;

    #region 系统函数
    private void OnInit()
    {
        m_Btn_AutoFight.onClick.AddListener(OnClickAuto);
        m_Btn_Skill.onClick.AddListener(OnClickSkill);
        m_Btn_More.onClick.AddListener(OnClickMore);
    }

    private void OnClear()
    {
        m_Callback = null;
        this.m_Uid = "";
    }
    #endregion

    #region 虚拟函数
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            InitGeneralObjects(refer);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        this.m_Btn_AutoFight = collector.ReferenceMap[0] as CustomButton;
        this.m_Btn_Skill = collector.ReferenceMap[1] as CustomButton;
        this.m_Btn_More = collector.ReferenceMap[2] as CustomButton;

        m_Com_Skill = new Com_Skill();
        // ReferenceMap[3] must be the ExportUI of the quick-skill slot, after the three buttons at
        // 0–2.
        m_Com_Skill.InitGeneralObjects(collector.ReferenceMap[3] as ExportUI);

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        //Clear obj
        this.m_Btn_AutoFight = null;
        this.m_Btn_Skill = null;
        this.m_Btn_More = null;
        m_Com_Skill.ClearGeneralObjects();
        this.m_Com_Skill = null;
    }
    #endregion

    #region 按钮函数
    private void OnClickMore()
    {
        UIManager.GetUIPanel<CommonlyPanel>().Open(1);
    }

    private void OnClickAuto()
    {
        // Auto fight is refused in PvP with a tip. In that case the bar stays open and no callback
        // is made.
        if (BattleDataHolder.battleModeFlag != BATTLE_TYPE.P_vs_P)
        {
            m_Callback?.Invoke(1, null);
            SetVisible(false);
        }
        else
        {
            Manager<NotifyManager>.Instance.Tip("PVP下不允许自动战斗哟");
        }
    }
    private void OnClickSkill()
    {
        OpenTech(null);
    }
    #endregion

    public void OpenTech(Proto_TechData info)
    {
        // BattleSkillPanel returns the pick to OnTechCallback. info is passed as the panel's last
        // argument and is null when opened from the skill button.
        UIManager.GetUIPanel<BattleSkillPanel>().Open(m_Uid, BATTLE_SKILL_OPERATION.PET, OnTechCallback, info);
    }

    private void OnTechCallback(Proto_TechData info)
    {
        // The skill is marked as coming from the panel (Source 0) only after m_Callback has run.
        // OnClickSkillCallback, by contrast, sets Source 1 before invoking.
        m_Callback?.Invoke(0, info);
        info.Source = 0;
        SetVisible(false);
    }

    /// <summary>
    /// 宠物第一回合操作面板传入技能信息或跳转技能
    /// 宠物技能 -> 仙术面板 -> 宠物技能
    /// 添加跳过指令
    /// </summary>
    public void SetData(Action<int, Proto_TechData> _callback,String uid,bool flg)
    {
        m_Uid = uid;
        m_Callback = _callback;
        SetVisible(true);
        Proto_TechData info = null;
        int petIndex = Manager<BattleManager>.Instance.GetBattlePetIndex(false);
        foreach (var v in Manager<BattleManager>.Instance.BattleChars)
        {  //查找对应的宠物技能
            // Only the first BattleChars entry whose Index matches is looked at, and only its
            // first Battleconfig. The loop breaks there either way.
            if (v.Index == petIndex)
            {
                if(v.Battleconfig.Count <= 0)
                    break;
                
                var config = v.Battleconfig[0];
                // Type 3 reads the skill at Techindex from the pet chosen by battlePetID. If that
                // skill is missing or unusable, the first-skill fallback below takes over.
                if (config.Type == 3)
                {
                    var roleInfo = PlayerDataHolder.GetPlayerFromUid(m_Uid);
                    var data = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[(int) roleInfo.battlePetID].data.PetSkills[config.Techindex];
                    if (data == null || !data.Use)
                    {
                        break;
                    }

                    info = data;
                }
                else if (config.Type == 4)
                {
                    // Type 4 builds a standby entry with TechId and Index -1 that is not taken
                    // from the pet's skill list. Any other type leaves info null.
                    info = new Proto_TechData();
                    info.Use = true;
                    info.TechId = -1;
                    info.SkillId = 170;
                    info.Index = -1;
                    info.Memo = "什么都不做";
                    info.Name = "待机";
                }
                break;
            }
        }
        // Fallback: the pet's first skill slot, used only if it exists and is usable.
        if (info == null || !info.Use)
        { //查找第一个可用宠物技能
           var roleInfo = PlayerDataHolder.GetPlayerFromUid(m_Uid);
           var data = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[(int) roleInfo.battlePetID].data.PetSkills[0];
           if (data != null && data.Use)
           {
               info = data;
           }
        }

        // flag is true only when the quick slot has been clicked automatically below.
        bool flag = false;
        if (info != null && info.Use)
        { //显示宠物技能
            m_Com_Skill.SetVisible(true);
            m_Com_Skill.SetData(info, OnClickSkillCallback, -1);
            m_Com_Skill.m_Txt_Name.gameObject.SetActive(false);
            // With flg set and a skill that has the WHO target flag, a click on the quick slot is
            // simulated so target selection opens at once.
            if (flg)
            {
                var targetWho = (B_TARGET) info.Target;
                if (targetWho.HasFlag(B_TARGET.WHO))
                {  //有技能则检查是否有点选目标 是则自动跳转到目标选择
                    m_Com_Skill.Button.onClick.Invoke();
                    flag = true;
                }
            }
        }

        // The quick slot stays visible only when it was clicked automatically. Otherwise, even
        // when a usable skill was found, it is hidden and the skill panel opens one frame later
        // with no preset skill.
        if (!flag)
        {
            m_Com_Skill.SetVisible(false);
            CommonUtils.DelayFrameDoAction(1, () => 
            {
                OpenTech(null);
            });
        }
    }

    #region 快捷技能回调
    private void OnClickSkillCallback(object _obj)
    {
        // Source 1 marks a pick made through the quick slot. It is set before the callback sees
        // the skill.
        var info = (Proto_TechData)_obj;
        info.Source = 1;
        m_Callback?.Invoke(0, info);
        SetVisible(false);
    }
    #endregion

    /// <summary>
    /// Shows or hides the whole bar through the collector's root GameObject.
    /// </summary>
    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

}
