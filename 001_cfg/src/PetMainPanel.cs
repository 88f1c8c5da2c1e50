/*
 * Shows one character's pets. Open stores the request. OnShow then resolves whose pets they are,
 * wires the buttons and tabs, subscribes to PetManager events and PlayerDataHolder pet changes,
 * and selects the requested slot. SelectSlot sets m_Index and turns on the selection bar's toggle,
 * and the bar answers through OnChangeSelect, which maps the pet's own Index back to its list
 * position. RefreshPet fills the name, status and three tab components from the pet in slot
 * m_Index, and RefreshTab shows only the component whose tab is on. OnDestroy drops the
 * subscriptions and clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character's pet screen: the five pet slots, and for the chosen pet its name, battle status
/// and the tabs attributes, skills, refinement and encyclopedia; rename, status, details and free
/// points act on the chosen pet.
/// </summary>
public class PetMainPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab path this panel reports through GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/petmainpanel.prefab";

    public ReferenceCollector collector;
    public CustomButton m_Btn_Close;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public Com_PetSelect m_Com_PetSelect;
    public CustomToggle m_Tog_Attr;
    public CustomToggle m_Tog_Skill;
    public CustomToggle m_Tog_Refinement;
    public CustomToggle m_Tog_Book;
    public Com_PetAttribute m_Com_PetAttribute;
    public Com_PetSkill m_Com_PetSkill;
    public Com_PetRefinement m_Com_PetRefinement;
    public Com_PetBook m_Com_PetBook;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public TMPro.TextMeshProUGUI m_Txt_Status;
    public TMPro.TMP_InputField m_ITxt_Name;
    public CustomButton m_Btn_Rename;
    public CustomButton m_Btn_Info;
    public CustomButton m_Btn_Bp;
    public CustomButton m_Btn_Fight;
    public CustomButton m_Btn_Standby;
    public CustomButton m_Btn_Rest;
    public GameObject m_Obj_Empty;

    /// <summary>
    /// The request given to Open. OnShow reads it without a null check, so the panel must be opened
    /// through Open(OpenPetData). OnDestroy sets it back to null.
    /// </summary>
    private OpenPetData m_OpenData;
    /// <summary>
    /// Uid whose pets are shown. It is the request's uid, or the main player's when that is empty.
    /// Every PlayerDataHolder lookup and PetManager request here uses it.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Slot (0-4) of the chosen pet in the character's pet list; -1 when none.
    /// </summary>
    private int m_Index = -1;
    /// <summary>
    /// Handle of the PetManager.OnEvent subscription made in OnShow, kept so OnDestroy can remove
    /// it.
    /// </summary>
    private Hotfix.Core.MEventHandle m_Event;
    /// <summary>
    /// The four tab toggles in the order attributes, skills, refinement, encyclopedia. OnToggleTab
    /// walks them to keep only one on.
    /// </summary>
    private CustomToggle[] m_Tabs;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Takes the ReferenceCollector from the given object. An object without one leaves every field
    /// unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap is read by position, so entries 0 to 20 must match the prefab's collector
        // in order. An entry of another type becomes null through as. Entries 2 and 7 to 10 are
        // sub-components built here and bound to their own ExportUI.
        var objs = collector.ReferenceMap;
        m_Btn_Close = objs[0] as CustomButton;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Com_PetSelect = new Com_PetSelect();
        m_Com_PetSelect.InitGeneralObjects(objs[2] as ExportUI);
        m_Tog_Attr = objs[3] as CustomToggle;
        m_Tog_Skill = objs[4] as CustomToggle;
        m_Tog_Refinement = objs[5] as CustomToggle;
        m_Tog_Book = objs[6] as CustomToggle;
        m_Com_PetAttribute = new Com_PetAttribute();
        m_Com_PetAttribute.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_PetSkill = new Com_PetSkill();
        m_Com_PetSkill.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_PetRefinement = new Com_PetRefinement();
        m_Com_PetRefinement.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_PetBook = new Com_PetBook();
        m_Com_PetBook.InitGeneralObjects(objs[10] as ExportUI);
        m_Txt_Name = objs[11] as TMPro.TextMeshProUGUI;
        m_Txt_Status = objs[12] as TMPro.TextMeshProUGUI;
        m_ITxt_Name = objs[13] as TMPro.TMP_InputField;
        m_Btn_Rename = objs[14] as CustomButton;
        m_Btn_Info = objs[15] as CustomButton;
        m_Btn_Bp = objs[16] as CustomButton;
        m_Btn_Fight = objs[17] as CustomButton;
        m_Btn_Standby = objs[18] as CustomButton;
        m_Btn_Rest = objs[19] as CustomButton;
        m_Obj_Empty = objs[20] as GameObject;
    }

    /// <summary>
    /// Each sub-component clears its own references before this panel drops it. This needs
    /// InitGeneralObjects to have run first, or the component calls hit null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
        m_Com_PetSelect.ClearGeneralObjects();
        m_Com_PetSelect = null;
        m_Tog_Attr = null;
        m_Tog_Skill = null;
        m_Tog_Refinement = null;
        m_Tog_Book = null;
        m_Com_PetAttribute.ClearGeneralObjects();
        m_Com_PetAttribute = null;
        m_Com_PetSkill.ClearGeneralObjects();
        m_Com_PetSkill = null;
        m_Com_PetRefinement.ClearGeneralObjects();
        m_Com_PetRefinement = null;
        m_Com_PetBook.ClearGeneralObjects();
        m_Com_PetBook = null;
        m_Txt_Name = null;
        m_Txt_Status = null;
        m_ITxt_Name = null;
        m_Btn_Rename = null;
        m_Btn_Info = null;
        m_Btn_Bp = null;
        m_Btn_Fight = null;
        m_Btn_Standby = null;
        m_Btn_Rest = null;
        m_Obj_Empty = null;
    }

    public PetMainPanel() : base(EUILayer.Panel, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    /// <summary>
    /// data.uid empty means the main character; data.index is the slot shown first (-1: none).
    /// </summary>
    public void Open(OpenPetData data)
    {
        // OnShow reads m_OpenData, so it is stored before the panel opens.
        m_OpenData = data;
        Open();
    }

    protected override void OnShow()
    {
        // Raised for as long as the panel is shown and lowered again in OnDestroy.
        NeedUpdate = true;
        m_Uid = string.IsNullOrEmpty(m_OpenData.uid) ? PlayerDataHolder.MainPlayerUid : m_OpenData.uid;
        m_Txt_Title.text = "宠物";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Rename.onClick.AddListener(OnClickRename);
        m_Btn_Info.onClick.AddListener(OnClickInfo);
        m_Btn_Bp.onClick.AddListener(OnClickBp);
        // The three status buttons pass CHAR_PET_BATTLE values. OnClickStatus sends them only
        // while a pet is selected.
        m_Btn_Fight.onClick.AddListener(() => OnClickStatus(CHAR_PET_BATTLE.FIGHT));
        m_Btn_Standby.onClick.AddListener(() => OnClickStatus(CHAR_PET_BATTLE.STANDBY));
        m_Btn_Rest.onClick.AddListener(() => OnClickStatus(CHAR_PET_BATTLE.REST));
        m_Tabs = new CustomToggle[] { m_Tog_Attr, m_Tog_Skill, m_Tog_Refinement, m_Tog_Book };
        foreach (CustomToggle tab in m_Tabs)
        {
            // Each listener hands its own toggle to OnToggleTab, which tells the tabs apart by
            // reference.
            CustomToggle current = tab;
            current.onValueChanged.AddListener((ison) => OnToggleTab(current, ison));
        }
        m_Event = Manager<PetManager>.Instance.OnEvent.Add(OnPetEvent);
        // Data and skill changes both go to OnPetDataChanged, which acts only for this panel's
        // uid.
        PlayerDataHolder.OnPetDataChanged += OnPetDataChanged;
        PlayerDataHolder.OnPetSkillChanged += OnPetDataChanged;
        m_Com_PetSelect.OnChangeSelect = OnChangeSelect;
        // The encyclopedia starts hidden and opens only when its tab turns on.
        m_Com_PetBook.collector.gameObject.SetActive(false);
        // The bar is filled before a slot is selected, because SelectSlot turns on one of its
        // toggles.
        m_Com_PetSelect.InitPanel(m_Uid);
        m_Tog_Attr.IsOn = true;
        // Selects the requested slot. An index of -1, an empty slot, or one past the list shows
        // the empty view.
        SelectSlot(m_OpenData.index);
    }

    protected override void OnDestroy()
    {
        // These unsubscribes mirror the subscriptions in OnShow, so a closed panel gets no pet
        // events.
        NeedUpdate = false;
        PlayerDataHolder.OnPetDataChanged -= OnPetDataChanged;
        PlayerDataHolder.OnPetSkillChanged -= OnPetDataChanged;
        Manager<PetManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;
        m_Com_PetSelect.OnChangeSelect = null;
        m_OpenData = null;
        // Reset so that a reopened panel starts from the request's index.
        m_Index = -1;
    }

    protected override void Update()
    {
        // Refinement is ticked each frame only while a pet is chosen and the refinement tab is on.
        if (m_Index != -1 && m_Tog_Refinement.isOn)
        {
            m_Com_PetRefinement.OnUpdate();
        }
    }

    /// <summary>
    /// Turns the slot's toggle on, which reports the pet through OnChangeSelect; an empty or
    /// invalid slot shows the empty view.
    /// </summary>
    private void SelectSlot(int index)
    {
        // GetPet covers negative, out-of-range, null and unused slots in a single check.
        PetData pet = GetPet(index);
        if (pet == null)
        {
            m_Index = -1;
            RefreshPet();
            return;
        }
        m_Index = index;
        // Turning this toggle on makes the bar report through OnChangeSelect. Because m_Index is
        // already set, that call finds it equal and does not refresh a second time.
        m_Com_PetSelect.m_PetTogs[index].Toggle.isOn = true;
        RefreshPet();
    }

    private PetData GetPet(int index)
    {
        List<PetData> pets = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
        // A slot counts only with useFlag 1. For example, index 5 in a five-entry list, or a slot
        // with useFlag 0, gives null.
        if (pets == null || index < 0 || index >= pets.Count || pets[index] == null || pets[index].useFlag != 1)
        {
            return null;
        }
        return pets[index];
    }

    /// <summary>
    /// The bar reports the pet's Index; -1 (selection cleared) keeps the pet shown.
    /// </summary>
    private void OnChangeSelect(int petIndex)
    {
        if (petIndex == -1)
        {
            return;
        }
        // petIndex is the pet record's Index, not its list position, so the list is searched for
        // the used slot carrying it. An Index with no match changes nothing.
        List<PetData> pets = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i] != null && pets[i].useFlag == 1 && pets[i].data.Index == petIndex)
            {
                if (m_Index != i)
                {
                    m_Index = i;
                    RefreshPet();
                }
                return;
            }
        }
    }

    /// <summary>
    /// The bar clears its selection when pet data changes, so the shown slot is chosen again; a pet's
    /// skills (PET_TECH) show the same way.
    /// </summary>
    private void OnPetDataChanged(string uid)
    {
        // Changes to another character's pets are ignored.
        if (uid != m_Uid)
        {
            return;
        }
        // Keeps the shown slot if it still holds a pet, otherwise moves to the first used slot, or
        // to -1 for the empty view. For example, if the pet in slot 2 goes while slots 0 and 3
        // hold pets, slot 0 is selected.
        SelectSlot(GetPet(m_Index) != null ? m_Index : FirstUsedSlot());
    }

    private int FirstUsedSlot()
    {
        // Scans the five slot positions. GetPet also bounds each one by the list length.
        for (int i = 0; i < 5; i++)
        {
            if (GetPet(i) != null)
            {
                return i;
            }
        }
        return -1;
    }

    private void RefreshPet()
    {
        PetData pet = GetPet(m_Index);
        // With no pet, the empty view shows and three buttons are disabled. The status buttons
        // stay enabled, but OnClickStatus ignores them.
        m_Obj_Empty.SetActive(pet == null);
        m_Btn_Rename.interactable = pet != null;
        m_Btn_Info.interactable = pet != null;
        m_Btn_Bp.interactable = pet != null;
        if (pet == null)
        {
            m_Txt_Name.text = "";
            m_Txt_Status.text = "";
            // Hides the three pet-bound tab components. The encyclopedia is left as it is, since
            // it is opened with the uid alone.
            m_Com_PetAttribute.collector.gameObject.SetActive(false);
            m_Com_PetSkill.collector.gameObject.SetActive(false);
            m_Com_PetRefinement.collector.gameObject.SetActive(false);
            return;
        }
        // A set FreeName is shown in place of Name.
        m_Txt_Name.text = string.IsNullOrEmpty(pet.data.FreeName) ? pet.data.Name : pet.data.FreeName;
        m_Txt_Status.text = GetStatusName(pet.data.DepartureBattleStatus);
        m_Com_PetAttribute.SetData(pet);
        m_Com_PetAttribute.SetBpData(pet);
        PetManager pets = Manager<PetManager>.Instance;
        // Status gets the current base value minus the total base value, plus the rarity. For
        // example, current 120 and total 130 gives -10.
        m_Com_PetAttribute.m_Com_PetAttrStatus.SetData(pets.GetPetNowBaseValue(pet.data) - pets.GetPetTotalBaseValue(pet.data), pet.data.Rare);
        m_Com_PetSkill.SetData(pet, m_Uid);
        m_Com_PetRefinement.SetData(m_Uid, pet.data, true);
        // RefreshTab runs last so the component of the tab that is on shows its new data.
        RefreshTab();
    }

    private void RefreshTab()
    {
        // A component shows only when a pet is chosen and its tab is on. Since OnToggleTab keeps
        // at most one tab on, at most one component shows.
        bool hasPet = GetPet(m_Index) != null;
        m_Com_PetAttribute.collector.gameObject.SetActive(hasPet && m_Tog_Attr.isOn);
        m_Com_PetSkill.collector.gameObject.SetActive(hasPet && m_Tog_Skill.isOn);
        m_Com_PetRefinement.collector.gameObject.SetActive(hasPet && m_Tog_Refinement.isOn);
    }

    /// <summary>
    /// One tab at a time: turning a tab on turns the others off. The encyclopedia opens over the
    /// tabs; its own close button closes this panel too.
    /// </summary>
    private void OnToggleTab(CustomToggle tab, bool ison)
    {
        // Only turning a tab on switches the others off. Turning a tab off touches no other tab.
        if (ison)
        {
            foreach (CustomToggle other in m_Tabs)
            {
                if (other != tab && other.isOn)
                {
                    other.IsOn = false;
                }
            }
        }
        if (tab == m_Tog_Book)
        {
            if (ison)
            {
                m_Com_PetBook.OnOpen(m_Uid);
            }
            else if (m_Com_PetBook.collector.gameObject.activeSelf)
            {
                m_Com_PetBook.ClosePetBook();
            }
        }
        RefreshTab();
    }

    private static string GetStatusName(int status)
    {
        // STANDBY, FIGHT and FIELD have their own names. Every other value, including REST, reads
        // as resting.
        switch ((CHAR_PET_BATTLE)status)
        {
            case CHAR_PET_BATTLE.STANDBY:
                return "待命";
            case CHAR_PET_BATTLE.FIGHT:
                return "战斗";
            case CHAR_PET_BATTLE.FIELD:
                return "散步";
            default:
                return "休息";
        }
    }

    private void OnClickStatus(CHAR_PET_BATTLE status)
    {
        if (GetPet(m_Index) == null)
        {
            return;
        }
        // Sends the list position m_Index, not the pet record's Index, with the status as an int.
        Manager<PetManager>.Instance.ChangePetStatus(m_Uid, m_Index, (int)status);
    }

    private void OnClickRename()
    {
        PetData pet = GetPet(m_Index);
        if (pet == null)
        {
            return;
        }
        // Surrounding spaces are trimmed, so a name of only spaces counts as empty and gets the
        // tip.
        string name = m_ITxt_Name.text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Manager<NotifyManager>.Instance.Tip("请输入宠物名字", false);
            return;
        }
        Manager<PetManager>.Instance.SendChangePetName(m_Uid, m_Index, name);
        // The input is cleared as soon as the request is sent, without waiting for any reply.
        m_ITxt_Name.text = "";
    }

    private void OnClickInfo()
    {
        PetData pet = GetPet(m_Index);
        if (pet != null)
        {
            // NONE opens the info window with no put-in or take-out action.
            Manager<PetManager>.Instance.ShowPetInfoWindow(pet.data, PET_INFO_CLICK_TYPE.NONE);
        }
    }

    private void OnClickBp()
    {
        if (GetPet(m_Index) == null)
        {
            return;
        }
        // PetBpPanel gets the owner uid and the slot position, not the pet record.
        PetBpData data = new PetBpData();
        data.uid = m_Uid;
        data.index = m_Index;
        UIManager.GetUIPanel<PetBpPanel>().Open(data);
    }

    /// <summary>
    /// A refinement result plays the roll animation; a replaced roll and a mutation refresh the view.
    /// </summary>
    private void OnPetEvent(PET_TYPE_EVENT type, object obj)
    {
        // Other PetManager events are ignored here.
        switch (type)
        {
            case PET_TYPE_EVENT.RESET_FILE:
                // The animation plays only while a pet is shown. A result that arrives with no pet
                // selected is dropped.
                if (GetPet(m_Index) != null)
                {
                    m_Com_PetRefinement.PlayAnimation();
                }
                break;
            case PET_TYPE_EVENT.REPLACE:
                RefreshPet();
                break;
            case PET_TYPE_EVENT.RESETMUTATION:
                if (GetPet(m_Index) != null)
                {
                    // Mutation data is shown on the attributes tab, so that tab is switched on
                    // before the data is set. An event object of another type reaches
                    // SetMutationData as null.
                    m_Tog_Attr.IsOn = true;
                    m_Com_PetAttribute.SetMutationData(obj as Proto_SC_PetMutation);
                }
                break;
        }
    }
}
