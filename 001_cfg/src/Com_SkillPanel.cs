/*
 * Fills a role's skill panel: slot widgets for the skills in use, a level and experience area, a
 * row of tech entries, and a use button for the selected tech. ShowSkillPanel stores the uid,
 * decides whether the extra variant slot is visible, and then LoadSkills reads the role's magic
 * and player data from PlayerDataHolder and binds each slot. ShowCurrSkillInfo binds every tech
 * entry to a handler that runs TechCallBack, which keeps the chosen magic and tech in fields so
 * UseTechCallback can send the matching request. InitGeneralObjects must run first, since OnInit
 * builds the slot arrays and subscribes to player data changes, which ClearGeneralObjects undoes.
 */
using DG.Tweening;
using Moli;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class Com_SkillPanel : IUIGeneral {
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_skillpanel.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Job;
    public TextMeshProUGUI m_Txt_SkillNum;
    public CustomButton m_Btn_Add;
    public ScrollRect m_URollv_Skill;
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
    public Com_Skill m_Com_Variant;
    public Com_Skill m_Com_Skill16;
    public Image m_Img_Drag;
    public TextMeshProUGUI m_Txt_Level;
    public Slider m_USld_SkillEXPSlider;
    public TextMeshProUGUI m_Txt_SkillEXPValue;
    public ScrollRect m_URollv_Tech;
    public Com_Tech m_Com_Tech1;
    public Com_Tech m_Com_Tech2;
    public Com_Tech m_Com_Tech3;
    public Com_Tech m_Com_Tech4;
    public Com_Tech m_Com_Tech5;
    public Com_Tech m_Com_Tech6;
    public Com_Tech m_Com_Tech7;
    public Com_Tech m_Com_Tech8;
    public Com_Tech m_Com_Tech9;
    public Com_Tech m_Com_Tech10;
    public GameObject m_Obj_NoSkillText;
    public TextMeshProUGUI m_Txt_SkillDescribe;
    public CustomButton m_Btn_UseSkillBtn;
    /// <summary>
    /// Holds slots 1 to 16 in order, so a skill's index picks its slot. The variant slot is not
    /// part of it, and entry 15 serves as the add-skill entry.
    /// </summary>
    private Com_Skill[] m_SkillButtons;
    /// <summary>
    /// Ten tech widgets. ShowCurrSkillInfo indexes this array with each position of magic.techs, so
    /// a techs array must have at most ten entries.
    /// </summary>
    private Com_Tech[] m_BtnTechs;
    /// <summary>
    /// The currently lit skill and tech markers. Each new selection hides the previous marker
    /// before showing its own, so at most one of each stays lit.
    /// </summary>
    private GameObject m_NowSelect;
    private GameObject m_techSelectObj;

    /// <summary>
    /// Last tech selection. TechCallBack sets it, and UseTechCallback and OnPlayerDataChanged read
    /// it.
    /// </summary>
    private MagicData m_magicData;
    private Proto_TechData m_techData;
    /// <summary>
    /// Built by InitVariantData when the variant slot is shown, and displayed when that slot is
    /// clicked.
    /// </summary>
    private MagicData m_VariantMagic;
    private string m_Uid;

    private void OnInit() {
        //增加一列技能栏位
        m_Btn_Add.onClick.AddListener(() => { Manager<RoleManager>.Instance.SendPlayerSkills("新增技能栏"); });
        //初始化技能移动显示
        m_SkillButtons = new Com_Skill[16];
        // The order matters: LoadSkills places a skill at m_SkillButtons[magic.index], and
        // m_Com_Skill16 lands at index 15, the entry LoadSkills uses for adding a skill.
        m_SkillButtons[0] = m_Com_Skill1;
        m_SkillButtons[1] = m_Com_Skill2;
        m_SkillButtons[2] = m_Com_Skill3;
        m_SkillButtons[3] = m_Com_Skill4;
        m_SkillButtons[4] = m_Com_Skill5;
        m_SkillButtons[5] = m_Com_Skill6;
        m_SkillButtons[6] = m_Com_Skill7;
        m_SkillButtons[7] = m_Com_Skill8;
        m_SkillButtons[8] = m_Com_Skill9;
        m_SkillButtons[9] = m_Com_Skill10;
        m_SkillButtons[10] = m_Com_Skill11;
        m_SkillButtons[11] = m_Com_Skill12;
        m_SkillButtons[12] = m_Com_Skill13;
        m_SkillButtons[13] = m_Com_Skill14;
        m_SkillButtons[14] = m_Com_Skill15;
        m_SkillButtons[15] = m_Com_Skill16;
        m_BtnTechs = new Com_Tech[10];
        m_BtnTechs[0] = m_Com_Tech1;
        m_BtnTechs[1] = m_Com_Tech2;
        m_BtnTechs[2] = m_Com_Tech3;
        m_BtnTechs[3] = m_Com_Tech4;
        m_BtnTechs[4] = m_Com_Tech5;
        m_BtnTechs[5] = m_Com_Tech6;
        m_BtnTechs[6] = m_Com_Tech7;
        m_BtnTechs[7] = m_Com_Tech8;
        m_BtnTechs[8] = m_Com_Tech9;
        m_BtnTechs[9] = m_Com_Tech10;

        m_Btn_UseSkillBtn.onClick.AddListener(UseTechCallback);

        // Subscribed here and removed in OnClear; without the removal, the static event would keep
        // invoking this instance after its references are nulled.
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChanged;
    }

    private void OnClear() {
        if (m_BtnTechs != null) {
            foreach(var tech in m_BtnTechs) tech.ClearGeneralObjects();
            m_BtnTechs = null;
        }
        foreach(var skill in m_SkillButtons) skill.ClearGeneralObjects();
        m_SkillButtons = null;

        m_NowSelect = null;

        m_magicData = null;
        m_techData = null;

        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChanged;
    }

    public string GetResPath() {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj) {
        ReferenceCollector tempReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tempReferenceCollector != null)
            InitGeneralObjects(tempReferenceCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector) {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Txt_Job = objs[0] as TextMeshProUGUI;
        m_Txt_SkillNum = objs[1] as TextMeshProUGUI;
        m_Btn_Add = objs[2] as CustomButton;
        m_URollv_Skill = objs[3] as ScrollRect;
        // Entries 4 to 20 are skill widgets, with the variant at 19 between the fifteenth and
        // sixteenth slots. The prefab's ReferenceMap order must match these indices exactly.
        m_Com_Skill1 = new Com_Skill(); m_Com_Skill1.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Skill2 = new Com_Skill(); m_Com_Skill2.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Skill3 = new Com_Skill(); m_Com_Skill3.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Skill4 = new Com_Skill(); m_Com_Skill4.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Skill5 = new Com_Skill(); m_Com_Skill5.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Skill6 = new Com_Skill(); m_Com_Skill6.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Skill7 = new Com_Skill(); m_Com_Skill7.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_Skill8 = new Com_Skill(); m_Com_Skill8.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_Skill9 = new Com_Skill(); m_Com_Skill9.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_Skill10 = new Com_Skill(); m_Com_Skill10.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_Skill11 = new Com_Skill(); m_Com_Skill11.InitGeneralObjects(objs[14] as ExportUI);
        m_Com_Skill12 = new Com_Skill(); m_Com_Skill12.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_Skill13 = new Com_Skill(); m_Com_Skill13.InitGeneralObjects(objs[16] as ExportUI);
        m_Com_Skill14 = new Com_Skill(); m_Com_Skill14.InitGeneralObjects(objs[17] as ExportUI);
        m_Com_Skill15 = new Com_Skill(); m_Com_Skill15.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_Variant = new Com_Skill(); m_Com_Variant.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_Skill16 = new Com_Skill(); m_Com_Skill16.InitGeneralObjects(objs[20] as ExportUI);
        m_Img_Drag = objs[21] as Image;
        m_Txt_Level = objs[22] as TextMeshProUGUI;
        m_USld_SkillEXPSlider = objs[23] as Slider;
        m_Txt_SkillEXPValue = objs[24] as TextMeshProUGUI;
        m_URollv_Tech = objs[25] as ScrollRect;
        // Entries 26 to 35 are the ten tech widgets; each is built and bound before OnInit
        // collects them into m_BtnTechs.
        m_Com_Tech1 = new Com_Tech(); m_Com_Tech1.InitGeneralObjects(objs[26] as ExportUI);
        m_Com_Tech2 = new Com_Tech(); m_Com_Tech2.InitGeneralObjects(objs[27] as ExportUI);
        m_Com_Tech3 = new Com_Tech(); m_Com_Tech3.InitGeneralObjects(objs[28] as ExportUI);
        m_Com_Tech4 = new Com_Tech(); m_Com_Tech4.InitGeneralObjects(objs[29] as ExportUI);
        m_Com_Tech5 = new Com_Tech(); m_Com_Tech5.InitGeneralObjects(objs[30] as ExportUI);
        m_Com_Tech6 = new Com_Tech(); m_Com_Tech6.InitGeneralObjects(objs[31] as ExportUI);
        m_Com_Tech7 = new Com_Tech(); m_Com_Tech7.InitGeneralObjects(objs[32] as ExportUI);
        m_Com_Tech8 = new Com_Tech(); m_Com_Tech8.InitGeneralObjects(objs[33] as ExportUI);
        m_Com_Tech9 = new Com_Tech(); m_Com_Tech9.InitGeneralObjects(objs[34] as ExportUI);
        m_Com_Tech10 = new Com_Tech(); m_Com_Tech10.InitGeneralObjects(objs[35] as ExportUI);
        m_Obj_NoSkillText = objs[36] as GameObject;
        m_Txt_SkillDescribe = objs[37] as TextMeshProUGUI;
        m_Btn_UseSkillBtn = objs[38] as CustomButton;
        // OnInit runs last because it reads the widgets assigned above.
        OnInit();
    }

    public void ClearGeneralObjects() {
        OnClear();
        this.collector = null;
        m_Txt_Job = null;
        m_Txt_SkillNum = null;
        m_Btn_Add = null;
        m_URollv_Skill = null;
        m_Com_Skill1.ClearGeneralObjects(); m_Com_Skill1 = null;
        m_Com_Skill2.ClearGeneralObjects(); m_Com_Skill2 = null;
        m_Com_Skill3.ClearGeneralObjects(); m_Com_Skill3 = null;
        m_Com_Skill4.ClearGeneralObjects(); m_Com_Skill4 = null;
        m_Com_Skill5.ClearGeneralObjects(); m_Com_Skill5 = null;
        m_Com_Skill6.ClearGeneralObjects(); m_Com_Skill6 = null;
        m_Com_Skill7.ClearGeneralObjects(); m_Com_Skill7 = null;
        m_Com_Skill8.ClearGeneralObjects(); m_Com_Skill8 = null;
        m_Com_Skill9.ClearGeneralObjects(); m_Com_Skill9 = null;
        m_Com_Skill10.ClearGeneralObjects(); m_Com_Skill10 = null;
        m_Com_Skill11.ClearGeneralObjects(); m_Com_Skill11 = null;
        m_Com_Skill12.ClearGeneralObjects(); m_Com_Skill12 = null;
        m_Com_Skill13.ClearGeneralObjects(); m_Com_Skill13 = null;
        m_Com_Skill14.ClearGeneralObjects(); m_Com_Skill14 = null;
        m_Com_Skill15.ClearGeneralObjects(); m_Com_Skill15 = null;
        m_Com_Variant.ClearGeneralObjects(); m_Com_Variant = null;
        m_Com_Skill16.ClearGeneralObjects(); m_Com_Skill16 = null;
        m_Img_Drag = null;
        m_Txt_Level = null;
        m_USld_SkillEXPSlider = null;
        m_Txt_SkillEXPValue = null;
        m_URollv_Tech = null;
        m_Com_Tech1.ClearGeneralObjects(); m_Com_Tech1 = null;
        m_Com_Tech2.ClearGeneralObjects(); m_Com_Tech2 = null;
        m_Com_Tech3.ClearGeneralObjects(); m_Com_Tech3 = null;
        m_Com_Tech4.ClearGeneralObjects(); m_Com_Tech4 = null;
        m_Com_Tech5.ClearGeneralObjects(); m_Com_Tech5 = null;
        m_Com_Tech6.ClearGeneralObjects(); m_Com_Tech6 = null;
        m_Com_Tech7.ClearGeneralObjects(); m_Com_Tech7 = null;
        m_Com_Tech8.ClearGeneralObjects(); m_Com_Tech8 = null;
        m_Com_Tech9.ClearGeneralObjects(); m_Com_Tech9 = null;
        m_Com_Tech10.ClearGeneralObjects(); m_Com_Tech10 = null;
        m_Obj_NoSkillText = null;
        m_Txt_SkillDescribe = null;
        m_Btn_UseSkillBtn = null;
    }

    

    public void ShowSkillPanel(string uid) {
        //获取角色数据
        m_Uid = uid;
        // CheckVariant runs first because LoadSkills reads the variant slot's active state to add
        // one to both numbers of the skill count.
        CheckVariant();
        LoadSkills();
    }

    private void LoadSkills() {
        if (m_SkillButtons != null) {
            Dictionary<int, MagicData> magics = PlayerDataHolder.GetMagicDatasFromUid(m_Uid);
            PlayerData playerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);
            // The add button stays visible while the limit is below 15: a limit of 14 shows it and
            // a limit of 15 hides it.
            m_Btn_Add.gameObject.SetActive(playerData.HaveSkillLimit < 15);
            // Moving the drag image to the last sibling draws it above all skill slots, since
            // Unity UI draws later siblings on top.
            m_Img_Drag.transform.SetAsLastSibling();
            if (magics != null) {
                for (int i = 0; i < m_SkillButtons.Length; i++) {
                    // All sixteen slots start hidden, so no slot from an earlier call stays
                    // visible; the add entry is shown again below when allowed.
                    m_SkillButtons[i].collector.gameObject.SetActive(false);
                }
                int count = 0;
                Com_Skill firstCom = null;
                // Only keys 0 to 14 are read. The slot comes from magic.index rather than the key,
                // and a skill counts only when useFlag is 1.
                for (int i = 0; i < 15; i++) {
                    MagicData magic = magics[i];
                    if (magic != null && magic.useFlag == 1) {
                        Com_Skill com = m_SkillButtons[magic.index];
                        if (!BattleDataHolder.IsInBattle) { 
                            // Outside battle the slot is enabled. In battle SetEnable is not
                            // called, so the slot keeps whatever state it already had.
                            com.SetEnable(true);
                        } 
                        // The handler captures this iteration's com and magic. Clicking a slot
                        // therefore hides the previous marker, lights this slot's marker and fills
                        // the info area with its own skill.
                        com.SetData(magic, m_Img_Drag, (_param) => {
                            if (m_NowSelect != null) {
                                m_NowSelect.SetActive(false);
                            }
                            m_NowSelect = com.m_Obj_Select;
                            m_NowSelect.SetActive(true);
                            ShowCurrSkillInfo(magic);
                        });
                        // firstCom is the in-use skill with the lowest key, which is not
                        // necessarily the lowest slot.
                        if (firstCom == null) firstCom = com;
                        count++;
                    }

                }
                if (count <= 0) {
                    HideCurrSkillInfo();
                } else {
                    // Clicking the first skill in use selects that slot and fills the info area.
                    firstCom.OnClickSkill();
                }
                //新增技能按钮设置
                if (playerData.HaveSkillLimit > count && !BattleDataHolder.IsInBattle) {
                    // The sixteenth slot opens SkillLearnPanel only while in-use skills are fewer
                    // than the limit and no battle is running. For example, 3 skills with a limit
                    // of 5 show it, and 5 skills with a limit of 5 hide it.
                    m_SkillButtons[15].collector.gameObject.SetActive(true);
                    m_SkillButtons[15].Add((_param) => { UIManager.GetUIPanel<SkillLearnPanel>().Open(); });
                } else {
                    m_SkillButtons[15].collector.gameObject.SetActive(false);
                }
                
                m_Txt_Job.text = playerData.JobName;
                int varIdx = m_Com_Variant.collector.gameObject.activeSelf?1:0;
                // With 3 skills, a limit of 5 and the variant slot visible, this reads 4/6;
                // without the variant it reads 3/5.
                m_Txt_SkillNum.text = string.Format("{0}/{1}", count+ varIdx, playerData.HaveSkillLimit+ varIdx);
            }
            
        }
    }

    public void ShowCurrSkillInfo(MagicData magic) {
        if (magic != null) {
            bool allUnUse = false;
            // Position i uses the widget at the same index, and null tech entries are still passed
            // to SetData. allUnUse turns true once any present tech has Use set, and then the tech
            // list is shown instead of the no-skill text.
            for (int i = 0; i < magic.techs.Length; i++) {
                Com_Tech tech = m_BtnTechs[i];
                tech.SetData(m_Uid, magic, magic.techs[i], (MagicData _magic, Proto_TechData _tech) => {
                    TechCallBack(_magic, _tech);
                    if (m_techSelectObj != null) {
                        m_techSelectObj.SetActive(false);
                    }

                    m_techSelectObj = tech.m_Img_Select.gameObject;
                    m_techSelectObj.SetActive(true);
                });
                if (magic.techs[i] != null && magic.techs[i].Use) {
                    allUnUse = true;
                }
                if (i == 0) {
                    // The first entry is clicked right after it is bound, so showing a skill
                    // starts with its first tech selected.
                    tech.OnClickBtn();
                }
            }

            m_Txt_Level.text = string.Format("Lv.{0}", magic.level);
            // The fraction fills the slider: Exp 30 and nextExp 120 give 0.25, and the variant's
            // 1/1 gives a full bar.
            m_USld_SkillEXPSlider.value = (float)magic.Exp / (float)magic.nextExp;
            m_Txt_SkillEXPValue.text = string.Format("{0}/{1}", magic.Exp, magic.nextExp);
            m_URollv_Tech.gameObject.SetActive(allUnUse);
            m_Obj_NoSkillText.SetActive(!allUnUse);
        }
    }
    /*
     * 天赋回调*/
    private void TechCallBack(MagicData data1, Proto_TechData data2) {
        m_Txt_SkillDescribe.text = data2.Memo;

        // These two fields are what UseTechCallback acts on later.
        m_magicData = data1;
        m_techData = data2;

        // The use button is offered only for these five skill ids; every other skill hides it.
        if (data1.skillId == 223 || data1.skillId == 224 || data1.skillId == 9999 || data1.skillId == 1009 || data1.skillId == 260) {
            m_Btn_UseSkillBtn.gameObject.SetActive(true);
            if (data1.skillId == 9999) {
                // For skill 9999 the title follows ReBirthView: 0 gives the use label and any
                // other value gives the cancel label. OnPlayerDataChanged repeats this when the
                // player data changes.
                var text = PlayerDataHolder.GetPlayerFromUid(m_Uid).ReBirthView == 0 ? "使 用" : "取 消";
                m_Btn_UseSkillBtn.Title.text = text;
            } else {
                m_Btn_UseSkillBtn.Title.text = "使 用";
            }
        } else {
            m_Btn_UseSkillBtn.gameObject.SetActive(false);
        }


    }
    /*
        使用天赋回调
    */
    private void UseTechCallback() {
        // Nothing is sent until TechCallBack has stored a selection.
        if (m_magicData == null || m_techData == null)
            return;
        if (m_magicData.skillId == 9999) {
            // Skill 9999 sends an action at the player's stored location instead of a tech use,
            // with 61 when ReBirthView is 0 and 62 otherwise, and then returns.
            var proto = PlayerDataHolder.GetPlayerFromUid(m_Uid).ReBirthView == 0 ? 61 : 62;
            Manager<RoleManager>.Instance.SendAction(PlayerDataHolder.location.x, PlayerDataHolder.location.y, proto, m_Uid);
            return;
        }

        TECH_FIELD field = (TECH_FIELD)m_techData.Field;
        // Any other tech is sent only when its Field is NORMALMAP or 0; other field values ignore
        // the click.
        if (field == TECH_FIELD.NORMALMAP || field == 0) {
            Manager<RoleManager>.Instance.SendUseTech(m_magicData.index, m_techData.Index, -1,  m_Uid);
        }
        
    }
    /*
     * 关闭技能之后
     * */
    public void HideCurrSkillInfo() {
        m_Txt_Level.text = "Lv.0";
        m_USld_SkillEXPSlider.value = 0;
        m_Txt_SkillEXPValue.text = "0/0";
        m_Txt_SkillDescribe.text = string.Empty;
        m_URollv_Tech.gameObject.SetActive(false);
        m_Obj_NoSkillText.SetActive(true);
    }
    public void RefreshSkill() {
        // Reloads only while the panel's root is itself active, so a hidden panel skips the work.
        if(collector.gameObject.activeSelf )LoadSkills();
    }

    public void PlayerDataSkillUpdate() {
        var pData = PlayerDataHolder.GetPlayerFromUid(m_Uid);

        // Unlike LoadSkills, this count adds each in-use skill's requireSlot, so skills needing 1
        // and 2 slots count as 3. Only the count text and the add button are refreshed; slots and
        // selection stay as they are.
        int count = 0;
        for (int i = 0; i < 15; i++) {
            MagicData magic = PlayerDataHolder.GetMagicDatasFromUid(m_Uid)[i];
            if (magic != null && magic.useFlag == 1) {
                count += magic.requireSlot;
            }
        }
        int varIdx = m_Com_Variant.collector.gameObject.activeSelf ? 1 : 0;
        m_Txt_SkillNum.text = string.Format("{0}/{1}", count+ varIdx, pData.HaveSkillLimit+ varIdx);
        m_Btn_Add.gameObject.SetActive(pData.HaveSkillLimit < 15);
    }

    private void OnClickVariantCallback() {
        // Works like the per-slot click handler from LoadSkills, but for the variant slot and its
        // built-in MagicData.
        if (m_NowSelect != null) {
            m_NowSelect.SetActive(false);
        }
        m_NowSelect = m_Com_Variant.m_Obj_Select;
        m_NowSelect.SetActive(true);

        ShowCurrSkillInfo(m_VariantMagic);
        
    }

    private void InitVariantData() {
        m_VariantMagic = new MagicData();
        // Skill id 9999 sends TechCallBack, UseTechCallback and OnPlayerDataChanged into their
        // ReBirthView branches.
        m_VariantMagic.skillId = 9999;
        m_VariantMagic.level = 1;
        m_VariantMagic.maxLevel = 1;
        m_VariantMagic.Exp = 1;
        m_VariantMagic.nextExp = 1;

        // Ten entries match the ten tech widgets. Only entry 0 is filled, so ShowCurrSkillInfo
        // shows a single tech marked in use.
        m_VariantMagic.techs = new Proto_TechData[10];
        Proto_TechData tech = new Proto_TechData();
        tech.Use = true;
        tech.Name = "变身";
        tech.Level = 1;
        tech.Fp = 0;
        tech.Flg = true;
        tech.Memo = "变身后能提高生产技能效率";

        m_VariantMagic.techs[0] = tech;
    }

    private void OnPlayerDataChanged(string uid) {
        if (uid == m_Uid) {
            // Only the shown role matters, and only while the selected skill is 9999. When no tech
            // is selected yet, the null-conditional yields null, so the title is left alone.
            if (m_magicData?.skillId == 9999) {
                var text = PlayerDataHolder.GetPlayerFromUid(m_Uid).ReBirthView == 0 ? "使 用" : "取 消";
                m_Btn_UseSkillBtn.Title.text = text;
            }
        }
    }

    private void CheckVariant() {
        if (Manager<LoginManager>.Instance.IsAdvancedVerSion) {
            ItemData itemData = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[7];
            // Item entry 7 decides the variant. It must be in use and have an Id from 9300 to 9339
            // inclusive: 9339 qualifies and 9340 does not.
            if (itemData != null && itemData.useFlag == 1 && itemData.data.Id >= 9300 && itemData.data.Id <= 9339) {
                m_Com_Variant.collector.gameObject.SetActive(true);
                m_Com_Variant.Button.onClick.AddListener(OnClickVariantCallback);
                // Builds the MagicData that OnClickVariantCallback shows.
                InitVariantData();
            } else {
                m_Com_Variant.collector.gameObject.SetActive(false);
            }
        } else {
            // Outside the advanced version the variant slot is always hidden, so the skill count
            // gets no extra one.
            m_Com_Variant.collector.gameObject.SetActive(false);
        }
    }
}
