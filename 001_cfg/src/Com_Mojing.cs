/*
 * Binds the fourteen references of a display widget from the prefab's ReferenceMap: a message
 * text, a time text, a character image, a nested character display widget and ten name texts.
 * Nothing is filled here; other code writes to the public fields. ClearGeneralObjects clears the
 * nested widget before dropping it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_Mojing : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_mojing.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Message;
    public TextMeshProUGUI m_Txt_Time;
    public Image m_Img_Character;
    /// <summary>
    /// Built as its own widget from the ExportUI at index 3, so it has its own bind and clear
    /// calls.
    /// </summary>
    public Com_UICharacterDisplay m_Com_UICharacterDisplay;
    public TextMeshProUGUI m_Txt_Name_1;
    public TextMeshProUGUI m_Txt_Name_2;
    public TextMeshProUGUI m_Txt_Name_3;
    public TextMeshProUGUI m_Txt_Name_4;
    public TextMeshProUGUI m_Txt_Name_5;
    public TextMeshProUGUI m_Txt_Name_6;
    public TextMeshProUGUI m_Txt_Name_7;
    public TextMeshProUGUI m_Txt_Name_8;
    public TextMeshProUGUI m_Txt_Name_9;
    public TextMeshProUGUI m_Txt_Name_10;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        // If the object has no ReferenceCollector, no field is bound.
        ReferenceCollector refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
            InitGeneralObjects(refer);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Indexes 0 to 13 must match the prefab order: 0 and 1 are the two texts, 2 the image, 3
        // the nested widget, and 4 to 13 the ten names in order.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Txt_Message = objs[0] as TextMeshProUGUI;
        m_Txt_Time = objs[1] as TextMeshProUGUI;
        m_Img_Character = objs[2] as Image;
        m_Com_UICharacterDisplay = new Com_UICharacterDisplay();
        m_Com_UICharacterDisplay.InitGeneralObjects(objs[3] as ExportUI);
        m_Txt_Name_1 = objs[4] as TextMeshProUGUI;
        m_Txt_Name_2 = objs[5] as TextMeshProUGUI;
        m_Txt_Name_3 = objs[6] as TextMeshProUGUI;
        m_Txt_Name_4 = objs[7] as TextMeshProUGUI;
        m_Txt_Name_5 = objs[8] as TextMeshProUGUI;
        m_Txt_Name_6 = objs[9] as TextMeshProUGUI;
        m_Txt_Name_7 = objs[10] as TextMeshProUGUI;
        m_Txt_Name_8 = objs[11] as TextMeshProUGUI;
        m_Txt_Name_9 = objs[12] as TextMeshProUGUI;
        m_Txt_Name_10 = objs[13] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Message = null;
        m_Txt_Time = null;
        m_Img_Character = null;
        // Cleared before being set to null so its own references are released too.
        m_Com_UICharacterDisplay.ClearGeneralObjects();
        m_Com_UICharacterDisplay = null;
        m_Txt_Name_1 = null;
        m_Txt_Name_2 = null;
        m_Txt_Name_3 = null;
        m_Txt_Name_4 = null;
        m_Txt_Name_5 = null;
        m_Txt_Name_6 = null;
        m_Txt_Name_7 = null;
        m_Txt_Name_8 = null;
        m_Txt_Name_9 = null;
        m_Txt_Name_10 = null;
    }

}
