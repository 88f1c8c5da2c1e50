/*
 * Keeps the client's skill data and skill screens. At init it maps each skill config id to its
 * tech entries by level. Incoming learn and forget messages go to the player or pet learning
 * panel: an active panel is refreshed through OnEvent, and a closed one is opened. Two send
 * methods build skill requests. The ShowSkill overloads copy fields from different source types
 * into one SkillData and open SkillPanel, so every skill tooltip goes through the same panel.
 */
using cfg;
using cfg.Skill;
using GameUtil;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
public class SkillManager : Manager<SkillManager>
{

    public MEvent<SKILL_EVENT_TYPE, object> OnEvent;
    /// <summary>
    /// Maps a skill id to its techs, where list position i holds level i+1. Filled once in OnInit
    /// and cleared in OnDestroy.
    /// </summary>
    public Dictionary<int, List<TechConfig>> SkillToTechMaps;
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<SKILL_EVENT_TYPE, object>.Create();
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_SKILL_FUNC, OnSkillMessageCallback);
        SkillToTechMaps = new Dictionary<int, List<TechConfig>>();
        List<cfg.Skill.SkillConfig> mSkillConfig = ConfigManager.Instance.GetTbSkillConfig().DataList;
        for (int i = 0; i < mSkillConfig.Count; i++)
        {
            List<TechConfig> TechList = new List<TechConfig>();
            int index = mSkillConfig[i].Id;
            // Dictionary.Add throws ArgumentException on a repeated key, so skill config ids must
            // be unique.
            SkillToTechMaps.Add(index, TechList);
            // Reads levels 1 to 10 and stops at the first missing level, so a list has at most 10
            // entries and no gaps. Example: if only levels 1 to 3 exist, j=3 asks for level 4,
            // gets null and stops with Count 3. A level after a gap is never read.
            for (int j = 0; j < 10; j++)
            {
                var tech = ConfigManager.Instance.GetTbTechConfig().Get(index, j + 1);
                if (tech == null)
                {
                    break;
                }
                TechList.Add(tech);
            }
        }
    }

    protected override void OnDestroy()
    {
        OnEvent.Destroy();
        OnEvent = null;
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_SKILL_FUNC);
        SkillToTechMaps.Clear();
        SkillToTechMaps = null;
    }

    protected override void OnDisConnect()
    {
    }
    #region 监听
    private void OnSkillMessageCallback(byte[] data)
    {
        Proto_SC_Skill rMsgPtl = NetManager.ReadMsg<Proto_SC_Skill>(data);
        // Player learn and forget types go to the player panel and pet types to the pet panel; any
        // other type is ignored. An active panel gets the message as an event, and a closed one is
        // opened with it.
        if (rMsgPtl.Type == "人物学习技能" || rMsgPtl.Type == "人物技能遗忘")
        {
            PlayerLearnSkillPanel panel = UIManager.GetUIPanel<PlayerLearnSkillPanel>();
            if (panel.eUIState == EUIState.Active)
            {
                OnEvent.Dispatch(SKILL_EVENT_TYPE.PLAYER, rMsgPtl);
            }
            else
            {
                panel.Open(rMsgPtl);
            }
        }

        else if (rMsgPtl.Type == "宠物学习技能" || rMsgPtl.Type == "宠物技能遗忘")
        {
            PetLearnSkillPanel panel = UIManager.GetUIPanel<PetLearnSkillPanel>();
            if (panel.eUIState == EUIState.Active)
            {
                OnEvent.Dispatch(SKILL_EVENT_TYPE.PET, rMsgPtl);
            }
            else
            {
                panel.Open(rMsgPtl);
            }
        } 
    }
    #endregion
    #region 发送 
    /// <summary>
    /// Both overloads set Func to 2000 and the same index fields; only this one also sets Buyindex.
    /// </summary>
    public void SendSkillMessage(string type, int skillIndex, int objIndex, int buyIndex, int petIndex)
    {
        Proto_CS_Skill msgPtl = new Proto_CS_Skill();
        msgPtl.Func = 2000;
        msgPtl.Type = type;
        msgPtl.Petindex = petIndex;
        msgPtl.Skillindex = skillIndex;
        msgPtl.Objindex = objIndex;
        msgPtl.Buyindex = buyIndex;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_SKILL_FUNC, msgPtl);
    }

    /// <summary>
    /// Buyindex is not assigned here.
    /// </summary>
    public void SendSkillMessage(string type, int skillIndex, int objIndex, int petIndex)
    {
        Proto_CS_Skill msgPtl = new Proto_CS_Skill();
        msgPtl.Func = 2000;
        msgPtl.Type = type;
        msgPtl.Petindex = petIndex;
        msgPtl.Skillindex = skillIndex;
        msgPtl.Objindex = objIndex;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_SKILL_FUNC, msgPtl);
    }
    #endregion

    #region 展示技能
    /// <summary>
    /// The level picks the tech whose Fp becomes the mp cost, so level must lie between 1 and
    /// techs.Count; for example, level 1 reads techs[0]. Anchors and pivot are centred.
    /// </summary>
    public void ShowSkill(MagicData info, Vector2 anchoredPosition)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.name;
        skillData.level = info.level;
        skillData.memo = info.memo;
        skillData.icon = info.Icon.ToInt();
        skillData.anchoredPosition = anchoredPosition;
        skillData.anchorMin = new Vector2(0.5f, 0.5f);
        skillData.anchorMax = new Vector2(0.5f, 0.5f);
        skillData.Pivot = new Vector2(0.5f, 0.5f);
        skillData.mp = info.techs[info.level - 1].Fp;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }

    /// <summary>
    /// Anchors and pivot are not assigned here, unlike the MagicData overload. The mp value comes
    /// from forcepoint.
    /// </summary>
    public void ShowSkill(PetSkillData info, Vector2 anchoredPosition)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.name;
        skillData.memo = info.memo;
        skillData.icon = info.icon;
        skillData.anchoredPosition = anchoredPosition;
        skillData.mp = info.forcepoint;
        skillData.level = info.level;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }

    public void ShowSkill(Proto_MercenarySkillInfo info, Vector2 anchoredPosition)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.Name;
        skillData.memo = info.Memo;
        skillData.icon = info.GraNo;
        skillData.anchoredPosition = anchoredPosition;
        // Mercenary skills always show an mp cost of 0.
        skillData.mp = 0;
        skillData.level = info.Level;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }

    public void ShowSkill(Proto_TechData info, Vector2 anchoredPosition)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.Name;
        skillData.memo = info.Memo;
        // The icon is taken from SkillId, not from a separate icon field.
        skillData.icon = info.SkillId;
        skillData.anchoredPosition = anchoredPosition;
        skillData.anchorMin = new Vector2(0.5f, 0.5f);
        skillData.anchorMax = new Vector2(0.5f, 0.5f);
        skillData.Pivot = new Vector2(0.5f, 0.5f);
        skillData.mp = info.Fp;
        skillData.level = info.Level;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }

    public void ShowSkill(Proto_SkillItem info, Vector2 anchoredPosition)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.Name;
        skillData.memo = info.Info;
        skillData.icon = info.Icon;
        skillData.anchoredPosition = anchoredPosition;
        skillData.anchorMin = new Vector2(0.5f, 0.5f);
        skillData.anchorMax = new Vector2(0.5f, 0.5f);
        skillData.Pivot = new Vector2(0.5f, 0.5f);
        skillData.mp = info.Mp;
        skillData.level = info.Level;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }

    /// <summary>
    /// The caller supplies anchors and pivot, so the tooltip can be placed somewhere other than the
    /// centre.
    /// </summary>
    public void ShowSkill(Proto_TechData info, Vector2 anchoredPosition, Vector2 min, Vector2 max, Vector2 Pivot)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.Name;
        skillData.memo = info.Memo;
        skillData.icon = info.SkillId;
        skillData.anchoredPosition = anchoredPosition;
        skillData.Pivot = Pivot;
        skillData.anchorMin = min;
        skillData.anchorMax = max;
        skillData.mp = info.Fp;
        skillData.level = info.Level;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }

    public void ShowSkill(Proto_SkillItem info, Vector2 anchoredPosition, Vector2 min, Vector2 max, Vector2 Pivot)
    {
        SkillData skillData = new SkillData();
        skillData.name = info.Name;
        skillData.memo = info.Info;
        skillData.icon = info.Icon;
        skillData.anchoredPosition = anchoredPosition;
        skillData.anchorMin = min;
        skillData.anchorMax = max;
        skillData.Pivot = Pivot;
        skillData.mp = info.Mp;
        skillData.level = info.Level;
        UIManager.GetUIPanel<SkillPanel>().Open(skillData);
    }
    #endregion
}
