/*
 * Binds the nine UI references of the effects-management entry prefab from a ReferenceCollector
 * into typed fields, and releases them again. The GameObject overload looks up the collector and
 * does nothing when the object has none. The collector overload reads ReferenceMap by position,
 * and ClearGeneralObjects nulls every field.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_EffectsMagPrefabs : IUIGeneral
{
    public string GetResPath() => RESPATH;
    public ReferenceCollector collector;
    public Image m_Img_HighLight;
    public Image m_Img_Titlebox;
    public Image m_Img_Messagebox;
    public Image m_Img_Headbox;
    public Image m_Img_Barragebox;
    public TextMeshProUGUI m_Txt_NameText;
    public TextMeshProUGUI m_Txt_StatusText;
    public TextMeshProUGUI m_Txt_ObtainText;
    public GameObject m_Obj_Dot;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Slots 0 to 8 must match the prefab's reference order. An `as` cast yields null instead
        // of throwing when a slot holds a different type, so a reordered prefab only shows up
        // later as a null field.
        var objs = collector.ReferenceMap;
        m_Img_HighLight = objs[0] as Image;
        m_Img_Titlebox = objs[1] as Image;
        m_Img_Messagebox = objs[2] as Image;
        m_Img_Headbox = objs[3] as Image;
        m_Img_Barragebox = objs[4] as Image;
        m_Txt_NameText = objs[5] as TextMeshProUGUI;
        m_Txt_StatusText = objs[6] as TextMeshProUGUI;
        m_Txt_ObtainText = objs[7] as TextMeshProUGUI;
        m_Obj_Dot = objs[8] as GameObject;
    }
    public void ClearGeneralObjects()
    { 
        collector = null;
        m_Img_HighLight = null;
        m_Img_Titlebox = null;
        m_Img_Messagebox = null;
        m_Img_Headbox = null;
        m_Img_Barragebox = null;
        m_Txt_NameText = null;
        m_Txt_StatusText = null;
        m_Txt_ObtainText = null;
        m_Obj_Dot = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/panels/effectsmanagementpanel/com_effectsmagprefabs.prefab";
}
