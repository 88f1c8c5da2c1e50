/*
 * Drives one pet entry in a selectable list, filling a pet head, name, health icon, tier text and
 * two value bars from either a local pet record or a protocol pet message. InitGeneralObjects must
 * run first: it pulls the child widgets out of the collector's reference map by position, builds
 * the nested head and bar components, and hooks the toggle. The object passed to SetData is kept
 * in Info, and it is handed back through the stored callback whenever the toggle turns on.
 * ClearGeneralObjects unhooks the toggle, clears the nested components, then drops every
 * reference.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 宠物头像选择ToggleHotfix
/// </summary>
public class Com_PetListTog : IUIGeneral
{
    /// <summary>
    /// Set by either SetData overload and invoked only from OnChangeTog; ClearCallback and OnClear
    /// both null it.
    /// </summary>
    private Action<object> m_Callback;

    public CustomToggle Toggle;
    /// <summary>
    /// Holds whatever the last SetData received (a PetData or a Proto_PetInfo), including null; it
    /// is the value passed to the callback.
    /// </summary>
    public object Info;

    public ReferenceCollector collector;
    public GameObject m_Obj_Unlock;
    public Image m_Img_HighLight;
    public Com_PetHead m_PetHeadButton;
    public TextMeshProUGUI m_Txt_Name;
    public Image m_Img_healthyflag;
    public TextMeshProUGUI m_Txt_Details;
    public Com_RedBat m_Com_RedBat;
    public Com_BlueBat m_Com_BlueBat;
    public Image m_Img_Status;
    public CustomButton m_Btn_Select;
    public Button m_Btn_Lock;

    /// <summary>
    /// Hard cast of Info: returns null when Info is null and throws InvalidCastException when Info
    /// holds another type, such as a Proto_PetInfo.
    /// </summary>
    public PetData PetInfo
    {
        get { return (PetData)Info; }
    }
    
    /// <summary>
    /// Same hard cast as PetInfo, so it only works while Info actually holds a
    /// Proto_Bank_UpdatePet.
    /// </summary>
    public Proto_Bank_UpdatePet BankPet
    {
        get { return (Proto_Bank_UpdatePet)Info; }
    }
    
    private void OnChangeTog(bool ison)
    {
        // Switching off is ignored, so only the entry that becomes selected reports its Info.
        if (ison)
        {
            m_Callback?.Invoke(Info);
        }
    }

    public void ClearCallback()
    {
        m_Callback = null;
    }

    public void SetData(PetData info, Action<object> _callback)
    {
        // Info and the callback are stored before the empty check, so a hidden entry still
        // remembers them.
        Info = info;
        m_Callback = _callback;
        // An unused slot (useFlag 0) is treated like no pet: the whole root is hidden and nothing
        // else is touched.
        if (info == null || info.useFlag == 0)
        {
            collector.gameObject.SetActive(false);
            return;
        }
        collector.gameObject.SetActive(true);
        m_PetHeadButton.SetData(info.data, true);
        m_Txt_Name.text = info.data.Name;
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.data.Injury));
        int now = Manager<PetManager>.Instance.GetPetNowBaseValue(info.data);
        int self = Manager<PetManager>.Instance.GetPetTotalBaseValue(info.data);
        // The tier gap is the pet's current base value minus its total; for example now 12 and
        // total 15 gives -3, shown as the number followed by the tier suffix.
        int p = now - self;
        // Only an exact match shows the fixed full-tier label.
        if (p == 0)
        {
            m_Txt_Details.text = $"满档";
        }
        else
        {
            m_Txt_Details.text = $"{p}档";
        }
        
        // The bars receive current and maximum HP, then MP, straight from the pet's data.
        m_Com_RedBat.SetData(info.data.Hp, info.data.MaxHp);
        m_Com_BlueBat.SetData(info.data.Mp, info.data.MaxMp);
    }

    public void SetData(Proto_PetInfo info, Action<object> _callback)
    {
        Info = info;
        m_Callback = _callback;
        // Unlike the PetData overload there is no use flag here; only null hides the entry.
        if (info == null)
        {
            collector.gameObject.SetActive(false);
            return;
        }
        collector.gameObject.SetActive(true);
        m_PetHeadButton.SetData(info, true);
        m_Txt_Name.text = info.Name;
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Injury));
        int now = Manager<PetManager>.Instance.GetPetNowBaseValue(info);
        int self = Manager<PetManager>.Instance.GetPetTotalBaseValue(info);
        int p = now - self;
        if (p == 0)
        {
            m_Txt_Details.text = $"满档";
        }
        else
        {
            m_Txt_Details.text = $"{p}档";
        }
        
        m_Com_RedBat.SetData(info.Hp, info.MaxHp);
        m_Com_BlueBat.SetData(info.Mp, info.MaxMp);
    }
    /// <summary>
    /// 是否锁住了
    /// </summary>
    public bool isLocked
    {
        // The lock state is read back from the lock button's own active flag, so the setter is the
        // only place that keeps it consistent.
        get { return m_Btn_Lock.gameObject.activeSelf; }
        set
        {
            m_Btn_Lock.gameObject.SetActive(value);
            // The unlock object is always set to the opposite of the lock button.
            m_Obj_Unlock.gameObject.SetActive(!value);
        }
    }

    /// <summary>
    /// 是否锁住了
    /// </summary>
    public bool isShut
    {
        // Delegates to the nested pet head's shut image, so it requires m_PetHeadButton to be
        // initialized.
        get { return m_PetHeadButton.m_Img_shut.gameObject.activeSelf; }
        set { m_PetHeadButton.m_Img_shut.gameObject.SetActive(value); }
    }
    
    private void OnInit()
    {
        // Binds the listener only once; OnClear removes it and nulls Toggle, so a later rebind adds
        // it again on the same component.
        if (Toggle == null)
        {
            Toggle = collector.GetComponent<CustomToggle>();
            if (Toggle != null)
            {
                Toggle.onValueChanged.AddListener(OnChangeTog);
            }
        }
    }

    private void OnClear()
    {
        m_Callback = null;
        Info = null;
        if (Toggle != null)
        {
            Toggle.onValueChanged.RemoveListener(OnChangeTog);
        }
        Toggle = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_petlisttog.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // A GameObject without a ReferenceCollector is silently skipped, leaving every field
        // unset.
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Entries are read by fixed index, so their order must match the prefab's reference map; a
        // wrong type at a slot yields null through the as cast.
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Obj_Unlock = referenceMap[0] as GameObject;
        m_Img_HighLight = referenceMap[1] as Image;
        // Nested components are created here and bound to their own exported sub-objects before
        // OnInit runs.
        m_PetHeadButton = new Com_PetHead();
        m_PetHeadButton.InitGeneralObjects(referenceMap[2] as ExportUI);
        m_Txt_Name = referenceMap[3] as TextMeshProUGUI;
        m_Img_healthyflag = referenceMap[4] as Image;
        m_Txt_Details = referenceMap[5] as TextMeshProUGUI;
        m_Com_RedBat = new Com_RedBat();
        m_Com_RedBat.InitGeneralObjects(referenceMap[6] as ExportUI);
        m_Com_BlueBat = new Com_BlueBat();
        m_Com_BlueBat.InitGeneralObjects(referenceMap[7] as ExportUI);
        m_Img_Status = referenceMap[8] as Image;
        m_Btn_Select = referenceMap[9] as CustomButton;
        m_Btn_Lock = referenceMap[10] as Button;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs first because it still needs Toggle to remove the listener.
        OnClear();
        collector = null;
        m_Obj_Unlock = null;
        m_Img_HighLight = null;
        m_PetHeadButton.ClearGeneralObjects();
        m_PetHeadButton = null;
        m_Txt_Name = null;
        m_Img_healthyflag = null;
        m_Txt_Details = null;
        m_Com_RedBat.ClearGeneralObjects();
        m_Com_RedBat = null;
        m_Com_BlueBat.ClearGeneralObjects();
        m_Com_BlueBat = null;
        m_Img_Status = null;
        m_Btn_Select = null;
        m_Btn_Lock = null;
    }
}
