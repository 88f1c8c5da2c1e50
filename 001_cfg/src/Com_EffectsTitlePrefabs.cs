/*
 * Wraps the effects title-entry prefab: its seven referenced components are copied into typed
 * fields on init and nulled on clear, and GetResPath returns the prefab's asset path.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_EffectsTitlePrefabs : IUIGeneral
{
    public string GetResPath() => RESPATH;
    public ReferenceCollector collector;
    public Image m_Img_Select;
    public TextMeshProUGUI m_Txt_Title;
    public Image m_Img_State;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_State;
    public TextMeshProUGUI m_Txt_From;
    public GameObject m_Obj_Dot;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // A GameObject without a ReferenceCollector leaves every field at its previous value
        // instead of failing.
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Positions 0 to 6 are fixed: the Select image, the Title text, the State image, then the
        // Name, State and From texts, with the Dot object last; any cast that misses gives null.
        var objs = collector.ReferenceMap;
        m_Img_Select = objs[0] as Image;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Img_State = objs[2] as Image;
        m_Txt_Name = objs[3] as TextMeshProUGUI;
        m_Txt_State = objs[4] as TextMeshProUGUI;
        m_Txt_From = objs[5] as TextMeshProUGUI;
        m_Obj_Dot = objs[6] as GameObject;
    }
    public void ClearGeneralObjects()
    { 
        collector = null;
        m_Img_Select = null;
        m_Txt_Title = null;
        m_Img_State = null;
        m_Txt_Name = null;
        m_Txt_State = null;
        m_Txt_From = null;
        m_Obj_Dot = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/panels/effectsmanagementpanel/com_effectstitleprefabs.prefab";
}
