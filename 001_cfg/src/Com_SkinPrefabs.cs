/*
 * Binds the skin entry prefab and drives a character preview inside it. InitGeneralObjects fills
 * the fields, builds the nested Com_UICharacterDisplay from slot 2, then calls OnInit to create
 * the UICharacterDisplay. ClearGeneralObjects destroys that display before clearing the nested
 * component. SetAnim and SetOutLine use the display, so they work only between init and clear.
 */
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_SkinPrefabs : IUIGeneral
{
    public string GetResPath() => RESPATH;
    public ReferenceCollector collector;
    public Image m_Img_Status;
    public Image m_Img_Skin;
    public Com_UICharacterDisplay m_Com_UICharacterDisplay;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_State;
    public TextMeshProUGUI m_Txt_From;
    public CustomButton customButton;
    
    private UICharacterDisplay UIDisplaySys;

    void OnInit(){
        // Runs at the end of InitGeneralObjects because Create needs the nested display component
        // that slot 2 has just populated.
        UIDisplaySys = UICharacterDisplay.Create(m_Com_UICharacterDisplay, true);
        // The button is looked up on the collector's own GameObject, not taken from ReferenceMap.
        customButton = collector.GetComponent<CustomButton>();
    }

    void OnClear(){
        UIDisplaySys?.Destroy();
        UIDisplaySys = null;
        customButton = null;
    }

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
        var objs = collector.ReferenceMap;
        m_Img_Status = objs[0] as Image;
        m_Img_Skin = objs[1] as Image;
        m_Com_UICharacterDisplay = new Com_UICharacterDisplay();
        m_Com_UICharacterDisplay.InitGeneralObjects(objs[2] as ExportUI);
        m_Txt_Name = objs[3] as TextMeshProUGUI;
        m_Txt_State = objs[4] as TextMeshProUGUI;
        m_Txt_From = objs[5] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Status = null;
        m_Img_Skin = null;
        m_Com_UICharacterDisplay.ClearGeneralObjects();
        m_Com_UICharacterDisplay = null;
        m_Txt_Name = null;
        m_Txt_State = null;
        m_Txt_From = null;
    }
    
    public void SetAnim(uint animId){
        string matname="";
        // The config lookup returns whether an outline is wanted and writes the material name.
        // SetCharacter receives that name, SetOutline applies the flag, and the idle pose then
        // plays facing right-up.
        bool isOutline = EntityFactory.GetPlayerAniMatConfig(((int)animId), out matname);
        UIDisplaySys.SetCharacter(animId,0,0,matname);
        UIDisplaySys.SetOutline(isOutline);
        UIDisplaySys.PlayIdle(Direction.RightUp);
    }
	
	public void SetOutLine(bool isOutLine){
		UIDisplaySys.SetOutline(isOutLine);
    }

    public const string RESPATH = "assets/res/prefabs/ui/panels/effectsmanagementpanel/com_skinprefabs.prefab";
}
