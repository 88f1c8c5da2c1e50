/*
 * Shows a confirm strip for one pending battle choice, either a tech in Com_Skill or an item in
 * Com_Item, with its name. Each SetData overload stores its object and records the kind in
 * m_SourceType: 1 for a tech and 2 for an item. The return button hands the stored object to the
 * callback, then dispatches events that close item info and skill info and end battle selection,
 * and hides the strip. Tapping the skill or toggling the item opens a detail popup at a fixed
 * position. InitGeneralObjects must run before SetData, because it creates both child components
 * and wires the listeners.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using cfg.battle;
using Google.Protobuf.Collections;

public class Com_UseSkill : IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_useskill.prefab";

    public ReferenceCollector collector;
    public CustomButton m_Btn_SkillReturn;
    public GameObject m_Obj_Hint;
    public Com_Skill m_Com_Skill;
    public Com_Item m_Com_Item;
    public TextMeshProUGUI m_Txt_SkillName;
    #endregion

    private Action<object> m_Callback;
    private Proto_TechData m_Info;
    private ItemData m_Item;

    private int m_SourceType;
    // 1 是 技能  2 道具
    
    private void OnInit()
    {
        m_Btn_SkillReturn.onClick.AddListener(OnClickReturn);

        // Requires a Toggle on the root of the item component; any value change, on or off, opens
        // the item detail.
        m_Com_Item.collector.gameObject.GetComponent<Toggle>().onValueChanged.AddListener(OnChangeToggle);
    }

    private void OnClear()
    {
        m_Callback = null;
        m_Info = null;
        m_Item = null;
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
        // Slots 0 to 4 must follow the collector's ReferenceMap order; slots 2 and 3 are nested
        // ExportUI objects for the child components.
        m_Btn_SkillReturn = referenceMap[0] as CustomButton;
        m_Obj_Hint = referenceMap[1] as GameObject;
        m_Com_Skill = new Com_Skill();
        m_Com_Skill.InitGeneralObjects(referenceMap[2] as ExportUI);
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(referenceMap[3] as ExportUI);
        m_Txt_SkillName = referenceMap[4] as TextMeshProUGUI;
        OnInit();
    }
    
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Btn_SkillReturn = null;
        m_Obj_Hint = null;
        m_Com_Skill.ClearGeneralObjects();
        m_Com_Skill = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_SkillName = null;
    }

    private void OnChangeToggle(bool ison)
    {
        Manager<ItemManager>.Instance.ShowItem(m_Item.data, new Vector2(-599.5f,-1),new Vector2(1,0), new Vector2(1,0), new Vector2(0.5f,0));
    }
    
    
    /// <summary>
    /// The argument is ignored; the detail shown is always the tech stored by the tech overload of
    /// SetData.
    /// </summary>
    private void OnClickSkill(object _obj)
    {
        Manager<SkillManager>.Instance.ShowSkill(m_Info, new Vector2(-589.6f,1.2f),new Vector2(1,0), new Vector2(1,0), new Vector2(0.5f,0));
    }
    
    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }
    
    public void SetData(Action<object> _callback, Proto_TechData info)
    {
        m_Info = info;
        m_Callback = _callback;
        SetVisible(true);
        m_Com_Skill.SetVisible(true);
        m_Com_Item.SetVisible(false);
        // The name label inside Com_Skill is hidden on the next line, and the strip's own label
        // shows the name instead.
        m_Com_Skill.SetBattleSkillData(info, OnClickSkill, true);

        m_Com_Skill.m_Txt_Name.gameObject.SetActive(false);
        m_Txt_SkillName.text = info.Name;

        m_SourceType = 1;
    }

    public void SetData(Action<object> _callback, ItemData info)
    {
        m_SourceType = 2;
        m_Callback = _callback;
        m_Item = info;

        m_Com_Skill.SetVisible(false);
        m_Com_Item.SetVisible(true);
        // Unlike the tech overload, this one makes the strip visible only after the item component
        // is filled.
        m_Com_Item.SetData(info.data, true, false, true, false);
        SetVisible(true);
        m_Txt_SkillName.text = info.data.Name;
    }

    //按下技能释放
    private void OnClickReturn()
    {
        // Only the value 1 sends the tech; any other value sends the stored item.
        if (m_SourceType == 1)
        {
            m_Callback?.Invoke(m_Info);
        }
        else
        {
            m_Callback?.Invoke(m_Item);
        }
        // The callback runs before these dispatches, so the receiver sees the choice before the
        // info popups close and selection ends.
        Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO, null);
        Manager<SkillManager>.Instance.OnEvent.Dispatch(SKILL_EVENT_TYPE.EXIT_SKILLINFO, null);
        Manager<BattleManager>.Instance.OnEvent.Dispatch(BATTLE_TYPE_EVENT.END_SELECT,null);
        SetVisible(false);
    }

   
}
