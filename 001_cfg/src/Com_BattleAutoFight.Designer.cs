using Hotfix;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using Hotfix.Core;
using DG.Tweening;
using TMPro;

public class Com_BattleAutoFight : IUIGeneral
{
	// 预设相对路径
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_battleautofight.prefab";

    // 控制器
    public ReferenceCollector collector;

    ///<summary> 
    ///自动；回合技能 男
    ///</summary>
    public Com_Skill m_Com_Skill1;

    ///<summary> 
    ///自动；回合技能 女
    ///</summary>
    public Com_Skill m_Com_Skill2;

    ///<summary> 
    ///自动；回合技能名称 男
    ///</summary>
    public TextMeshProUGUI m_Txt_Skill1;

    ///<summary> 
    ///自动；回合技能名称 女
    ///</summary>
    public TextMeshProUGUI m_Txt_Skill2;

    ///<summary> 
    ///自动；倒计时
    ///</summary>
    public TextMeshProUGUI m_Txt_Time;

    ///<summary> 
    ///自动；魔池
    ///</summary>
    public CustomButton m_Btn_MagicPond;

    ///<summary> 
    ///自动；新药制造按钮
    ///</summary>
    public CustomButton m_Btn_Manufacture;

    ///<summary> 
    ///自动；图鉴功能
    ///</summary>
    public CustomButton m_Btn_Collection;

    ///<summary> 
    ///自动；新系统设置
    ///</summary>
    public CustomButton m_Btn_Setup;

    ///<summary> 
    ///自动；自动；背包按钮
    ///</summary>
    public CustomButton m_Btn_Item;

    ///<summary> 
    ///自动；操作更多；
    ///</summary>
    public CustomButton m_Btn_More;

    ///<summary> 
    ///自动；自动；
    ///</summary>
    public CustomButton m_Btn_Auto;

	MEventHandle m_Event;

    Com_Skill[] m_ComSkills;

    GameObject m_Select;

    const int DEFAULT_TYPE_VALUE = 0;

    const int PET_TYPE_VALUE = 1;

    // 当前战斗角色是否处于骑宠状态
    bool isRiding;

    #region 基础

    void OnInit()
    {
        m_ComSkills = new Com_Skill[2];

        m_ComSkills[0] = m_Com_Skill1;
        m_ComSkills[1] = m_Com_Skill2;
        m_Event = Manager<BattleManager>.Instance.OnEvent.Add(OnEvent);

        m_Btn_Auto.onClick.AddListener(OnClickAuto);
        m_Btn_More.onClick.AddListener(OnClickMore);

        m_Com_Skill1.Button.onClick.AddListener(OnClickSkill1);
        m_Com_Skill2.Button.onClick.AddListener(OnClickSkill2);

        m_Btn_Item.onClick.AddListener(OnClickItem);
        m_Btn_Setup.onClick.AddListener(OnClickSetup);
        m_Btn_Collection.onClick.AddListener(OnClickCollection);
        m_Btn_Manufacture.onClick.AddListener(OnClickManufacture);
        m_Btn_MagicPond.onClick.AddListener(OnClickMagicPond);
    }

    void OnClear()
    {
        Manager<BattleManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;
        isRiding = false;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 界面初始化时执行一次
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

    /// <summary>
    /// 界面初始化时执行一次
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        
        {
            // 自动；回合技能 男
            ExportUI temp = objs[0] as ExportUI; // 引导构造函数
            m_Com_Skill1 = new Com_Skill();
            m_Com_Skill1.InitGeneralObjects(temp); // 调用引导的初始化函数
        }
        {
            // 自动；回合技能 女
            ExportUI temp = objs[1] as ExportUI; // 引导构造函数
            m_Com_Skill2 = new Com_Skill();
            m_Com_Skill2.InitGeneralObjects(temp); // 调用引导的初始化函数
        }
        m_Txt_Skill1 = objs[2] as TextMeshProUGUI;
        m_Txt_Skill2 = objs[3] as TextMeshProUGUI;
        m_Txt_Time = objs[4] as TextMeshProUGUI;
        m_Btn_MagicPond = objs[5] as CustomButton;
        m_Btn_Manufacture = objs[6] as CustomButton;
        m_Btn_Collection = objs[7] as CustomButton;
        m_Btn_Setup = objs[8] as CustomButton;
        m_Btn_Item = objs[9] as CustomButton;
        m_Btn_More = objs[10] as CustomButton;
        m_Btn_Auto = objs[11] as CustomButton;
        OnInit();
    }

    /// <summary>
    /// 界面销毁时执行一次
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Com_Skill1.ClearGeneralObjects();
        m_Com_Skill1 = null;
        m_Com_Skill2.ClearGeneralObjects();
        m_Com_Skill2 = null;
        m_Txt_Skill1= null;
        m_Txt_Skill2= null;
        m_Txt_Time= null;
        m_Btn_MagicPond= null;
        m_Btn_Manufacture= null;
        m_Btn_Collection= null;
        m_Btn_Setup= null;
        m_Btn_Item= null;
        m_Btn_More= null;
        m_Btn_Auto= null;
    }

    #endregion

    #region 事件

    void OnClickItem()
    {
        UIManager.GetUIPanel<BackPackPanel>().Open();
    }

    void OnClickSetup()
    {
        UIManager.GetUIPanel<SystemSettingPanel>().Open(PlayerDataHolder.SelectPlayerUid);
    }

    void OnClickCollection()
    {
        Manager<CollectionManager>.Instance.Open(PlayerDataHolder.SelectPlayerUid);
    }

    void OnClickManufacture()
    {
        Manager<MakeManager>.Instance.Open(-1);
    }

    void OnClickMagicPond()
    {
        Manager<RoleManager>.Instance.OpenHpMpPool(PlayerDataHolder.SelectPlayerUid);
    }

    void OnEvent(BATTLE_TYPE_EVENT type, object _obj)
    {
        switch(type)
        {
            case BATTLE_TYPE_EVENT.SELECT_SKILL_CLOSE:
                if (m_Select != null)
                {
                    m_Select.SetActive(false);
                }
                m_Select = null;
                break;
            case BATTLE_TYPE_EVENT.AUTO_COUNTDOWN_UI:
                int count1 = (int)_obj;
                if (count1 == 0)
                {
                    m_Txt_Time.gameObject.SetActive(false);
                }
                else
                {
                    m_Txt_Time.gameObject.SetActive(true);
                    m_Txt_Time.text = count1.ToString();
                }
                break;
            case BATTLE_TYPE_EVENT.SHOW_AUTO_UI:
                bool show = (bool)_obj;
                if (show)
                {
                    RefreshSkill();
                    m_Btn_Auto.Title.text = "取消";
                }
                break;
            case BATTLE_TYPE_EVENT.SETTING_AUTO_SWITCH:
                RefreshSkill();
                break;
            case BATTLE_TYPE_EVENT.AUTO_CHANGE_ATTACK:
                Proto_TechData result = _obj as Proto_TechData;
                OnSkill2Callback(result);
                break;
            case BATTLE_TYPE_EVENT.BATTLE_RUN:
                bool isShow = (bool)_obj;
                if (isShow)
                {
                    SetVisible(isShow);
                    m_Btn_Auto.Title.text = Manager<BattleManager>.Instance.IsAutoBattle ? "取消" : "自动";
                }
                else
                {
                    SetVisible(Manager<BattleManager>.Instance.IsAutoBattle);
                }
                m_Com_Skill1.SetVisible(Manager<BattleManager>.Instance.IsAutoBattle);
                m_Com_Skill2.SetVisible(Manager<BattleManager>.Instance.IsAutoBattle);
                m_Txt_Skill1.gameObject.SetActive(Manager<BattleManager>.Instance.IsAutoBattle);
                m_Txt_Skill2.gameObject.SetActive(Manager<BattleManager>.Instance.IsAutoBattle);
                break;
        }
    }

    #region 自动战斗

    string GetUid()
    {
        string uid = Manager<BattleManager>.Instance.AutoUid;
        if (string.IsNullOrEmpty(uid))
        {
            uid = PlayerDataHolder.MainPlayerUid;
        }
        bool isMain = Manager<TeamManager>.Instance.IsMulti(uid);
        bool isTeamUid = Manager<TeamManager>.Instance.IsTeam(uid);
        if (!isMain || !isTeamUid)
        {
            uid = PlayerDataHolder.MainPlayerUid;
        }
        Manager<BattleManager>.Instance.AutoUid = uid;
        return uid;
    }

    /// <summary>
    /// 刷新技能图标界面
    /// </summary>
    void RefreshSkill()
    {
        string uid = GetUid();
        PlayerData pd = PlayerDataHolder.GetPlayerFromUid(uid);
        isRiding = BattleRoleContainer.CheckRide(uid);
        m_Txt_Skill1.gameObject.SetActive(true);
        m_Txt_Skill2.gameObject.SetActive(true);
        if (!isRiding)
        {
            Proto_BattleConfig config = Manager<BattleManager>.Instance.GetAutoConfig(uid, DEFAULT_TYPE_VALUE, 0, DEFAULT_TYPE_VALUE);
            Proto_TechData info = Manager<BattleManager>.Instance.GetSkill(uid, DEFAULT_TYPE_VALUE, DEFAULT_TYPE_VALUE, config);
            if (pd.battlePetID > -1) 
            {
                m_Txt_Skill1.text = "人物";
                m_Txt_Skill2.text = "宠物";
            }
            else
            {
                m_Txt_Skill1.text = "一动";
                m_Txt_Skill2.text = "二动";
            }
            if (info != null && info.Use)
            {
                m_ComSkills[0].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[0].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[0].Add(null);
            }
            int autoSkillType = Manager<BattleManager>.Instance.GetAutoSkillType(uid, 1);
            if (autoSkillType == DEFAULT_TYPE_VALUE)
            {
                config = Manager<BattleManager>.Instance.GetAutoConfig(uid, DEFAULT_TYPE_VALUE, 1, DEFAULT_TYPE_VALUE);
                info = Manager<BattleManager>.Instance.GetSkill(uid, 1, DEFAULT_TYPE_VALUE , config);
            }
            else
            {
                config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, pd.battlePetID, 0);
                info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 1, config);
            }
            if (info != null && info.Use)
            {
                m_ComSkills[1].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[1].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[1].Add(null);
            }
        }
        else
        {
            m_Txt_Skill1.text = "一动";
            m_Txt_Skill2.text = "二动";
            Proto_BattleConfig config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, pd.battlePetID, 0);
            Proto_TechData info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 1, config);
            if (info != null && info.Use)
            {
                m_ComSkills[0].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[0].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[0].Add(null);
            }
            config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, pd.battlePetID, isRiding ? PET_TYPE_VALUE : DEFAULT_TYPE_VALUE);
            info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 1, config);
            if (info != null && info.Use)
            {
                m_ComSkills[1].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[1].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[1].Add(null);
            }
        }
    }

    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    void OnClickAuto()
    {
        if(BattleDataHolder.battleModeFlag == BATTLE_TYPE.P_vs_P)
        {
            Manager<NotifyManager>.Instance.Tip("PVP下不允许自动战斗哟", false);
            return;
        }
        if (Manager<BattleManager>.Instance.IsAutoBattle)
        {
            if (Manager<BattleManager>.Instance.CmdRunningFlag)
            {
                Manager<NotifyManager>.Instance.Tip("下回合进入手动操作", false);
            }
            m_Btn_Auto.Title.text = "自动";
        }
        else
        {
            m_Btn_Auto.Title.text = "取消";
        }
        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.AUTO_OPERATION, !Manager<BattleManager>.Instance.IsAutoBattle);
    }

    void OnClickMore()
    {
        UIManager.GetUIPanel<CommonlyPanel>().Open(CommonlyPanelShowWay.Common);
    }

    void OnClickSkill1()
    {
		string uid = GetUid();
        UIManager.GetUIPanel<BattleSkillPanel>().Open(uid, BATTLE_SKILL_OPERATION.AUTO_ONE, (Proto_TechData info) =>
        {
			OnSkill1Callback(info);
        }, m_Com_Skill1.GetTechData());
        if (m_Select != null)
        {
            m_Select.SetActive(false);
        }
        m_Select = m_Com_Skill1.m_Obj_Select;
        m_Select.SetActive(true);
    }

    void OnSkill1Callback(Proto_TechData info)
    {
        string uid = GetUid();
        if (!BattleRoleContainer.CheckRide(uid))
        {
            bool isFind = false;
            Google.Protobuf.Collections.RepeatedField<Proto_BattleConfig> configs = Manager<BattleManager>.Instance.PlayerAutoConfigs[uid].Config;
            Dictionary<int, MagicData> magicDict = PlayerDataHolder.GetMagicDatasFromUid(uid);
            for (int i = 0; i < magicDict.Count; i++)
            {
                if (magicDict[i].skillId == info.SkillId)
                {
                    configs[DEFAULT_TYPE_VALUE].Type = 3;
                    configs[DEFAULT_TYPE_VALUE].Skillindex = i;
                    configs[DEFAULT_TYPE_VALUE].Techindex = info.Index;
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                if (info.SkillId == 73)
                {
                    configs[DEFAULT_TYPE_VALUE].Type = 1;
                    configs[DEFAULT_TYPE_VALUE].Skillindex = 0;
                    configs[DEFAULT_TYPE_VALUE].Techindex = 0;
                }
                else if (info.SkillId == 74)
                {
                    configs[DEFAULT_TYPE_VALUE].Type = 2;
                    configs[DEFAULT_TYPE_VALUE].Skillindex = 0;
                    configs[DEFAULT_TYPE_VALUE].Techindex = 0;
                }
            }
            Manager<BattleManager>.Instance.SendBattleConfig(uid, DEFAULT_TYPE_VALUE, DEFAULT_TYPE_VALUE);
            info = Manager<BattleManager>.Instance.GetSkill(uid, 1, DEFAULT_TYPE_VALUE, configs[DEFAULT_TYPE_VALUE]);
            if (info != null && info.Use)
            {
                m_ComSkills[0].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[0].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[0].Add(null);
            }
        }
        else
        {
            bool isFind = false;
            short battlePetID = PlayerDataHolder.GetPlayerFromUid(uid).battlePetID;
            PetData pd = PlayerDataHolder.GetPetDatasFromUid(uid)[battlePetID];
            Proto_BattleConfig config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, battlePetID, DEFAULT_TYPE_VALUE);
            for (int i = 0; i < pd.data.PetSkills.Count; i++)
            {
                Proto_TechData _info = pd.data.PetSkills[i];
                if (_info != null && _info.SkillId == info.SkillId)
                {
                    isFind = true;
                    config.Type = 3;
                    config.Skillindex = 0;
                    config.Techindex = _info.Index;
                    break;
                }
            }
            if (!isFind)
            {
                if(info.SkillId == 170)
                {
                    config.Type = 4;
                    config.Skillindex = 0;
                    config.Techindex = 0;
                }
            }
            Manager<BattleManager>.Instance.SendBattleConfig(uid, 1, battlePetID);
            info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 1, config);
            if (info != null && info.Use)
            {
                m_ComSkills[0].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[0].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[0].Add(null);
            }
        }
    }

    void OnSkill2Callback(Proto_TechData info)
    {
        string uid = GetUid();
        if (Manager<BattleManager>.Instance.GetAutoSkillType(uid, 1) == 0)
        {
            bool isFind = false;
            Google.Protobuf.Collections.RepeatedField<Proto_BattleConfig> configs = Manager<BattleManager>.Instance.PlayerAutoConfigs[uid].Config;
            Dictionary<int, MagicData> magicDict = PlayerDataHolder.GetMagicDatasFromUid(uid);
            for (int i = 0; i < magicDict.Count; i++)
            {
                if (magicDict[i].skillId == info.SkillId)
                {
                    configs[1].Type = 3;
                    configs[1].Skillindex = i;
                    configs[1].Techindex = info.Index;
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                if (info.SkillId == 73)
                {
                    configs[1].Type = 1;
                    configs[1].Skillindex = 0;
                    configs[1].Techindex = 0;
                }
                else if (info.SkillId == 74)
                {
                    configs[1].Type = 2;
                    configs[1].Skillindex = 0;
                    configs[1].Techindex = 0;
                }
            }
            Manager<BattleManager>.Instance.SendBattleConfig(uid, DEFAULT_TYPE_VALUE, 1);
            info = Manager<BattleManager>.Instance.GetSkill(uid, 1, DEFAULT_TYPE_VALUE, configs[1]);
            if (info != null && info.Use)
            {
                m_ComSkills[1].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[1].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[1].Add(null);
            }
        }
        else
        {
            bool isFind = false;
            short battlePetID = PlayerDataHolder.GetPlayerFromUid(uid).battlePetID;
            PetData pd = PlayerDataHolder.GetPetDatasFromUid(uid)[battlePetID];
            int type = isRiding ? PET_TYPE_VALUE : DEFAULT_TYPE_VALUE;
            Proto_BattleConfig config = Manager<BattleManager>.Instance.GetAutoConfig(uid, 1, battlePetID, type);
            for (int i = 0; i < pd.data.PetSkills.Count; i++)
            {
                Proto_TechData _info = pd.data.PetSkills[i];
                if (_info != null && _info.SkillId == info.SkillId)
                {
                    isFind = true;
                    config.Type = 3;
                    config.Skillindex = 0;
                    config.Techindex = _info.Index;
                    break;
                }
            }
            if (!isFind)
            {
                if(info.SkillId == 170)
                {
                    config.Type = 4;
                    config.Skillindex = 0;
                    config.Techindex = 0;
                }
            }
            Manager<BattleManager>.Instance.SendBattleConfig(uid, 1, battlePetID);
            info = Manager<BattleManager>.Instance.GetSkill(uid, 1, 1, config);
            if (info != null && info.Use)
            {
                m_ComSkills[1].SetData(info, null, -1, null, false, false, true);
                m_ComSkills[1].m_Txt_Name.gameObject.SetActive(false);
            }
            else
            {
                m_ComSkills[1].Add(null);
            }
        }
    }

    void OnClickSkill2()
    {
		string uid = GetUid();
        UIManager.GetUIPanel<BattleSkillPanel>().Open(uid, BATTLE_SKILL_OPERATION.AUTO_TWO, (Proto_TechData info) =>
        {
			OnSkill2Callback(info);
        }, m_Com_Skill2.GetTechData());
        if (m_Select != null)
        {
            m_Select.SetActive(false);
        }
        m_Select = m_Com_Skill2.m_Obj_Select;
        m_Select.SetActive(true);
    }

    #endregion
    #endregion
}
