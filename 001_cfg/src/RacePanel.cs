/*
 * Shows the race relationship screen: ten race icons with the chosen race lit, plus the races it
 * counters and the races that counter it, fully or by half. Open stores the panel mode and the
 * race index. OnShow then wires the close buttons and four info buttons, dims every icon and calls
 * ShowRestrain. ShowRestrain lights the chosen race, loads its relationship row into Config and
 * fills the four counter slots. The info buttons read Config only when clicked, so they follow
 * whatever ShowRestrain loaded last. Race index 9 uses no relationship row and shows a separate
 * object instead.
 */
using Define;
using Hotfix;
using cfg;
using cfg.Other;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RacePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/racepanel/racepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public Com_Currency m_Currency;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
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
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public TextMeshProUGUI m_Txt_Type;
    public Com_RaceModule m_Com_Self;
    public CustomButton m_Btn_Self;
    public GameObject m_Obj_Nomal;
    public Com_RaceModule m_Com_Restrain1;
    public CustomButton m_Btn_Restrain1;
    public Com_RaceModule m_Com_Restrain2;
    public CustomButton m_Btn_Restrain2;
    public Com_RaceModule m_Com_BeRestrain1;
    public CustomButton m_Btn_BeRestrain1;
    public Com_RaceModule m_Com_BeRestrain2;
    public CustomButton m_Btn_BeRestrain2;
    public GameObject m_Obj_Demon;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    /// <summary>
    /// 0 labels the panel as the player's own race; any other value labels it as a pet's race.
    /// </summary>
    int panelType;
    /// <summary>
    /// Index into raceList from 0 to 9, also used as the key for race names, icons and the
    /// relationship table.
    /// </summary>
    int selfRace;
    /// <summary>
    /// Race modules ordered by race index; this order, not the field order, decides which icon
    /// selfRace lights.
    /// </summary>
    Com_RaceModule[] raceList;
    /// <summary>
    /// Relationship row for selfRace; ShowRestrain does not load it when selfRace is 9.
    /// </summary>
    cfg.Pet.RaceRelationshipConfig Config;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tempCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tempCollector != null)
            InitGeneralObjects(tempCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        // Positions 0 to 34 must match the prefab's ReferenceMap order; each Com_RaceModule binds
        // its own sub-prefab from an ExportUI entry.
        var objs =      collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[1] as ExportUI);
        m_Txt_Title = objs[2] as TextMeshProUGUI;
        m_Btn_Close = objs[3] as CustomButton;
        m_Com_Demon = new Com_RaceModule();
        m_Com_Demon.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Human = new Com_RaceModule();
        m_Com_Human.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Insect = new Com_RaceModule();
        m_Com_Insect.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Botany = new Com_RaceModule();
        m_Com_Botany.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Special = new Com_RaceModule();
        m_Com_Special.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Dragon = new Com_RaceModule();
        m_Com_Dragon.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Animal = new Com_RaceModule();
        m_Com_Animal.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_Fly = new Com_RaceModule();
        m_Com_Fly.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_WalkingDead = new Com_RaceModule();
        m_Com_WalkingDead.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_Metal = new Com_RaceModule();
        m_Com_Metal.InitGeneralObjects(objs[13] as ExportUI);
        m_Obj_TabList = objs[14] as GameObject;
        m_Tog_Tab_1 = objs[15] as CustomToggle;
        m_Tog_Tab_2 = objs[16] as CustomToggle;
        m_Tog_Tab_3 = objs[17] as CustomToggle;
        m_Tog_Tab_4 = objs[18] as CustomToggle;
        m_Tog_Tab_5 = objs[19] as CustomToggle;
        m_Txt_Type = objs[20] as TextMeshProUGUI;
        m_Com_Self = new Com_RaceModule();
        m_Com_Self.InitGeneralObjects(objs[21] as ExportUI);
        m_Btn_Self = objs[22] as CustomButton;
        m_Obj_Nomal = objs[23] as GameObject;
        m_Com_Restrain1 = new Com_RaceModule();
        m_Com_Restrain1.InitGeneralObjects(objs[24] as ExportUI);
        m_Btn_Restrain1 = objs[25] as CustomButton;
        m_Com_Restrain2 = new Com_RaceModule();
        m_Com_Restrain2.InitGeneralObjects(objs[26] as ExportUI);
        m_Btn_Restrain2 = objs[27] as CustomButton;
        m_Com_BeRestrain1 = new Com_RaceModule();
        m_Com_BeRestrain1.InitGeneralObjects(objs[28] as ExportUI);
        m_Btn_BeRestrain1 = objs[29] as CustomButton;
        m_Com_BeRestrain2 = new Com_RaceModule();
        m_Com_BeRestrain2.InitGeneralObjects(objs[30] as ExportUI);
        m_Btn_BeRestrain2 = objs[31] as CustomButton;
        m_Obj_Demon = objs[32] as GameObject;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[33] as ExportUI);
        m_Obj_Default = objs[34] as GameObject;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        // Each nested component clears its own references before its field is dropped.
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Com_Demon.ClearGeneralObjects();
        m_Com_Demon = null;
        m_Com_Human.ClearGeneralObjects();
        m_Com_Human = null;
        m_Com_Insect.ClearGeneralObjects();
        m_Com_Insect = null;
        m_Com_Botany.ClearGeneralObjects();
        m_Com_Botany = null;
        m_Com_Special.ClearGeneralObjects();
        m_Com_Special = null;
        m_Com_Dragon.ClearGeneralObjects();
        m_Com_Dragon = null;
        m_Com_Animal.ClearGeneralObjects();
        m_Com_Animal = null;
        m_Com_Fly.ClearGeneralObjects();
        m_Com_Fly = null;
        m_Com_WalkingDead.ClearGeneralObjects();
        m_Com_WalkingDead = null;
        m_Com_Metal.ClearGeneralObjects();
        m_Com_Metal = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Txt_Type = null;
        m_Com_Self.ClearGeneralObjects();
        m_Com_Self = null;
        m_Btn_Self = null;
        m_Obj_Nomal = null;
        m_Com_Restrain1.ClearGeneralObjects();
        m_Com_Restrain1 = null;
        m_Btn_Restrain1 = null;
        m_Com_Restrain2.ClearGeneralObjects();
        m_Com_Restrain2 = null;
        m_Btn_Restrain2 = null;
        m_Com_BeRestrain1.ClearGeneralObjects();
        m_Com_BeRestrain1 = null;
        m_Btn_BeRestrain1 = null;
        m_Com_BeRestrain2.ClearGeneralObjects();
        m_Com_BeRestrain2 = null;
        m_Btn_BeRestrain2 = null;
        m_Obj_Demon = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
    }
        
    /// <summary>
    /// Uses the same base layer and repel settings as MagicCoreRechargePanel.
    /// </summary>
    public RacePanel() : base(layer: EUILayer.Panel, customRepelType: EUIRepelType.Empty, customPenetrateMaskRepelType: EUIRepelType.RectPenetrate, customMaskFlags: 0)
    {
        this.customRepelGroupId = 511;
    }

    /// <summary>
    /// Both values are only stored here; OnShow and ShowRestrain read them.
    /// </summary>
    public void Open(int type, int race)
    {
        this.panelType = type;
        this.selfRace = race;
        this.Open();
    }

    protected override void OnShow()
    {
        this.m_Btn_Close.onClick.AddListener(this.Close);
        this.m_Btn_Background.onClick.AddListener(this.Close);
        this.m_Txt_Title.text = "种族系统";
        // The array is rebuilt on every show. Index 0 is Human and index 9 is Demon, which is why
        // ShowRestrain treats 9 as the demon case.
        this.raceList = new Com_RaceModule[10]
        {
            m_Com_Human,
            m_Com_Dragon,
            m_Com_WalkingDead,
            m_Com_Fly,
            m_Com_Insect,
            m_Com_Botany,
            m_Com_Animal,
            m_Com_Special,
            m_Com_Metal,
            m_Com_Demon
        };
        // Full counter: the message states 20% more damage dealt and 20% less damage taken against
        // the FullRestraint race, which is looked up from Config at click time.
        this.m_Btn_Restrain1.onClick.AddListener(() =>
        {
            var teString = Manager<PetManager>.Instance.GetTribe(Config.FullRestraint);
            var message = $"你<color=#008000>全克</color>{teString}\n对敌伤害增加<color=#008000>20%</color>\n受敌伤害减少<color=#FF0000>20%</color>";
            Manager<NotifyManager>.Instance.ShowMessageBox(message);
        });
        // The half counter follows the same pattern at 10%.
        this.m_Btn_Restrain2.onClick.AddListener(() =>
        {
            var teString = Manager<PetManager>.Instance.GetTribe(Config.HalfRestraint);
            var message = $"你<color=#008000>半克</color>{teString}\n对敌伤害增加<color=#008000>10%</color>\n受敌伤害减少<color=#FF0000>10%</color>";
            Manager<NotifyManager>.Instance.ShowMessageBox(message);
        });
        // Being fully countered by BeFullRestraint reverses both effects at 20%; the half case
        // below uses 10%.
        this.m_Btn_BeRestrain1.onClick.AddListener(() =>
        {
            var teString = Manager<PetManager>.Instance.GetTribe(Config.BeFullRestraint);
            var message = $"你被{teString}<color=#008000>全克</color>\n对敌伤害减少<color=#008000>20%</color>\n受敌伤害增加<color=#FF0000>20%</color>";
            Manager<NotifyManager>.Instance.ShowMessageBox(message);
        });
        this.m_Btn_BeRestrain2.onClick.AddListener(() =>
        {
            var teString = Manager<PetManager>.Instance.GetTribe(Config.BeHalfRestraint);
            var message = $"你被{teString}<color=#008000>半克</color>\n对敌伤害减少<color=#008000>10%</color>\n受敌伤害增加<color=#FF0000>10%</color>";
            Manager<NotifyManager>.Instance.ShowMessageBox(message);
        });
        this.m_Txt_Type.text = panelType == 0 ? "我的种族" : "宠物种族";
        // Every icon is dimmed first, so only the selected race is lit after ShowRestrain, even
        // when the panel is reopened with another race.
        for (int i = 0; i < this.raceList.Length; i++)
            this.raceList[i].ShowDark();
        this.ShowRestrain();
    }

    protected override void OnDestroy()
    {
        Config = null;
    }

    void ShowRestrain()
    {
        var petManager = Manager<PetManager>.Instance;
        // selfRace must be 0 to 9; any other value throws IndexOutOfRangeException before anything
        // is filled in.
        this.raceList[this.selfRace].ShowBright();
        string content = petManager.GetTribeIconName(this.selfRace);
        // The sprite path is the race atlas folder plus img_, the tribe icon name and 01.png; each
        // counter slot below builds its path the same way.
        m_Com_Self.m_Img_Bright.LoadSpriteFromProject($"assets/res/art/ui/atlastex/race/img_{content}01.png");
        m_Btn_Self.Title.text = petManager.GetTribe(this.selfRace);
        // Index 9 is the Demon slot in raceList and gets a separate layout with no counter slots.
        if (this.selfRace != 9)
        {
            m_Obj_Nomal.gameObject.SetActive(true);
            m_Obj_Demon.gameObject.SetActive(false);
            // Looks up the relationship row by race index. Each of its four fields is another race
            // index, fed to the same name and icon lookups as selfRace.
            Config = Manager<ConfigManager>.Instance.GetTbRaceRelationshipConfig().DataMap[this.selfRace];
            content = petManager.GetTribeIconName(Config.FullRestraint);
            m_Com_Restrain1.m_Img_Bright.LoadSpriteFromProject($"assets/res/art/ui/atlastex/race/img_{content}01.png");
            // Each slot gets that race's display name as its button title and the race's sprite as
            // its bright icon.
            m_Btn_Restrain1.Title.text = petManager.GetTribe(Config.FullRestraint);
            content = petManager.GetTribeIconName(Config.HalfRestraint);
            m_Com_Restrain2.m_Img_Bright.LoadSpriteFromProject($"assets/res/art/ui/atlastex/race/img_{content}01.png");
            m_Btn_Restrain2.Title.text = petManager.GetTribe(Config.HalfRestraint);
            content = petManager.GetTribeIconName(Config.BeFullRestraint);
            m_Com_BeRestrain1.m_Img_Bright.LoadSpriteFromProject($"assets/res/art/ui/atlastex/race/img_{content}01.png");
            m_Btn_BeRestrain1.Title.text = petManager.GetTribe(Config.BeFullRestraint);
            content = petManager.GetTribeIconName(Config.BeHalfRestraint);
            m_Com_BeRestrain2.m_Img_Bright.LoadSpriteFromProject($"assets/res/art/ui/atlastex/race/img_{content}01.png");
            m_Btn_BeRestrain2.Title.text = petManager.GetTribe(Config.BeHalfRestraint);
        }
        else
        {
            // The counter layout is hidden and Config is not reloaded on this path.
            m_Obj_Nomal.gameObject.SetActive(false);
            m_Obj_Demon.gameObject.SetActive(true);
        }
    }


}
