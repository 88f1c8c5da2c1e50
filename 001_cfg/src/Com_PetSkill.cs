/*
 * Fills a ten-slot pet skill grid. SetData copies the pet's PetSkills and lets SetPetSkillsData
 * overlay same-tribe entries from PetManager.SolderMagicDataDic onto unused ones. Each entry is
 * bound to a Com_Skill whose click opens SkillManager's skill view, and leftover slots are reset
 * to empty entries. A counter shows the pet's own skills in use against info.Slot. OnInit builds
 * the slot array and must run after InitGeneralObjects assigns the ten Com_Skill fields.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Com_PetSkill : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petskill.prefab";
    public ReferenceCollector collector;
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
    public UnityEngine.UI.Image m_Img_Drag;
    public TextMeshProUGUI m_Txt_Num;

    /// <summary>
    /// Slots in display order; OnClear drops the array, so SetData needs a new InitGeneralObjects
    /// after a clear.
    /// </summary>
    Com_Skill[] m_Com_Skills;
    string m_Uid;

    void OnInit()
    {
        m_Com_Skills = new Com_Skill[10];
        m_Com_Skills[0] = m_Com_Skill1;
        m_Com_Skills[1] = m_Com_Skill2;
        m_Com_Skills[2] = m_Com_Skill3;
        m_Com_Skills[3] = m_Com_Skill4;
        m_Com_Skills[4] = m_Com_Skill5;
        m_Com_Skills[5] = m_Com_Skill6;
        m_Com_Skills[6] = m_Com_Skill7;
        m_Com_Skills[7] = m_Com_Skill8;
        m_Com_Skills[8] = m_Com_Skill9;
        m_Com_Skills[9] = m_Com_Skill10;
    }
    void OnClear()
    {
        m_Com_Skills = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var rc = collectorObj.GetComponent<ReferenceCollector>();
        if(rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    /// <summary>
    /// ReferenceMap slots 0 to 9 are the skill cells in order, 10 the drag image shared by every
    /// cell, and 11 the counter text.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Com_Skill1 = new Com_Skill();
        m_Com_Skill1.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_Skill2 = new Com_Skill();
        m_Com_Skill2.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_Skill3 = new Com_Skill();
        m_Com_Skill3.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_Skill4 = new Com_Skill();
        m_Com_Skill4.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_Skill5 = new Com_Skill();
        m_Com_Skill5.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Skill6 = new Com_Skill();
        m_Com_Skill6.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Skill7 = new Com_Skill();
        m_Com_Skill7.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Skill8 = new Com_Skill();
        m_Com_Skill8.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Skill9 = new Com_Skill();
        m_Com_Skill9.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Skill10 = new Com_Skill();
        m_Com_Skill10.InitGeneralObjects(objs[9] as ExportUI);
            m_Img_Drag = objs[10] as UnityEngine.UI.Image;
            m_Txt_Num = objs[11] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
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
            m_Img_Drag = null;
            m_Txt_Num = null;

    }

    public void SetData(PetData pet, string uid)
    {
        // Must be set before SetPetSkillsData, which looks m_Uid up in SolderMagicDataDic.
        m_Uid = uid;
        Proto_PetInfo info = pet.data;

        // tempList keeps PetSkills' length and must not exceed the ten slots; overlay entries
        // replace items but never add any.
        List<Proto_TechData> tempList = SetPetSkillsData(new List<Proto_TechData>(info.PetSkills), info.Tribe);
        for (int i = 0; i < tempList.Count; i++)
        {
            Com_Skill com_Skill = m_Com_Skills[i];
            bool isShow = info.PetSkills.Count > i;
            // The click callback casts its argument to Proto_TechData and shows it at
            // Vector2.zero.
            com_Skill.SetData(tempList[i], (_param) =>
            {
                Manager<SkillManager>.Instance.ShowSkill((Proto_TechData)_param, Vector2.zero);
            }, info.Index, m_Img_Drag, isShow, false, true);
        }
        // Slots beyond the list are reset to an empty entry and shown as hidden.
        for (int i = tempList.Count; i < m_Com_Skills.Length; i++)
        {
            m_Com_Skills[i].SetData(new Proto_TechData(), (_param) =>
            {
                Manager<SkillManager>.Instance.ShowSkill((Proto_TechData)_param, Vector2.zero);
            }, info.Index, m_Img_Drag, false, false, true);
        }

        // Counts Use flags on the pet's own skills only, so overlays do not raise it. Example:
        // skills with Use true, false, true and Slot 4 show 2/4 even after an overlay fills the
        // second.
        int num = 0;
        for (int i = 0; i < info.PetSkills.Count; i++)
        {
            if (info.PetSkills[i].Use)
            {
                num++;
            }
        }
        m_Txt_Num.text = string.Format("{0}/{1}", num, info.Slot);
    }

    //兽魂技能
    private List<Proto_TechData> SetPetSkillsData(List<Proto_TechData> data, int tribe)
    {
        // Working copy, so replacements never touch the caller's list.
        List<Proto_TechData> tempList = new List<Proto_TechData>();
        for (int i = 0; i < data.Count; i++)
        {
            tempList.Add(data[i]);
        }
        // With no entry for m_Uid, the copy is returned unchanged.
        if (Manager<PetManager>.Instance.SolderMagicDataDic.ContainsKey(m_Uid))
        {
            foreach (MagicData itemData in Manager<PetManager>.Instance.SolderMagicDataDic[m_Uid].Values)
            {
                if (itemData.tribe == tribe)
                {
                    Proto_TechData techData = new Proto_TechData();
                    techData.SkillId = itemData.skillId;
                    techData.Name = itemData.name;
                    techData.Memo = itemData.memo;
                    techData.Level = itemData.level;
                    techData.Use = true;
                    // Each matching item takes the first entry whose Use is false. The inserted
                    // entry has Use true, so the next match goes further along. When no unused
                    // entry remains, the item is left out.
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        if (!tempList[i].Use)
                        {
                            tempList[i] = techData;
                            break;
                        }
                    }
                }
            }
        }
        return tempList;
    }
}
