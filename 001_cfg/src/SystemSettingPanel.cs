/*
 * Builds and runs a settings panel. InitGeneralObjects binds every widget from a
 * ReferenceCollector by position. OnShow loads current values into the widgets and attaches
 * listeners that write changes back to three places: GameConfig.systemConfig (saved with
 * WriteInINIFile), PlayerPrefs together with BattleManager, and the character flag set playerfs,
 * which is sent whole to the server with SendConfig. The static fs table pairs each on/off slider
 * with a PROTO_CHAR_FS flag; setSystem applies the local effect of one flag, and initSystem
 * replays all of them for the main player. Server data flows back through setData, which moves
 * sliders under changeFlag so they are not resent, and through OnEvent, which shows the HP/MP pool
 * thresholds requested with SendHpFp. The active character comes from Open or from OnChangeUid,
 * which is registered with m_Com_Mulit, and is kept in the static m_Uid that setSystem also reads.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SystemSettingPanel : UIPanel, IUIGeneral {
    //预制体路径
    public const string RESPATH = "assets/res/prefabs/ui/panels/systemsettingpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public GameObject m_Obj_Default;
    public CustomToggle m_UTog_System;
    public CustomToggle m_UTog_Battle;
    public CustomToggle m_UTog_HpMp;
    public Com_PlayerHead m_Com_PlayerHead;
    public TextMeshProUGUI m_Txt_Server;
    public CustomButton m_Btn_RepareBattle;
    public ScrollRect m_URollv_SystemSetting;
    public Button m_Btn_Party;
    public Slider m_USld_Party;
    public Button m_Btn_Trade;
    public Slider m_USld_Trade;
    public Button m_Btn_Duel;
    public Slider m_USld_Duel;
    public Button m_Btn_Friend;
    public Slider m_USld_Friend;
    public Button m_Btn_Joystick;
    public Slider m_USld_Joystick;
    public Button m_Btn_ShieldStall;
    public Slider m_USld_ShieldStall;
    public Button m_Btn_StallHaveSee;
    public Slider m_USld_StallHaveSee;
    public Button m_Btn_OnKeyStall;
    public Slider m_USld_OnKeyStall;
    public Button m_Btn_ShieldPet;
    public Slider m_USld_ShieldPet;
    public Button m_Btn_Music;
    public Slider m_USld_Music;
    public Slider m_USld_music;
    public Slider m_USld_Sound;
    public Button m_Btn_Eeffect;
    public Slider m_USld_Eeffect;
    public Button m_Btn_ShieldPlayer;
    public Slider m_USld_ShieldPlayer;
    public Slider m_USld_BattleEffect;
    public Button m_Btn_VSync;
    public Slider m_USld_ShieldVSync;
    public Slider m_USld_Brightness;
    public Toggle m_UTog_NameClose;
    public Toggle m_UTog_NameOrdinary;
    public Toggle m_UTog_NameDetailed;
    public Slider m_USld_SpecialLeft;
    public TextMeshProUGUI m_Txt_ScreenLeft;
    public Slider m_USld_SpecialRight;
    public TextMeshProUGUI m_Txt_ScreenRight;
    public Toggle m_UTog_CameraLow;
    public Toggle m_UTog_CameraMiddle;
    public Toggle m_UTog_CameraHigh;
    public Slider m_USld_Camera;
    public TextMeshProUGUI m_Txt_Camera;
    public GameObject m_Obj_Other;
    public TMP_CustomDropdown m_Drd_Resolution;
    public GameObject m_Obj_BattleTab;
    public Button m_Btn_BattleLock;
    public Slider m_USld_BattleLock;
    public Button m_Btn_BattleInjury;
    public Slider m_USld_BattleInjury;
    public Button m_Btn_BattleBoss;
    public Slider m_USld_BattleBoss;
    public Button m_Btn_autofight_steal;
    public Slider m_USld_CaptePet;
    public Button m_Btn_autofight_boss;
    public Slider m_USld_Boss;
    public Button m_Btn_noBattleCard;
    public Slider m_USld_NoBattleCard;
    public Button m_Btn_DropOutAutoBattle;
    public Slider m_USld_DropOutAutoBattle;
    public Toggle m_UTog_Togther;
    public Toggle m_UTog_Random;
    public GameObject m_Obj_HpMp;
    public Button m_Btn_Hp25;
    public Slider m_USld_Hp25;
    public Button m_Btn_Hp50;
    public Slider m_USld_Hp50;
    public Button m_Btn_Hp75;
    public Slider m_USld_Hp75;
    public Button m_Btn_Mp25;
    public Slider m_USld_Mp25;
    public Button m_Btn_Mp50;
    public Slider m_USld_Mp50;
    public Button m_Btn_Mp75;
    public Slider m_USld_Mp75;
    public Button m_Btn_HpPet;
    public Slider m_USld_HpPet;
    public Button m_Btn_MpPet;
    public Slider m_USld_MpPet;
    public CustomButton m_Btn_LogOut;
    public CustomButton m_Btn_BackRegistration;
    public CustomButton m_Btn_LockScreeen;
    public CustomButton m_Btn_Notice;
    public Com_Currency m_Currency;
    public Com_Mulit m_Com_Mulit;
    public TextMeshProUGUI m_Txt_Title;
    /// <summary>
    /// Fourteen on/off sliders filled in OnShow. Position i must match switchBtns[i] and fs[i],
    /// because a button click, the flag it sets and the setSystem case it runs are all looked up by
    /// that one index.
    /// </summary>
    private List<Slider> m_SwitchSlider;
    private List<Toggle> m_NameToggle;
    /// <summary>
    /// Index 0 is the together toggle and index 1 the random one; index 1 on means the
    /// PROTO_CHAR_FS_BATTLERANDOM flag is set.
    /// </summary>
    private List<Toggle> m_BattleToggle;
    private List<Toggle> m_CameraSizeToggle;
    /// <summary>
    /// Working copy of the selected character's flags. It is loaded in OnChangeUid and setData and
    /// edited bit by bit by the switch sliders and battle toggles. It is then sent whole as an int
    /// with SendConfig, so every send carries all bits, not just the one that changed.
    /// </summary>
    private PROTO_CHAR_FS playerfs;
    private Button[] switchBtns;
    /// <summary>
    /// hpBtns/hpSlider and mpBtns/mpSlider are built in InitHpMp; slots 0, 1 and 2 stand for
    /// thresholds 25, 50 and 75.
    /// </summary>
    private Button[] hpBtns;
    private Slider[] hpSlider;
    private Button[] mpBtns;
    private Slider[] mpSlider;

    public string GetResPath() {
        return RESPATH;
    }

    /// <summary>
    /// Looks up the ReferenceCollector on the given object and binds from it; when the component is
    /// missing, nothing is bound and every widget field stays as it was.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj) {
        ReferenceCollector tCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tCollector != null) {
            InitGeneralObjects(tCollector);
        }
    }

    /// <summary>
    /// Binds by position: entries 0 to 100 of ReferenceMap must be in exactly this order in the
    /// prefab. Each `as` cast gives null instead of throwing when an entry has another type, so a
    /// reordered prefab only shows up later as a null reference. Entries 12, 98 and 99 are ExportUI
    /// roots handed to newly created sub-components, which bind their own children.
    /// </summary>
    public void InitGeneralObjects (ReferenceCollector collector) {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Btn_Close = objs[1] as CustomButton;
        m_Obj_TabList = objs[2] as GameObject;
        m_Tog_Tab_1 = objs[3] as CustomToggle;
        m_Tog_Tab_2 = objs[4] as CustomToggle;
        m_Tog_Tab_3 = objs[5] as CustomToggle;
        m_Tog_Tab_4 = objs[6] as CustomToggle;
        m_Tog_Tab_5 = objs[7] as CustomToggle;
        m_Obj_Default = objs[8] as GameObject;
        m_UTog_System = objs[9] as CustomToggle;
        m_UTog_Battle = objs[10] as CustomToggle;
        m_UTog_HpMp = objs[11] as CustomToggle;
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(objs[12] as ExportUI);
        m_Txt_Server = objs[13] as TextMeshProUGUI;
        m_Btn_RepareBattle = objs[14] as CustomButton;
        m_URollv_SystemSetting = objs[15] as ScrollRect;
        m_Btn_Party = objs[16] as Button;
        m_USld_Party = objs[17] as Slider;
        m_Btn_Trade = objs[18] as Button;
        m_USld_Trade = objs[19] as Slider;
        m_Btn_Duel = objs[20] as Button;
        m_USld_Duel = objs[21] as Slider;
        m_Btn_Friend = objs[22] as Button;
        m_USld_Friend = objs[23] as Slider;
        m_Btn_Joystick = objs[24] as Button;
        m_USld_Joystick = objs[25] as Slider;
        m_Btn_ShieldStall = objs[26] as Button;
        m_USld_ShieldStall = objs[27] as Slider;
        m_Btn_StallHaveSee = objs[28] as Button;
        m_USld_StallHaveSee = objs[29] as Slider;
        m_Btn_OnKeyStall = objs[30] as Button;
        m_USld_OnKeyStall = objs[31] as Slider;
        m_Btn_ShieldPet = objs[32] as Button;
        m_USld_ShieldPet = objs[33] as Slider;
        m_Btn_Music = objs[34] as Button;
        m_USld_Music = objs[35] as Slider;
        m_USld_music = objs[36] as Slider;
        m_USld_Sound = objs[37] as Slider;
        m_Btn_Eeffect = objs[38] as Button;
        m_USld_Eeffect = objs[39] as Slider;
        m_Btn_ShieldPlayer = objs[40] as Button;
        m_USld_ShieldPlayer = objs[41] as Slider;
        m_USld_BattleEffect = objs[42] as Slider;
        m_Btn_VSync = objs[43] as Button;
        m_USld_ShieldVSync = objs[44] as Slider;
        m_USld_Brightness = objs[45] as Slider;
        m_UTog_NameClose = objs[46] as Toggle;
        m_UTog_NameOrdinary = objs[47] as Toggle;
        m_UTog_NameDetailed = objs[48] as Toggle;
        m_USld_SpecialLeft = objs[49] as Slider;
        m_Txt_ScreenLeft = objs[50] as TextMeshProUGUI;
        m_USld_SpecialRight = objs[51] as Slider;
        m_Txt_ScreenRight = objs[52] as TextMeshProUGUI;
        m_UTog_CameraLow = objs[53] as Toggle;
        m_UTog_CameraMiddle = objs[54] as Toggle;
        m_UTog_CameraHigh = objs[55] as Toggle;
        m_USld_Camera = objs[56] as Slider;
        m_Txt_Camera = objs[57] as TextMeshProUGUI;
        m_Obj_Other = objs[58] as GameObject;
        m_Drd_Resolution = objs[59] as TMP_CustomDropdown;
        m_Obj_BattleTab = objs[60] as GameObject;
        m_Btn_BattleLock = objs[61] as Button;
        m_USld_BattleLock = objs[62] as Slider;
        m_Btn_BattleInjury = objs[63] as Button;
        m_USld_BattleInjury = objs[64] as Slider;
        m_Btn_BattleBoss = objs[65] as Button;
        m_USld_BattleBoss = objs[66] as Slider;
        m_Btn_autofight_steal = objs[67] as Button;
        m_USld_CaptePet = objs[68] as Slider;
        m_Btn_autofight_boss = objs[69] as Button;
        m_USld_Boss = objs[70] as Slider;
        m_Btn_noBattleCard = objs[71] as Button;
        m_USld_NoBattleCard = objs[72] as Slider;
        m_Btn_DropOutAutoBattle = objs[73] as Button;
        m_USld_DropOutAutoBattle = objs[74] as Slider;
        m_UTog_Togther = objs[75] as Toggle;
        m_UTog_Random = objs[76] as Toggle;
        m_Obj_HpMp = objs[77] as GameObject;
        m_Btn_Hp25 = objs[78] as Button;
        m_USld_Hp25 = objs[79] as Slider;
        m_Btn_Hp50 = objs[80] as Button;
        m_USld_Hp50 = objs[81] as Slider;
        m_Btn_Hp75 = objs[82] as Button;
        m_USld_Hp75 = objs[83] as Slider;
        m_Btn_Mp25 = objs[84] as Button;
        m_USld_Mp25 = objs[85] as Slider;
        m_Btn_Mp50 = objs[86] as Button;
        m_USld_Mp50 = objs[87] as Slider;
        m_Btn_Mp75 = objs[88] as Button;
        m_USld_Mp75 = objs[89] as Slider;
        m_Btn_HpPet = objs[90] as Button;
        m_USld_HpPet = objs[91] as Slider;
        m_Btn_MpPet = objs[92] as Button;
        m_USld_MpPet = objs[93] as Slider;
        m_Btn_LogOut = objs[94] as CustomButton;
        m_Btn_BackRegistration = objs[95] as CustomButton;
        m_Btn_LockScreeen = objs[96] as CustomButton;
        m_Btn_Notice = objs[97] as CustomButton;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[98] as ExportUI);
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[99] as ExportUI);
        m_Txt_Title = objs[100] as TextMeshProUGUI;
    }
    /// <summary> 清空引用 </summary>
    public void ClearGeneralObjects () {
        // Drops every widget reference. The three sub-components clear their own references first,
        // so this needs them to still exist and must follow a successful InitGeneralObjects.
        this.collector = null;
        m_Btn_Background = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Obj_Default = null;
        m_UTog_System = null;
        m_UTog_Battle = null;
        m_UTog_HpMp = null;
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_Txt_Server = null;
        m_Btn_RepareBattle = null;
        m_URollv_SystemSetting = null;
        m_Btn_Party = null;
        m_USld_Party = null;
        m_Btn_Trade = null;
        m_USld_Trade = null;
        m_Btn_Duel = null;
        m_USld_Duel = null;
        m_Btn_Friend = null;
        m_USld_Friend = null;
        m_Btn_Joystick = null;
        m_USld_Joystick = null;
        m_Btn_ShieldStall = null;
        m_USld_ShieldStall = null;
        m_Btn_StallHaveSee = null;
        m_USld_StallHaveSee = null;
        m_Btn_OnKeyStall = null;
        m_USld_OnKeyStall = null;
        m_Btn_ShieldPet = null;
        m_USld_ShieldPet = null;
        m_Btn_Music = null;
        m_USld_Music = null;
        m_USld_music = null;
        m_USld_Sound = null;
        m_Btn_Eeffect = null;
        m_USld_Eeffect = null;
        m_Btn_ShieldPlayer = null;
        m_USld_ShieldPlayer = null;
        m_USld_BattleEffect = null;
        m_Btn_VSync = null;
        m_USld_ShieldVSync = null;
        m_USld_Brightness = null;
        m_UTog_NameClose = null;
        m_UTog_NameOrdinary = null;
        m_UTog_NameDetailed = null;
        m_USld_SpecialLeft = null;
        m_Txt_ScreenLeft = null;
        m_USld_SpecialRight = null;
        m_Txt_ScreenRight = null;
        m_UTog_CameraLow = null;
        m_UTog_CameraMiddle = null;
        m_UTog_CameraHigh = null;
        m_USld_Camera = null;
        m_Txt_Camera = null;
        m_Obj_Other = null;
        m_Drd_Resolution = null;
        m_Obj_BattleTab = null;
        m_Btn_BattleLock = null;
        m_USld_BattleLock = null;
        m_Btn_BattleInjury = null;
        m_USld_BattleInjury = null;
        m_Btn_BattleBoss = null;
        m_USld_BattleBoss = null;
        m_Btn_autofight_steal = null;
        m_USld_CaptePet = null;
        m_Btn_autofight_boss = null;
        m_USld_Boss = null;
        m_Btn_noBattleCard = null;
        m_USld_NoBattleCard = null;
        m_Btn_DropOutAutoBattle = null;
        m_USld_DropOutAutoBattle = null;
        m_UTog_Togther = null;
        m_UTog_Random = null;
        m_Obj_HpMp = null;
        m_Btn_Hp25 = null;
        m_USld_Hp25 = null;
        m_Btn_Hp50 = null;
        m_USld_Hp50 = null;
        m_Btn_Hp75 = null;
        m_USld_Hp75 = null;
        m_Btn_Mp25 = null;
        m_USld_Mp25 = null;
        m_Btn_Mp50 = null;
        m_USld_Mp50 = null;
        m_Btn_Mp75 = null;
        m_USld_Mp75 = null;
        m_Btn_HpPet = null;
        m_USld_HpPet = null;
        m_Btn_MpPet = null;
        m_USld_MpPet = null;
        m_Btn_LogOut = null;
        m_Btn_BackRegistration = null;
        m_Btn_LockScreeen = null;
        m_Btn_Notice = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Txt_Title = null;
    }

    /// <summary>
    /// Static, so the selected uid is shared by every instance and can be read by the static
    /// setSystem, which uses it to decide whether local effects apply.
    /// </summary>
    private static string m_Uid;
    public SystemSettingPanel() : base(EUILayer.Normal, EUIRepelType.DestroyOthers, EUIRepelType.DestroyAll, EUICollider.None) {
        this.customRepelGroupId = 511;
    }
    //打开界面
    public void Open(string uid) {
        // Stores the uid before Open so it is in place before the panel is shown.
        m_Uid = uid;
        Open();
    }

    protected override void OnShow() {
        m_Txt_Title.text = "设 置";
        // Subscribes to PlayerDataHolder events. OnDestroy removes the same two handlers, so each
        // show must be paired with a destroy or the handlers would be added twice.
        PlayerDataHolder.OnFsChanged += setData;
        PlayerDataHolder.OnPlayerDataChanged += UpPlayerData;
        // Routes RoleManager events to OnEvent, which handles the HP/MP pool replies; the returned
        // handle goes to TrustEventHandle.
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnEvent));

        // The lists are rebuilt on every show, so the order in which they are filled below defines
        // which index means which setting.
        m_SwitchSlider = new List<Slider>();
        m_NameToggle = new List<Toggle>();
        m_CameraSizeToggle = new List<Toggle>();
        m_BattleToggle = new List<Toggle>();
        // Initial values are written before any listener is attached, so loading them neither
        // saves the config nor changes the audio.
        m_USld_Sound.value = GameConfig.systemConfig.SEVolume;
        m_USld_music.value = GameConfig.systemConfig.BGMVolume;
        m_USld_SpecialLeft.value = GameConfig.systemConfig.specialScreenLeft;
        m_USld_SpecialRight.value = GameConfig.systemConfig.specialScreenRight;
        m_Txt_ScreenLeft.text = GameConfig.systemConfig.specialScreenLeft.ToString();
        m_Txt_ScreenRight.text = GameConfig.systemConfig.specialScreenRight.ToString();
        m_USld_Brightness.value = GameConfig.systemConfig.brightness;
        // The vsync choice is kept in PlayerPrefs as a string defaulting to "0", which the button
        // below treats as off. This slider has no listener; it only displays the state.
        m_USld_ShieldVSync.value = PlayerPrefs.GetString("vSyncCount", "0").ToInt();

        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        // Each tab toggle shows one of the three pages and hides the other two. Because only true
        // is acted on, the off event from the toggle being left changes nothing.
        m_UTog_System.onValueChanged.AddListener((bool ison) => {
            if (ison) {
                m_URollv_SystemSetting.gameObject.SetActive(true);
                m_Obj_BattleTab.SetActive(false);
                m_Obj_HpMp.gameObject.SetActive(false);
            }
        });

        m_UTog_Battle.onValueChanged.AddListener((bool ison) => {
            if (ison) {
                m_URollv_SystemSetting.gameObject.SetActive(false);
                m_Obj_BattleTab.SetActive(true);
                m_Obj_HpMp.gameObject.SetActive(false);
                // Reflects the random-battle flag with SetIsOnWithoutNotify, so opening the tab
                // does not fire the battle toggle listener and resend the config.
                if(playerfs.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLERANDOM)){
                    m_BattleToggle[1].SetIsOnWithoutNotify(true);
                }else{
                    m_BattleToggle[0].SetIsOnWithoutNotify(true);
                }
            }
        });

        m_UTog_HpMp.onValueChanged.AddListener((bool ison) => {
            if (ison) {
                m_URollv_SystemSetting.gameObject.SetActive(false);
                m_Obj_BattleTab.SetActive(false);
                m_Obj_HpMp.gameObject.SetActive(true);
                // Asks the server for the current pool settings each time this page opens; the
                // answer arrives in OnEvent and fills the threshold sliders.
                Manager<RoleManager>.Instance.SendHpFp("血魔池设置",m_Uid);
            }
        });
        m_USld_Sound.onValueChanged.AddListener((float value) => {
            // The config keeps the slider step while AudioManager gets it times ten. The cast
            // happens before the multiply, so a slider at 7 gives 7 in the config and 70 in
            // AudioManager.
            GameConfig.systemConfig.SEVolume = (int)value;
            AudioManager.SEVolume = (int)value * 10;
            GameConfig.systemConfig.WriteInINIFile();
        });
        m_USld_music.onValueChanged.AddListener((float value) => {
            GameConfig.systemConfig.BGMVolume = (int)value;
            AudioManager.BGMVolume = (int)value * 10;
            GameConfig.systemConfig.WriteInINIFile();
        });
        m_USld_Brightness.onValueChanged.AddListener((float value) => {
            GameConfig.systemConfig.brightness = (int)value;
            GameConfig.systemConfig.WriteInINIFile();
        });
        m_USld_SpecialLeft.onValueChanged.AddListener((float value) => {
            // The notch offsets use the whole-number value for the text and the config but pass
            // the raw float to AppManager; initSystem reapplies the saved ints at startup.
            int v = (int)value;
            m_Txt_ScreenLeft.text = v.ToString();
            GameConfig.systemConfig.specialScreenLeft = v;
            AppManager.SetNotchOffsetTop(value);
            GameConfig.systemConfig.WriteInINIFile();
        });
        m_USld_SpecialRight.onValueChanged.AddListener((float value) => {
            int v = (int)value;
            m_Txt_ScreenRight.text = v.ToString();
            GameConfig.systemConfig.specialScreenRight = v;
            AppManager.SetNotchOffsetBottom(value);
            GameConfig.systemConfig.WriteInINIFile();
        });

        m_CameraSizeToggle.Add(m_UTog_CameraLow);
        m_CameraSizeToggle.Add(m_UTog_CameraMiddle);
        m_CameraSizeToggle.Add(m_UTog_CameraHigh);
        for (int i = 0; i < m_CameraSizeToggle.Count; i++) {
            // type is a per-iteration copy, so each listener keeps its own 0, 1 or 2 instead of
            // the final loop value.
            var type = i;
            m_CameraSizeToggle[i].onValueChanged.AddListener((bool ison) => {
                if(ison)
                    SetCamera(type);
            });
        }
        // Selects the toggle matching the saved distance after the listeners exist. NowCamera uses
        // SetIsOnWithoutNotify, so this does not call SetCamera.
        NowCamera();
        // The fine slider sets the camera directly and, unlike SetCamera, saves nothing to
        // PlayerPrefs. Its starting value is set without notify just after the listener, so
        // showing the panel does not move the camera.
        m_USld_Camera.onValueChanged.AddListener((float value) => {
            MonoSingleton<CameraManager>.instance.SetMainCameraPPU((int)value);
            m_Txt_Camera.text = value.ToString();
        });
        m_USld_Camera.SetValueWithoutNotify(MonoSingleton<CameraManager>.instance.CurPPU);
        m_Txt_Camera.text = MonoSingleton<CameraManager>.instance.CurPPU.ToString();

        m_Btn_RepareBattle.onClick.AddListener(OnClickRepareBattle);
        //垂直同步
        m_Btn_VSync.onClick.AddListener(() => {
            // Flips between 0 and 1, applies the result to QualitySettings.vSyncCount at once, and
            // then persists it as a string for the next show.
            int shieldValue = m_USld_ShieldVSync.value == 1 ? 0 : 1;
            m_USld_ShieldVSync.value = shieldValue;
            QualitySettings.vSyncCount = shieldValue;
            PlayerPrefs.SetString("vSyncCount", shieldValue.ToString());

            if (shieldValue == 1)//开
            {
                Manager<NotifyManager>.Instance.Tip("开启垂直同步");
            } else//关
            {
                Manager<NotifyManager>.Instance.Tip("关闭垂直同步");
            }
        });
        //快捷开关

        switchBtns = new Button[]{
            m_Btn_Party,m_Btn_Duel,m_Btn_Friend,m_Btn_Trade, 
            m_Btn_BattleInjury,m_Btn_ShieldStall,m_Btn_StallHaveSee,m_Btn_ShieldPlayer,
            m_Btn_Music,m_Btn_Eeffect,m_Btn_noBattleCard,m_Btn_BattleLock,
            m_Btn_OnKeyStall,m_Btn_ShieldPet};
        m_SwitchSlider.Add(m_USld_Party);
        m_SwitchSlider.Add(m_USld_Duel);
        m_SwitchSlider.Add(m_USld_Friend);
        m_SwitchSlider.Add(m_USld_Trade);
        m_SwitchSlider.Add(m_USld_BattleInjury);
        m_SwitchSlider.Add(m_USld_ShieldStall);
        m_SwitchSlider.Add(m_USld_StallHaveSee);
        m_SwitchSlider.Add(m_USld_ShieldPlayer);
        m_SwitchSlider.Add(m_USld_Music);
        m_SwitchSlider.Add(m_USld_Eeffect);
        m_SwitchSlider.Add(m_USld_NoBattleCard);
        m_SwitchSlider.Add(m_USld_BattleLock);
        m_SwitchSlider.Add(m_USld_OnKeyStall);
        m_SwitchSlider.Add(m_USld_ShieldPet);

        // Buttons only flip their paired slider; the slider's onValueChanged does the real work,
        // so clicks and drags take one path. Comparing with 1 means any value other than 1 flips
        // to 1.
        for (int i = 0; i < switchBtns.Length; i++) {
            int index = i;
            switchBtns[index].onClick.AddListener(() => {
                m_SwitchSlider[index].value = m_SwitchSlider[index].value == 1 ? 0 : 1;
            });
        }

        // The starting value of slider i is set before its listener is attached, so reading
        // playerfs here sends nothing. The listener then sets or clears fs[index], runs the local
        // effect through setSystem, saves the config and sends the full flag set.
        for (int i = 0; i < m_SwitchSlider.Count; i++) {
            var index = i; // 捕获当前 i 的值，避免闭包陷阱
            // 设置 Slider 的初始值
            if (playerfs.HasFlag(fs[i])) {
                m_SwitchSlider[i].value = 1;
            } else {
                m_SwitchSlider[i].value = 0;
            }

            // 添加监听
            m_SwitchSlider[i].onValueChanged.AddListener((float value) => {
                // changeFlag is raised by setData just before it moves a slider to match server
                // data. The first callback after that consumes the flag and returns, so a
                // server-side change is not echoed back with SendConfig.
                if (changeFlag) {
                    changeFlag = false;
                    return;
                }
                if (value == 1) {
                    playerfs |= fs[index]; // 添加标志
                } else {
                    playerfs &= ~fs[index]; // 移除标志
                }

                setSystem(playerfs, index);
                GameConfig.systemConfig.WriteInINIFile();
                Manager<RoleManager>.Instance.SendConfig((int)playerfs, m_Uid);
            });
        }
        m_NameToggle.Add(m_UTog_NameClose);
        m_NameToggle.Add(m_UTog_NameOrdinary);
        m_NameToggle.Add(m_UTog_NameDetailed);
        // The saved choice 0, 1 or 2 selects its toggle before the listener is added, so setting
        // isOn here neither saves nor republishes. A value outside 0 to 2 leaves all three toggles
        // off.
        for (int i = 0; i < m_NameToggle.Count; i++) {
            int index = i;
            if (GameConfig.systemConfig.displayNameSwitch == index) {
                m_NameToggle[i].isOn = true;
            }
            m_NameToggle[i].onValueChanged.AddListener((bool ison) => {
                if (ison) {
                    GameConfig.systemConfig.displayNameSwitch = index;
                    // The new choice is published immediately through SetNameOption and only then
                    // written to the INI file.
                    SetNameOption(GameConfig.systemConfig.displayNameSwitch);
                    GameConfig.systemConfig.WriteInINIFile();
                }
            });
        }

        //战斗首领
        m_BattleToggle.Add(m_UTog_Togther);
        m_BattleToggle.Add(m_UTog_Random);
        // Only the toggle turning on acts: index 1 sets PROTO_CHAR_FS_BATTLERANDOM, index 0 clears
        // it, and then the whole flag set is sent. Unlike the switch sliders, this calls no
        // setSystem and does not write the INI file.
        for (int i = 0; i < m_BattleToggle.Count; i++) {
            int index = i;
            m_BattleToggle[i].onValueChanged.AddListener((bool ison) => {
                if (ison) {
                    if (index == 1) {
                        playerfs |= PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLERANDOM;
                    } else {
                        playerfs &= ~PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLERANDOM;
                    }
                    Manager<RoleManager>.Instance.SendConfig((int)playerfs, m_Uid);
                }
            });
        }

        //战斗

        //停止捕捉1级宠物策略
        if (!PlayerPrefs.HasKey("StopLevelOne"))
            PlayerPrefs.SetInt("StopLevelOne", 0);
        // Each battle option follows one pattern. Write 0 under the key if it is missing, and load
        // it into BattleManager with 1 meaning on. Mirror it in the slider before the listener is
        // attached, and have the listener update both PlayerPrefs and BattleManager. The button
        // only flips the slider.
        var StopLevelOne = PlayerPrefs.GetInt("StopLevelOne");
        Manager<BattleManager>.Instance.LevelOnePetStop = StopLevelOne == 1;
        m_USld_CaptePet.value = Manager<BattleManager>.Instance.LevelOnePetStop ? 1 : 0;
        m_USld_CaptePet.onValueChanged.AddListener((float value) => {
            if (value == 1) //开
            {
                PlayerPrefs.SetInt("StopLevelOne", 1);
            } else//关
            {
                PlayerPrefs.SetInt("StopLevelOne", 0);
            }
            Manager<BattleManager>.Instance.LevelOnePetStop = value == 1;
        });
        m_Btn_autofight_steal.onClick.AddListener(() => {
            m_USld_CaptePet.value = m_USld_CaptePet.value == 1 ? 0 : 1;
        });

        //战斗遇到Boss开关
        if (!PlayerPrefs.HasKey("StopFightBoss"))
            PlayerPrefs.SetInt("StopFightBoss", 0);
        // Same pattern for the boss-stop option, kept under StopFightBoss; any saved value other
        // than 1 loads as off.
        var StopFightBoss = PlayerPrefs.GetInt("StopFightBoss");
        Manager<BattleManager>.Instance.BossFightStop = StopFightBoss == 1;
        m_USld_Boss.value = Manager<BattleManager>.Instance.BossFightStop ? 1 : 0;
        m_USld_Boss.onValueChanged.AddListener((float value) => {
            if (value == 1) //开
            {
                PlayerPrefs.SetInt("StopFightBoss", 1);
            } else//关
            {
                PlayerPrefs.SetInt("StopFightBoss", 0);
            }
            Manager<BattleManager>.Instance.BossFightStop = value == 1;
        });
        m_Btn_autofight_boss.onClick.AddListener(() => {
            m_USld_Boss.value = m_USld_Boss.value == 1 ? 0 : 1;
        });

        //挑战BOSS战斗策略
        if (!PlayerPrefs.HasKey("SettingAutoBattle"))
            PlayerPrefs.SetInt("SettingAutoBattle", 0);
        var SettingAutoBattle = PlayerPrefs.GetInt("SettingAutoBattle");
        Manager<BattleManager>.Instance.SettingAutoBattle = SettingAutoBattle == 1;
        m_USld_BattleBoss.value = Manager<BattleManager>.Instance.SettingAutoBattle ? 1 : 0;
        m_USld_BattleBoss.onValueChanged.AddListener((float value) => {
            if (value == 1) //开
            {
                PlayerPrefs.SetInt("SettingAutoBattle", 1);
            } else//关
            {
                PlayerPrefs.SetInt("SettingAutoBattle", 0);
            }
            Manager<BattleManager>.Instance.SettingAutoBattle = value == 1;
        });
        m_Btn_BattleBoss.onClick.AddListener(() => {
            m_USld_BattleBoss.value = m_USld_BattleBoss.value == 1 ? 0 : 1;
        });

        if (!PlayerPrefs.HasKey("DropOutAutoBattle"))
            PlayerPrefs.SetInt("DropOutAutoBattle", 0);
        // Same pattern again under DropOutAutoBattle; the key is created with 0 on first show, so
        // a fresh install starts with the option off.
        var DropOutAutoBattle = PlayerPrefs.GetInt("DropOutAutoBattle");
        Manager<BattleManager>.Instance.DropOutAutoBattle = DropOutAutoBattle == 1;
        m_USld_DropOutAutoBattle.value = Manager<BattleManager>.Instance.DropOutAutoBattle ? 1 : 0;
        m_USld_DropOutAutoBattle.onValueChanged.AddListener((float value) => {
            if (value == 1) //开
            {
                PlayerPrefs.SetInt("DropOutAutoBattle", 1);
            } else//关
            {
                PlayerPrefs.SetInt("DropOutAutoBattle", 0);
            }
            Manager<BattleManager>.Instance.DropOutAutoBattle = value == 1;
        });
        m_Btn_DropOutAutoBattle.onClick.AddListener(() => {
            m_USld_DropOutAutoBattle.value = m_USld_DropOutAutoBattle.value == 1 ? 0 : 1;
        });

        //虚拟键
        m_Btn_Joystick.onClick.AddListener(() => {
            m_USld_Joystick.value = m_USld_Joystick.value == 1 ? 0 : 1;
        });
        // Set before the listener below, so showing the panel does not rewrite the INI file; the
        // joystick button above flips this slider and reaches that listener.
        m_USld_Joystick.value = GameConfig.systemConfig.joystickSwitch ? 1 : 0;
        m_USld_Joystick.onValueChanged.AddListener((float value) => {
            GameConfig.systemConfig.joystickSwitch = value == 1;
            GameConfig.systemConfig.WriteInINIFile();
        });
        m_Obj_Other.gameObject.SetActive(false);

        m_Btn_LogOut.onClick.AddListener(OnClickLogOutCallback);
        m_Btn_BackRegistration.onClick.AddListener(OnClickBackRegistrationCallback);
        m_Btn_LockScreeen.onClick.AddListener(OnClickLockScreeenCallback);
        m_Btn_Notice.onClick.AddListener(OnClickNoticeCallback);

        // Wires the HP/MP pool buttons; their sliders only get values from OnEvent and
        // OnClickPetHpMp.
        InitHpMp();
   
        NeedUpdate = true;
        // Registers OnChangeUid with the multi-character selector; that callback loads playerfs,
        // the header, the currency and the battle toggle for the chosen uid.
        m_Com_Mulit.Init(OnChangeUid, "", true);
    }

    /// <summary>
    /// Switches the panel to another character. It reloads that character's flags into playerfs and
    /// the sliders through setData and points the currency and header at it. It also reflects the
    /// character's random-battle flag without notify. It expects GetPlayerFromUid to find the uid,
    /// since etcFlag is read from the result directly.
    /// </summary>
    void OnChangeUid(string uid) {
        m_Uid = uid;
        PlayerData player = PlayerDataHolder.GetPlayerFromUid(uid);
        playerfs = player.etcFlag;
        // setData runs after m_Uid is updated, because it ignores any uid other than m_Uid.
        setData(uid);
        m_Currency.SetUid(uid);
        if(playerfs.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLERANDOM)){
            m_BattleToggle[1].SetIsOnWithoutNotify(true);
        }else{
            m_BattleToggle[0].SetIsOnWithoutNotify(true);
        }

        SetsServerAndHead();
        // Only refreshes the pool settings when that page is visible; otherwise the HpMp tab
        // toggle requests them when it is opened.
        if (m_Obj_HpMp.activeSelf) {
            Manager<RoleManager>.Instance.SendHpFp("血魔池设置", m_Uid);
        }
    }
    protected override void OnDestroy () {
        // Removes exactly the handlers added in OnShow; the lists are cleared here and rebuilt on
        // the next show.
        PlayerDataHolder.OnFsChanged -= setData;
        PlayerDataHolder.OnPlayerDataChanged -= UpPlayerData;
        m_SwitchSlider.Clear();
        m_SwitchSlider = null;
        m_NameToggle.Clear();
        m_NameToggle = null;
        m_CameraSizeToggle.Clear();
        m_CameraSizeToggle = null;
    }
    /// <summary> 登出 </summary>
    void OnClickLogOutCallback() {
        Manager<NotifyManager>.Instance.ShowMessageBox("您确定是否现在要进行<color=#ff5a00>[登出游戏]</color>操作\n例如迷宫地图和特殊地图登出游戏\n会导致游戏人物回到登入点<color=#038900>特别注意哦！</color>", "", () => {
            // GameConfig.ignoreAutoReconnect is set before either path below closes the
            // connection. When connected, a logout request is sent and a sound played; otherwise
            // the client is closed directly with CloseReason.Common.
            GameConfig.ignoreAutoReconnect = true;
            if (NetworkManager.Client.isConnected) {
                Manager<LoginManager>.Instance.SendLogout();
                Singleton<AudioUtil>.Instance.PlaySE(206);
            } else {
                NetworkManager.Client.Close(CloseReason.Common);
            }
        }, "登 出", "", MessageBoxType.Confirm);
    }
    /// <summary> 修改密保 </summary>
    void OnClickBackRegistrationCallback() {
        UIManager.GetUIPanel<SecurityCodePanel>().Open(m_Uid,1, false);
    }
    /// <summary> 屏幕锁 </summary>
    void OnClickLockScreeenCallback() {
        UIManager.GetUIPanel<ScreenLocker>().Open();
    }
    /// <summary> 公告 </summary>
    void OnClickNoticeCallback() {
        Manager<LoginManager>.Instance.OpenNoticePanel();
    }
    void SetsServerAndHead() {
        // Fills the header from the current uid's player and shows the login server as the group
        // name, a dash and the server name. LoginManager's GroupIndex and ServerIndex are used as
        // list positions, so both must be valid indices into serverList.
        var player = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        m_Com_PlayerHead.SetData(player);
        m_Com_PlayerHead.m_Txt_Name.text = player.name;

        //登录服务器
        var serverList = DataCenterHotfix.serverList;
        var gsgi = serverList.ListServer[Manager<LoginManager>.Instance.GroupIndex];
        var gsi = gsgi.Servers[Manager<LoginManager>.Instance.ServerIndex];
        m_Txt_Server.text = gsgi.GroupName + "-" + gsi.name;
    }

    protected override void Update() {
        base.Update();
    }

    /// <summary> 称号显示设置 </summary>
    static SettingChangeMessage m_SettingChangeMsg = new SettingChangeMessage();
    /// <summary>
    /// Clamps the choice to 0 to 2 and maps anything else to 2, so -1 and 5 both publish 2. It then
    /// publishes on the UniRx MessageBroker with sender DisplayNameSwitch. The message object is
    /// one static instance reused for every publish, also by setSystem for EffectSwitch, so
    /// subscribers see whatever sender and body it holds at publish time.
    /// </summary>
    public static void SetNameOption(int selectIndex) {
        if (selectIndex >= 0 && selectIndex <= 2) {
            m_SettingChangeMsg.body = selectIndex;
        } else {
            m_SettingChangeMsg.body = 2;
        }
        m_SettingChangeMsg.sender = "DisplayNameSwitch";
        UniRx.MessageBroker.Default.Publish(m_SettingChangeMsg);
    }
    /// <summary>
    /// 设置
    /// </summary>
    static PROTO_CHAR_FS[] fs = new PROTO_CHAR_FS[]{PROTO_CHAR_FS.PROTO_CHAR_FS_PARTY,
                PROTO_CHAR_FS.PROTO_CHAR_FS_DUEL,PROTO_CHAR_FS.PROTO_CHAR_FS_TRADECARD,
        PROTO_CHAR_FS.PROTO_CHAR_FS_TRADEITEM,PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLE_INJURY,
        PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDSTREET,
        PROTO_CHAR_FS.PROTO_CHAR_FS_LOOKEDSTREET,PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDPLAYER,
        PROTO_CHAR_FS.PROTO_CHAR_FS_MUSIC,PROTO_CHAR_FS.PROTO_CHAR_FS_EFFECT,PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLE_CARD,PROTO_CHAR_FS.PROTO_CHAR_FS_BATTLELOCK,
        PROTO_CHAR_FS.PROTO_CHAR_FS_STALL_ONE,PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDPET};

    /// <summary>
    /// Replays every flag in fs from the main player's etcFlag with tips off, then applies the
    /// saved volumes (times ten), the name option and the notch offsets. fs lists fourteen flags in
    /// the same order as the switch sliders, so index i here is the same setting as slider i in the
    /// panel.
    /// </summary>
    public static void initSystem() {
        for (int i = 0; i < fs.Length; i++) {
            setSystem(PlayerDataHolder.GetPlayerFromUid(PlayerDataHolder.MainPlayerUid).etcFlag, i, false);
        }
        AudioManager.SEVolume = GameConfig.systemConfig.SEVolume * 10;
        AudioManager.BGMVolume = GameConfig.systemConfig.BGMVolume * 10;
        SetNameOption(GameConfig.systemConfig.displayNameSwitch);
        AppManager.SetNotchOffsetTop(GameConfig.systemConfig.specialScreenLeft);
        AppManager.SetNotchOffsetBottom(GameConfig.systemConfig.specialScreenRight);
    }

    /// <summary>
    /// Applies the local side of one flag index, for the main player only. If a uid is selected and
    /// it is not MainPlayerUid, nothing happens; a null or empty m_Uid counts as the main player.
    /// Some cases store the bit in systemConfig and some only show a tip. Index 10 has no case, so
    /// it changes nothing locally. tipFlag false silences the tips, as initSystem does.
    /// </summary>
    public static void setSystem(PROTO_CHAR_FS playerFS, int index, bool tipFlag = true) {
        if (!string.IsNullOrEmpty(m_Uid) && m_Uid != PlayerDataHolder.MainPlayerUid) {
            return;
        }

        switch (index) {
            case 0:
                GameConfig.systemConfig.partySwitch = playerFS.HasFlag(fs[index]);
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启组队" : "关闭组队");
                }
                break;

            case 1:
                GameConfig.systemConfig.pkSwitch = playerFS.HasFlag(fs[index]);
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启决斗" : "关闭决斗");
                }
                break;

            case 2:
                GameConfig.systemConfig.nameCardSwitch = playerFS.HasFlag(fs[index]);
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启交友" : "关闭好友");
                }
                break;

            case 3:
                GameConfig.systemConfig.tradeSwitch = playerFS.HasFlag(fs[index]);
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启交易" : "关闭交易");
                }
                break;

            case 4:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启受伤停战" : "关闭受伤停战");
                }
                break;

            case 5:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "屏蔽摊位" : "显示摊位");
                }
                break;

            case 6:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启摊位已阅" : "关闭摊位已阅");
                }
                break;

            case 7:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "屏蔽其它玩家" : "显示其它玩家");
                }
                break;

            case 8:
                // Sound uses the flag as "on": mute is its negation, and muteMusic stores 1 when
                // sound is on and 0 when muted.
                AudioManager.mute = !playerFS.HasFlag(fs[index]);
                GameConfig.systemConfig.audioSwitch = playerFS.HasFlag(fs[index]);
                PlayerPrefs.SetInt("muteMusic", AudioManager.mute ? 0 : 1);
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启声音" : "关闭声音");
                }
                break;

            case 9:
                GameConfig.systemConfig.effectSwitch = playerFS.HasFlag(fs[index]);
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启特效" : "关闭特效");
                }
                // The effect setting is also published on the MessageBroker as EffectSwitch with
                // body 1 or 0, even when tips are off, so listeners receive it during initSystem
                // as well.
                m_SettingChangeMsg.sender = "EffectSwitch";
                m_SettingChangeMsg.body = GameConfig.systemConfig.effectSwitch ? 1 : 0;
                UniRx.MessageBroker.Default.Publish(m_SettingChangeMsg);
                break;

            case 13:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "隐藏宠物" : "显示宠物");
                }
                break;

            case 11:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启战斗注视" : "关闭战斗注视");
                }
                // BattleLook is stored inverted: 0 when the battle lock flag is set, 1 when it is
                // clear.
                PlayerPrefs.SetInt("BattleLook", playerFS.HasFlag(fs[index]) ? 0 : 1);
                break;

            case 12:
                if (tipFlag) {
                    Manager<NotifyManager>.Instance.Tip(playerFS.HasFlag(fs[index]) ? "开启一键看摊" : "关闭一键看摊");
                }
                break;
        }
    }

    /// <summary>
    /// One-shot guard between setData and the switch slider listeners. It is raised only right
    /// before a value that actually changes, because Unity's Slider fires onValueChanged only on a
    /// real change, and a flag left raised would swallow the next user click.
    /// </summary>
    private bool changeFlag = false;

    /// <summary>
    /// Called on flag changes from PlayerDataHolder. It ignores other characters, reloads playerfs,
    /// and moves only the sliders whose position disagrees with the new flags. Example: the flag
    /// for index 3 is now clear while slider 3 shows 1, so changeFlag is raised, the slider is set
    /// to 0, and its listener returns without sending.
    /// </summary>
    void setData(string uid) {
        if (uid != m_Uid) {
            return;
        }
        playerfs = PlayerDataHolder.GetPlayerFromUid(uid).etcFlag;
      
        for (int i = 0; i < m_SwitchSlider.Count; i++) {
            if (playerfs.HasFlag(fs[i])) {
                if (m_SwitchSlider[i].value == 0) {
                    changeFlag = true;
                    m_SwitchSlider[i].value = 1;
                }
            } else {
                if (m_SwitchSlider[i].value == 1) {
                    changeFlag = true;
                    m_SwitchSlider[i].value = 0;
                }
            }
        }
    }

    private void UpPlayerData(string uid) {
        if (uid != m_Uid) {
            return;
        }
        var player = PlayerDataHolder.GetPlayerFromUid(uid);
    }
    /// <summary>
    /// 系统切换
    /// </summary>
    /// <param name="isOn"></param>
    public void OnSystemTabChanged(bool isOn) {
        // The null-conditional skips the call once ClearGeneralObjects has nulled the field;
        // OnBattleTabChanged below does the same.
        m_URollv_SystemSetting?.gameObject.SetActive(isOn);
    }
    /// <summary>
    /// 战斗切换
    /// </summary>
    /// <param name="isOn"></param>
    public void OnBattleTabChanged(bool isOn) {
        m_Obj_BattleTab?.SetActive(isOn);
    }
    /// <summary>
    /// Reads width then height from entry index of GlobalDefine.PIXELS_PERFECT_RESOLUTIONS; index
    /// must be within that table.
    /// </summary>
    private void ResolutionCallback(int index) {
        int width = GlobalDefine.PIXELS_PERFECT_RESOLUTIONS[index][0];
        int height = GlobalDefine.PIXELS_PERFECT_RESOLUTIONS[index][1];
        AppManager.SetResolution(width, height, true);
    }

    //修复战斗
    void OnClickRepareBattle() {
        // repairBattle is the remaining count for the day. When it is positive, a confirm box runs
        // RepareBattle; otherwise only a tip is shown.
        if (PlayerDataHolder.playerData.repairBattle > 0) {
            Manager<NotifyManager>.Instance.ShowMessageBox("您确定要修复战斗吗？", "", () => {
                Manager<BattleRelpayManager>.Instance.RepareBattle(); 
            }, "", "", MessageBoxType.Confirm);
        } else {
            Manager<NotifyManager>.Instance.Tip("今日修复战斗次数已达上限");
        }
    }

    /// <summary>
    /// Maps the preset toggle to a pixels-per-unit value: 0 gives 150, 1 gives 137 and 2 gives 125,
    /// while any other type keeps 150. The value is saved as CameraDistance, which NowCamera reads
    /// back on the next show.
    /// </summary>
    private void SetCamera(int type) {
        int ppu = 150;
        switch (type) {
            case 0: 
                ppu = 150;
                break;
            case 1: 
                ppu = 137;
                break;
            case 2: 
                ppu = 125;
                break;
        }
        PlayerPrefs.SetInt("CameraDistance", ppu);
        MonoSingleton<CameraManager>.instance.SetMainCameraPPU(ppu);
    }
    
    /// <summary>
    /// Inverse of SetCamera. It uses the saved CameraDistance or, if there is none, the camera's
    /// current PPU. It picks toggle 2 for 125, toggle 0 for 150 and toggle 1 for anything else, so
    /// a PPU of 140 shows as the middle preset.
    /// </summary>
    private void NowCamera() {
        int index;
        int ppu = PlayerPrefs.HasKey("CameraDistance")
           ? PlayerPrefs.GetInt("CameraDistance")
           : MonoSingleton<CameraManager>.instance.CurPPU;
        if (ppu == 125) {
            index = 2;
        } else if (ppu == 150) {
            index = 0;
        } else {
            index = 1;
        }
        m_CameraSizeToggle[index].SetIsOnWithoutNotify(true);
    }

    /// <summary>
    /// The hp and mp arrays have three entries each and are looped together; index is copied per
    /// iteration so each button passes its own slot.
    /// </summary>
    void InitHpMp() {
        hpBtns = new Button[] { m_Btn_Hp25, m_Btn_Hp50, m_Btn_Hp75 };
        mpBtns = new Button[] { m_Btn_Mp25, m_Btn_Mp50, m_Btn_Mp75 };

        hpSlider = new Slider[] { m_USld_Hp25, m_USld_Hp50, m_USld_Hp75 };
        mpSlider = new Slider[] { m_USld_Mp25, m_USld_Mp50, m_USld_Mp75 };

        for (int i = 0; i < hpBtns.Length; i++) {
            var index = i;
            hpBtns[i].onClick.AddListener(() => { OnClickHpMp(index, true); });
            mpBtns[i].onClick.AddListener(() => { OnClickHpMp(index, false); });
        }

        m_Btn_HpPet.onClick.AddListener(() => { OnClickPetHpMp(true); });
        m_Btn_MpPet.onClick.AddListener(() => { OnClickPetHpMp(false); });
    }
    /// <summary>
    /// 血魔池
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isHp"></param>
    void OnClickHpMp(int index, bool isHp) {
        // Sends a new threshold of (index + 1) * 25: button 0 gives 25, button 1 gives 50 and
        // button 2 gives 75. If the clicked slot's slider is already on, index becomes 3 and 100
        // is sent, which OnEvent maps to no slider on. Sliders are not changed here; they change
        // only when a pool settings event reaches OnEvent.
        if (isHp) {
            //判断当前是否打开，打开的话改为关闭
            for (int i = 0; i < hpBtns.Length; i++) {
                if (i == index && hpSlider[i].value == 1) {
                    index = 3;
                }
            }
            int val = (index + 1) * 25;
            Manager<RoleManager>.Instance.SendHpFp("血池阈值", m_Uid, val);
        } else {
            //判断当前是否打开，打开的话改为关闭
            for (int i = 0; i < mpBtns.Length; i++) {
                if (i == index && mpSlider[i].value == 1) {
                    index = 3;
                }
            }
            int val = (index + 1) * 25;
            Manager<RoleManager>.Instance.SendHpFp("魔池阈值", m_Uid, val);
        }
    }
    /// <summary>
    /// Unlike the thresholds, the pet switches flip their slider at once and then send an on or off
    /// type string. A later pool settings event overwrites the slider with PetOpenHp or PetOpenFp.
    /// </summary>
    void OnClickPetHpMp(bool isHp) {
        if (isHp) {
            int val = m_USld_HpPet.value == 1 ? 0 : 1;
            m_USld_HpPet.value = val;
            var str = val == 1 ?  "血池宠物开启":"血池宠物关闭";
            Manager<RoleManager>.Instance.SendHpFp(str, m_Uid);
        } else {
            int val = m_USld_MpPet.value == 1 ? 0 : 1;
            m_USld_MpPet.value = val;
            var str = val == 1 ?  "魔池宠物开启":"魔池宠物关闭";
            Manager<RoleManager>.Instance.SendHpFp(str, m_Uid);
        }
    }

    /// <summary>
    /// Handles only HPFP events whose Type is the same settings string the HpMp tab sends. A rate
    /// of 25, 50 or 75 selects slot 0, 1 or 2; anything else, such as 100 or 0, selects 3, which
    /// leaves all three sliders off.
    /// </summary>
    void OnEvent(ROLE_TYPE_EVENT type, object obj) {
        if (type == ROLE_TYPE_EVENT.HPFP) {
            Proto_SC_HpFp proto = obj as Proto_SC_HpFp;
            if (proto.Type == "血魔池设置") {
                int index;
                if (proto.LowRateHp == 25) {
                    index = 0;
                } else if (proto.LowRateHp == 50) {
                    index = 1;
                } else if (proto.LowRateHp == 75) {
                    index = 2;
                } else {
                    index = 3;
                }
                SetHpMpStatus(index, true);

                if (proto.LowRateFp == 25) {
                    index = 0;
                } else if (proto.LowRateFp == 50) {
                    index = 1;
                } else if (proto.LowRateFp == 75) {
                    index = 2;
                } else {
                    index = 3;
                }
                SetHpMpStatus(index, false);
                m_USld_HpPet.value = proto.PetOpenHp ? 1 : 0;
                m_USld_MpPet.value = proto.PetOpenFp ? 1 : 0;
            }
        }

    }

    /// <summary>
    /// Turns on only the slider at index and turns the rest off; index 3 lies outside the three
    /// slots, so it clears them all. This panel attaches no listeners to these sliders, so this
    /// only changes what is shown.
    /// </summary>
    void SetHpMpStatus(int index, bool hp) {
        Button[] buttons = hp ? hpBtns : mpBtns;
        Slider[] slider = hp ? hpSlider : mpSlider;
        for (int i = 0; i < buttons.Length; i++) {
            if (i == index) {
                slider[i].value = 1;
            } else {
                slider[i].value = 0;
            }
        }
    }
    
}
