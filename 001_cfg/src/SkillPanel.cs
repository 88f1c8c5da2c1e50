/*
 * Shows a skill tooltip filled from a SkillData. Open(SkillData) closes any open tooltip, stores
 * the data and opens the panel. OnShow subscribes to SkillManager events and fills the icon, texts
 * and placement. OnDestroy unsubscribes and drops the data. The panel closes on an EXIT_SKILLINFO
 * event, or on a left click outside the main rect, which Update checks every frame. Child
 * references are bound by fixed index, including a nested Com_Skill built from an ExportUI entry.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using cfg.Skill;
using Hotfix.Core;

public class SkillPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/skillpanel/skillpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public Image m_Img_Back;
    public Com_Skill m_Com_Skill;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public GameObject m_Obj_Level;
    public TMPro.TextMeshProUGUI m_Txt_Level;
    public TMPro.TextMeshProUGUI m_Txt_Type;
    public GameObject m_Obj_Memo;
    public TMPro.TextMeshProUGUI m_Txt_Mp;
    public TMPro.TextMeshProUGUI m_Txt_Memo;

    #region inspector references

    #endregion

    #region Initialize UI components

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector _collectorObj = collectorObj.GetComponent<ReferenceCollector>();
        if (_collectorObj != null)
        {
            this.InitGeneralObjects(_collectorObj);
        }
    }

    /// <summary>
    /// Indices 0-9 must follow the prefab's collector order; entry 2 is an ExportUI handed to a new
    /// Com_Skill, which then drives the icon.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Obj_Main = objs[0] as GameObject;
        m_Img_Back = objs[1] as Image;
        m_Com_Skill = new Com_Skill();
        m_Com_Skill.InitGeneralObjects(objs[2] as ExportUI);
        m_Txt_Name = objs[3] as TMPro.TextMeshProUGUI;
        m_Obj_Level = objs[4] as GameObject;
        m_Txt_Level = objs[5] as TMPro.TextMeshProUGUI;
        m_Txt_Type = objs[6] as TMPro.TextMeshProUGUI;
        m_Obj_Memo = objs[7] as GameObject;
        m_Txt_Mp = objs[8] as TMPro.TextMeshProUGUI;
        m_Txt_Memo = objs[9] as TMPro.TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_Main = null;
        m_Img_Back = null;
        // The nested component clears its own bindings before the reference is dropped, so
        // InitGeneralObjects must have run first.
        m_Com_Skill.ClearGeneralObjects();
        m_Com_Skill = null;
        m_Txt_Name = null;
        m_Obj_Level = null;
        m_Txt_Level = null;
        m_Txt_Type = null;
        m_Obj_Memo = null;
        m_Txt_Mp = null;
        m_Txt_Memo = null;
    }


    #endregion
    /// <summary>
    /// Passes BackUI and NONE for both repel types to the UIPanel base.
    /// </summary>
    public SkillPanel() : base(EUILayer.BackUI, EUIRepelType.NONE, EUIRepelType.NONE)
    {
    }

    SkillData m_Info;
    public void Open(SkillData info)
    {
        // An open tooltip is closed first: closing clears m_Info, so it must not follow the store.
        Close();
        m_Info = info;
        Open();
    }

    /// <summary>
    /// The handle returned by the subscription in OnShow, kept so that OnDestroy removes that exact
    /// listener.
    /// </summary>
    MEventHandle m_MEventHandle;
    protected override void OnShow()
    {
        m_MEventHandle = Manager<SkillManager>.Instance.OnEvent.Add(OnEvent);
        // m_Info must be set through Open(SkillData) before the panel shows, because RefreshUI
        // dereferences it without a null check.
        RefreshUI(m_Info);
    }

    protected override void OnDestroy()
    {
        Manager<SkillManager>.Instance.OnEvent.Remove(m_MEventHandle);
        m_MEventHandle = null;
        m_Info = null;
    }

    protected void OnEvent(SKILL_EVENT_TYPE type, object _obj)
    {
        switch (type)
        {
            case SKILL_EVENT_TYPE.EXIT_SKILLINFO:
                Close();
                break;
        }
    }

    void RefreshUI(SkillData info)
    {
        m_Com_Skill.SetSkillIcon(info.icon);
        m_Txt_Name.text = info.name;
        m_Txt_Memo.text = info.memo;
        m_Txt_Level.text = info.level.ToString();
        // The type label is looked up with the icon value as the config key.
        m_Txt_Type.text = GetSkillType(info.icon);
        // An mp of zero or less clears the text; for example, mp 12 shows "12fp".
        if (info.mp > 0)
        {
            m_Txt_Mp.text = info.mp.ToString() + "fp";
        }
        else
        {
            m_Txt_Mp.text = "";
        }
        // Anchors, position and pivot all come from the data, so the caller decides where the
        // tooltip appears.
        var rect = m_Obj_Main.GetComponent<RectTransform>();
        rect.anchorMin = info.anchorMin;
        rect.anchorMax = info.anchorMax;
        rect.anchoredPosition = info.anchoredPosition;
        rect.pivot = info.Pivot;
        this.NeedUpdate = true;
    }

    private string GetSkillType(int id)
    {
        // Config value 0 and 2 each have their own label, 1 and 3 share the same combat label, and
        // any other value returns an empty string.
        SkillCommConfig skillCfg = Manager<cfg.ConfigManager>.Instance.GetTbCommSkillConfig().DataMap[id];
        string type = string.Empty;
        if (skillCfg.SKILLWHICHASSORT == 0)
        {
            type = "被动技能";
        }
        else if(skillCfg.SKILLWHICHASSORT == 1)
        {
            type = "战斗技能";
        }
        else if (skillCfg.SKILLWHICHASSORT == 2)
        {
            type = "生产技能";
        }
        else if (skillCfg.SKILLWHICHASSORT == 3)
        {
            type = "战斗技能";
        }
        return type;
    }

    protected override void Update()
    {
        base.Update();
        // The check runs only for a left-button press while the panel object is active.
        if (this.gameObject.activeSelf && Input.GetMouseButtonDown(0))
        {
            //点击里框外->关闭
            if (!RectTransformUtility.RectangleContainsScreenPoint(m_Obj_Main.GetComponent<RectTransform>(),
                    Input.mousePosition,
                    UIManager.UICamera))
            {
                // The press is tested against the main rect through the UI camera, so a click on
                // the tooltip itself leaves it open.
                Close();
            }
        }
    }
}
