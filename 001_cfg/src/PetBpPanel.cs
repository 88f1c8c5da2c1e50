/*
 * Pop-layer panel for spending a pet's BP points. Open stores a PetBpData, and OnShow wires the
 * buttons, subscribes to PetManager events, zeroes the five pending point entries and draws the
 * panel. The same m_Value array goes to every attribute row and to RefreshBp, so the rows and the
 * remaining-points text share one pending allocation. Submit and reset only send requests through
 * PetManager. The panel redraws when BP_ADD, BP_RESET or BP_REFRESH events arrive, and OnDestroy
 * removes the subscription.
 */
using System;
using System.Collections.Generic;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Moli;
using Hotfix_Moli_AutoGen;
using TMPro;

public class PetBpPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/petbppanel.prefab";
    public ReferenceCollector collector;

	public UnityEngine.UI.Button m_Btn_Background;
	public CustomButton m_Btn_Close;
	public TMPro.TextMeshProUGUI m_Txt_Title;
	public Com_PetAttributeBase m_Com_Hp;
	public Com_PetAttributeBase m_Com_Mp;
	public Com_PetAttributeBase m_Com_Attack;
	public Com_PetAttributeBase m_Com_Defense;
	public Com_PetAttributeBase m_Com_Agile;
	public Com_PetAttributeBase m_Com_Restore;
	public Com_PetAttributeBase m_Com_Spirit;
	public Com_PetAttributeBase1 m_Com_Vital;
	public Com_PetAttributeBase1 m_Com_Str;
	public Com_PetAttributeBase1 m_Com_Tgh;
	public Com_PetAttributeBase1 m_Com_Quick;
	public Com_PetAttributeBase1 m_Com_Magic;
	public Com_NumText m_Com_NumText;
	public CustomButton m_Btn_Reset;
	public CustomButton m_Btn_Submit;

    //Code Gen Start

    private string m_Uid;
    /// <summary>
    /// Position of the pet in the list that PlayerDataHolder.GetPetDatasFromUid returns for m_Uid.
    /// </summary>
    private int m_Index;
    /// <summary>
    /// Pending points for the five base attributes, index 0..4. They are zeroed on show and after
    /// add or reset events.
    /// </summary>
    private int[] m_Value;
    /// <summary>
    /// Handle from subscribing to PetManager.OnEvent, kept so that OnDestroy can remove the same
    /// subscription.
    /// </summary>
    private Hotfix.Core.MEventHandle m_Mevent;
    private PetBpData m_Info;

    #region 外部接口

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

	/// <summary>
	/// Binds ReferenceMap slots 0 to 17 by position, and builds each child row from its ExportUI
	/// entry, so the prefab order must match.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;

		var objs = collector.ReferenceMap;
		this.m_Btn_Background = objs[0] as UnityEngine.UI.Button;
		this.m_Btn_Close = objs[1] as CustomButton;
		this.m_Txt_Title = objs[2] as TMPro.TextMeshProUGUI;
		this.m_Com_Hp = new Com_PetAttributeBase();
		m_Com_Hp.InitGeneralObjects(objs[3] as ExportUI);
		this.m_Com_Mp = new Com_PetAttributeBase();
		m_Com_Mp.InitGeneralObjects(objs[4] as ExportUI);
		this.m_Com_Attack = new Com_PetAttributeBase();
		m_Com_Attack.InitGeneralObjects(objs[5] as ExportUI);
		this.m_Com_Defense = new Com_PetAttributeBase();
		m_Com_Defense.InitGeneralObjects(objs[6] as ExportUI);
		this.m_Com_Agile = new Com_PetAttributeBase();
		m_Com_Agile.InitGeneralObjects(objs[7] as ExportUI);
		this.m_Com_Restore = new Com_PetAttributeBase();
		m_Com_Restore.InitGeneralObjects(objs[8] as ExportUI);
		this.m_Com_Spirit = new Com_PetAttributeBase();
		m_Com_Spirit.InitGeneralObjects(objs[9] as ExportUI);
		this.m_Com_Vital = new Com_PetAttributeBase1();
		m_Com_Vital.InitGeneralObjects(objs[10] as ExportUI);
		this.m_Com_Str = new Com_PetAttributeBase1();
		m_Com_Str.InitGeneralObjects(objs[11] as ExportUI);
		this.m_Com_Tgh = new Com_PetAttributeBase1();
		m_Com_Tgh.InitGeneralObjects(objs[12] as ExportUI);
		this.m_Com_Quick = new Com_PetAttributeBase1();
		m_Com_Quick.InitGeneralObjects(objs[13] as ExportUI);
		this.m_Com_Magic = new Com_PetAttributeBase1();
		m_Com_Magic.InitGeneralObjects(objs[14] as ExportUI);
		this.m_Com_NumText = new Com_NumText();
		m_Com_NumText.InitGeneralObjects(objs[15] as ExportUI);
		this.m_Btn_Reset = objs[16] as CustomButton;
		this.m_Btn_Submit = objs[17] as CustomButton;
	}

    /// <summary>
    /// Child rows release their objects before being nulled. The event subscription is removed in
    /// OnDestroy, not here.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
		this.m_Btn_Background = null;
		this.m_Btn_Close = null;
		this.m_Txt_Title = null;
		m_Com_Hp.ClearGeneralObjects();
		this.m_Com_Hp = null;
		m_Com_Mp.ClearGeneralObjects();
		this.m_Com_Mp = null;
		m_Com_Attack.ClearGeneralObjects();
		this.m_Com_Attack = null;
		m_Com_Defense.ClearGeneralObjects();
		this.m_Com_Defense = null;
		m_Com_Agile.ClearGeneralObjects();
		this.m_Com_Agile = null;
		m_Com_Restore.ClearGeneralObjects();
		this.m_Com_Restore = null;
		m_Com_Spirit.ClearGeneralObjects();
		this.m_Com_Spirit = null;
		m_Com_Vital.ClearGeneralObjects();
		this.m_Com_Vital = null;
		m_Com_Str.ClearGeneralObjects();
		this.m_Com_Str = null;
		m_Com_Tgh.ClearGeneralObjects();
		this.m_Com_Tgh = null;
		m_Com_Quick.ClearGeneralObjects();
		this.m_Com_Quick = null;
		m_Com_Magic.ClearGeneralObjects();
		this.m_Com_Magic = null;
		m_Com_NumText.ClearGeneralObjects();
		this.m_Com_NumText = null;
		this.m_Btn_Reset = null;
		this.m_Btn_Submit = null;
	}

    #endregion
    /// <summary>
    /// Places the panel on the Pop UI layer through the base constructor.
    /// </summary>
    public PetBpPanel() : base(EUILayer.Pop)
    {
    }

    /// <summary>
    /// Stores the data before Open so that OnShow can read the uid and index from it.
    /// </summary>
    public void Open(PetBpData info)
    {
        m_Info = info;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);

        m_Mevent = Manager<PetManager>.Instance.OnEvent.Add(OnEvent);
        m_Value = new int[5];

        m_Btn_Reset.onClick.AddListener(OnClickReset);
        m_Btn_Submit.onClick.AddListener(OnClickSubmit);

        // The uid and index are copied out once, and later refreshes look the pet up again by them
        // rather than keeping a PetData.
        PetBpData data = m_Info;
        m_Value[0] = 0;
        m_Value[1] = 0;
        m_Value[2] = 0;
        m_Value[3] = 0;
        m_Value[4] = 0;
        m_Uid = data.uid;
        m_Index = data.index;
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        m_Uid = "";
        m_Value = null;
        Manager<PetManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
        m_Info = null;
    }

    /// <summary>
    /// BP_ADD and BP_RESET discard pending points and redraw everything. BP_REFRESH only recomputes
    /// the remaining points from the shared array.
    /// </summary>
    private void OnEvent(PET_TYPE_EVENT type, System.Object _obj)
    {
        switch (type)
        {
            case PET_TYPE_EVENT.BP_ADD:
                m_Value[0] = 0;
                m_Value[1] = 0;
                m_Value[2] = 0;
                m_Value[3] = 0;
                m_Value[4] = 0;

                RefreshUI();
                break;
            case PET_TYPE_EVENT.BP_RESET:
                m_Value[0] = 0;
                m_Value[1] = 0;
                m_Value[2] = 0;
                m_Value[3] = 0;
                m_Value[4] = 0;
                RefreshUI();
                break;
            case PET_TYPE_EVENT.BP_REFRESH:
                RefreshBp();
                break;
        }
    }

    /// <summary>
    /// Sends a reset for this pet with all five values at 0.
    /// </summary>
    private void OnMessageBoxCallback()
    {
        Manager<PetManager>.Instance.SendResetPoint(m_Uid, "重置BP", m_Index, 0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Calls OnMessageBoxCallback directly, so the reset request is sent as soon as the button is
    /// clicked.
    /// </summary>
    private void OnClickReset()
    {
        OnMessageBoxCallback();
    }

    private void OnClickSubmit()
    {
        // Sends only when at least one pending value is positive, so an all-zero allocation makes
        // no request.
        if (m_Value[0] > 0 || m_Value[1] > 0 || m_Value[2] > 0 || m_Value[3] > 0 || m_Value[4] > 0)
        {
            Manager<PetManager>.Instance.SendResetPoint(m_Uid, "加点", m_Index, m_Value[0], m_Value[1], m_Value[2], m_Value[3], m_Value[4]);
        }
    }

    private void RefreshUI()
    {
        // Looks the pet up fresh on each call, so the index must be within the list for this uid.
        // Base rows get indices 0..4 and derived rows 0..6, all with the same m_Value array, so
        // any change a row makes to it is seen by RefreshBp.
        PetData petData = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[m_Index];

        m_Com_Vital.SetData(petData, m_Value, 0);
        m_Com_Str.SetData(petData, m_Value, 1);
        m_Com_Tgh.SetData(petData, m_Value, 2);
        m_Com_Quick.SetData(petData, m_Value, 3);
        m_Com_Magic.SetData(petData, m_Value, 4);

        m_Com_Hp.SetData(petData, m_Value, 0);
        m_Com_Mp.SetData(petData, m_Value, 1);
        m_Com_Attack.SetData(petData, m_Value, 2);
        m_Com_Defense.SetData(petData, m_Value, 3);
        m_Com_Agile.SetData(petData, m_Value, 4);
        m_Com_Restore.SetData(petData, m_Value, 5);
        m_Com_Spirit.SetData(petData, m_Value, 6);

        RefreshBp();
    }

    private void RefreshBp()
    {
        PetData petData = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[m_Index];
        // Remaining points are Pointvalue minus all pending entries, so Pointvalue 10 with pending
        // {2, 0, 3, 0, 0} shows 5.
        m_Com_NumText.m_Txt_Num.text = (petData.data.Pointvalue - m_Value[0] - m_Value[1] - m_Value[2] - m_Value[3] - m_Value[4]).ToString();
    }
}
