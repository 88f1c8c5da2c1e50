/*
 * Binds the family activity template prefab. InitGeneralObjects resolves the icon image, message
 * label and submit button from the ReferenceCollector in fixed slot order 0, 1, 2, and
 * ClearGeneralObjects drops them. No listener is hooked here, so clearing only nulls the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_FamilyActivityTemplate : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/familypanel/com_familyactivitytemplate.prefab";

    public ReferenceCollector collector;
    public Image m_Img_Icon;
    public TextMeshProUGUI m_Txt_Message;
    public CustomButton m_Btn_Submit;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var res = collectorObj.GetComponent<ReferenceCollector>();
        if (res != null)
        {
            InitGeneralObjects(res);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objMap = collector.ReferenceMap;
        // Slots are read by position. A slot that holds another component type leaves its field
        // null after the `as` cast.
        this.m_Img_Icon = objMap[0] as Image;
        this.m_Txt_Message = objMap[1] as TextMeshProUGUI;
        this.m_Btn_Submit = objMap[2] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Img_Icon = null;
        this.m_Txt_Message = null;
        this.m_Btn_Submit = null;
    }
}
