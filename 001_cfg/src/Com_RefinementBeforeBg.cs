/*
 * Shows a pet's current attributes before a refinement roll, as a view that keeps no state beyond
 * its bound widgets. InitGeneralObjects binds ten widgets by position, and SetData fills them
 * straight from Proto_PetInfo, using PetManager for the current and total base values. Unlike
 * Com_RefinementAfterBg it has no locks, animation or hidden state, and every bar gets change
 * marker 0.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Moli;
using Hotfix_Moli_AutoGen;
using TMPro;

public class Com_RefinementBeforeBg : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_refinementbeforebg.prefab";
    public ReferenceCollector collector;
	public Com_PetHead m_Com_PetHead;
	public TMPro.TextMeshProUGUI m_Txt_Name;
	public Com_RefinementNumIcon m_Com_RefinementNumIcon;
	public TMPro.TextMeshProUGUI m_Txt_TotalGears;
	public Com_PetAttrStatus m_Com_PetAttrStatus;
	public Com_AttributeBar2 m_Com_AttributeBarPhysical;
	public Com_AttributeBar2 m_Com_AttributeBarStrength;
	public Com_AttributeBar2 m_Com_AttributeBarAttack;
	public Com_AttributeBar2 m_Com_AttributeBarSpeed;
	public Com_AttributeBar2 m_Com_AttributeBarMagic;

    //Code Gen Start

	private void OnInit()
    {

    }

    /// <summary>
    /// Empty hook called before the widgets are released.
    /// </summary>
    private void OnClear()
    {

    }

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
	/// ReferenceMap slots 0 to 9 map by position to head, name, refinement icon, total text, status
	/// and the five bars. Reordering the prefab's references breaks these casts.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;

		var objs = collector.ReferenceMap;
       this.m_Com_PetHead = new Com_PetHead();
       m_Com_PetHead.InitGeneralObjects(objs[0] as ExportUI);
       this.m_Txt_Name = objs[1] as TMPro.TextMeshProUGUI;
       this.m_Com_RefinementNumIcon = new Com_RefinementNumIcon();
       m_Com_RefinementNumIcon.InitGeneralObjects(objs[2] as ExportUI);
       this.m_Txt_TotalGears = objs[3] as TMPro.TextMeshProUGUI;
       this.m_Com_PetAttrStatus = new Com_PetAttrStatus();
       m_Com_PetAttrStatus.InitGeneralObjects(objs[4] as ExportUI);
       this.m_Com_AttributeBarPhysical = new Com_AttributeBar2();
       m_Com_AttributeBarPhysical.InitGeneralObjects(objs[5] as ExportUI);
       this.m_Com_AttributeBarStrength = new Com_AttributeBar2();
       m_Com_AttributeBarStrength.InitGeneralObjects(objs[6] as ExportUI);
       this.m_Com_AttributeBarAttack = new Com_AttributeBar2();
       m_Com_AttributeBarAttack.InitGeneralObjects(objs[7] as ExportUI);
       this.m_Com_AttributeBarSpeed = new Com_AttributeBar2();
       m_Com_AttributeBarSpeed.InitGeneralObjects(objs[8] as ExportUI);
       this.m_Com_AttributeBarMagic = new Com_AttributeBar2();
       m_Com_AttributeBarMagic.InitGeneralObjects(objs[9] as ExportUI);

        OnInit();
	}

    /// <summary>
    /// Each child widget releases its objects before its reference is dropped.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;
        m_Com_PetHead.ClearGeneralObjects();
        this.m_Com_PetHead = null;
        this.m_Txt_Name = null;
        m_Com_RefinementNumIcon.ClearGeneralObjects();
        this.m_Com_RefinementNumIcon = null;
        this.m_Txt_TotalGears = null;
        m_Com_PetAttrStatus.ClearGeneralObjects();
        this.m_Com_PetAttrStatus = null;
        m_Com_AttributeBarPhysical.ClearGeneralObjects();
        this.m_Com_AttributeBarPhysical = null;
        m_Com_AttributeBarStrength.ClearGeneralObjects();
        this.m_Com_AttributeBarStrength = null;
        m_Com_AttributeBarAttack.ClearGeneralObjects();
        this.m_Com_AttributeBarAttack = null;
        m_Com_AttributeBarSpeed.ClearGeneralObjects();
        this.m_Com_AttributeBarSpeed = null;
        m_Com_AttributeBarMagic.ClearGeneralObjects();
        this.m_Com_AttributeBarMagic = null;
    }

    #endregion

    /// <summary>
    /// Requires InitGeneralObjects to have run, since every widget field is dereferenced without a
    /// check.
    /// </summary>
    public void SetData(Proto_PetInfo info)
    {
        m_Com_PetHead.SetData(info);
        m_Txt_Name.text = info.Name;
        m_Com_RefinementNumIcon.SetData(info);

        int total = Manager<PetManager>.Instance.GetPetTotalBaseValue(info);
        int now = Manager<PetManager>.Instance.GetPetNowBaseValue(info);

        // Shown as now/total, so now 52 with total 60 gives 52/60, and the status widget receives
        // 52 − 60 = −8 with info.Rare.
        m_Txt_TotalGears.text = $"{now}/{total}";

        m_Com_PetAttrStatus.SetData(now - total, info.Rare);

        // Current base values are shown with change marker 0, the value Com_RefinementAfterBg uses
        // when a rolled value equals the current one. The last argument is stars gained since the
        // initial value.
        m_Com_AttributeBarPhysical.SetData(info.Nowvitalbase, info.Maxvitalbase, 0, info.NowVitalStar - info.Initvitalstar);
        m_Com_AttributeBarStrength.SetData(info.Nowstrbase, info.Maxstrbase, 0, info.NowStrStar - info.Initstrstar);
        m_Com_AttributeBarAttack.SetData(info.Nowtghbase, info.Maxtghbase, 0, info.NowTghStar - info.Inittghstar);
        m_Com_AttributeBarSpeed.SetData(info.Nowquickbase, info.Maxquickbase, 0, info.NowQuickStar - info.Initquickstar);
        m_Com_AttributeBarMagic.SetData(info.Nowmagicbase, info.Maxmagicbase, 0, info.NowMagicStar - info.Initmagicstar);
    }
}
