/*
 * Fills one pet's attribute card from its proto data: a current/total base-value text, a status
 * widget given the difference between the two, and five attribute bars. InitGeneralObjects binds
 * the widgets from the prefab's reference list by position and must run before SetData reads them.
 * ClearGeneralObjects clears the child widgets and then drops every stored reference.
 */
using Hotfix.Core;
using Proto;
using TMPro;
using UnityEngine;

public class Com_PetAttributeBar : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petattributebar.prefab";
    
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_TotalGears;
    public Com_PetAttrStatus m_Com_PetAttrStatus;
    public Com_AttributeBar m_Com_AttributePhysical;
    public Com_AttributeBar m_Com_AttributeStrength;
    public Com_AttributeBar m_Com_AttributeAttack;
    public Com_AttributeBar m_Com_AttributeSpeed;
    public Com_AttributeBar m_Com_AttributeMagic;
    
    private void OnInit()
    {
    }

    private void OnClear()
    {
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // When the object has no ReferenceCollector, nothing is bound, and a later SetData would
        // meet null fields.
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Indices 0 to 6 follow the order of entries in the prefab's collector, so reordering the
        // prefab without changing these indices binds the wrong widgets.
        var objs = collector.ReferenceMap;
        m_Txt_TotalGears = objs[0] as TextMeshProUGUI;
        m_Com_PetAttrStatus = new Com_PetAttrStatus();
        m_Com_PetAttrStatus.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_AttributePhysical = new Com_AttributeBar();
        m_Com_AttributePhysical.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_AttributeStrength = new Com_AttributeBar();
        m_Com_AttributeStrength.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_AttributeAttack = new Com_AttributeBar();
        m_Com_AttributeAttack.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_AttributeSpeed = new Com_AttributeBar();
        m_Com_AttributeSpeed.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_AttributeMagic = new Com_AttributeBar();
        m_Com_AttributeMagic.InitGeneralObjects(objs[6] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_TotalGears = null;
        // Each child is cleared before its field is nulled. The children are dereferenced without
        // a null check, so this expects a prior InitGeneralObjects.
        m_Com_PetAttrStatus.ClearGeneralObjects();
        m_Com_PetAttrStatus = null;
        m_Com_AttributePhysical.ClearGeneralObjects();
        m_Com_AttributePhysical = null;
        m_Com_AttributeStrength.ClearGeneralObjects();
        m_Com_AttributeStrength = null;
        m_Com_AttributeAttack.ClearGeneralObjects();
        m_Com_AttributeAttack = null;
        m_Com_AttributeSpeed.ClearGeneralObjects();
        m_Com_AttributeSpeed = null;
        m_Com_AttributeMagic.ClearGeneralObjects();
        m_Com_AttributeMagic = null;

    }

   public void SetData(PetData pet, bool isShowStar = false)
   {
       var info = pet.data;

       var nowBaseValue = Manager<PetManager>.Instance.GetPetNowBaseValue(info);
       var totalBaseValue = Manager<PetManager>.Instance.GetPetTotalBaseValue(info);
       m_Txt_TotalGears.text = $"{nowBaseValue}/{totalBaseValue}";
       // A pet at 80 of 100 passes -20 here, together with its rarity.
       m_Com_PetAttrStatus.SetData(nowBaseValue - totalBaseValue, info.Rare);

        // attrValue ends as the largest of the five Max*base values. For example, maxima 30, 45,
        // 20, 20 and 20 give 45, and that same 45 is handed to every bar below as a common
        // reference.
        var attrValue = info.Maxvitalbase;
       if (info.Maxstrbase > attrValue)
           attrValue = info.Maxstrbase;
       if (info.Maxtghbase > attrValue)
           attrValue = info.Maxtghbase;
       if (info.Maxquickbase > attrValue)
           attrValue = info.Maxquickbase;
       if (info.Maxmagicbase > attrValue)
           attrValue = info.Maxmagicbase;

       // Each bar gets its own current value, maximum, current star and initial star, plus the
       // shared attrValue. isShowStar is forwarded unchanged to all five.
       m_Com_AttributePhysical.SetData(info.Nowvitalbase, info.Maxvitalbase, info.NowVitalStar, attrValue,
           info.Initvitalstar, isShowStar);
       m_Com_AttributeStrength.SetData(info.Nowstrbase, info.Maxstrbase, info.NowStrStar, attrValue,
           info.Initstrstar, isShowStar);
       m_Com_AttributeAttack.SetData(info.Nowtghbase, info.Maxtghbase, info.NowTghStar, attrValue, info.Inittghstar,
           isShowStar);
       m_Com_AttributeSpeed.SetData(info.Nowquickbase, info.Maxquickbase, info.NowQuickStar, attrValue,
           info.Initquickstar,
           isShowStar);
       m_Com_AttributeMagic.SetData(info.Nowmagicbase, info.Maxmagicbase, info.NowMagicStar, attrValue,
           info.Initmagicstar,
           isShowStar);
   }
}
