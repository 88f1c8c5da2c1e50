/*
 * Edits the five per-stat thresholds that continuous refinement in Com_PetRefinement compares
 * against. SetData loads VitalAuto, StrAuto, TghAuto, QuickAuto and MagicAuto from ResetInfo into
 * five slider bars. OnUpdate, forwarded by the refinement tab, closes the panel on a left click
 * outside its rectangle. On closing, it sends the five slider values to PetManager if any of them
 * differs from the stored thresholds. SetData must run before such a click, because the comparison
 * reads m_Info.
 */
using UnityEngine;

public class Com_PetRefinementTips : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petrefinementtips.prefab";
    public ReferenceCollector collector;
    public Com_SettingPetBar m_Com_SettingPetBar_Vital;
    public Com_SettingPetBar m_Com_SettingPetBar_Atk;
    public Com_SettingPetBar m_Com_SettingPetBar_Tgh;
    public Com_SettingPetBar m_Com_SettingPetBar_Quick;
    public Com_SettingPetBar m_Com_SettingPetBar_Magic;
    string m_Uid;
    Proto_PetInfo m_Info;
    void OnInit()
    {

    }  

    void OnClear()
    {
        m_Info = null;
        m_Uid = "";
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var rc = collectorObj.GetComponent<ReferenceCollector>();
        if(rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    /// <summary>
    /// ReferenceMap slots 0 to 4 must be the bars in order vital, atk, tgh, quick, magic; OnUpdate
    /// pairs them with the ResetInfo fields in that same order.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Com_SettingPetBar_Vital = new Com_SettingPetBar();
        m_Com_SettingPetBar_Vital.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_SettingPetBar_Atk = new Com_SettingPetBar();
        m_Com_SettingPetBar_Atk.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_SettingPetBar_Tgh = new Com_SettingPetBar();
        m_Com_SettingPetBar_Tgh.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_SettingPetBar_Quick = new Com_SettingPetBar();
        m_Com_SettingPetBar_Quick.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_SettingPetBar_Magic = new Com_SettingPetBar();
        m_Com_SettingPetBar_Magic.InitGeneralObjects(objs[4] as ExportUI);
            OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Com_SettingPetBar_Vital.ClearGeneralObjects();
        m_Com_SettingPetBar_Vital = null;
        m_Com_SettingPetBar_Atk.ClearGeneralObjects();
        m_Com_SettingPetBar_Atk = null;
        m_Com_SettingPetBar_Tgh.ClearGeneralObjects();
        m_Com_SettingPetBar_Tgh = null;
        m_Com_SettingPetBar_Quick.ClearGeneralObjects();
        m_Com_SettingPetBar_Quick = null;
        m_Com_SettingPetBar_Magic.ClearGeneralObjects();
        m_Com_SettingPetBar_Magic = null;

    }

    public void SetData(string uid, Proto_PetInfo info)
    {
        m_Uid = uid;
        m_Info = info;
        m_Com_SettingPetBar_Vital.SetData(info.ResetInfo.VitalAuto);
        m_Com_SettingPetBar_Atk.SetData(info.ResetInfo.StrAuto);
        m_Com_SettingPetBar_Tgh.SetData(info.ResetInfo.TghAuto);
        m_Com_SettingPetBar_Quick.SetData(info.ResetInfo.QuickAuto);
        m_Com_SettingPetBar_Magic.SetData(info.ResetInfo.MagicAuto);
    }

    public void OnUpdate()
    {
        // Clicks inside the panel are ignored so the sliders can be dragged; UIManager.UICamera
        // maps the screen point onto the panel's rectangle.
        if (Input.GetMouseButtonDown(0) && collector.gameObject.activeSelf)
        {
            if (!RectTransformUtility.RectangleContainsScreenPoint(collector.gameObject.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
            {
                collector.gameObject.SetActive(false);
                bool isChange = false;
                // Slider values are truncated to int, so 4.7 becomes 4 before the comparison and
                // in the request.
                var vital = (int)m_Com_SettingPetBar_Vital.m_USld_SettingBar.value;
                var atk = (int)m_Com_SettingPetBar_Atk.m_USld_SettingBar.value;
                var tgh = (int)m_Com_SettingPetBar_Tgh.m_USld_SettingBar.value;
                var quick = (int)m_Com_SettingPetBar_Quick.m_USld_SettingBar.value;
                var magic = (int)m_Com_SettingPetBar_Magic.m_USld_SettingBar.value;
                // The chain stops at the first difference, but all five values are sent, so
                // changing one bar resends the other four unchanged.
                if (vital != m_Info.ResetInfo.VitalAuto)
                {
                    isChange = true;
                }
                else if(atk != m_Info.ResetInfo.StrAuto)
                {
                    isChange = true;
                }
                else if(tgh != m_Info.ResetInfo.TghAuto)
                {
                    isChange = true;
                }
                else if(quick != m_Info.ResetInfo.QuickAuto)
                {
                    isChange = true;
                }
                else if(magic != m_Info.ResetInfo.MagicAuto)
                {
                    isChange = true;
                }
                if(isChange)
                {
                    Manager<PetManager>.Instance.SendResetFile(m_Uid, "设置连续", m_Info.Index,false,false,false,false,false,vital,atk,tgh,quick,magic);
                }
            }
        }
    }
}
