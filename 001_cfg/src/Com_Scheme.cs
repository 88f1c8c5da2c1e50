/*
 * Drives one selectable scheme entry in a list. It binds four prefab references by their
 * ReferenceMap position, shows the same name in a selected label and an unselected label, and
 * toggles which one is visible along with a highlight and a rename button. SetName must run before
 * the rename button is used, because the rename callback sends the uid and index stored there.
 */
using Moli;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Com_Scheme : IUIGeneral   {
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_scheme.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_SelectScheme;
    public TextMeshProUGUI m_Txt_SchemeName;
    public TextMeshProUGUI m_Txt_UnSchemeName;
    public CustomButton m_Btn_ChangeName;
    public CustomButton Button;
    /// <summary>
    /// Set only by SetName and read by the rename callback; ReshreshName leaves it untouched.
    /// </summary>
    private int m_Index;
    private string uid;

    private void OnInit() {
        // Button is the CustomButton on the collector's own GameObject, so it can only be fetched
        // after collector is assigned in InitGeneralObjects.
        Button = collector.GetComponent<CustomButton>();
        m_Btn_ChangeName.onClick.AddListener(OnClickChangeNameCallback);
    }

    private void OnClear() {

    }

    public string GetResPath() {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj) {
        // With no ReferenceCollector on the object, the call returns without binding anything and
        // every field stays null.
        ReferenceCollector tempReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tempReferenceCollector != null)
            InitGeneralObjects(tempReferenceCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector) {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // Indices 0 to 3 must follow the order of the prefab's ReferenceMap; a mismatch makes the
        // as-cast yield null.
        m_Obj_SelectScheme = objs[0] as GameObject;
        m_Txt_SchemeName = objs[1] as TextMeshProUGUI;
        m_Txt_UnSchemeName = objs[2] as TextMeshProUGUI;
        m_Btn_ChangeName = objs[3] as CustomButton; 
        OnInit();
    }

    public void ClearGeneralObjects() {
        OnClear();
        this.collector = null;
        m_Obj_SelectScheme = null;
        m_Txt_SchemeName = null;
        m_Txt_UnSchemeName = null;
        m_Btn_ChangeName = null;
    }
    
    public void SetName(string name, int index,string kuid) {
        m_Index = index;
        uid = kuid;

        m_Txt_SchemeName.text = name;
        m_Txt_UnSchemeName.text = name;
    }

    public void ReshreshName(string name) {
        m_Txt_SchemeName.text = name;
        m_Txt_UnSchemeName.text = name;
    }
 
    public void SetHighLight(bool isLight) {
        // True shows the highlight, the selected label and the rename button, and hides the
        // unselected label; false does the reverse.
        m_Obj_SelectScheme.SetActive(isLight);

        m_Txt_SchemeName.gameObject.SetActive(isLight);
        m_Txt_UnSchemeName.gameObject.SetActive(!isLight);
        m_Btn_ChangeName.gameObject.SetActive(isLight);
    }


    private void OnClickChangeNameCallback() {
        // The entered string is sent together with the stored uid and index. The labels are not
        // changed here.
        Manager<NotifyManager>.Instance.ShowChangeName("请输入新的方案名称:", "方案名称", "请输入方案名称", (Str) => { Manager<RoleManager>.Instance.SendChangeBPName(uid, m_Index, Str); }, ChangeNameData.ChangeNameType.BPName, "","");
    }
}
