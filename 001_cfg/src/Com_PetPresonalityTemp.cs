/*
 * One selectable entry in a list of advanced-attribute configs. SetData shows the config's name
 * and stores the config with a callback, and a click passes the config's description and the
 * selection image's GameObject to that callback. InitGeneralObjects binds the four widgets in
 * ReferenceMap order and wires the button, so it must come before SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using cfg.Pet;

public class Com_PetPresonalityTemp : IUIGeneral
{
    #region Template method

    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petpresonalitytemp.prefab";
    /// <summary>
    /// 引用的控件集合
    /// </summary>
    public ReferenceCollector collector;

    /// <summary>
    /// 组件对象
    /// </summary>
    // {FieldDetailContent}
    public Image m_Img_Bg;
    public TextMeshProUGUI m_Txt_Name;
    public Button m_Btn_Click;
    public Image m_Img_Select;

    /// <summary>
    /// Both are set only by SetData, and the click handler reads m_info, so SetData must run before
    /// any click.
    /// </summary>
    private PetAdvAttrAListConfig m_info;
    private System.Action<string, GameObject> m_action;

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnInit()
    {
        m_Btn_Click.onClick.AddListener(OnClickItemCallback);
    }

    /// <summary>
    /// 清理
    /// </summary>
    private void OnClear()
    {
    }

    /// <summary>
    /// 获得资源相对路径
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 初始化组件对象 By Object
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 初始化组件对象 By ReferenceCollector
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objects = collector.ReferenceMap;
        // {FieldCollectorAssign}
        m_Img_Bg = objects[0] as Image;
        m_Txt_Name = objects[1] as TextMeshProUGUI;
        m_Btn_Click = objects[2] as Button;
        m_Img_Select = objects[3] as Image;
        OnInit();
    }

    /// <summary>
    /// 清理组件对象
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        // {FieldCollectorNull}
        m_Img_Bg = null;
        m_Txt_Name = null;
        m_Btn_Click = null;
        m_Img_Select = null;
    }

    #endregion

    /// <summary>
    /// Calling it again replaces both the stored config and the callback, so one item can be reused
    /// for another entry.
    /// </summary>
    public void SetData(PetAdvAttrAListConfig rInfo,System.Action<string,GameObject> rAction)
    {
        m_info = rInfo;
        m_action = rAction;

        m_Txt_Name.text = m_info.Name;
    }

    private void OnClickItemCallback() 
    {
        // With no callback set, the click does nothing. The selection image's GameObject goes
        // along with the description, leaving any highlight handling to the callback.
        m_action?.Invoke(m_info.Desc, m_Img_Select.gameObject);
    }
}
