/*
 * Binds the copy entrance panel's prefab elements to typed fields by their position in the
 * ReferenceCollector list, then releases them. Plain widgets are cast directly. The item and
 * character display entries get their own wrapper objects, initialised from the exported entries
 * and cleared through their own ClearGeneralObjects before being dropped. The class attaches no
 * listeners and sets no data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CopyEntrancePanel: IUIGeneral
{
   
    public const string RESPATH = "assets/res/prefabs/ui/panels/copyentrancepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Back;
    public CustomToggle m_Tog_Menu1;
    public CustomToggle m_Tog_Menu2;
    public CustomToggle m_Tog_Menu3;
    public CustomToggle m_Tog_Menu4;
    public GameObject m_Obj_Text;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Num;
    public TextMeshProUGUI m_Txt_Level;
    public LoopGridScroll m_GRoll_Items;
    public Com_Item m_Com_Item;
    public Com_Item m_Com_ConsumeItem;
    public TextMeshProUGUI m_Txt_RemainingNum;
    public CustomButton m_Btn_Start;
    public Image m_Img_BossNameBg;
    public TextMeshProUGUI m_Txt_BossName;
    public GameObject m_Obj_Character;
    public Com_UICharacterDisplay m_Com_UICharacterDisplay;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Title;

    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // If the object has no ReferenceCollector, the call returns quietly and every field stays
        // null.
        ReferenceCollector ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (ReferenceCollector != null)
        {       
            InitGeneralObjects(ReferenceCollector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Slots 0 to 19 must follow the prefab's order. An "as" cast of a wrong type yields null
        // instead of throwing, so a reordered prefab shows up later as null fields.
        var UObjects = collector.ReferenceMap;
        m_Btn_Back = UObjects[0] as Button;
        m_Tog_Menu1 = UObjects[1] as CustomToggle;
        m_Tog_Menu2 = UObjects[2] as CustomToggle;
        m_Tog_Menu3 = UObjects[3] as CustomToggle;
        m_Tog_Menu4 = UObjects[4] as CustomToggle;
        m_Obj_Text = UObjects[5] as GameObject;
        m_Txt_Name = UObjects[6] as TextMeshProUGUI;
        m_Txt_Num = UObjects[7] as TextMeshProUGUI;
        m_Txt_Level = UObjects[8] as TextMeshProUGUI;
        m_GRoll_Items = UObjects[9] as LoopGridScroll;
        // Slots 10 and 11 become two separate Com_Item wrappers, each with its own state.
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(UObjects[10] as ExportUI);
        m_Com_ConsumeItem = new Com_Item();
        m_Com_ConsumeItem.InitGeneralObjects(UObjects[11] as ExportUI);
        m_Txt_RemainingNum = UObjects[12] as TextMeshProUGUI;
        m_Btn_Start = UObjects[13] as CustomButton;
        m_Img_BossNameBg = UObjects[14] as Image;
        m_Txt_BossName = UObjects[15] as TextMeshProUGUI;
        m_Obj_Character = UObjects[16] as GameObject;
        m_Com_UICharacterDisplay = new Com_UICharacterDisplay();
        m_Com_UICharacterDisplay.InitGeneralObjects(UObjects[17] as ExportUI);
        m_Btn_Close = UObjects[18] as CustomButton;
        m_Txt_Title = UObjects[19] as TextMeshProUGUI;
    }
    /// <summary>
    /// Wrappers are cleared before being set to null. A second call would dereference those nulls,
    /// so clearing must happen once per initialisation.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Back = null;
        m_Tog_Menu1 = null;
        m_Tog_Menu2 = null;
        m_Tog_Menu3 = null;
        m_Tog_Menu4 = null;
        m_Obj_Text = null;
        m_Txt_Name = null;
        m_Txt_Num = null;
        m_Txt_Level = null;
        m_GRoll_Items = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Com_ConsumeItem.ClearGeneralObjects();
        m_Com_ConsumeItem = null;
        m_Txt_RemainingNum = null;
        m_Btn_Start = null;
        m_Img_BossNameBg = null;
        m_Txt_BossName = null;
        m_Obj_Character = null;
        m_Com_UICharacterDisplay.ClearGeneralObjects();
        m_Com_UICharacterDisplay = null;
        m_Btn_Close = null;
        m_Txt_Title = null;
    }
}
