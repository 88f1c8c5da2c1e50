/*
 * Binds a character display block from a ReferenceCollector: slot 0 is a nested character display,
 * slots 1 to 6 the HUD root, name backing, name label, badge, title image and title text. After
 * InitGeneralObjects, ToCharacterDisplyer packs these references into a UICharacterUINodes for
 * code that drives the character's on-screen parts.
 */
using UnityEngine.UI;
using UnityEngine;
using Moli;
using TMPro;

public class Com_Character :IUIGeneral {
    public ReferenceCollector collector;
    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_character.prefab";
    public Com_UICharacterDisplay m_Com_UICharacterDisplay;
    public RectTransform m_Tran_HudRoot;
    public RectTransform m_Tran_NameBack;
    public TextMeshProUGUI m_Txt_NameLabel;
    public Image m_Img_Badge;
    public Image m_Img_Title;
    public TextMeshProUGUI m_Txt_TitleText;
    public string GetResPath()
    {
        return RESPATH;
    }


    /// <summary>
    /// Does nothing when the object has no ReferenceCollector.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var referenceMap = collector.ReferenceMap;
        // The nested display gets its own wrapper, bound from the ExportUI held in slot 0.
        m_Com_UICharacterDisplay = new Com_UICharacterDisplay();
        m_Com_UICharacterDisplay.InitGeneralObjects(referenceMap[0] as ExportUI);
        m_Tran_HudRoot = referenceMap[1] as RectTransform;
        m_Tran_NameBack = referenceMap[2] as RectTransform;
        m_Txt_NameLabel = referenceMap[3] as TextMeshProUGUI;
        m_Img_Badge = referenceMap[4] as Image;
        m_Img_Title = referenceMap[5] as Image;
        m_Txt_TitleText = referenceMap[6] as TextMeshProUGUI;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        // The nested display is cleared before its reference is dropped, so this needs a prior
        // InitGeneralObjects.
        m_Com_UICharacterDisplay.ClearGeneralObjects();
        m_Com_UICharacterDisplay = null;
        m_Tran_HudRoot = null;
        m_Tran_NameBack = null;
        m_Txt_NameLabel = null;
        m_Img_Badge = null;
        m_Img_Title = null;
        m_Txt_TitleText = null;
    }
    /// <summary>
    /// Must follow InitGeneralObjects: reading m_Img_Title.transform throws when the title image is
    /// null.
    /// </summary>
    public UICharacterUINodes ToCharacterDisplyer()
    {
        var display = new UICharacterUINodes()
        {
            uiCharacterDisplay = m_Com_UICharacterDisplay,
            hudRoot = m_Tran_HudRoot,
            txtCharacterName = m_Txt_NameLabel,
            imgTitleBg = m_Img_Title,
            txtTitleName = m_Txt_TitleText,
			imgBadge = m_Img_Badge,
			namePos = m_Tran_NameBack,
			titlePos = m_Img_Title.transform
        };
        return display;
    }
}
