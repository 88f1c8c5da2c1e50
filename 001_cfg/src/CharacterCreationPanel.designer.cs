using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
///此文件由工具自动生成，请勿直接修改。
///生成时间:2024/4/2 22:09:37
/// </summary>
public partial class CharacterCreationPanel : UIPanel,IUIGeneral
{
    
    public const string RESPATH = "assets/res/prefabs/ui/panels/charactercreationpanel.prefab";
    
    //Generate Code Start:1
    public ReferenceCollector collector;
    public UnityEngine.UI.Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public UnityEngine.GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public UnityEngine.GameObject m_Obj_Default;
    public Com_PlayerHead m_Com_PlayerHead1;
    public Com_PlayerHead m_Com_PlayerHead2;
    public Com_PlayerHead m_Com_PlayerHead3;
    public Com_PlayerHead m_Com_PlayerHead4;
    public Com_PlayerHead m_Com_PlayerHead5;
    public Com_PlayerHead m_Com_PlayerHead6;
    public Com_PlayerHead m_Com_PlayerHead7;
    public Com_PlayerHead m_Com_PlayerHead8;
    public Com_PlayerHead m_Com_PlayerHead9;
    public Com_PlayerHead m_Com_PlayerHead10;
    public Com_PlayerHead m_Com_PlayerHead11;
    public Com_PlayerHead m_Com_PlayerHead12;
    public Com_PlayerHead m_Com_PlayerHead13;
    public Com_PlayerHead m_Com_PlayerHead14;
    public Com_PlayerHead m_Com_PlayerHead15;
    public Com_PlayerHead m_Com_PlayerHead16;
    public Com_PlayerHead m_Com_PlayerHead17;
    public Com_PlayerHead m_Com_PlayerHead18;
    public Com_PlayerHead m_Com_PlayerHead19;
    public Com_PlayerHead m_Com_PlayerHead20;
    public Com_PlayerHead m_Com_PlayerHead21;
    public Com_PlayerHead m_Com_PlayerHead22;
    public Com_PlayerHead m_Com_PlayerHead23;
    public Com_PlayerHead m_Com_PlayerHead24;
    public Com_PlayerHead m_Com_PlayerHead25;
    public Com_PlayerHead m_Com_PlayerHead26;
    public Com_PlayerHead m_Com_PlayerHead27;
    public Com_PlayerHead m_Com_PlayerHead28;
    public CustomButton m_Btn_SelectedBtn2;
    public UnityEngine.GameObject m_Obj_Selected2;
    public Com_PetAnimator m_Com_PetAnimator;
    public TMPro.TMP_InputField m_ITxt_Name;
    public CustomButton m_Btn_Name;
    public CustomButton m_Btn_Colour;
    public CustomButton m_Btn_Direction;
    public CustomButton m_Btn_Arms;
    public TMPro.TextMeshProUGUI m_Txt_Attr;
    public TMPro.TextMeshProUGUI m_Txt_Hp;
    public UnityEngine.UI.Slider m_USld_HP;
    public TMPro.TextMeshProUGUI m_Txt_Attack;
    public UnityEngine.UI.Slider m_USld_Attack;
    public TMPro.TextMeshProUGUI m_Txt_Defence;
    public UnityEngine.UI.Slider m_USld_Defence;
    public TMPro.TextMeshProUGUI m_Txt_Speed;
    public UnityEngine.UI.Slider m_USld_Speed;
    public TMPro.TextMeshProUGUI m_Txt_Magic;
    public UnityEngine.UI.Slider m_USld_Magic;
    public TMPro.TextMeshProUGUI m_Txt_Element;
    public Com_Attribute m_Com_AttributeLand;
    public TMPro.TextMeshProUGUI m_Txt_Earth;
    public UnityEngine.UI.Slider m_USld_Earth;
    public Com_Attribute m_Com_AttributeWater;
    public TMPro.TextMeshProUGUI m_Txt_Water;
    public UnityEngine.UI.Slider m_USld_Water;
    public Com_Attribute m_Com_AttributeFire;
    public TMPro.TextMeshProUGUI m_Txt_Fire;
    public UnityEngine.UI.Slider m_USld_Fire;
    public Com_Attribute m_Com_AttributeWind;
    public TMPro.TextMeshProUGUI m_Txt_Wind;
    public UnityEngine.UI.Slider m_USld_Wind;
    public CustomButton m_Btn_Confirm;
    public Com_Currency m_Currency;
    
    
    //Generate Code End:1

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var result = collectorObj.GetComponent<ReferenceCollector>();
        if (result != null)
        {
            InitGeneralObjects(result);
        }
    }
    
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        
        //Generate Code Start:2
        this.m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        this.m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        this.m_Btn_Close = objs[2] as CustomButton;
        this.m_Obj_TabList = objs[3] as UnityEngine.GameObject;
        this.m_Tog_Tab_1 = objs[4] as CustomToggle;
        this.m_Tog_Tab_2 = objs[5] as CustomToggle;
        this.m_Tog_Tab_3 = objs[6] as CustomToggle;
        this.m_Tog_Tab_4 = objs[7] as CustomToggle;
        this.m_Tog_Tab_5 = objs[8] as CustomToggle;
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);
        this.m_Obj_Default = objs[10] as UnityEngine.GameObject;
        this.m_Com_PlayerHead1 = new Com_PlayerHead();
        this.m_Com_PlayerHead1.InitGeneralObjects(objs[11] as ExportUI);
        this.m_Com_PlayerHead2 = new Com_PlayerHead();
        this.m_Com_PlayerHead2.InitGeneralObjects(objs[12] as ExportUI);
        this.m_Com_PlayerHead3 = new Com_PlayerHead();
        this.m_Com_PlayerHead3.InitGeneralObjects(objs[13] as ExportUI);
        this.m_Com_PlayerHead4 = new Com_PlayerHead();
        this.m_Com_PlayerHead4.InitGeneralObjects(objs[14] as ExportUI);
        this.m_Com_PlayerHead5 = new Com_PlayerHead();
        this.m_Com_PlayerHead5.InitGeneralObjects(objs[15] as ExportUI);
        this.m_Com_PlayerHead6 = new Com_PlayerHead();
        this.m_Com_PlayerHead6.InitGeneralObjects(objs[16] as ExportUI);
        this.m_Com_PlayerHead7 = new Com_PlayerHead();
        this.m_Com_PlayerHead7.InitGeneralObjects(objs[17] as ExportUI);
        this.m_Com_PlayerHead8 = new Com_PlayerHead();
        this.m_Com_PlayerHead8.InitGeneralObjects(objs[18] as ExportUI);
        this.m_Com_PlayerHead9 = new Com_PlayerHead();
        this.m_Com_PlayerHead9.InitGeneralObjects(objs[19] as ExportUI);
        this.m_Com_PlayerHead10 = new Com_PlayerHead();
        this.m_Com_PlayerHead10.InitGeneralObjects(objs[20] as ExportUI);
        this.m_Com_PlayerHead11 = new Com_PlayerHead();
        this.m_Com_PlayerHead11.InitGeneralObjects(objs[21] as ExportUI);
        this.m_Com_PlayerHead12 = new Com_PlayerHead();
        this.m_Com_PlayerHead12.InitGeneralObjects(objs[22] as ExportUI);
        this.m_Com_PlayerHead13 = new Com_PlayerHead();
        this.m_Com_PlayerHead13.InitGeneralObjects(objs[23] as ExportUI);
        this.m_Com_PlayerHead14 = new Com_PlayerHead();
        this.m_Com_PlayerHead14.InitGeneralObjects(objs[24] as ExportUI);
        this.m_Com_PlayerHead15 = new Com_PlayerHead();
        this.m_Com_PlayerHead15.InitGeneralObjects(objs[25] as ExportUI);
        this.m_Com_PlayerHead16 = new Com_PlayerHead();
        this.m_Com_PlayerHead16.InitGeneralObjects(objs[26] as ExportUI);
        this.m_Com_PlayerHead17 = new Com_PlayerHead();
        this.m_Com_PlayerHead17.InitGeneralObjects(objs[27] as ExportUI);
        this.m_Com_PlayerHead18 = new Com_PlayerHead();
        this.m_Com_PlayerHead18.InitGeneralObjects(objs[28] as ExportUI);
        this.m_Com_PlayerHead19 = new Com_PlayerHead();
        this.m_Com_PlayerHead19.InitGeneralObjects(objs[29] as ExportUI);
        this.m_Com_PlayerHead20 = new Com_PlayerHead();
        this.m_Com_PlayerHead20.InitGeneralObjects(objs[30] as ExportUI);
        this.m_Com_PlayerHead21 = new Com_PlayerHead();
        this.m_Com_PlayerHead21.InitGeneralObjects(objs[31] as ExportUI);
        this.m_Com_PlayerHead22 = new Com_PlayerHead();
        this.m_Com_PlayerHead22.InitGeneralObjects(objs[32] as ExportUI);
        this.m_Com_PlayerHead23 = new Com_PlayerHead();
        this.m_Com_PlayerHead23.InitGeneralObjects(objs[33] as ExportUI);
        this.m_Com_PlayerHead24 = new Com_PlayerHead();
        this.m_Com_PlayerHead24.InitGeneralObjects(objs[34] as ExportUI);
        this.m_Com_PlayerHead25 = new Com_PlayerHead();
        this.m_Com_PlayerHead25.InitGeneralObjects(objs[35] as ExportUI);
        this.m_Com_PlayerHead26 = new Com_PlayerHead();
        this.m_Com_PlayerHead26.InitGeneralObjects(objs[36] as ExportUI);
        this.m_Com_PlayerHead27 = new Com_PlayerHead();
        this.m_Com_PlayerHead27.InitGeneralObjects(objs[37] as ExportUI);
        this.m_Com_PlayerHead28 = new Com_PlayerHead();
        this.m_Com_PlayerHead28.InitGeneralObjects(objs[38] as ExportUI);
        this.m_Btn_SelectedBtn2 = objs[39] as CustomButton;
        this.m_Obj_Selected2 = objs[40] as UnityEngine.GameObject;
        this.m_Com_PetAnimator = new Com_PetAnimator();
        this.m_Com_PetAnimator.InitGeneralObjects(objs[41] as ExportUI);
        this.m_ITxt_Name = objs[42] as TMPro.TMP_InputField;
        this.m_Btn_Name = objs[43] as CustomButton;
        this.m_Btn_Colour = objs[44] as CustomButton;
        this.m_Btn_Direction = objs[45] as CustomButton;
        this.m_Btn_Arms = objs[46] as CustomButton;
        this.m_Txt_Attr = objs[47] as TMPro.TextMeshProUGUI;
        this.m_Txt_Hp = objs[48] as TMPro.TextMeshProUGUI;
        this.m_USld_HP = objs[49] as UnityEngine.UI.Slider;
        this.m_Txt_Attack = objs[50] as TMPro.TextMeshProUGUI;
        this.m_USld_Attack = objs[51] as UnityEngine.UI.Slider;
        this.m_Txt_Defence = objs[52] as TMPro.TextMeshProUGUI;
        this.m_USld_Defence = objs[53] as UnityEngine.UI.Slider;
        this.m_Txt_Speed = objs[54] as TMPro.TextMeshProUGUI;
        this.m_USld_Speed = objs[55] as UnityEngine.UI.Slider;
        this.m_Txt_Magic = objs[56] as TMPro.TextMeshProUGUI;
        this.m_USld_Magic = objs[57] as UnityEngine.UI.Slider;
        this.m_Txt_Element = objs[58] as TMPro.TextMeshProUGUI;
        this.m_Com_AttributeLand = new Com_Attribute();
        this.m_Com_AttributeLand.InitGeneralObjects(objs[59] as ExportUI);
        this.m_Txt_Earth = objs[60] as TMPro.TextMeshProUGUI;
        this.m_USld_Earth = objs[61] as UnityEngine.UI.Slider;
        this.m_Com_AttributeWater = new Com_Attribute();
        this.m_Com_AttributeWater.InitGeneralObjects(objs[62] as ExportUI);
        this.m_Txt_Water = objs[63] as TMPro.TextMeshProUGUI;
        this.m_USld_Water = objs[64] as UnityEngine.UI.Slider;
        this.m_Com_AttributeFire = new Com_Attribute();
        this.m_Com_AttributeFire.InitGeneralObjects(objs[65] as ExportUI);
        this.m_Txt_Fire = objs[66] as TMPro.TextMeshProUGUI;
        this.m_USld_Fire = objs[67] as UnityEngine.UI.Slider;
        this.m_Com_AttributeWind = new Com_Attribute();
        this.m_Com_AttributeWind.InitGeneralObjects(objs[68] as ExportUI);
        this.m_Txt_Wind = objs[69] as TMPro.TextMeshProUGUI;
        this.m_USld_Wind = objs[70] as UnityEngine.UI.Slider;
        this.m_Btn_Confirm = objs[71] as CustomButton;
        this.m_Currency = new Com_Currency();
        this.m_Currency.InitGeneralObjects(objs[72] as ExportUI);
        
        //Generate Code End:2
    }
    public void ClearGeneralObjects()
    {
        //Generate Code Start:3
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        this.m_Com_PlayerHead1.ClearGeneralObjects();
        m_Com_PlayerHead1 = null;
        this.m_Com_PlayerHead2.ClearGeneralObjects();
        m_Com_PlayerHead2 = null;
        this.m_Com_PlayerHead3.ClearGeneralObjects();
        m_Com_PlayerHead3 = null;
        this.m_Com_PlayerHead4.ClearGeneralObjects();
        m_Com_PlayerHead4 = null;
        this.m_Com_PlayerHead5.ClearGeneralObjects();
        m_Com_PlayerHead5 = null;
        this.m_Com_PlayerHead6.ClearGeneralObjects();
        m_Com_PlayerHead6 = null;
        this.m_Com_PlayerHead7.ClearGeneralObjects();
        m_Com_PlayerHead7 = null;
        this.m_Com_PlayerHead8.ClearGeneralObjects();
        m_Com_PlayerHead8 = null;
        this.m_Com_PlayerHead9.ClearGeneralObjects();
        m_Com_PlayerHead9 = null;
        this.m_Com_PlayerHead10.ClearGeneralObjects();
        m_Com_PlayerHead10 = null;
        this.m_Com_PlayerHead11.ClearGeneralObjects();
        m_Com_PlayerHead11 = null;
        this.m_Com_PlayerHead12.ClearGeneralObjects();
        m_Com_PlayerHead12 = null;
        this.m_Com_PlayerHead13.ClearGeneralObjects();
        m_Com_PlayerHead13 = null;
        this.m_Com_PlayerHead14.ClearGeneralObjects();
        m_Com_PlayerHead14 = null;
        this.m_Com_PlayerHead15.ClearGeneralObjects();
        m_Com_PlayerHead15 = null;
        this.m_Com_PlayerHead16.ClearGeneralObjects();
        m_Com_PlayerHead16 = null;
        this.m_Com_PlayerHead17.ClearGeneralObjects();
        m_Com_PlayerHead17 = null;
        this.m_Com_PlayerHead18.ClearGeneralObjects();
        m_Com_PlayerHead18 = null;
        this.m_Com_PlayerHead19.ClearGeneralObjects();
        m_Com_PlayerHead19 = null;
        this.m_Com_PlayerHead20.ClearGeneralObjects();
        m_Com_PlayerHead20 = null;
        this.m_Com_PlayerHead21.ClearGeneralObjects();
        m_Com_PlayerHead21 = null;
        this.m_Com_PlayerHead22.ClearGeneralObjects();
        m_Com_PlayerHead22 = null;
        this.m_Com_PlayerHead23.ClearGeneralObjects();
        m_Com_PlayerHead23 = null;
        this.m_Com_PlayerHead24.ClearGeneralObjects();
        m_Com_PlayerHead24 = null;
        this.m_Com_PlayerHead25.ClearGeneralObjects();
        m_Com_PlayerHead25 = null;
        this.m_Com_PlayerHead26.ClearGeneralObjects();
        m_Com_PlayerHead26 = null;
        this.m_Com_PlayerHead27.ClearGeneralObjects();
        m_Com_PlayerHead27 = null;
        this.m_Com_PlayerHead28.ClearGeneralObjects();
        m_Com_PlayerHead28 = null;
        m_Btn_SelectedBtn2 = null;
        m_Obj_Selected2 = null;
        this.m_Com_PetAnimator.ClearGeneralObjects();
        m_Com_PetAnimator = null;
        m_ITxt_Name = null;
        m_Btn_Name = null;
        m_Btn_Colour = null;
        m_Btn_Direction = null;
        m_Btn_Arms = null;
        m_Txt_Attr = null;
        m_Txt_Hp = null;
        m_USld_HP = null;
        m_Txt_Attack = null;
        m_USld_Attack = null;
        m_Txt_Defence = null;
        m_USld_Defence = null;
        m_Txt_Speed = null;
        m_USld_Speed = null;
        m_Txt_Magic = null;
        m_USld_Magic = null;
        m_Txt_Element = null;
        this.m_Com_AttributeLand.ClearGeneralObjects();
        m_Com_AttributeLand = null;
        m_Txt_Earth = null;
        m_USld_Earth = null;
        this.m_Com_AttributeWater.ClearGeneralObjects();
        m_Com_AttributeWater = null;
        m_Txt_Water = null;
        m_USld_Water = null;
        this.m_Com_AttributeFire.ClearGeneralObjects();
        m_Com_AttributeFire = null;
        m_Txt_Fire = null;
        m_USld_Fire = null;
        this.m_Com_AttributeWind.ClearGeneralObjects();
        m_Com_AttributeWind = null;
        m_Txt_Wind = null;
        m_USld_Wind = null;
        m_Btn_Confirm = null;
        this.m_Currency.ClearGeneralObjects();
        m_Currency = null;
        
        //Generate Code End:3
    }
}
