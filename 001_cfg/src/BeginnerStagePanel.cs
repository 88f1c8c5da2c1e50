/*
 * Shows a small panel with the player's current level and closes it from either of two buttons.
 * InitGeneralObjects binds the widgets by position from a ReferenceCollector and must run before
 * OnShow, which wires both buttons to Close and writes the level text through those fields.
 * ClearGeneralObjects drops every widget reference.
 */
using cfg;
using Active1;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BeginnerStagePanel : UIPanel,IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/beginnerstagepanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Back;
    public TextMeshProUGUI m_Txt_NowLevel;
    public TextMeshProUGUI m_Txt_Status;
    public CustomButton m_Btn_Close;
    #endregion
    public BeginnerStagePanel() : base(EUILayer.ThirdPanel, EUIRepelType.Single3D2D, EUIRepelType.Params1, 0)
    {
        this.customRepelGroupId = 511;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var temp = collectorObj.GetComponent<ReferenceCollector>();
        if (temp != null)
            InitGeneralObjects(temp);
    }
    
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var referenceMap = collector.ReferenceMap;
        // Slots 0 to 3 must follow the collector's ReferenceMap order, and because 'as' is used,
        // an object of the wrong type at a slot leaves the field null instead of throwing.
        m_Btn_Back = referenceMap[0] as Button;
        m_Txt_NowLevel = referenceMap[1] as TextMeshProUGUI;
        m_Txt_Status = referenceMap[2] as TextMeshProUGUI;
        m_Btn_Close = referenceMap[3] as CustomButton;
    }
    
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Back = null;
        m_Txt_NowLevel = null;
        m_Txt_Status = null;
        m_Btn_Close = null;
    }

    protected override void OnShow()
    {
        m_Btn_Back.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        // The level is read from the shared player data each time the panel is shown, so a level
        // of 12 gives "Lv.12".
        m_Txt_NowLevel.text = "Lv." + PlayerDataHolder.playerData.level.ToString();
    }

    protected override void OnDestroy()
    {
    }
}
