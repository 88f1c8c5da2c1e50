/*
 * Shows the player's pets and lets one pet either learn a skill into a slot or forget a skill from
 * a slot, depending on the Type string of the Proto_SC_Skill message. Open(pb) stores that message
 * before showing the panel; OnShow then wires listeners, subscribes to SkillManager events and
 * PlayerDataHolder.OnPetSkillChanged, and calls RefreshUI. Choosing a pet fills its stats and
 * builds its slot widgets, choosing a slot sets petSkillIndex, and choosing an offered skill sets
 * selectCanLearnIndex. The confirm buttons send SkillManager.SendSkillMessage with those indexes.
 * Slot and offer rows are cloned from template widgets, kept in dictionaries keyed by position,
 * and reused across refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class PetLearnSkillPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/skillpanel/petlearnskillpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Bg;
    public CustomButton m_Btn_Close;
    public Com_PetHeadBtn m_Com_Pet1;
    public Com_PetHeadBtn m_Com_Pet2;
    public Com_PetHeadBtn m_Com_Pet3;
    public Com_PetHeadBtn m_Com_Pet4;
    public Com_PetHeadBtn m_Com_Pet5;
    public GameObject m_Obj_right;
    public Com_RedBat m_Com_RedBat;
    public Com_BlueBat m_Com_BlueBat;
    public Com_GreenBatEpx m_Com_GreenBatEpx;
    public TextMeshProUGUI m_Txt_level;
    public TextMeshProUGUI m_Txt_cand;
    public TextMeshProUGUI m_Txt_skillslot;
    public ScrollRect m_URollv_SkillList;
    public Com_Skill m_Com_Skill;
    public CustomButton m_Btn_GoToLearn;
    public CustomButton m_Btn_Forget;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_rightEmpty;
    public TextMeshProUGUI m_Txt_Title;

    public GameObject m_Obj_LearnPage;
    public CustomButton m_Btn_CloseLearnPage;
    public ScrollRect m_URollv_CanLearnSkillList;
    public Com_LearnSkillList m_Com_LearnSkillList;
    public CustomButton m_Btn_LearnSure;
    /// <summary>
    /// Current skill message. Each PET event from SkillManager replaces it, and positions in its
    /// Skill list match the keys of skillObjDict.
    /// </summary>
    private Proto_SC_Skill m_Info;
    /// <summary>
    /// Copied from m_Info.Objindex in RefreshUI and sent with every learn or forget request.
    /// </summary>
    private int npcObjIndex;
    /// <summary>
    /// Offer rows keyed by position in m_Info.Skill. Rows beyond the current count are hidden, not
    /// destroyed.
    /// </summary>
    private Dictionary<int, Com_LearnSkillList> skillObjDict;
    /// <summary>
    /// Slot widgets keyed by slot index, shared by every pet and reused when another pet is chosen.
    /// </summary>
    private Dictionary<int, Com_Skill> petSkilDict;
    /// <summary>
    /// Built in OnShow in the order m_Com_Pet1 to m_Com_Pet5, so position i in the player's pet
    /// list drives petList[i].
    /// </summary>
    private Com_PetHeadBtn[] petList;

    enum PET_SKILL_TYPE
    {
        LEARN_SKILL,
        DEL_SKILL
    }

    /// <summary>
    /// Set by RefreshUI from m_Info.Type. In DEL_SKILL mode, empty slots are hidden instead of
    /// being offered for learning.
    /// </summary>
    private PET_SKILL_TYPE type;
    private Hotfix.Core.MEventHandle m_EventHandle;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }



    /// <summary>
    /// ReferenceMap is read by fixed index, so the prefab's reference order must match these
    /// positions. Nested widgets get their own wrapper, each bound to its ExportUI.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] elements = collector.ReferenceMap;
        this.m_Btn_Bg = elements[0] as Button;
        this.m_Btn_Close = elements[1] as CustomButton;
        this.m_Com_Pet1 = new Com_PetHeadBtn();
        this.m_Com_Pet1.InitGeneralObjects(elements[2] as ExportUI);
        this.m_Com_Pet2 = new Com_PetHeadBtn();
        this.m_Com_Pet2.InitGeneralObjects(elements[3] as ExportUI);
        this.m_Com_Pet3 = new Com_PetHeadBtn();
        this.m_Com_Pet3.InitGeneralObjects(elements[4] as ExportUI);
        this.m_Com_Pet4 = new Com_PetHeadBtn();
        this.m_Com_Pet4.InitGeneralObjects(elements[5] as ExportUI);
        this.m_Com_Pet5 = new Com_PetHeadBtn();
        this.m_Com_Pet5.InitGeneralObjects(elements[6] as ExportUI);
        this.m_Obj_right = elements[7] as GameObject;
        this.m_Com_RedBat = new Com_RedBat();
        this.m_Com_RedBat.InitGeneralObjects(elements[8] as ExportUI);
        this.m_Com_BlueBat = new Com_BlueBat();
        this.m_Com_BlueBat.InitGeneralObjects(elements[9] as ExportUI);
        this.m_Com_GreenBatEpx = new Com_GreenBatEpx();
        this.m_Com_GreenBatEpx.InitGeneralObjects(elements[10] as ExportUI);
        this.m_Txt_level = elements[11] as TextMeshProUGUI;
        this.m_Txt_cand = elements[12] as TextMeshProUGUI;
        this.m_Txt_skillslot = elements[13] as TextMeshProUGUI;
        this.m_URollv_SkillList = elements[14] as ScrollRect;
        this.m_Com_Skill = new Com_Skill();
        this.m_Com_Skill.InitGeneralObjects(elements[15] as ExportUI);
        this.m_Btn_GoToLearn = elements[16] as CustomButton;
        this.m_Btn_Forget = elements[17] as CustomButton;
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(elements[18] as ExportUI);
        this.m_Obj_rightEmpty = elements[19] as GameObject;
        this.m_Txt_Title = elements[20] as TextMeshProUGUI;
        this.m_Obj_LearnPage = elements[21] as GameObject;
        this.m_Btn_CloseLearnPage = elements[22] as CustomButton;
        this.m_URollv_CanLearnSkillList = elements[23] as ScrollRect;
        this.m_Com_LearnSkillList = new Com_LearnSkillList();
        this.m_Com_LearnSkillList.InitGeneralObjects(elements[24] as ExportUI);
        this.m_Btn_LearnSure = elements[25] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Bg = null;
        this.m_Btn_Close = null;
        this.m_Com_Pet1.ClearGeneralObjects();
        this.m_Com_Pet1 = null;
        this.m_Com_Pet2.ClearGeneralObjects();
        this.m_Com_Pet2 = null;
        this.m_Com_Pet3.ClearGeneralObjects();
        this.m_Com_Pet3 = null;
        this.m_Com_Pet4.ClearGeneralObjects();
        this.m_Com_Pet4 = null;
        this.m_Com_Pet5.ClearGeneralObjects();
        this.m_Com_Pet5 = null;
        this.m_Obj_right = null;
        this.m_Com_RedBat.ClearGeneralObjects();
        this.m_Com_RedBat = null;
        this.m_Com_BlueBat.ClearGeneralObjects();
        this.m_Com_BlueBat = null;
        this.m_Com_GreenBatEpx.ClearGeneralObjects();
        this.m_Com_GreenBatEpx = null;
        this.m_Txt_level = null;
        this.m_Txt_cand = null;
        this.m_Txt_skillslot = null;
        this.m_URollv_SkillList = null;
        this.m_Com_Skill.ClearGeneralObjects();
        this.m_Com_Skill = null;
        this.m_Btn_GoToLearn = null;
        this.m_Btn_Forget = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Obj_rightEmpty = null;
        this.m_Txt_Title = null;
        this.m_Obj_LearnPage = null;
        this.m_Btn_CloseLearnPage = null;
        this.m_URollv_CanLearnSkillList = null;
        this.m_Com_LearnSkillList.ClearGeneralObjects();
        this.m_Com_LearnSkillList = null;
        this.m_Btn_LearnSure = null;
    }
    /// <summary>
    /// For all three selection indexes, -1 means nothing is selected. The actions check for -1
    /// before using them as dictionary keys or list indexes.
    /// </summary>
    private int selectedPetIndex   = -1;
    private int selectCanLearnIndex = -1;
    private int petSkillIndex = -1; //技能栏位选中索引

    public PetLearnSkillPanel() : base(EUILayer.Panel, EUIRepelType.Transform, EUIRepelType.PanelRelation, EUIVagueType.Black)
    {
        customRepelGroupId = (int)EUIRepelGroup.StrengthenGroup1_8;
    }
    
    /// <summary>
    /// m_Info must be set before Open, because OnShow calls RefreshUI, which reads it.
    /// </summary>
    public void Open(Proto_SC_Skill pb)
    {
        m_Info = pb;
        Open();
    }
    
    protected override void OnShow()
    {
        m_Btn_Bg.onClick.AddListener(HideMe);
        m_Btn_Close.onClick.AddListener(HideMe);
        m_Btn_CloseLearnPage.onClick.AddListener(HideLearnPage);
        skillObjDict = new Dictionary<int, Com_LearnSkillList>();
        petSkilDict = new Dictionary<int, Com_Skill>();
        m_EventHandle = Manager<SkillManager>.Instance.OnEvent.Add(OnEvent);
        petList = new[] { m_Com_Pet1, m_Com_Pet2, m_Com_Pet3, m_Com_Pet4, m_Com_Pet5 };
        for (int i = 0; i < petList.Length; i++)
        {
            // Copied on each iteration so that each lambda captures its own pet position instead
            // of the shared loop variable.
            int index = i;
            petList[index].Toggle.onValueChanged.AddListener((ison) =>
            {
                // Turning a toggle on selects that pet and rebuilds its stats and slots. Turning
                // it off clears selectedPetIndex. Both branches keep m_Obj_right and
                // m_Obj_rightEmpty in opposite states.
                if (ison)
                {
                    selectedPetIndex = index;
                    m_Obj_right.SetActive(true);
                    m_Obj_rightEmpty.SetActive(false);
                    RefreshPetData(index);
                    SetSkillList(index);
                }
                else
                {
                    selectedPetIndex = -1;
                    m_Obj_right.SetActive(false);
                    m_Obj_rightEmpty.SetActive(true);
                }
            });
        }

        m_Btn_GoToLearn.onClick.AddListener(() =>
        {
            // A target slot, either filled or empty, must be picked before the learn page can
            // open.
            if (petSkillIndex == -1)
            {
                Manager<NotifyManager>.Instance.Tip("请选择要学习技能的栏位");
                return;
            }
            m_Obj_LearnPage.SetActive(true);
        });
        
        m_Btn_LearnSure.onClick.AddListener(OnLearnSureBtnClick);
        m_Btn_Forget.onClick.AddListener(OndelPlayerSureBtnClick);
        // Removed in OnDestroy along with the SkillManager handle, so each show adds exactly one
        // subscription.
        PlayerDataHolder.OnPetSkillChanged += RefreshPetSkill;
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        // Cloned widgets are released before the dictionaries are dropped. OnShow creates fresh
        // dictionaries on the next show.
        foreach (var item in skillObjDict)
        {
            item.Value.ClearGeneralObjects();
        }
        skillObjDict.Clear();
        skillObjDict = null;
        foreach (var item in petSkilDict)
        {
            item.Value.ClearGeneralObjects();
        }
        petSkilDict.Clear();
        petSkilDict = null;
        Manager<SkillManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        PlayerDataHolder.OnPetSkillChanged -= RefreshPetSkill;
        m_Info = null;
        // Reset so that the next SetSkillList does not try to unhighlight a key that no longer
        // exists in the new petSkilDict.
        petSkillIndex = -1;
    }
    
    /// <summary>
    /// 刷新宠物
    /// </summary>
    private void RefreshPet()
    {
        var list = PlayerDataHolder.GetPetDatasFromUid(PlayerDataHolder.MainPlayerUid);
        for (int i = 0; i < list.Count; i++)
        {
            // Only entries with useFlag 1 get a visible head button. Other entries hide the button
            // at the same position.
            if (list[i] != null && list[i].useFlag == 1)
            {
                petList[i].collector.gameObject.SetActive(true);
                petList[i].SetData(list[i]);
            }
            else
            {
                petList[i].collector.gameObject.SetActive(false);
            }

            // Setting isOn to false fires the toggle's off branch, which clears selectedPetIndex.
            // The right side is then forced to the empty view.
            if (petList[i].Toggle.isOn)
            {
                petList[i].Toggle.isOn = false;
            }
        }

        m_Obj_rightEmpty.SetActive(true);
        m_Obj_right.SetActive(false);
    }

    void RefreshPetData(int index)
    {
        // Pet data is read fresh from PlayerDataHolder on every call, so the stats reflect the
        // latest values rather than a cached copy.
        var data = PlayerDataHolder.GetPetDatasFromUid(PlayerDataHolder.MainPlayerUid)[index].data;
        m_Com_RedBat.SetData(data.Hp, data.MaxHp);
        m_Com_BlueBat.SetData(data.Mp, data.MaxMp);
        m_Com_GreenBatEpx.SetData(data.Exp, data.MaxExp);
        m_Txt_level.text = data.Level.ToString();
        m_Txt_cand.text = Manager<PetManager>.Instance.GetTribe(data.Tribe);
        m_Txt_skillslot.text = data.Slot.ToString();
    }

    /// <summary>
    /// 设置技能
    /// </summary>
    /// <param name="index"></param>
    private void SetSkillList(int index)
    {
        // All slot widgets are hidden first, so a pet with fewer slots than the previous one shows
        // no leftovers. The old highlight is cleared because petSkillIndex referred to the
        // previously shown pet.
        foreach (var item in petSkilDict)
        {
            item.Value.collector.gameObject.SetActive(false);
        }

        if(petSkillIndex != -1)
        {
            petSkilDict[petSkillIndex].m_Obj_Select.SetActive(false);
            petSkillIndex = -1;
        }

        var petData = PlayerDataHolder.GetPetDatasFromUid(PlayerDataHolder.MainPlayerUid)[index].data;
        // One widget is used per slot up to petData.Slot. For example, Slot 3 uses keys 0, 1 and 2
        // and clones any that do not exist yet.
        for (int i = 0; i < petData.Slot; i++)
        {
            int id = i;
            Com_Skill com = GetPetSkillObj(id);
            com.collector.gameObject.SetActive(true);
            // Clicking a filled slot moves the highlight to it, making it the target for replacing
            // or forgetting, and shows the skill tooltip at Vector2.zero.
            if (petData.PetSkills[id] != null && petData.PetSkills[id].Use)
            {
                com.SetData(petData.PetSkills[id], (obj) =>
                {
                    Proto_TechData data = obj as Proto_TechData;
                    // Clicking the slot that is already selected keeps the highlight and only
                    // shows the tooltip again.
                    if (petSkillIndex != id)
                    {
                        if(petSkillIndex != -1)
                        {
                            petSkilDict[petSkillIndex].m_Obj_Select.SetActive(false);
                        }
                        petSkillIndex = id;
                        petSkilDict[petSkillIndex].m_Obj_Select.SetActive(true);
                    }
                    Manager<SkillManager>.Instance.ShowSkill(data, Vector2.zero);
                });
            }
            else
            {
                // Empty slots are clickable only in learn mode, where they become the target slot.
                // In forget mode there is nothing to forget, so they are hidden.
                if(type == PET_SKILL_TYPE.LEARN_SKILL)
                {
                    com.collector.gameObject.SetActive(true);
                    com.Add(obj =>
                    {
                        if (petSkillIndex != id)
                        {
                            if(petSkillIndex != -1)
                            {
                                petSkilDict[petSkillIndex].m_Obj_Select.SetActive(false);
                            }
                            petSkillIndex = id;
                            petSkilDict[petSkillIndex].m_Obj_Select.SetActive(true);
                        }
                    });
                }
                else
                {
                    com.collector.gameObject.SetActive(false);
                }
            }
            
        }
    }

    /// <summary>
    /// Clones the template slot widget into the scroll content on the first request for an index.
    /// Later calls return the same clone.
    /// </summary>
    private Com_Skill GetPetSkillObj(int index)
    {
        if (!petSkilDict.ContainsKey(index))
        {
            GameObject obj = UnityEngine.Object.Instantiate(m_Com_Skill.collector.gameObject, m_URollv_SkillList.content);
            Com_Skill skill = new Com_Skill();
            skill.InitGeneralObjects(obj);
            petSkilDict.Add(index, skill);
        }

        return petSkilDict[index];
    }

    /// <summary>
    /// 可学习技能确定按钮
    /// </summary>
    private void OnLearnSureBtnClick()
    {
        // Pet and slot are checked before the offered skill, so their tip is shown first when
        // several choices are missing.
        if (petSkillIndex == -1 || selectedPetIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("您尚未选中替换技能位置");
            return;
        }

        if (selectCanLearnIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择要学习的技能");
            return;
        }

        var petData = PlayerDataHolder.petDatas[selectedPetIndex];
        var p_Old = petData.data.PetSkills[petSkillIndex];
        if (p_Old == null || !p_Old.Use)
        {
            // The request carries the message Type, the target slot, the NPC object index, the
            // chosen offer's Index and the pet's Index. The view changes only when OnEvent or
            // OnPetSkillChanged later fires.
            Manager<SkillManager>.Instance.SendSkillMessage(m_Info.Type, petSkillIndex, npcObjIndex,
                m_Info.Skill[selectCanLearnIndex].Index, petData.data.Index);
        }
        else
        {
            Manager<SkillManager>.Instance.SendSkillMessage(m_Info.Type, petSkillIndex, npcObjIndex,
                m_Info.Skill[selectCanLearnIndex].Index, petData.data.Index);
            
        }
        m_Obj_LearnPage.SetActive(false);
        HideLearnPage();
    }

    public void HideLearnPage()
    {
        m_Obj_LearnPage.SetActive(false);
    }

    public void HideMe()
    {
        HideLearnPage();
        Close();
    }
    private void OndelPlayerSureBtnClick()
    {
        if (selectedPetIndex == -1 || petSkillIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请先选择要遗忘的技能");
            return;
        }

        var petData = PlayerDataHolder.petDatas[selectedPetIndex];
        var skill = petData.data.PetSkills[petSkillIndex];
        // The skill name is wrapped in a rich-text color tag. The forget request is sent only when
        // the player confirms, and petSkillIndex is read at confirm time, while petData was
        // captured at click time.
        var msg = string.Format("您是否确认遗忘技能【<color=#FF0000>{0}</color>】？", skill.Name);
        Manager<NotifyManager>.Instance.ShowMessageBox(msg, "", () =>
        {
            Manager<SkillManager>.Instance.SendSkillMessage(
                m_Info.Type,petSkillIndex, npcObjIndex, petData.data.Index
                );
        }, "遗 忘");
    }

    /// <summary>
    /// 刷新宠物技能列表
    /// </summary>
    /// <param name="uid"></param>
    private void RefreshPetSkill(string uid)
    {
        if(selectedPetIndex != -1)
        {
            // Replays the selected pet's toggle-on handler to rebuild its stats and slots without
            // changing the selection, whatever uid is passed.
            petList[selectedPetIndex].Toggle.onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// 系统刷新文字
    /// </summary>
    private void RefreshUI()
    {
        npcObjIndex = 0;
        npcObjIndex = m_Info.Objindex;
        RefreshPet();
        // Type is compared with two exact strings. A value matching neither leaves type, the
        // buttons and the title as they were.
        if (m_Info.Type == "宠物学习技能")
        {
            if (m_Obj_LearnPage.activeSelf)
            {
                m_Obj_LearnPage.SetActive(false);
            }
            m_Txt_Title.text = "学习宠物技能";
            type = PET_SKILL_TYPE.LEARN_SKILL;
            m_Btn_GoToLearn.gameObject.SetActive(true);
            m_Btn_Forget.gameObject.SetActive(false);
            
            // Only learn mode rebuilds the offer list. In forget mode, GoToLearn is hidden, so the
            // learn page cannot be opened.
            RefreshCanLearnList();
        }

        if (m_Info.Type == "宠物技能遗忘")
        {
            type = PET_SKILL_TYPE.DEL_SKILL;
            m_Btn_GoToLearn.gameObject.SetActive(false);
            m_Btn_Forget.gameObject.SetActive(true);
            m_Txt_Title.text = "遗忘宠物技能";
        }
    }

    #region 学习技能
    private void OnEvent(SKILL_EVENT_TYPE type, object obj)
    {
        if (type == SKILL_EVENT_TYPE.PET)
        {
            // The new message replaces m_Info before RefreshUI runs, so the pets, mode and offer
            // list are all rebuilt from it, and RefreshPet drops the current pet selection.
            m_Info = obj as Proto_SC_Skill;
            //刷新技能页
            RefreshUI();
        }

    }
    private void RefreshCanLearnList()
    {
        // Turning a row's toggle off fires its off branch, which resets selectCanLearnIndex. The
        // index is also reset explicitly afterwards, for the case where no toggle was on.
        foreach (var item in skillObjDict)
        {
            item.Value.collector.gameObject.SetActive(false);
            if (item.Value.toggle.isOn)
            {
                item.Value.toggle.isOn = false;
            }
        }

        selectCanLearnIndex = -1;
        //设计学习技能列表
        for (int i = 0; i < m_Info.Skill.Count; i++)
        {
            int index = i;
            Com_LearnSkillList com = GetSkillObj(index);
            com.collector.gameObject.SetActive(true);
            com.SetData(m_Info.Skill[index]);
            
        }
    }

    private Com_LearnSkillList GetSkillObj(int index)
    {
        if (!skillObjDict.ContainsKey(index))
        {
            GameObject obj = UnityEngine.Object.Instantiate(m_Com_LearnSkillList.collector.gameObject, m_URollv_CanLearnSkillList.content);
            Com_LearnSkillList com = new Com_LearnSkillList();
            com.InitGeneralObjects(obj);
            // The listener captures the row's position and reads m_Info when clicked, so after a
            // new message the same row refers to whichever skill now sits at that position.
            com.toggle.onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    selectCanLearnIndex = index;
                    Vector2 pos = new Vector2(-440, 196);
                    Manager<SkillManager>.Instance.ShowSkill(m_Info.Skill[index], pos);
                }
                else
                {
                    selectCanLearnIndex = -1;
                }
            });
            skillObjDict.Add(index, com);
        }

        return skillObjDict[index];
    }
    #endregion
}
