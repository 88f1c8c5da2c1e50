/*
 * Defines a popup battle tip panel bound from its prefab: a currency widget, a title text, a close
 * button, five tab toggles, a selector, a default object, ten race modules and a demon object. The
 * behavior shown here only closes the panel. The background button, the close button and the
 * BATTLE_OUT_FRONT screen effect each call Close directly, with no delay.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class BattleTipPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/battlepanel/battletippanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public Com_Currency m_Currency;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public Com_RaceModule m_Com_Demon;
    public Com_RaceModule m_Com_Human;
    public Com_RaceModule m_Com_Insect;
    public Com_RaceModule m_Com_Botany;
    public Com_RaceModule m_Com_Special;
    public Com_RaceModule m_Com_Dragon;
    public Com_RaceModule m_Com_Animal;
    public Com_RaceModule m_Com_Fly;
    public Com_RaceModule m_Com_WalkingDead;
    public Com_RaceModule m_Com_Metal;
    public GameObject m_Obj_Demon;

    public string GetResPath()
    {
        return RESPATH;
    }
    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, which leaves every field null.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            this.InitGeneralObjects(refer);
        }
    }
    /// <summary>
    /// Binds the 23 ReferenceMap entries by index, 0 to 22, in field declaration order. The prefab
    /// must keep this order, because a type mismatch makes the as cast yield null, and that null is
    /// then stored or handed to a sub-widget's InitGeneralObjects.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[1] as ExportUI);
        m_Txt_Title = objs[2] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[3] as CustomButton;
        m_Obj_TabList = objs[4] as GameObject;
        m_Tog_Tab_1 = objs[5] as CustomToggle;
        m_Tog_Tab_2 = objs[6] as CustomToggle;
        m_Tog_Tab_3 = objs[7] as CustomToggle;
        m_Tog_Tab_4 = objs[8] as CustomToggle;
        m_Tog_Tab_5 = objs[9] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
        m_Obj_Default = objs[11] as GameObject;
        m_Com_Demon = new Com_RaceModule();
        m_Com_Demon.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_Human = new Com_RaceModule();
        m_Com_Human.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_Insect = new Com_RaceModule();
        m_Com_Insect.InitGeneralObjects(objs[14] as ExportUI);
        m_Com_Botany = new Com_RaceModule();
        m_Com_Botany.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_Special = new Com_RaceModule();
        m_Com_Special.InitGeneralObjects(objs[16] as ExportUI);
        m_Com_Dragon = new Com_RaceModule();
        m_Com_Dragon.InitGeneralObjects(objs[17] as ExportUI);
        m_Com_Animal = new Com_RaceModule();
        m_Com_Animal.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_Fly = new Com_RaceModule();
        m_Com_Fly.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_WalkingDead = new Com_RaceModule();
        m_Com_WalkingDead.InitGeneralObjects(objs[20] as ExportUI);
        m_Com_Metal = new Com_RaceModule();
        m_Com_Metal.InitGeneralObjects(objs[21] as ExportUI);
        m_Obj_Demon = objs[22] as GameObject;
    }

    /// <summary>
    /// Each sub-widget is cleared before its reference is dropped, so this must follow
    /// InitGeneralObjects; plain UI references are only set to null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        
        this.m_Btn_Background = null;
        this.m_Currency.ClearGeneralObjects();
        this.m_Currency = null;
        this.m_Txt_Title = null;
        this.m_Btn_Close = null;
        this.m_Obj_TabList = null;
        this.m_Tog_Tab_1 = null;
        this.m_Tog_Tab_2 = null;
        this.m_Tog_Tab_3 = null;
        this.m_Tog_Tab_4 = null;
        this.m_Tog_Tab_5 = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Obj_Default = null;
        this.m_Com_Demon.ClearGeneralObjects();
        this.m_Com_Demon = null;
        this.m_Com_Human.ClearGeneralObjects();
        this.m_Com_Human = null;
        this.m_Com_Insect.ClearGeneralObjects();
        this.m_Com_Insect = null;
        this.m_Com_Botany.ClearGeneralObjects();
        this.m_Com_Botany = null;
        this.m_Com_Special.ClearGeneralObjects();
        this.m_Com_Special = null;
        this.m_Com_Dragon.ClearGeneralObjects();
        this.m_Com_Dragon = null;
        this.m_Com_Animal.ClearGeneralObjects();
        this.m_Com_Animal = null;
        this.m_Com_Fly.ClearGeneralObjects();
        this.m_Com_Fly = null;
        this.m_Com_WalkingDead.ClearGeneralObjects();
        this.m_Com_WalkingDead = null;
        this.m_Com_Metal.ClearGeneralObjects();
        this.m_Com_Metal = null;
        this.m_Obj_Demon = null;
    }

    /// <summary>
    /// Registers as a Popup-layer panel with the HideOthers and DiableAll repel types, and sets the
    /// base panel's custom repel group to 511.
    /// </summary>
    public BattleTipPanel() : base(EUILayer.Popup, EUIRepelType.HideOthers, EUIRepelType.DiableAll, OnePanelStayMode.None)
    {
        base.customRepelGroupId = 511;
    }

    /// <summary>
    /// Both the background and the close button close the panel immediately; the screen-effect
    /// subscription is handed to TrustEventHandle.
    /// </summary>
    protected override void OnShow()
    {
        this.m_Btn_Background.onClick.AddListener(Close);
        this.m_Btn_Close.onClick.AddListener(Close);
        
        this.TrustEventHandle(SingletonExt<EventCenter>.Instance.ScreenEffect.Add(OnScreenEffectEvent));
    }

    protected override void OnDestroy()
    {

    }
    
    /// <summary>
    /// Closes only for the battle out-front screen effect and ignores every other effect type.
    /// </summary>
    private void OnScreenEffectEvent(SCREEN_EFFECT_TYPE type)
    {
        if (type == SCREEN_EFFECT_TYPE.BATTLE_OUT_FRONT)
        {
            Close();
        }
    }
}
