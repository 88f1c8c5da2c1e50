/*
 * Shows one character's pet bond data: a tab for each bond book, a grid of that book's pets, a
 * fixed list of role attribute bonuses, and a grid of every bond skill, dimmed unless unlocked.
 * m_Data and m_Uid are set by Open(data) or by a character switch through m_Com_Mulit. PetManager
 * events reload the data by m_Uid and run RefreshUi again. Clicking a pet fills a submit window
 * with that pet's attribute and bond rows and a button that submits or unloads it. Each scroll
 * grid's cell callback reuses one wrapper per cell object, keyed by its hash code;
 * InitGeneralObjects must bind the fields before OnShow uses them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宠物羁绊
/// </summary>
public class PetSolderPanel : UIPanel, IUIGeneral
{
    public PetSolderPanel() : base(EUILayer.Panel, EUIRepelType.MessageBox | EUIRepelType.PenetrateClick, EUIRepelType.NoConnectAndTransition)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// Prefab path returned through GetResPath for IUIGeneral.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/petsolderpanel/petsolderpanel.prefab";
    public string GetResPath() { return RESPATH; }

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public GameObject m_Obj_Default;
    public ScrollRect m_Rollv_TypeScrollView;
    public CustomToggle m_Tog_PetType;
    public LoopGridScroll m_GRoll_PetScrollView;
    public Com_SolderPetTemplate m_Com_SolderPetTemplate;
    public GameObject m_Obj_Hide;
    public Button m_Btn_RoleDetail;
    public LoopGridScroll m_GRoll_RoleAttr;
    public Com_SolserRoleAttr m_Com_SolserRoleAttr;
    public Button m_Btn_PetDetail;
    public LoopGridScroll m_GRoll_PetSolder;
    public Com_Skill m_Com_Skill;
    public GameObject m_Obj_SunmitWin;
    public CustomButton m_Btn_Bg;
    public Com_PetAnimator m_Com_TipPetAnimator;
    public ScrollRect m_Rollv_SolderValue;
    public Com_SolserRoleAttr m_Com_TipSolserRoleAttr;
    public CustomButton m_Btn_SuccessSubmit;
    public TextMeshProUGUI m_Txt_SubTitle;
    public CustomButton m_Btn_Close;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Com_Currency;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;

    /// <summary>
    /// If the object has no ReferenceCollector, nothing is bound and the fields keep their previous
    /// values.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// Fields are bound by position in ReferenceMap, so the indices must follow the prefab's export
    /// order. A type mismatch gives null through `as` rather than an exception. The exported
    /// elements at 6, 10, 13, 16, 18, 22 and 23 are wrapped in new component objects, each
    /// initialised from its own collector.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        m_Btn_Background = refs[0] as Button;
        m_Txt_Title = refs[1] as TextMeshProUGUI;
        m_Obj_Default = refs[2] as GameObject;
        m_Rollv_TypeScrollView = refs[3] as ScrollRect;
        m_Tog_PetType = refs[4] as CustomToggle;
        m_GRoll_PetScrollView = refs[5] as LoopGridScroll;
        m_Com_SolderPetTemplate = new Com_SolderPetTemplate();
        m_Com_SolderPetTemplate.InitGeneralObjects((ReferenceCollector)(refs[6] as ExportUI));
        m_Obj_Hide = refs[7] as GameObject;
        m_Btn_RoleDetail = refs[8] as Button;
        m_GRoll_RoleAttr = refs[9] as LoopGridScroll;
        m_Com_SolserRoleAttr = new Com_SolserRoleAttr();
        m_Com_SolserRoleAttr.InitGeneralObjects((ReferenceCollector)(refs[10] as ExportUI));
        m_Btn_PetDetail = refs[11] as Button;
        m_GRoll_PetSolder = refs[12] as LoopGridScroll;
        m_Com_Skill = new Com_Skill();
        m_Com_Skill.InitGeneralObjects((ReferenceCollector)(refs[13] as ExportUI));
        m_Obj_SunmitWin = refs[14] as GameObject;
        m_Btn_Bg = refs[15] as CustomButton;
        m_Com_TipPetAnimator = new Com_PetAnimator();
        m_Com_TipPetAnimator.InitGeneralObjects((ReferenceCollector)(refs[16] as ExportUI));
        m_Rollv_SolderValue = refs[17] as ScrollRect;
        m_Com_TipSolserRoleAttr = new Com_SolserRoleAttr();
        m_Com_TipSolserRoleAttr.InitGeneralObjects((ReferenceCollector)(refs[18] as ExportUI));
        m_Btn_SuccessSubmit = refs[19] as CustomButton;
        m_Txt_SubTitle = refs[20] as TextMeshProUGUI;
        m_Btn_Close = refs[21] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((ReferenceCollector)(refs[22] as ExportUI));
        m_Com_Currency = new Com_Currency();
        m_Com_Currency.InitGeneralObjects((ReferenceCollector)(refs[23] as ExportUI));
        m_Obj_TabList = refs[24] as GameObject;
        m_Tog_Tab_1 = refs[25] as CustomToggle;
        m_Tog_Tab_2 = refs[26] as CustomToggle;
        m_Tog_Tab_3 = refs[27] as CustomToggle;
        m_Tog_Tab_4 = refs[28] as CustomToggle;
        m_Tog_Tab_5 = refs[29] as CustomToggle;
    }

    /// <summary>
    /// Expects InitGeneralObjects to have run first, because each nested component gets
    /// ClearGeneralObjects called on it before its field is set to null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Obj_Default = null;
        m_Rollv_TypeScrollView = null;
        m_Tog_PetType = null;
        m_GRoll_PetScrollView = null;
        m_Com_SolderPetTemplate.ClearGeneralObjects();
        m_Com_SolderPetTemplate = null;
        m_Obj_Hide = null;
        m_Btn_RoleDetail = null;
        m_GRoll_RoleAttr = null;
        m_Com_SolserRoleAttr.ClearGeneralObjects();
        m_Com_SolserRoleAttr = null;
        m_Btn_PetDetail = null;
        m_GRoll_PetSolder = null;
        m_Com_Skill.ClearGeneralObjects();
        m_Com_Skill = null;
        m_Obj_SunmitWin = null;
        m_Btn_Bg = null;
        m_Com_TipPetAnimator.ClearGeneralObjects();
        m_Com_TipPetAnimator = null;
        m_Rollv_SolderValue = null;
        m_Com_TipSolserRoleAttr.ClearGeneralObjects();
        m_Com_TipSolserRoleAttr = null;
        m_Btn_SuccessSubmit = null;
        m_Txt_SubTitle = null;
        m_Btn_Close = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Com_Currency.ClearGeneralObjects();
        m_Com_Currency = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
    }

    /// <summary>
    /// Character uid whose bond data is shown; every reload from PetManager in this panel uses it.
    /// </summary>
    string m_Uid;
    private Proto_SC_PetBond m_Data;

    /// <summary>
    /// Data and uid are stored before the base Open so the panel already has them when it is shown.
    /// </summary>
    public void Open(Proto_SC_PetBond data)
    {
        m_Data = data;
        m_Uid = data.KUid;
        Open();
    }

    /// <summary>
    /// 宠物分类
    /// </summary>
    private List<CustomToggle> m_PetType;
    /// <summary>
    /// One wrapper per grid cell object, keyed by GetHashCode, so recycled cells are not wrapped
    /// again.
    /// </summary>
    private Dictionary<int, Com_SolderPetTemplate> m_PetTemplates;
    /// <summary>
    /// Copy of the pets in the currently selected book; it stays null until a book tab is turned
    /// on.
    /// </summary>
    private List<Proto_PetBond_Pet> m_PetBondData;
    private Dictionary<int, Com_SolserRoleAttr> m_SolserRoleAttrs;//属性加成
    /// <summary>
    /// Copy of m_Data.Attr, keyed by the strings in m_AttrKey.
    /// </summary>
    private Dictionary<string, int> m_RoleAttrDic;
    private Dictionary<int, Com_Skill> m_petSolder;//羁绊技能
    /// <summary>
    /// Bond skill ids from m_Data.Skill; a skill cell is drawn bright only when its id is in this
    /// list.
    /// </summary>
    private List<int> m_PetSolderSkillList;
    private UICharacterEntity mCharacterEntity;
    /// <summary>
    /// Pool of rows in the submit window, reused in order and grown only when a pet needs more rows
    /// than before.
    /// </summary>
    private List<Com_SolserRoleAttr> m_TipSolder;
    //选中宠物
    private int SelectPetID;
    /// <summary>
    /// Fixes the order and count of rows in the role attribute grid. Each of its 17 keys has a case
    /// in GetAttrName.
    /// </summary>
    private string[] m_AttrKey;
    /// <summary>
    /// Index of the book tab that RefreshPetType turns on. It is updated when a tab is selected and
    /// reset on a character switch.
    /// </summary>
    private int SelectType;

    /// <summary>
    /// Collections are created here because OnDestroy clears them. The three grid callbacks are
    /// wired before any Load, and the PetManager listener is registered through TrustEventHandle.
    /// </summary>
    protected override void OnShow()
    {
        m_Txt_Title.text = "宠物羁绊";
        m_Btn_Close.onClick.AddListener(this.Close);
        TrustEventHandle(Manager<PetManager>.Instance.OnEvent.Add(OnEventCallback));
        m_PetType = new List<CustomToggle>();
        m_PetTemplates = new Dictionary<int, Com_SolderPetTemplate>();
        m_SolserRoleAttrs = new Dictionary<int, Com_SolserRoleAttr>();
        m_petSolder = new Dictionary<int, Com_Skill>();
        m_TipSolder = new List<Com_SolserRoleAttr>();
        // Pet model in the submit window, drawn through the tip animator's character displayer.
        mCharacterEntity = new UICharacterEntity(m_Com_TipPetAnimator.ToCharacterDisplayer());
        //初始化
        m_AttrKey = new string[] { "hp", "fp", "atk", "def", "quick", "poison", "sleep", "stone", "drunk", "confusion", "amnesia", "critical", "counter", "hit", "avoid", "magic", "recovery" };
        m_GRoll_PetScrollView.OnCellValid = PetOnCellValid;
        m_GRoll_RoleAttr.OnCellValid = RoleAtrrOnCellValid;
        m_GRoll_PetSolder.OnCellValid = PetSolderOnCellValid;

        // A character switch in m_Com_Mulit calls OnChangeUid with the new uid.
        m_Com_Mulit.Init(OnChangeUid);
    }


    /// <summary>
    /// 切换角色后刷新
    /// </summary>
    /// <param name="uid"></param>
    private void OnChangeUid(string uid) {
        // Reloads from PetManager for the new uid. SelectType is reset because the old index could
        // point past the new character's books, or to a toggle that is now hidden.
        m_Data = Manager<PetManager>.Instance.GetPetBondDataByUid(uid);
        m_Uid = uid;
        //每次重新选择窝后刷新选择tog位置
        SelectType = 0;
        RefreshUi();
        m_Com_Currency.SetUid(m_Uid);
    }

    /// <summary>
    /// m_PetBondData is null-checked because it is only assigned once a book tab turns on. Each
    /// pooled wrapper is cleared before its container is emptied.
    /// </summary>
    protected override void OnDestroy()
    {

        m_PetType.Clear();
        m_PetType = null;
        foreach (var item in m_PetTemplates)
        {
            item.Value.ClearGeneralObjects();
        }
        m_PetTemplates.Clear();
        m_PetTemplates = null;

        if (m_PetBondData != null)
        {
            m_PetBondData.Clear();
        }
        m_PetBondData = null;

        foreach (var item in m_SolserRoleAttrs)
        {
            item.Value.ClearGeneralObjects();
        }
        m_SolserRoleAttrs.Clear();
        m_SolserRoleAttrs = null;

        foreach (var item in m_petSolder)
        {
           item.Value.ClearGeneralObjects();
        }
        m_petSolder.Clear();
        m_petSolder = null;
        m_PetSolderSkillList.Clear();
        m_PetSolderSkillList = null;

        foreach (var item in m_TipSolder)
        {
            item.ClearGeneralObjects();
        }
        m_TipSolder.Clear();
        m_TipSolder = null;

        mCharacterEntity.Destroy();
        mCharacterEntity = null;

        m_AttrKey = null;
    }

    private void RefreshUi()
    {
        // The submit window is closed first, since the pet it showed may have changed.
        // RefreshPetType then reads m_Data.Data, so m_Data must be set before this call.
        m_Obj_SunmitWin.SetActive(false);
        //宠物分类
        RefreshPetType();
        //宠物属性
        RefreshRoleAttr();
        //羁绊技能
        RefreshPetSolder();
    }

    /// <summary>
    /// All three PET_SOLDER subtypes do the same thing: reload by m_Uid and rebuild. The event
    /// payload is only used for its Type, and other event types are ignored.
    /// </summary>
    private void OnEventCallback(PET_TYPE_EVENT rType, object obj)
    {
        if (rType==PET_TYPE_EVENT.PET_SOLDER)
        {
            Proto_SC_PetBond data = (Proto_SC_PetBond)obj;
            if (data.Type== "总体数据")
            {
                m_Data = Manager<PetManager>.Instance.GetPetBondDataByUid(m_Uid);
                RefreshUi();
            }
            else if (data.Type == "提交宠物")
            {
                m_Data = Manager<PetManager>.Instance.GetPetBondDataByUid(m_Uid);
                RefreshUi();
            }
            else if (data.Type == "卸下宠物")
            {
                m_Data = Manager<PetManager>.Instance.GetPetBondDataByUid(m_Uid);
                RefreshUi();
            } 
        }
    }

    #region 宠物分类
    /// <summary>
    /// Pools book toggles: it hides them all, reuses them by index and clones m_Tog_PetType into
    /// the scroll content only when more are needed. With 3 pooled toggles and 2 books, the third
    /// stays hidden. If Data is null or empty, the existing tabs are left as they were.
    /// </summary>
    private void RefreshPetType()
    {
        var bookDatas = m_Data.Data;
        if (bookDatas != null && bookDatas.Count>0)
        {
            foreach (var item in m_PetType)
            {
                item.gameObject.SetActive(false);
            }
            for (int i = 0; i < bookDatas.Count; i++)
            {
                Proto_PetBond_Book info = bookDatas[i];
                // A per-iteration copy, because a C# for loop shares i across iterations, so every
                // lambda would otherwise see the final value.
                int tempIndex = i;
                CustomToggle toggle;
                if (m_PetType.Count> i)
                {
                    toggle = m_PetType[i];
                }
                else
                {
                    toggle = GameObject.Instantiate(m_Tog_PetType,m_Rollv_TypeScrollView.content) ;
                    m_PetType.Add(toggle);
                }
                toggle.gameObject.SetActive(true);
                // GetTribe gets Tribe minus one, so tribe 1 looks up index 0.
                toggle.Txt_UnName.text = Manager<PetManager>.Instance.GetTribe(info.Tribe-1);
                toggle.Txt_Name.text = Manager<PetManager>.Instance.GetTribe(info.Tribe - 1);
                // Listeners are cleared so a reused toggle does not also run the handler for the
                // book it showed before.
                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener((bool ison) =>
                {
                    if (ison)
                    {
                        m_PetBondData = new List<Proto_PetBond_Pet>(info.Pet);
                        RefershPetInfo();
                        SelectType = tempIndex;
                    }

                });
            }
            // SelectType must be below the number of pooled toggles; OnChangeUid resets it to 0
            // for that reason.
            m_PetType[SelectType].IsOn = true;
        }
    }
    /// <summary>
    /// An empty book hides the grid and shows m_Obj_Hide instead. Otherwise the grid is loaded with
    /// the pet count, and cells are filled through PetOnCellValid.
    /// </summary>
    private void RefershPetInfo()
    {
        if (m_PetBondData.Count > 0)
        {
            m_GRoll_PetScrollView.gameObject.SetActive(true);
            m_Obj_Hide.SetActive(false);
            m_GRoll_PetScrollView.Load(m_PetBondData.Count);
        }
        else
        {
            m_GRoll_PetScrollView.gameObject.SetActive(false);
            m_Obj_Hide.SetActive(true);
        }
    }
    /// <summary>
    /// rIndex indexes m_PetBondData, and the pet's config is looked up in EnemyData by PetId. The
    /// click callback passes back the data that OnPetTempClickCallback shows.
    /// </summary>
    private void PetOnCellValid(int rIndex, GameObject rObj)
    {
        Proto_PetBond_Pet info = m_PetBondData[rIndex];
        int hashCode = rObj.GetHashCode();
        Com_SolderPetTemplate template;
        if (m_PetTemplates.ContainsKey(hashCode))
        {
            template = m_PetTemplates[hashCode];
        }
        else
        {
            template = new Com_SolderPetTemplate();
            template.InitGeneralObjects(rObj);
            m_PetTemplates.Add(hashCode, template);
        }
        template.SetData(info, Manager<PetManager>.Instance.EnemyData[info.PetId], OnPetTempClickCallback);
    }
    /// <summary>
    /// Records the pet and sets the button to unload when isHave is true, otherwise to submit. It
    /// then shows the model and name, hides all pooled rows and fills attribute rows first, then
    /// one row per bond id. For example, 2 attribute entries and 1 bond id fill rows 0 to 2; with a
    /// pool of 5, rows 3 and 4 stay hidden.
    /// </summary>
    private void OnPetTempClickCallback(List<int> attrIds, List<int> bondIds, int petId, cfg.Pet.EnemyCommBaseConfig config, bool isHave)
    {
        SelectPetID = petId;
        if (isHave)
        {
            m_Btn_SuccessSubmit.Title.text = "卸 下";
            m_Btn_SuccessSubmit.onClick.RemoveAllListeners();
            m_Btn_SuccessSubmit.onClick.AddListener(OnClickCancelSubmitCallback);
        }
        else
        {
            m_Btn_SuccessSubmit.Title.text = "提 交";
            m_Btn_SuccessSubmit.onClick.RemoveAllListeners();
            m_Btn_SuccessSubmit.onClick.AddListener(OnClickSuccessSubmitCallback);
        }

        mCharacterEntity.SetData(config.ETIMGNUMBER, false);
        m_Txt_SubTitle.text = config.ETNAME;
        foreach (var item in m_TipSolder)
        {
            item.collector.gameObject.SetActive(false);
        }
        //属性加成
        Dictionary<string, int> dic = GetAttrData(attrIds);
        // Counts the attribute rows written; it then becomes the start offset for the bond rows.
        int k = 0;
        foreach (var item in dic)
        {
            Com_SolserRoleAttr attr;
            if (m_TipSolder.Count > k)
            {
                attr = m_TipSolder[k];
            }
            else
            {
                attr = new Com_SolserRoleAttr();
                ReferenceCollector PanelInfo = GameObject.Instantiate(m_Com_TipSolserRoleAttr.collector, m_Rollv_SolderValue.content);
                attr.InitGeneralObjects(PanelInfo);
                m_TipSolder.Add(attr);
            }
            attr.collector.gameObject.SetActive(true);
            attr.m_Txt_Name.text = GetAttrName(item.Key);
            attr.m_Txt_Value.text = $"+{item.Value}";
            k++;
        }
        //羁绊技能
        for (int i = k; i < k+ bondIds.Count; i++)
        {
            Com_SolserRoleAttr attr;
            if (m_TipSolder.Count > i)
            {
                attr = m_TipSolder[i];
            }
            else
            {
                attr = new Com_SolserRoleAttr();
                ReferenceCollector PanelInfo = GameObject.Instantiate(m_Com_TipSolserRoleAttr.collector, m_Rollv_SolderValue.content);
                attr.InitGeneralObjects(PanelInfo);
                m_TipSolder.Add(attr);
            }
            attr.collector.gameObject.SetActive(true);
            attr.m_Txt_Name.text = $"羁绊：";
            // i runs from k, so i - k is the bond's own position in bondIds.
            attr.m_Txt_Value.text = GetSolderData(bondIds[i - k]);
        }
        m_Obj_SunmitWin.SetActive(true);
    }

    /// <summary>
    /// Looks through the character's pets for one whose Id matches the selection and whose current
    /// base value is at least its total base value. It sends the first such pet's Index and closes
    /// the window. If none qualifies, including when a matching pet is not full, the tip is shown
    /// instead.
    /// </summary>
    private void OnClickSuccessSubmitCallback()
    {
        var list = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
        foreach (var item in list)
        {
            if (item.data.Id== SelectPetID)
            {
                int nowBaseVaule= Manager<PetManager>.Instance.GetPetNowBaseValue(item.data);
                int totalBaseValue = Manager<PetManager>.Instance.GetPetTotalBaseValue(item.data);
                if (nowBaseVaule- totalBaseValue >=0)
                {
                    Manager<PetManager>.Instance.SendPetBond(m_Uid, "提交宠物", item.data.Index);
                    m_Obj_SunmitWin.SetActive(false);
                    return;
                }
            }
        }
        Manager<NotifyManager>.Instance.Tip("当前没有该满档宠物！");
    }
    /// <summary>
    /// Sends index 0 and the pet id. The window stays open until a "卸下宠物" event runs RefreshUi,
    /// which hides it.
    /// </summary>
    private void OnClickCancelSubmitCallback()
    {
        Manager<PetManager>.Instance.SendPetBond(m_Uid, "卸下宠物", 0, SelectPetID);
    }

    /// <summary>
    /// Merges the Attr maps of every listed config into one dictionary. Dictionary.Add throws if
    /// two configs share a key, so the keys must be distinct across attrIds.
    /// </summary>
    private Dictionary<string, int> GetAttrData(List<int> attrIds)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        for (int i = 0; i < attrIds.Count; i++)
        {
            foreach (var item in Manager<cfg.ConfigManager>.Instance.GetTbPetBondAttrConfig().DataMap[attrIds[i]].Attr)
            {
                dic.Add(item.Key, item.Value);
            }
        }
        return dic;
    }
    /// <summary>
    /// Maps each key in m_AttrKey to its label, including the colon. Any other key gives "error".
    /// </summary>
    private string GetAttrName(string key)
    {
        string str = string.Empty;
        switch (key)
        {
            case "hp":
                str = "生命：";
                break;
            case "fp":
                str = "魔法：";
                break;
            case "atk":
                str = "攻击：";
                break;
            case "def":
                str = "防御：";
                break;
            case "quick":
                str = "敏捷：";
                break;
            case "poison":
                str = "中毒：";
                break;
            case "sleep":
                str = "昏睡：";
                break;
            case "stone":
                str = "石化：";
                break;
            case "drunk":
                str = "醉酒：";
                break;
            case "confusion":
                str = "混乱：";
                break;
            case "amnesia":
                str = "遗忘：";
                break;
            case "critical":
                str = "必杀：";
                break;
            case "counter":
                str = "反击：";
                break;
            case "hit":
                str = "命中：";
                break;
            case "avoid":
                str = "闪躲：";
                break;
            case "magic":
                str = "精神：";
                break;
            case "recovery":
                str = "回复：";
                break;
            default:
                str = "error";
                break;
        }
        return str;
    }
    /// <summary>
    /// Follows three tables: bond pet config to bond skill config, then to the skill config, and
    /// returns that skill's name.
    /// </summary>
    private string GetSolderData(int id)
    {
        var data = Manager<cfg.ConfigManager>.Instance.GetTbPetBondPetConfig().DataMap[id];
        var skillId= Manager<cfg.ConfigManager>.Instance.GetTbPetBondSkillConfig().DataMap[data.SkillId].SkillId;
        return Manager<cfg.ConfigManager>.Instance.GetTbSkillConfig().DataMap[skillId].Name;
    }
    #endregion
    #region 属性加成
    /// <summary>
    /// Always loads all 17 keys of m_AttrKey, whatever m_Data.Attr holds; keys missing from it show
    /// as +0.
    /// </summary>
    private void RefreshRoleAttr()
    {
        m_RoleAttrDic = new Dictionary<string, int>(m_Data.Attr);
        m_GRoll_RoleAttr.Load(m_AttrKey.Length);
    }
    private void RoleAtrrOnCellValid(int rIndex, GameObject rObj)
    {
        int index = rIndex;
        int hashCode = rObj.GetHashCode();
        Com_SolserRoleAttr attr;
        if (m_SolserRoleAttrs.ContainsKey(hashCode))
        {
            attr = m_SolserRoleAttrs[hashCode];
        }
        else
        {
            attr = new Com_SolserRoleAttr();
            attr.InitGeneralObjects(rObj);
            m_SolserRoleAttrs.Add(hashCode, attr);
        }
        attr.m_Txt_Name.text = GetAttrName(m_AttrKey[index]);
        // For example, if m_Data.Attr holds atk = 12, the atk row reads "+12" and the hp row "+0".
        if (m_RoleAttrDic.ContainsKey(m_AttrKey[index]))
        {
            attr.m_Txt_Value.text = $"+{m_RoleAttrDic[m_AttrKey[index]]}";
        }
        else
        {
            attr.m_Txt_Value.text = "+0";
        }
    }
    #endregion
    #region 羁绊技能
    /// <summary>
    /// The grid shows every bond skill known to PetManager, not just unlocked ones. The list copied
    /// from m_Data.Skill decides which ones are bright.
    /// </summary>
    private void RefreshPetSolder()
    {
        m_PetSolderSkillList = new List<int>(m_Data.Skill);
        m_GRoll_PetSolder.Load(Manager<PetManager>.Instance.SolderAllMagic.Count);
    }
    private void PetSolderOnCellValid(int rIndex, GameObject rObj)
    {
        // The row index selects an entry in BondSkillData, and that entry's Id keys the skill in
        // SolderAllMagic and is compared with the unlocked list.
        int petBondSkillId = Manager<PetManager>.Instance.BondSkillData[rIndex].Id;
        MagicData info = Manager<PetManager>.Instance.SolderAllMagic[petBondSkillId];
        int hashCode = rObj.GetHashCode();
        Com_Skill skill;
        if (m_petSolder.ContainsKey(hashCode))
        {
            skill = m_petSolder[hashCode];
        }
        else
        {
            skill = new Com_Skill();
            skill.InitGeneralObjects(rObj);
            m_petSolder.Add(hashCode, skill);
        }
        skill.SetData(info, null, OnClickSkillCallback);
        // The colour is reset to grey on every fill, because a recycled cell would otherwise keep
        // the bright colour from a skill it showed before.
        skill.m_Img_Icon.color = new Color32(100, 100, 100, 255);
        foreach (var item in m_PetSolderSkillList)
        {
            if (item == petBondSkillId)
            {
                skill.m_Img_Icon.color = new Color32(255, 255, 255, 255);
            }
        }
    }
    /// <summary>
    /// The object is the MagicData that PetSolderOnCellValid passed to SetData.
    /// </summary>
    private void OnClickSkillCallback(object info)
    {
        MagicData skillInfo = (MagicData)info;
        Manager<SkillManager>.Instance.ShowSkill(skillInfo, Vector2.zero);
    }
    #endregion
}
