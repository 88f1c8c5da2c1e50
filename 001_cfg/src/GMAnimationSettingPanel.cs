/*
 * Panel on the Upper layer whose widgets are bound by position from a ReferenceCollector, either
 * given directly or found on a GameObject. OnShow then sets the title and wires both buttons to
 * Close.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// GM animation settings page opened from the GM tools; this source defines no settings for it,
/// so it shows its title and closes.
/// </summary>
public class GMAnimationSettingPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/gm/gmanimationsettingpanel.prefab";

    public ReferenceCollector collector;
    public CustomButton m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;

    public GMAnimationSettingPanel() : base(EUILayer.Upper) { }

    public string GetResPath() { return RESPATH; }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        // Binds only when the object carries a ReferenceCollector; otherwise the fields keep their
        // earlier values.
        if (rc != null) InitGeneralObjects(rc);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Order in ReferenceMap decides the binding: index 0 background, 1 title, 2 close. An
        // entry of another type becomes null through "as" instead of throwing.
        Object[] refs = collector.ReferenceMap;
        m_Btn_Background = refs[0] as CustomButton;
        m_Txt_Title = refs[1] as TextMeshProUGUI;
        m_Btn_Close = refs[2] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "动画设置";
        // Clicking the backdrop closes the panel just as the close button does.
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
    }

    protected override void OnDestroy()
    {
    }
}
