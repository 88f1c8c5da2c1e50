/*
 * Drives one row of a skill list, bound to a prefab whose ReferenceCollector supplies its widgets
 * by position. InitGeneralObjects must run before SetData, SetEmpty or SetLock, and it ends by
 * reading the Toggle from the collector's own GameObject. The row shows one of three states:
 * filled (from a shop entry with a price, or from a learned skill without one), empty, or locked.
 */
using System;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class Com_LearnSkillList : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/skillpanel/com_learnskilllist.prefab";

    public ReferenceCollector collector;
    public GameObject m_Obj_NotEmpty;
    public Com_Skill m_Com_Skill;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Price;
    public TextMeshProUGUI m_Txt_Position;
    public GameObject m_Obj_Empty;
    public Button m_Btn_Lock;
    public Toggle toggle;

    /// <summary>
    /// Runs last in InitGeneralObjects, after collector is assigned, because the Toggle is read
    /// from the collector's GameObject rather than from ReferenceMap.
    /// </summary>
    private void OnInit()
    {
        toggle =  collector.gameObject.GetComponent<Toggle>();
    }

    private void OnClear()
    {
        toggle = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every field keeps its previous
    /// value.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }



    /// <summary>
    /// ReferenceMap is read by fixed index, so the reference order on the prefab must match these
    /// positions. A slot of the wrong type becomes null through the as cast instead of throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] elements = collector.ReferenceMap;
        this.m_Obj_NotEmpty = elements[0] as GameObject;
        this.m_Com_Skill = new Com_Skill();
        this.m_Com_Skill.InitGeneralObjects(elements[1] as ExportUI);
        this.m_Txt_Name = elements[2] as TextMeshProUGUI;
        this.m_Txt_Price = elements[3] as TextMeshProUGUI;
        this.m_Txt_Position = elements[4] as TextMeshProUGUI;
        this.m_Obj_Empty = elements[5] as GameObject;
        this.m_Btn_Lock = elements[6] as Button;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        this.m_Obj_NotEmpty = null;
        this.m_Com_Skill.ClearGeneralObjects();
        this.m_Com_Skill = null;
        this.m_Txt_Name = null;
        this.m_Txt_Price = null;
        this.m_Txt_Position = null;
        this.m_Obj_Empty = null;
        this.m_Btn_Lock = null;
    }

    /// <summary>
    /// 设置技能列表数据
    /// </summary>
    /// <param name="skillInfo"></param>
    public void SetData(Proto_SkillItem skillInfo)
    {
        m_Obj_NotEmpty.gameObject.SetActive(true);
        m_Obj_Empty.gameObject.SetActive(false);
        m_Btn_Lock.gameObject.SetActive(false);
        m_Txt_Name.text = skillInfo.Name;
        // CurrencyType 0 picks the first currency label and any other value picks the second. For
        // example, CurrencyType 0 with Gold 500 shows the first label followed by 500.
        string price = skillInfo.CurrencyType == 0 ? string.Format("魔币{0}", skillInfo.Gold) : string.Format("鼠钻{0}", skillInfo.Gold);
        m_Txt_Price.text = price;
        m_Txt_Price.gameObject.SetActive(true);
        m_Txt_Position.text = string.Format("技能栏:{0}", skillInfo.Slot);
        m_Com_Skill.SetSkillIcon(skillInfo.Icon);
        m_Com_Skill.SetLevel(skillInfo.Level);
    }

    public void SetData(MagicData skillInfo)
    {
        // Only records with useFlag equal to 1 are shown. A null record or any other flag falls
        // back to the empty state.
        if (skillInfo != null && skillInfo.useFlag == 1)
        {
            m_Obj_NotEmpty.gameObject.SetActive(true);
            m_Obj_Empty.gameObject.SetActive(false);
            m_Btn_Lock.gameObject.SetActive(false);
            m_Txt_Name.text = skillInfo.name;
            // Learned skills carry no price, so the price text is hidden here. The shop-entry
            // overload turns it back on.
            m_Txt_Price.gameObject.SetActive(false);
            m_Txt_Position.text = string.Format("技能栏:{0}", skillInfo.requireSlot);
            m_Com_Skill.SetSkillIcon(skillInfo.Icon.ToInt(0));
            m_Com_Skill.SetLevel(skillInfo.level);
        }
        else
        {
            SetEmpty();
        }
    }

    /// <summary>
    /// Each state method sets all three of NotEmpty, Empty and the lock button, so whichever is
    /// called last decides what is visible.
    /// </summary>
    public void SetEmpty()
    {
        m_Obj_NotEmpty.gameObject.SetActive(false);
        m_Obj_Empty.gameObject.SetActive(true);
        m_Btn_Lock.gameObject.SetActive(false);
    }

    public void SetLock()
    {
        m_Obj_NotEmpty.gameObject.SetActive(false);
        m_Obj_Empty.gameObject.SetActive(false);
        m_Btn_Lock.gameObject.SetActive(true);
    }
}
