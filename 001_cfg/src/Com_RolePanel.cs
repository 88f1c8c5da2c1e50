/*
 * Runs the character info panel for one player. It binds prefab references by fixed index into
 * typed fields, wires listeners for buttons, toggles and sliders, and writes a PlayerData snapshot
 * into texts, sliders and bars. Callers pass the data and uid through ShowRolePanel, then push
 * later changes through LoadPlayerDataChange and server replies through OpenBpWin, RefreshBPName,
 * ShowJobList and RefreshRedPoint. Three sub-windows keep state here: BP allocation keeps pending
 * per-stat additions until confirm sends them, the element window keeps four cached element points
 * that must total 10, and the job window tracks the chosen job across a recycled scroll list.
 * Every server request goes through RoleManager and carries the stored uid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Proto;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A plain object rather than a component. InitGeneralObjects fills every field from a
/// ReferenceCollector and then wires the listeners, and ClearGeneralObjects releases them again. No
/// other member works before the first call or after the second.
/// </summary>
public class Com_RolePanel : IUIGeneral
{
    /// <summary>
    /// Returned unchanged by GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_rolepanel.prefab";
    /// <summary>
    /// Kept from InitGeneralObjects so the panel keeps hold of the source of every bound reference.
    /// It is set to null on teardown.
    /// </summary>
    public ReferenceCollector collector;
    public Com_Character m_Com_Character;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public CustomButton m_Btn_ChangeName;
    public TMPro.TextMeshProUGUI m_Txt_JobText;
    public CustomButton m_Btn_ChangeJob;
    public TMPro.TextMeshProUGUI m_Txt_FameText;
    public GameObject m_Obj_HealthyState;
    public Image m_Img_HealthyState;
    public TMPro.TextMeshProUGUI m_Txt_HealthyState;
    public GameObject m_Obj_DiaoHun;
    public Image m_Img_DiaoHun;
    public TMPro.TextMeshProUGUI m_Txt_DiaoHun;
    public TMPro.TextMeshProUGUI m_Txt_PlayerLevel;
    public Slider m_USld_EXPSlider;
    public TMPro.TextMeshProUGUI m_Txt_EXPValue;
    public Com_RedBat m_Com_RedBat;
    public Com_BlueBat m_Com_BlueBat;
    public CustomToggle m_Tog_PrimaryAttr;
    public CustomToggle m_Tog_AmendAttr;
    public CustomToggle m_Tog_ProductionAttr;
    public GameObject m_Obj_PrimaryAttr;
    public TMPro.TextMeshProUGUI m_Txt_AttackPower;
    public TMPro.TextMeshProUGUI m_Txt_Vital;
    public TMPro.TextMeshProUGUI m_Txt_DefencePower;
    public TMPro.TextMeshProUGUI m_Txt_Str;
    public TMPro.TextMeshProUGUI m_Txt_Agility;
    public TMPro.TextMeshProUGUI m_Txt_Tgh;
    public TMPro.TextMeshProUGUI m_Txt_Recovery;
    public TMPro.TextMeshProUGUI m_Txt_Dex;
    public TMPro.TextMeshProUGUI m_Txt_Magic;
    public TMPro.TextMeshProUGUI m_Txt_MagicPower;
    public GameObject m_Obj_AmendAttr;
    public TMPro.TextMeshProUGUI m_Txt_ModCritical;
    public TMPro.TextMeshProUGUI m_Txt_ModHitRate;
    public TMPro.TextMeshProUGUI m_Txt_ModCounter;
    public TMPro.TextMeshProUGUI m_Txt_ModAvoid;
    public TMPro.TextMeshProUGUI m_Txt_Drunk;
    public TMPro.TextMeshProUGUI m_Txt_Poison;
    public TMPro.TextMeshProUGUI m_Txt_Stone;
    public TMPro.TextMeshProUGUI m_Txt_Sleep;
    public TMPro.TextMeshProUGUI m_Txt_Confusion;
    public TMPro.TextMeshProUGUI m_Txt_Amnesia;
    public GameObject m_Obj_ProductionAttr;
    public TMPro.TextMeshProUGUI m_Txt_DuelPoint;
    public TMPro.TextMeshProUGUI m_Txt_Race;
    public TMPro.TextMeshProUGUI m_Txt_MagicStr;
    public TMPro.TextMeshProUGUI m_Txt_MagicResistance;
    public TMPro.TextMeshProUGUI m_Txt_Charm;
    public TMPro.TextMeshProUGUI m_Txt_ModDex;
    public TMPro.TextMeshProUGUI m_Txt_ModStamina;
    public TMPro.TextMeshProUGUI m_Txt_ModIntelligence;
    public TMPro.TextMeshProUGUI m_Txt_AttributeEarth;
    public Slider m_Sld_AttributeEarth;
    public TMPro.TextMeshProUGUI m_Txt_AttributeWater;
    public Slider m_Sld_AttributeWater;
    public TMPro.TextMeshProUGUI m_Txt_AttributeFire;
    public Slider m_Sld_AttributeFire;
    public TMPro.TextMeshProUGUI m_Txt_AttributeWind;
    public Slider m_Sld_AttributeWind;
    public CustomButton m_Btn_BP;
    public CustomButton m_Btn_SetPos;
    public GameObject m_Obj_SetPosGroup;
    public CustomButton m_Btn_Before;
    public CustomButton m_Btn_Back;
    public GameObject m_Obj_BpPointWin;
    public Button m_Btn_PointBackground;
    public Com_Scheme m_Com_Scheme1;
    public Com_Scheme m_Com_Scheme2;
    public Com_Scheme m_Com_Scheme3;
    public Com_Scheme m_Com_Scheme4;
    public Com_Scheme m_Com_Scheme5;
    public Com_BpPointInfo m_Com_InfoHp;
    public Com_BpPointInfo m_Com_InfoMp;
    public Com_BpPointInfo m_Com_InfoATK;
    public Com_BpPointInfo m_Com_InfoDEF;
    public Com_BpPointInfo m_Com_InfoDEX;
    public Com_BpPointInfo m_Com_InfoReplay;
    public Com_BpPointInfo m_Com_InfoSpirit;
    public Com_BPPoint m_Com_AddHP;
    public Com_BPPoint m_Com_AddATK;
    public Com_BPPoint m_Com_AddDEF;
    public Com_BPPoint m_Com_AddDEX;
    public Com_BPPoint m_Com_AddMAGIC;
    public TMPro.TextMeshProUGUI m_Txt_RemainingPoints;
    public CustomButton m_Btn_resetBpButton;
    public CustomButton m_Btn_ConfirmBtn;
    public CustomButton m_Btn_CloseBpPoint;
    public GameObject m_Obj_DownWin;
    public TMPro.TextMeshProUGUI m_Txt_Element;
    public Com_Attribute m_Com_AttributeLand;
    public TMPro.TextMeshProUGUI m_Txt_Earth;
    public Slider m_USld_Earth;
    public Com_Attribute m_Com_AttributeWater;
    public TMPro.TextMeshProUGUI m_Txt_Water;
    public Slider m_USld_Water;
    public Com_Attribute m_Com_AttributeFire;
    public TMPro.TextMeshProUGUI m_Txt_Fire;
    public Slider m_USld_Fire;
    public Com_Attribute m_Com_AttributeWind;
    public TMPro.TextMeshProUGUI m_Txt_Wind;
    public Slider m_USld_Wind;
    public CustomButton m_Btn_DownConfirm;
    public GameObject m_Obj_ChangeJob;
    public Button m_Btn_ChangeJobBg;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public LoopGridScroll m_GRoll_SavedJobList;
    public CustomButton m_Btn_Switch;
    public Com_SwitchJob m_Com_SwitchJob;

    /// <summary>
    /// Points still unspent while the BP window is open. RefreshPlayerPoint starts it at the
    /// player's pointvalue. Each accepted add lowers it by one and each accepted cut raises it by
    /// one. Only the label shows it; the confirm request sends the per-stat counts instead.
    /// </summary>
    private int pointValue;
    /// <summary>
    /// Pending additions for each of the five BP stats. Each one is reset to 0 by
    /// RefreshPlayerPoint and never goes below 0. All five are sent together on confirm.
    /// </summary>
    private int HPNmu;
    private int ATKNum;
    private int DEFNum;
    private int DEXNum;
    private int magicNum;
    /// <summary>
    /// The five scheme buttons in order, so index i stands for scheme number i + 1. RefreshScheme,
    /// OpenBpWin and RefreshBPName all depend on this mapping.
    /// </summary>
    private List<Com_Scheme> m_btnPage;
    /// <summary>
    /// Snapshot set by ShowRolePanel. Nearly every method reads it without a null check, so
    /// ShowRolePanel must run before any listener fires or any refresh is called.
    /// </summary>
    private PlayerData m_playerData;
    private string m_Uid;
    /// <summary>
    /// Wraps the character display created in OnInit. LoadPlayerDataChange feeds it, and OnClear
    /// destroys it.
    /// </summary>
    private UICharacterEntity mCharacterEntity;
    /// <summary>
    /// Caches one Com_SwitchJob per scroll cell, keyed by the cell object's hash code. A recycled
    /// cell then reuses its wrapper instead of binding a new one.
    /// </summary>
    private Dictionary<int, Com_SwitchJob> switchJobBtnDict;
    /// <summary>
    /// The scheme number most recently requested through a scheme button. It is written there and
    /// only read in the same handler.
    /// </summary>
    private int selectPageThis = -1;
    /// <summary>
    /// Job id picked in the job window. The value -1 means none is picked, and OnClickSwitchJob
    /// refuses to send while it holds -1.
    /// </summary>
    private int nowSelectJob = -1;
    /// <summary>
    /// Index of the highlighted cell in the job list. It starts at 0, so the first cell shows as
    /// selected until another is clicked.
    /// </summary>
    private int m_Index;
    /// <summary>
    /// Job entries from the last ShowJobList, sorted by Sort. Every cell receives the same list.
    /// </summary>
    private List<Proto_SwitchJob> jobList;
    /// <summary>
    /// Id from the last job-switch reply. It is passed to every cell so each cell can compare it
    /// against its own entry.
    /// </summary>
    private int m_SchemeId;

    private void OnInit()
    {
        // Built from the bound Com_Character, so InitGeneralObjects must bind that field before
        // this runs.
        mCharacterEntity = new UICharacterEntity(m_Com_Character.ToCharacterDisplyer());

        m_btnPage = new List<Com_Scheme>();
        switchJobBtnDict = new Dictionary<int, Com_SwitchJob>();

        // Toggles the front/back choice group. The two arrows always show opposite states,
        // following the group's new visibility.
        m_Btn_SetPos.onClick.AddListener(() =>
        {
            m_Obj_SetPosGroup.SetActive(!m_Obj_SetPosGroup.activeSelf);
            m_Btn_SetPos.transform.Find("ArrowUp").gameObject.SetActive(m_Obj_SetPosGroup.activeSelf);
            m_Btn_SetPos.transform.Find("ArrowDown").gameObject.SetActive(!m_Obj_SetPosGroup.activeSelf);
        });

        // Sends the position change only when the player is not already at pos 1, so a repeat
        // click sends nothing. The group closes either way.
        m_Btn_Before.onClick.AddListener(() =>
        {
            if (m_playerData.pos == 0)
            {
                Manager<RoleManager>.Instance.SendPos(1, m_Uid);
            }

            m_Obj_SetPosGroup.SetActive(false);
        });

        // Mirror of the button above: it sends pos 0 only from pos 1 and closes the group either
        // way.
        m_Btn_Back.onClick.AddListener(() =>
        {
            if (m_playerData.pos == 1)
            {
                Manager<RoleManager>.Instance.SendPos(0, m_Uid);
            }

            m_Obj_SetPosGroup.SetActive(false);
        });

        // Resets pending allocation and highlights the active scheme before requesting names. The
        // window itself becomes visible only when OpenBpWin receives that reply.
        m_Btn_BP.onClick.AddListener(() =>
        {
            RefreshPlayerPoint();
            RefreshScheme();
            Manager<RoleManager>.Instance.SendGetBPName(m_Uid);
        });

        // Asks the server to reset BP. Nothing local is cleared here; the allocation view
        // refreshes only when new data arrives through LoadPlayerDataChange while the window is
        // open.
        m_Btn_resetBpButton.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendChongZhiBP("重置BP", m_Uid);
        });

        // Must run after the BP point widgets are bound in InitGeneralObjects, because it assigns
        // delegates on their buttons.
        SetBpPointCallBack();

        // Sends all five pending counts in one request. An all-zero allocation is dropped so no
        // empty request is sent.
        m_Btn_ConfirmBtn.onClick.AddListener(() =>
        {
            if (HPNmu == 0 && ATKNum == 0 && DEFNum == 0 && DEXNum == 0 && magicNum == 0)
            {
                return;
            }

            Manager<RoleManager>.Instance.SendAddOrCutBp("加点", HPNmu, ATKNum, DEFNum, DEXNum, magicNum, m_Uid);
        });

        m_Btn_CloseBpPoint.onClick.AddListener(() =>
        {
            m_Obj_BpPointWin.SetActive(false);
        });

        // Opens the rename prompt. The entered string is forwarded to RoleManager together with
        // the stored uid.
        m_Btn_ChangeName.onClick.AddListener(() =>
        {
            Manager<NotifyManager>.Instance.ShowChangeName("请输入新的名字:", "修改名字", "请输入名字", (Str) =>
            {
                Manager<RoleManager>.Instance.SendChangeName("修改名字", Str, m_Uid);
            }, ChangeNameData.ChangeNameType.Player, "", "");
        });

        // The order added here fixes which scheme number each button stands for.
        m_btnPage.Add(m_Com_Scheme1);
        m_btnPage.Add(m_Com_Scheme2);
        m_btnPage.Add(m_Com_Scheme3);
        m_btnPage.Add(m_Com_Scheme4);
        m_btnPage.Add(m_Com_Scheme5);
        // schemeNo is a per-iteration copy so each closure captures its own 1-based scheme number.
        // Capturing i directly would give every button the final loop value.
        for (int i = 0; i < m_btnPage.Count; i++)
        {
            int schemeNo = i + 1;
            m_btnPage[i].Button.onClick.AddListener(() =>
            {
                // Schemes up to bpNum are already open and get a switch request. A higher one
                // sends an unlock request instead. Example: with bpNum = 2, scheme buttons 1 and 2
                // switch, and buttons 3 to 5 request an unlock.
                if (schemeNo <= m_playerData.bpNum)
                {
                    selectPageThis = schemeNo;
                    Manager<RoleManager>.Instance.SendQieHuanBP("切换BP", selectPageThis, m_Uid);
                }
                else
                {
                    Manager<RoleManager>.Instance.SendKaiTongBP("开通BP", m_Uid);
                }
            });
        }


        // The three toggles act as tabs. Each shows its own group and hides the other two, and
        // only the toggle turning on acts, so turning off changes nothing.
        m_Tog_PrimaryAttr.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                m_Obj_PrimaryAttr.SetActive(true);
                m_Obj_AmendAttr.SetActive(false);
                m_Obj_ProductionAttr.SetActive(false);
            }
        });
        m_Tog_AmendAttr.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                m_Obj_PrimaryAttr.SetActive(false);
                m_Obj_AmendAttr.SetActive(true);
                m_Obj_ProductionAttr.SetActive(false);
            }
        });
        m_Tog_ProductionAttr.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                m_Obj_PrimaryAttr.SetActive(false);
                m_Obj_AmendAttr.SetActive(false);
                m_Obj_ProductionAttr.SetActive(true);
            }
        });

        // Type codes used by OnChangeProperty1SliderValue are 0 for earth, 1 for water, 2 for fire
        // and 3 for wind.
        m_USld_Earth.onValueChanged.AddListener((float arg) => { OnChangeProperty1SliderValue(arg, 0); });
        m_USld_Water.onValueChanged.AddListener((float arg) => { OnChangeProperty1SliderValue(arg, 1); });
        m_USld_Fire.onValueChanged.AddListener((float arg) => { OnChangeProperty1SliderValue(arg, 2); });
        m_USld_Wind.onValueChanged.AddListener((float arg) => { OnChangeProperty1SliderValue(arg, 3); });
        // The element request goes out only when all 10 points are assigned. A remaining count
        // above or below zero shows a tip and leaves the window open.
        m_Btn_DownConfirm.onClick.AddListener(() =>
        {
            if (remainingAttributePoint == 0)
            {
                Manager<RoleManager>.Instance.SendResetAttr("修改属性", EarthPoint, WaterPoint, FirePoint, WindPoint, m_Uid);
                m_Obj_DownWin.SetActive(false);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("请分配所有元素属性", false);
            }
        });

        m_Btn_ChangeJobBg.onClick.AddListener(CloseChangeJob);
        m_Btn_ChangeJob.onClick.AddListener(OnClickChangeJob);
        m_Btn_Switch.onClick.AddListener(OnClickSwitchJob);

        // The scroll list calls this for each visible cell it fills.
        m_GRoll_SavedJobList.OnCellValid = OnJobListCallback;
    }

    /// <summary>
    /// Runs from ClearGeneralObjects while widget fields are still bound, because it reaches into
    /// the BP point buttons and the job-cell wrappers.
    /// </summary>
    private void OnClear()
    {
        // The entity is destroyed before its reference is dropped so its display is released.
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
        m_btnPage.Clear();
        m_btnPage = null;

        // Calls OnPointerUp with no event data on each of the ten add and cut buttons before
        // teardown.
        m_Com_AddHP.addBtn.OnPointerUp(null);
        m_Com_AddHP.cutBtn.OnPointerUp(null);
        m_Com_AddATK.addBtn.OnPointerUp(null);
        m_Com_AddATK.cutBtn.OnPointerUp(null);
        m_Com_AddDEF.addBtn.OnPointerUp(null);
        m_Com_AddDEF.cutBtn.OnPointerUp(null);
        m_Com_AddDEX.addBtn.OnPointerUp(null);
        m_Com_AddDEX.cutBtn.OnPointerUp(null);
        m_Com_AddMAGIC.addBtn.OnPointerUp(null);
        m_Com_AddMAGIC.cutBtn.OnPointerUp(null);

        nowSelectJob = -1;
        // Each cached cell wrapper clears its own bindings before the cache is dropped.
        foreach (var kv in switchJobBtnDict)
        {
            kv.Value.ClearGeneralObjects();
        }
        switchJobBtnDict.Clear();
        switchJobBtnDict = null;

        // jobList stays null until the first ShowJobList, hence the check.
        if (jobList != null)
        {
            jobList.Clear();
            jobList = null;
        }
    }

    /// <summary>
    /// Element points cached for the element window. The value -1 means not loaded yet, and the
    /// property getters below then fill them from the player record.
    /// </summary>
    private int m_earthPoint = -1;
    private int m_waterPoint = -1;
    private int m_firePoint = -1;
    private int m_windPoint = -1;
    /// <summary>
    /// Backing value for remainingAttributePoint. Always assign through the property so the label
    /// stays in sync.
    /// </summary>
    private int m_RemainingAttributePoint;

    /// <summary>
    /// Writing this also rewrites the element label, so the shown count cannot drift from the
    /// stored one.
    /// </summary>
    private int remainingAttributePoint
    {
        get { return m_RemainingAttributePoint; }
        set
        {
            m_RemainingAttributePoint = value;
            m_Txt_Element.text = m_RemainingAttributePoint.ToString();
        }
    }

    /// <summary>
    /// A negative cache loads the player's earth value through PlayerDataHolder using m_Uid. Once a
    /// value of 0 or more is held, later reads return the cached number. The setter also updates
    /// the earth label.
    /// </summary>
    private int EarthPoint
    {
        get
        {
            if (m_earthPoint < 0)
            {
                m_earthPoint = PlayerDataHolder.GetPlayerFromUid(m_Uid).earth;
            }

            return m_earthPoint;
        }
        set
        {
            m_earthPoint = value;
            m_Txt_Earth.text = value.ToString();
        }
    }

    /// <summary>
    /// Same lazy load and label update as EarthPoint, for water.
    /// </summary>
    private int WaterPoint
    {
        get
        {
            if (m_waterPoint < 0)
            {
                m_waterPoint = PlayerDataHolder.GetPlayerFromUid(m_Uid).water;
            }

            return m_waterPoint;
        }
        set
        {
            m_waterPoint = value;
            m_Txt_Water.text = value.ToString();
        }
    }

    /// <summary>
    /// Same lazy load and label update as EarthPoint, for fire.
    /// </summary>
    private int FirePoint
    {
        get
        {
            if (m_firePoint < 0)
            {
                m_firePoint = PlayerDataHolder.GetPlayerFromUid(m_Uid).fire;
            }

            return m_firePoint;
        }
        set
        {
            m_firePoint = value;
            m_Txt_Fire.text = value.ToString();
        }
    }

    /// <summary>
    /// Same lazy load and label update as EarthPoint, for wind.
    /// </summary>
    private int WindPoint
    {
        get
        {
            if (m_windPoint < 0)
            {
                m_windPoint = PlayerDataHolder.GetPlayerFromUid(m_Uid).wind;
            }

            return m_windPoint;
        }
        set
        {
            m_windPoint = value;
            m_Txt_Wind.text = value.ToString();
        }
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// A GameObject without a ReferenceCollector is ignored, so the panel stays unbound and
    /// unwired.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

    /// <summary>
    /// Each ReferenceMap slot is read by its fixed position, so the prefab's collector order must
    /// match these indices exactly. A mismatched slot becomes null through the as cast rather than
    /// throwing here.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Com_Character = new Com_Character();
        // Child widgets are created and bound in place from their ExportUI slots.
        m_Com_Character.InitGeneralObjects(objs[0] as ExportUI);

        m_Txt_Name = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_ChangeName = objs[2] as CustomButton;
        m_Txt_JobText = objs[3] as TMPro.TextMeshProUGUI;
        m_Btn_ChangeJob = objs[4] as CustomButton;
        m_Txt_FameText = objs[5] as TMPro.TextMeshProUGUI;
        m_Obj_HealthyState = objs[6] as GameObject;
        m_Img_HealthyState = objs[7] as Image;
        m_Txt_HealthyState = objs[8] as TMPro.TextMeshProUGUI;
        m_Obj_DiaoHun = objs[9] as GameObject;
        m_Img_DiaoHun = objs[10] as Image;
        m_Txt_DiaoHun = objs[11] as TMPro.TextMeshProUGUI;
        m_Txt_PlayerLevel = objs[12] as TMPro.TextMeshProUGUI;
        m_USld_EXPSlider = objs[13] as Slider;
        m_Txt_EXPValue = objs[14] as TMPro.TextMeshProUGUI;
        m_Com_RedBat = new Com_RedBat();
        m_Com_RedBat.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_BlueBat = new Com_BlueBat();
        m_Com_BlueBat.InitGeneralObjects(objs[16] as ExportUI);
        m_Tog_PrimaryAttr = objs[17] as CustomToggle;
        m_Tog_AmendAttr = objs[18] as CustomToggle;
        m_Tog_ProductionAttr = objs[19] as CustomToggle;
        m_Obj_PrimaryAttr = objs[20] as GameObject;
        m_Txt_AttackPower = objs[21] as TMPro.TextMeshProUGUI;
        m_Txt_Vital = objs[22] as TMPro.TextMeshProUGUI;
        m_Txt_DefencePower = objs[23] as TMPro.TextMeshProUGUI;
        m_Txt_Str = objs[24] as TMPro.TextMeshProUGUI;
        m_Txt_Agility = objs[25] as TMPro.TextMeshProUGUI;
        m_Txt_Tgh = objs[26] as TMPro.TextMeshProUGUI;
        m_Txt_Recovery = objs[27] as TMPro.TextMeshProUGUI;
        m_Txt_Dex = objs[28] as TMPro.TextMeshProUGUI;
        m_Txt_Magic = objs[29] as TMPro.TextMeshProUGUI;
        m_Txt_MagicPower = objs[30] as TMPro.TextMeshProUGUI;
        m_Obj_AmendAttr = objs[31] as GameObject;
        m_Txt_ModCritical = objs[32] as TMPro.TextMeshProUGUI;
        m_Txt_ModHitRate = objs[33] as TMPro.TextMeshProUGUI;
        m_Txt_ModCounter = objs[34] as TMPro.TextMeshProUGUI;
        m_Txt_ModAvoid = objs[35] as TMPro.TextMeshProUGUI;
        m_Txt_Drunk = objs[36] as TMPro.TextMeshProUGUI;
        m_Txt_Poison = objs[37] as TMPro.TextMeshProUGUI;
        m_Txt_Stone = objs[38] as TMPro.TextMeshProUGUI;
        m_Txt_Sleep = objs[39] as TMPro.TextMeshProUGUI;
        m_Txt_Confusion = objs[40] as TMPro.TextMeshProUGUI;
        m_Txt_Amnesia = objs[41] as TMPro.TextMeshProUGUI;
        m_Obj_ProductionAttr = objs[42] as GameObject;
        m_Txt_DuelPoint = objs[43] as TMPro.TextMeshProUGUI;
        m_Txt_Race = objs[44] as TMPro.TextMeshProUGUI;
        m_Txt_MagicStr = objs[45] as TMPro.TextMeshProUGUI;
        m_Txt_MagicResistance = objs[46] as TMPro.TextMeshProUGUI;
        m_Txt_Charm = objs[47] as TMPro.TextMeshProUGUI;
        m_Txt_ModDex = objs[48] as TMPro.TextMeshProUGUI;
        m_Txt_ModStamina = objs[49] as TMPro.TextMeshProUGUI;
        m_Txt_ModIntelligence = objs[50] as TMPro.TextMeshProUGUI;
        m_Txt_AttributeEarth = objs[51] as TMPro.TextMeshProUGUI;
        m_Sld_AttributeEarth = objs[52] as Slider;
        m_Txt_AttributeWater = objs[53] as TMPro.TextMeshProUGUI;
        m_Sld_AttributeWater = objs[54] as Slider;
        m_Txt_AttributeFire = objs[55] as TMPro.TextMeshProUGUI;
        m_Sld_AttributeFire = objs[56] as Slider;
        m_Txt_AttributeWind = objs[57] as TMPro.TextMeshProUGUI;
        m_Sld_AttributeWind = objs[58] as Slider;
        m_Btn_BP = objs[59] as CustomButton;
        m_Btn_SetPos = objs[60] as CustomButton;
        m_Obj_SetPosGroup = objs[61] as GameObject;
        m_Btn_Before = objs[62] as CustomButton;
        m_Btn_Back = objs[63] as CustomButton;
        m_Obj_BpPointWin = objs[64] as GameObject;
        m_Btn_PointBackground = objs[65] as Button;
        m_Com_Scheme1 = new Com_Scheme();
        m_Com_Scheme1.InitGeneralObjects(objs[66] as ExportUI);
        m_Com_Scheme2 = new Com_Scheme();
        m_Com_Scheme2.InitGeneralObjects(objs[67] as ExportUI);
        m_Com_Scheme3 = new Com_Scheme();
        m_Com_Scheme3.InitGeneralObjects(objs[68] as ExportUI);
        m_Com_Scheme4 = new Com_Scheme();
        m_Com_Scheme4.InitGeneralObjects(objs[69] as ExportUI);
        m_Com_Scheme5 = new Com_Scheme();
        m_Com_Scheme5.InitGeneralObjects(objs[70] as ExportUI);
        m_Com_InfoHp = new Com_BpPointInfo();
        m_Com_InfoHp.InitGeneralObjects(objs[71] as ExportUI);
        m_Com_InfoMp = new Com_BpPointInfo();
        m_Com_InfoMp.InitGeneralObjects(objs[72] as ExportUI);
        m_Com_InfoATK = new Com_BpPointInfo();
        m_Com_InfoATK.InitGeneralObjects(objs[73] as ExportUI);
        m_Com_InfoDEF = new Com_BpPointInfo();
        m_Com_InfoDEF.InitGeneralObjects(objs[74] as ExportUI);
        m_Com_InfoDEX = new Com_BpPointInfo();
        m_Com_InfoDEX.InitGeneralObjects(objs[75] as ExportUI);
        m_Com_InfoReplay = new Com_BpPointInfo();
        m_Com_InfoReplay.InitGeneralObjects(objs[76] as ExportUI);
        m_Com_InfoSpirit = new Com_BpPointInfo();
        m_Com_InfoSpirit.InitGeneralObjects(objs[77] as ExportUI);
        m_Com_AddHP = new Com_BPPoint();
        m_Com_AddHP.InitGeneralObjects(objs[78] as ExportUI);
        m_Com_AddATK = new Com_BPPoint();
        m_Com_AddATK.InitGeneralObjects(objs[79] as ExportUI);
        m_Com_AddDEF = new Com_BPPoint();
        m_Com_AddDEF.InitGeneralObjects(objs[80] as ExportUI);
        m_Com_AddDEX = new Com_BPPoint();
        m_Com_AddDEX.InitGeneralObjects(objs[81] as ExportUI);
        m_Com_AddMAGIC = new Com_BPPoint();
        m_Com_AddMAGIC.InitGeneralObjects(objs[82] as ExportUI);
        m_Txt_RemainingPoints = objs[83] as TMPro.TextMeshProUGUI;
        m_Btn_resetBpButton = objs[84] as CustomButton;
        m_Btn_ConfirmBtn = objs[85] as CustomButton;
        m_Btn_CloseBpPoint = objs[86] as CustomButton;
        m_Obj_DownWin = objs[87] as GameObject;
        m_Txt_Element = objs[88] as TMPro.TextMeshProUGUI;
        m_Com_AttributeLand = new Com_Attribute();
        m_Com_AttributeLand.InitGeneralObjects(objs[89] as ExportUI);
        m_Txt_Earth = objs[90] as TMPro.TextMeshProUGUI;
        m_USld_Earth = objs[91] as Slider;
        m_Com_AttributeWater = new Com_Attribute();
        m_Com_AttributeWater.InitGeneralObjects(objs[92] as ExportUI);
        m_Txt_Water = objs[93] as TMPro.TextMeshProUGUI;
        m_USld_Water = objs[94] as Slider;
        m_Com_AttributeFire = new Com_Attribute();
        m_Com_AttributeFire.InitGeneralObjects(objs[95] as ExportUI);
        m_Txt_Fire = objs[96] as TMPro.TextMeshProUGUI;
        m_USld_Fire = objs[97] as Slider;
        m_Com_AttributeWind = new Com_Attribute();
        m_Com_AttributeWind.InitGeneralObjects(objs[98] as ExportUI);
        m_Txt_Wind = objs[99] as TMPro.TextMeshProUGUI;
        m_USld_Wind = objs[100] as Slider;
        m_Btn_DownConfirm = objs[101] as CustomButton;
        m_Obj_ChangeJob = objs[102] as GameObject;
        m_Btn_ChangeJobBg = objs[103] as Button;
        m_Txt_Title = objs[104] as TMPro.TextMeshProUGUI;
        m_GRoll_SavedJobList = objs[105] as LoopGridScroll;
        m_Btn_Switch = objs[106] as CustomButton;
        m_Com_SwitchJob = new Com_SwitchJob();
        m_Com_SwitchJob.InitGeneralObjects(objs[107] as ExportUI);

        // Listeners are wired only after every field above is assigned, because OnInit subscribes
        // to them directly.
        OnInit();
    }

    /// <summary>
    /// OnClear comes first because it still uses the scheme list, the BP buttons and the character
    /// entity. Nulling fields before it would make those calls fail.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        collector = null;
        // Each child widget clears its own bindings before its reference is dropped.
        m_Com_Character.ClearGeneralObjects();
        m_Com_Character = null;

        m_Txt_Name = null;
        m_Btn_ChangeName = null;
        m_Txt_JobText = null;
        m_Btn_ChangeJob = null;
        m_Txt_FameText = null;
        m_Obj_HealthyState = null;
        m_Img_HealthyState = null;
        m_Txt_HealthyState = null;
        m_Obj_DiaoHun = null;
        m_Img_DiaoHun = null;
        m_Txt_DiaoHun = null;
        m_Txt_PlayerLevel = null;
        m_USld_EXPSlider = null;
        m_Txt_EXPValue = null;
        m_Com_RedBat.ClearGeneralObjects();
        m_Com_RedBat = null;
        m_Com_BlueBat.ClearGeneralObjects();
        m_Com_BlueBat = null;
        m_Tog_PrimaryAttr = null;
        m_Tog_AmendAttr = null;
        m_Tog_ProductionAttr = null;
        m_Obj_PrimaryAttr = null;
        m_Txt_AttackPower = null;
        m_Txt_Vital = null;
        m_Txt_DefencePower = null;
        m_Txt_Str = null;
        m_Txt_Agility = null;
        m_Txt_Tgh = null;
        m_Txt_Recovery = null;
        m_Txt_Dex = null;
        m_Txt_Magic = null;
        m_Txt_MagicPower = null;
        m_Obj_AmendAttr = null;
        m_Txt_ModCritical = null;
        m_Txt_ModHitRate = null;
        m_Txt_ModCounter = null;
        m_Txt_ModAvoid = null;
        m_Txt_Drunk = null;
        m_Txt_Poison = null;
        m_Txt_Stone = null;
        m_Txt_Sleep = null;
        m_Txt_Confusion = null;
        m_Txt_Amnesia = null;
        m_Obj_ProductionAttr = null;
        m_Txt_DuelPoint = null;
        m_Txt_Race = null;
        m_Txt_MagicStr = null;
        m_Txt_MagicResistance = null;
        m_Txt_Charm = null;
        m_Txt_ModDex = null;
        m_Txt_ModStamina = null;
        m_Txt_ModIntelligence = null;
        m_Txt_AttributeEarth = null;
        m_Sld_AttributeEarth = null;
        m_Txt_AttributeWater = null;
        m_Sld_AttributeWater = null;
        m_Txt_AttributeFire = null;
        m_Sld_AttributeFire = null;
        m_Txt_AttributeWind = null;
        m_Sld_AttributeWind = null;
        m_Btn_BP = null;
        m_Btn_SetPos = null;
        m_Obj_SetPosGroup = null;
        m_Btn_Before = null;
        m_Btn_Back = null;
        m_Obj_BpPointWin = null;
        m_Btn_PointBackground = null;
        m_Com_Scheme1.ClearGeneralObjects();
        m_Com_Scheme1 = null;
        m_Com_Scheme2.ClearGeneralObjects();
        m_Com_Scheme2 = null;
        m_Com_Scheme3.ClearGeneralObjects();
        m_Com_Scheme3 = null;
        m_Com_Scheme4.ClearGeneralObjects();
        m_Com_Scheme4 = null;
        m_Com_Scheme5.ClearGeneralObjects();
        m_Com_Scheme5 = null;
        m_Com_InfoHp.ClearGeneralObjects();
        m_Com_InfoHp = null;
        m_Com_InfoMp.ClearGeneralObjects();
        m_Com_InfoMp = null;
        m_Com_InfoATK.ClearGeneralObjects();
        m_Com_InfoATK = null;
        m_Com_InfoDEF.ClearGeneralObjects();
        m_Com_InfoDEF = null;
        m_Com_InfoDEX.ClearGeneralObjects();
        m_Com_InfoDEX = null;
        m_Com_InfoReplay.ClearGeneralObjects();
        m_Com_InfoReplay = null;
        m_Com_InfoSpirit.ClearGeneralObjects();
        m_Com_InfoSpirit = null;
        m_Com_AddHP.ClearGeneralObjects();
        m_Com_AddHP = null;
        m_Com_AddATK.ClearGeneralObjects();
        m_Com_AddATK = null;
        m_Com_AddDEF.ClearGeneralObjects();
        m_Com_AddDEF = null;
        m_Com_AddDEX.ClearGeneralObjects();
        m_Com_AddDEX = null;
        m_Com_AddMAGIC.ClearGeneralObjects();
        m_Com_AddMAGIC = null;
        m_Txt_RemainingPoints = null;
        m_Btn_resetBpButton = null;
        m_Btn_ConfirmBtn = null;
        m_Btn_CloseBpPoint = null;
        m_Obj_DownWin = null;
        m_Txt_Element = null;
        m_Com_AttributeLand.ClearGeneralObjects();
        m_Com_AttributeLand = null;
        m_Txt_Earth = null;
        m_USld_Earth = null;
        m_Com_AttributeWater.ClearGeneralObjects();
        m_Com_AttributeWater = null;
        m_Txt_Water = null;
        m_USld_Water = null;
        m_Com_AttributeFire.ClearGeneralObjects();
        m_Com_AttributeFire = null;
        m_Txt_Fire = null;
        m_USld_Fire = null;
        m_Com_AttributeWind.ClearGeneralObjects();
        m_Com_AttributeWind = null;
        m_Txt_Wind = null;
        m_USld_Wind = null;
        m_Btn_DownConfirm = null;
        m_Obj_ChangeJob = null;
        m_Btn_ChangeJobBg = null;
        m_Txt_Title = null;
        m_GRoll_SavedJobList = null;
        m_Btn_Switch = null;
        m_Com_SwitchJob.ClearGeneralObjects();
        m_Com_SwitchJob = null;
    }

    /// <summary>
    /// Only stores the snapshot and uid; nothing is redrawn. A later LoadPlayerDataChange with the
    /// same uid paints the panel.
    /// </summary>
    public void ShowRolePanel(PlayerData data, string uid)
    {
        m_playerData = data;
        m_Uid = uid;
    }

    /// <summary>
    /// Closes the BP window, switches to the first attribute tab and shows 10 as the remaining
    /// element count. The cached element points are left as they were.
    /// </summary>
    public void OnClickRefreshData()
    {
        m_Obj_BpPointWin.SetActive(false);
        m_Tog_PrimaryAttr.isOn = true;
        remainingAttributePoint = 10;
    }

    /// <summary>
    /// Changes for any other uid are ignored, so one panel can share a broadcast change event with
    /// other panels.
    /// </summary>
    public void LoadPlayerDataChange(string uid)
    {
        if (uid == m_playerData.Uid)
        {
            mCharacterEntity.SetPlayerData(m_playerData);
            m_Txt_JobText.text = m_playerData.JobName;
            m_Txt_PlayerLevel.text = m_playerData.level + "级";
            m_Txt_FameText.text = string.Format("{0}/{1}", m_playerData.fame, m_playerData.DailyFame);

            // A maxExp of -1 shows a full bar labelled MAX. Otherwise the ratio fills the bar, for
            // example exp 250 of maxExp 1000 gives 0.25 and the label 250/1000.
            if (m_playerData.maxExp == -1)
            {
                m_USld_EXPSlider.value = 1;
                m_Txt_EXPValue.text = "MAX";
            }
            else
            {
                m_USld_EXPSlider.value = ((float)m_playerData.exp / m_playerData.maxExp);
                m_Txt_EXPValue.text = string.Format("{0}/{1}", m_playerData.exp, m_playerData.maxExp);
            }

            m_Txt_Name.text = m_playerData.name;

            // The injury value selects both the icon and the word. SetNativeSize then resizes the
            // image to the loaded sprite.
            m_Img_HealthyState.LoadSpriteFromProject(
                Manager<PetManager>.Instance.GetHealthyStatus(m_playerData.Injury), null, false, true);
            m_Img_HealthyState.SetNativeSize();
            m_Txt_HealthyState.text = Manager<PetManager>.Instance.GetHealthyWord(m_playerData.Injury);
            // The penalty line appears only for a positive count and shows the number.
            if (m_playerData.Penalty > 0)
            {
                m_Obj_DiaoHun.gameObject.SetActive(true);
                m_Txt_DiaoHun.text = string.Format("掉魂×{0}", m_playerData.Penalty);
            }
            else
            {
                m_Obj_DiaoHun.gameObject.SetActive(false);
            }

            ShowAttribute();

            m_Txt_Race.text = Manager<PetManager>.Instance.GetTribe(m_playerData.Tribe);

            m_Txt_ModStamina.text = m_playerData.ModStamina.ToString();
            m_Txt_ModDex.text = m_playerData.ModDex.ToString();
            m_Txt_ModIntelligence.text = m_playerData.ModIntelligence.ToString();

            m_Txt_Charm.text = m_playerData.charm.ToString();
            m_Txt_DuelPoint.text = m_playerData.DuelPoint.ToString();
            m_Txt_MagicStr.text = m_playerData.magicStr.ToString();
            m_Txt_MagicResistance.text = m_playerData.magicResistance.ToString();

            m_Txt_AttackPower.text = m_playerData.AttackPower.ToString();
            // These four raw stats, and magic below, are stored in hundredths. They are shown
            // floored, so vital 2550 displays as 25.
            m_Txt_Vital.text = Math.Floor(m_playerData.vital / 100f).ToString();
            m_Txt_DefencePower.text = m_playerData.DefencePower.ToString();
            m_Txt_Str.text = Math.Floor(m_playerData.str / 100f).ToString();
            m_Txt_Agility.text = m_playerData.Agility.ToString();
            m_Txt_Tgh.text = Math.Floor(m_playerData.tgh / 100f).ToString();
            m_Txt_Recovery.text = m_playerData.Recovery.ToString();
            m_Txt_Dex.text = Math.Floor(m_playerData.dex / 100f).ToString();
            m_Txt_Magic.text = m_playerData.MagicPower.ToString();
            m_Txt_MagicPower.text = Math.Floor(m_playerData.magic / 100f).ToString();

            m_Txt_Poison.text = m_playerData.Poison.ToString();
            m_Txt_Sleep.text = m_playerData.Sleep.ToString();
            m_Txt_Stone.text = m_playerData.Stone.ToString();
            m_Txt_Drunk.text = m_playerData.Drunk.ToString();
            m_Txt_Confusion.text = m_playerData.Confusion.ToString();
            m_Txt_Amnesia.text = m_playerData.Amnesia.ToString();

            m_Txt_ModCounter.text = m_playerData.ModCounter.ToString();
            m_Txt_ModHitRate.text = m_playerData.ModHitRate.ToString();
            m_Txt_ModAvoid.text = m_playerData.ModAvoid.ToString();
            m_Txt_ModCritical.text = m_playerData.ModCritical.ToString();

            // The row label follows pos: 0 selects one caption and any other value selects the
            // other.
            if (m_playerData.pos == 0)
            {
                m_Btn_SetPos.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = "后 排";
            }
            else
            {
                m_Btn_SetPos.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = "前 排";
            }

            // Position changes close the choice group and reset the arrows to match.
            m_Obj_SetPosGroup.SetActive(false);
            m_Btn_SetPos.transform.Find("ArrowUp").gameObject.SetActive(m_Obj_SetPosGroup.activeSelf);
            m_Btn_SetPos.transform.Find("ArrowDown").gameObject.SetActive(!m_Obj_SetPosGroup.activeSelf);

            // Pending BP allocation is reset to the new data only while the window is visible. A
            // closed window is refreshed by the BP button instead.
            if (m_Obj_BpPointWin.activeSelf)
            {
                RefreshPlayerPoint();
                RefreshScheme();
            }

            // The hp and mp bars take current and maximum values.
            m_Com_RedBat.SetData(m_playerData.hp, m_playerData.maxHp);
            m_Com_BlueBat.SetData(m_playerData.mp, m_playerData.maxMp);
        }
    }

    /// <summary>
    /// Wires the ten add and cut buttons. The onClick and onClickStay delegates on each button call
    /// BpAddPoint with the same arguments.
    /// </summary>
    private void SetBpPointCallBack()
    {
        m_Com_AddHP.addBtn.onClick = (go) =>
        {
            BpAddPoint("HP", "add");
        };
        m_Com_AddHP.addBtn.onClickStay = (go) =>
        {
            BpAddPoint("HP", "add");
        };
        m_Com_AddHP.cutBtn.onClick = (go) =>
        {
            BpAddPoint("HP", "cut");
        };
        m_Com_AddHP.cutBtn.onClickStay = (go) =>
        {
            BpAddPoint("HP", "cut");
        };
        m_Com_AddATK.addBtn.onClick = (go) =>
        {
            BpAddPoint("ATK", "add");
        };
        m_Com_AddATK.addBtn.onClickStay = (go) =>
        {
            BpAddPoint("ATK", "add");
        };
        m_Com_AddATK.cutBtn.onClick = (go) =>
        {
            BpAddPoint("ATK", "cut");
        };
        m_Com_AddATK.cutBtn.onClickStay = (go) =>
        {
            BpAddPoint("ATK", "cut");
        };
        m_Com_AddDEF.addBtn.onClick = (go) =>
        {
            BpAddPoint("DEF", "add");
        };
        m_Com_AddDEF.addBtn.onClickStay = (go) =>
        {
            BpAddPoint("DEF", "add");
        };
        m_Com_AddDEF.cutBtn.onClick = (go) =>
        {
            BpAddPoint("DEF", "cut");
        };
        m_Com_AddDEF.cutBtn.onClickStay = (go) =>
        {
            BpAddPoint("DEF", "cut");
        };
        m_Com_AddDEX.addBtn.onClick = (go) =>
        {
            BpAddPoint("DEX", "add");
        };
        m_Com_AddDEX.addBtn.onClickStay = (go) =>
        {
            BpAddPoint("DEX", "add");
        };
        m_Com_AddDEX.cutBtn.onClick = (go) =>
        {
            BpAddPoint("DEX", "cut");
        };
        m_Com_AddDEX.cutBtn.onClickStay = (go) =>
        {
            BpAddPoint("DEX", "cut");
        };
        m_Com_AddMAGIC.addBtn.onClick = (go) =>
        {
            BpAddPoint("MAGIC", "add");
        };
        m_Com_AddMAGIC.addBtn.onClickStay = (go) =>
        {
            BpAddPoint("MAGIC", "add");
        };
        m_Com_AddMAGIC.cutBtn.onClick = (go) =>
        {
            BpAddPoint("MAGIC", "cut");
        };
        m_Com_AddMAGIC.cutBtn.onClickStay = (go) =>
        {
            BpAddPoint("MAGIC", "cut");
        };
    }

    /// <summary>
    /// Highlights the button whose 1-based number equals bpUse and clears the rest. A bpUse outside
    /// 1 to 5 leaves none highlighted.
    /// </summary>
    private void RefreshScheme()
    {
        for (int i = 0; i < m_btnPage.Count; i++)
        {
            if (m_playerData.bpUse == i + 1)
            {
                m_btnPage[i].SetHighLight(true);
            }
            else
            {
                m_btnPage[i].SetHighLight(false);
            }
        }
    }

    /// <summary>
    /// All four element labels are hidden first, so an element that dropped to zero since the last
    /// call disappears.
    /// </summary>
    private void ShowAttribute()
    {
        m_Txt_AttributeEarth.gameObject.SetActive(false);
        m_Txt_AttributeWater.gameObject.SetActive(false);
        m_Txt_AttributeFire.gameObject.SetActive(false);
        m_Txt_AttributeWind.gameObject.SetActive(false);
        if (m_playerData.earth > 0)
        {
            m_Txt_AttributeEarth.gameObject.SetActive(true);
            // Element values are out of 10 in player data, but the panel sliders use a 0-1 range.
            // Zero elements stay hidden and keep their previous slider value.
            m_Sld_AttributeEarth.value = m_playerData.earth / 10f;
        }

        if (m_playerData.water > 0)
        {
            m_Txt_AttributeWater.gameObject.SetActive(true);
            m_Sld_AttributeWater.value = m_playerData.water / 10f;
        }

        if (m_playerData.fire > 0)
        {
            m_Txt_AttributeFire.gameObject.SetActive(true);
            m_Sld_AttributeFire.value = m_playerData.fire / 10f;
        }

        if (m_playerData.wind > 0)
        {
            m_Txt_AttributeWind.gameObject.SetActive(true);
            m_Sld_AttributeWind.value = m_playerData.wind / 10f;
        }
    }


    #region 加减点BP点

    /// <summary>
    /// 刷新点
    /// </summary>
    private void RefreshPlayerPoint()
    {
        // The info rows start from the player's current totals with no delta, and the allocation
        // widgets start from the raw stats with nothing added.
        m_Txt_RemainingPoints.text = m_playerData.pointvalue.ToString();
        m_Com_InfoHp.SetValue(m_playerData.maxHp, 0);
        m_Com_InfoMp.SetValue(m_playerData.maxMp, 0);
        m_Com_InfoATK.SetValue(m_playerData.AttackPower, 0);
        m_Com_InfoDEF.SetValue(m_playerData.DefencePower, 0);
        m_Com_InfoDEX.SetValue(m_playerData.Agility, 0);
        m_Com_InfoReplay.SetValue(m_playerData.Recovery, 0);
        m_Com_InfoSpirit.SetValue(m_playerData.MagicPower, 0);


        pointValue = m_playerData.pointvalue;
        HPNmu = 0;
        ATKNum = 0;
        DEFNum = 0;
        DEXNum = 0;
        magicNum = 0;
        m_Com_AddHP.SetValueText(m_playerData.vital, 0);
        m_Com_AddATK.SetValueText(m_playerData.str, 0);
        m_Com_AddDEF.SetValueText(m_playerData.tgh, 0);
        m_Com_AddDEX.SetValueText(m_playerData.dex, 0);
        m_Com_AddMAGIC.SetValueText(m_playerData.magic, 0);
    }

    /// <summary>
    /// BP点增减点
    /// </summary>
    private void BpAddPoint(string rIndex, string rType)
    {
        // Cap used for each stat: half of the raw stats plus the unspent points, each point being
        // worth 100 raw. Example: vital 2000, str 1000, others 0, pointvalue 10 gives (3000 +
        // 1000) / 2 = 2000.
        int totalatt = (int)Math.Floor(
            (m_playerData.vital + m_playerData.str + m_playerData.tgh + m_playerData.dex + m_playerData.magic +
             (m_playerData.pointvalue * 100)) / 2f);

        // An add is accepted only while the pending total stays within the player's pointvalue.
        // With pointvalue 3 and three points already pending, a fourth add does nothing.
        if (rType == "add" && HPNmu + ATKNum + DEFNum + DEXNum + magicNum + 1 <= m_playerData.pointvalue)
        {
            switch (rIndex)
            {
                case "HP":
                    // A stat may not go above the cap after the add. With the cap of 2000 and
                    // vital 2000, one HP point would give 2100 and is refused, while one ATK point
                    // on str 1000 gives 1100 and is accepted.
                    if ((HPNmu + 1) * 100 + m_playerData.vital <= totalatt)
                    {
                        HPNmu++;
                        pointValue--;
                        m_Com_AddHP.SetValueText(m_playerData.vital, HPNmu);
                        updateBpValue();
                    }

                    break;
                case "ATK":
                    if ((ATKNum + 1) * 100 + m_playerData.str <= totalatt)
                    {
                        ATKNum++;
                        pointValue--;
                        m_Com_AddATK.SetValueText(m_playerData.str, ATKNum);
                        updateBpValue();
                    }

                    break;
                case "DEF":
                    if ((DEFNum + 1) * 100 + m_playerData.tgh <= totalatt)
                    {
                        DEFNum++;
                        pointValue--;
                        m_Com_AddDEF.SetValueText(m_playerData.tgh, DEFNum);
                        updateBpValue();
                    }

                    break;
                case "DEX":
                    if ((DEXNum + 1) * 100 + m_playerData.dex <= totalatt)
                    {
                        DEXNum++;
                        pointValue--;
                        m_Com_AddDEX.SetValueText(m_playerData.dex, DEXNum);
                        updateBpValue();
                    }

                    break;
                case "MAGIC":
                    if ((magicNum + 1) * 100 + m_playerData.magic <= totalatt)
                    {
                        magicNum++;
                        pointValue--;
                        m_Com_AddMAGIC.SetValueText(m_playerData.magic, magicNum);
                        updateBpValue();
                    }

                    break;
            }
        }

        // A cut is accepted only while that stat has a pending point, so counts never go negative
        // and pointValue never rises above pointvalue.
        if (rType == "cut")
        {
            switch (rIndex)
            {
                case "HP":
                    if (HPNmu - 1 >= 0)
                    {
                        HPNmu--;
                        pointValue++;
                        m_Com_AddHP.SetValueText(m_playerData.vital, HPNmu);
                        updateBpValue();
                    }

                    break;

                case "ATK":
                    if (ATKNum - 1 >= 0)
                    {
                        ATKNum--;
                        pointValue++;
                        m_Com_AddATK.SetValueText(m_playerData.str, ATKNum);
                        updateBpValue();
                    }

                    break;
                case "DEF":
                    if (DEFNum - 1 >= 0)
                    {
                        DEFNum--;
                        pointValue++;
                        m_Com_AddDEF.SetValueText(m_playerData.tgh, DEFNum);
                        updateBpValue();
                    }

                    break;
                case "DEX":
                    if (DEXNum - 1 >= 0)
                    {
                        DEXNum--;
                        pointValue++;
                        m_Com_AddDEX.SetValueText(m_playerData.dex, DEXNum);
                        updateBpValue();
                    }

                    break;
                case "MAGIC":
                    if (magicNum - 1 >= 0)
                    {
                        magicNum--;
                        pointValue++;
                        m_Com_AddMAGIC.SetValueText(m_playerData.magic, magicNum);
                        updateBpValue();
                    }

                    break;
            }
        }

        // The label is rewritten even when nothing changed, for example an add refused at the cap.
        m_Txt_RemainingPoints.text = pointValue.ToString();
    }

    /// <summary>
    /// Derives seven figures from the stored raw stats, derives them again with 100 raw per pending
    /// point, and shows each base with its difference. The two formulas in each pair must stay
    /// identical or the preview shows a false delta.
    /// </summary>
    private void updateBpValue()
    {
        // Example: vital 1000 and all else 0 gives floor(8000 * 0.01 + 20) = 100. With one HP
        // point pending, newVital is 1100, giving 108, so the row shows a gain of 8.
        int HP = (int)Math.Floor(
            (m_playerData.vital * 8 + m_playerData.str * 2 + m_playerData.tgh * 3 + m_playerData.dex * 3 +
             m_playerData.magic) * 0.01 + 20);

        int BP = (int)Math.Floor(
            (m_playerData.vital + m_playerData.str * 2 + m_playerData.tgh * 2 + m_playerData.dex * 2 +
             m_playerData.magic * 10) * 0.01 + 20);

        int Attack = (int)Math.Floor(
            (m_playerData.vital * 0.1 + m_playerData.str * 2 + m_playerData.tgh * 0.2 + m_playerData.dex * 0.2 +
             m_playerData.magic * 0.1) * 0.01 + 20);

        int Def = (int)Math.Floor(
            (m_playerData.vital * 0.1 + m_playerData.str * 0.2 + m_playerData.tgh * 2 + m_playerData.dex * 0.2 +
             m_playerData.magic * 0.1) * 0.01 + 20);

        int Dex = (int)Math.Floor(
            (m_playerData.vital * 0.1 + m_playerData.str * 0.2 + m_playerData.tgh * 0.2 + m_playerData.dex * 2 +
             m_playerData.magic * 0.1) * 0.01 + 20);

        // These two formulas use 100 as the base and negative weights, so some pending points
        // lower the figure and the shown delta can be negative.
        int Magic = (int)Math.Floor(
            (m_playerData.vital * -0.3 + m_playerData.str * -0.1 + m_playerData.tgh * 0.2 + m_playerData.dex * -0.1 +
             m_playerData.magic * 0.8) * 0.01 + 100);

        int Mh = (int)Math.Floor(
            (m_playerData.vital * 0.8 + m_playerData.str * -0.1 + m_playerData.tgh * -0.1 + m_playerData.dex * 0.2 +
             m_playerData.magic * -0.3) * 0.01 + 100);

        // Pending points count 100 raw each, the same scale BpAddPoint uses for its cap check.
        int newVital = (HPNmu) * 100 + m_playerData.vital;
        int newStr = (ATKNum) * 100 + m_playerData.str;
        int newTgh = (DEFNum) * 100 + m_playerData.tgh;
        int newDex = (DEXNum) * 100 + m_playerData.dex;
        int newMagic = (magicNum) * 100 + m_playerData.magic;

        int newHP = (int)Math.Floor(
            (newVital * 8 + newStr * 2 + newTgh * 3 + newDex * 3 +
             newMagic) * 0.01 + 20) - HP;

        int newBP = (int)Math.Floor(
            (newVital + newStr * 2 + newTgh * 2 + newDex * 2 +
             newMagic * 10) * 0.01 + 20) - BP;

        int newAttack = (int)Math.Floor(
            (newVital * 0.1 + newStr * 2 + newTgh * 0.2 + newDex * 0.2 +
             newMagic * 0.1) * 0.01 + 20) - Attack;

        int newDef = (int)Math.Floor(
            (newVital * 0.1 + newStr * 0.2 + newTgh * 2 + newDex * 0.2 +
             newMagic * 0.1) * 0.01 + 20) - Def;

        int newDex2 = (int)Math.Floor(
            (newVital * 0.1 + newStr * 0.2 + newTgh * 0.2 + newDex * 2 +
             newMagic * 0.1) * 0.01 + 20) - Dex;

        int newMagic2 = (int)Math.Floor(
            (newVital * -0.3 + newStr * -0.1 + newTgh * 0.2 + newDex * -0.1 +
             newMagic * 0.8) * 0.01 + 100) - Magic;

        int newMh = (int)Math.Floor(
            (newVital * 0.8 + newStr * -0.1 + newTgh * -0.1 + newDex * 0.2 +
             newMagic * -0.3) * 0.01 + 100) - Mh;


        // The second info row receives the value named BP, the Replay row gets Mh, and the Spirit
        // row gets Magic.
        m_Com_InfoHp.SetValue(HP, newHP);
        m_Com_InfoMp.SetValue(BP, newBP);
        m_Com_InfoATK.SetValue(Attack, newAttack);
        m_Com_InfoDEF.SetValue(Def, newDef);
        m_Com_InfoDEX.SetValue(Dex, newDex2);
        m_Com_InfoReplay.SetValue(Mh, newMh);
        m_Com_InfoSpirit.SetValue(Magic, newMagic2);
    }

    #endregion

    #region 属性点分配

    /// <summary>
    /// The slider value is truncated to whole points. Earth and fire exclude each other, as do
    /// water and wind: moving one while its opposite is above zero snaps it back to 0. Otherwise
    /// the first neighbour whose sum with the new value passes 10 is cut down to 10 minus the new
    /// value. Setting a slider's value raises its onValueChanged when the value changes, so those
    /// corrections re-enter this method for the adjusted slider.
    /// </summary>
    private void OnChangeProperty1SliderValue(float arg0, int type)
    {
        int newPoint = (int)arg0;
        switch (type)
        {
            case 0:
            {
                // Example: fire at 2 forces earth to 0. With fire 0 and water 9, earth dragged to
                // 3 gives 12 above 10, so water becomes 7. Only the first matching neighbour is
                // trimmed in each call.
                if (FirePoint > 0)
                {
                    newPoint = 0;
                }
                else if (WaterPoint + newPoint > 10)
                {
                    m_USld_Water.value = WaterPoint = 10 - newPoint;
                }
                else if (WindPoint + newPoint > 10)
                {
                    m_USld_Wind.value = WindPoint = 10 - newPoint;
                }

                break;
            }
            case 1:
            {
                if (WindPoint > 0)
                {
                    newPoint = 0;
                }
                else if (EarthPoint + newPoint > 10)
                {
                    m_USld_Earth.value = EarthPoint = 10 - newPoint;
                }
                else if (FirePoint + newPoint > 10)
                {
                    m_USld_Fire.value = FirePoint = 10 - newPoint;
                }

                break;
            }
            case 2:
            {
                if (EarthPoint > 0)
                {
                    newPoint = 0;
                }
                else if (WaterPoint + newPoint > 10)
                {
                    m_USld_Water.value = WaterPoint = 10 - newPoint;
                }
                else if (WindPoint + newPoint > 10)
                {
                    m_USld_Wind.value = WindPoint = 10 - newPoint;
                }

                break;
            }
            case 3:
            {
                if (WaterPoint > 0)
                {
                    newPoint = 0;
                }
                else if (FirePoint + newPoint > 10)
                {
                    m_USld_Fire.value = FirePoint = 10 - newPoint;
                }
                else if (EarthPoint + newPoint > 10)
                {
                    m_USld_Earth.value = EarthPoint = 10 - newPoint;
                }

                break;
            }
        }

        // Stores the final value and writes it back to the slider. When the value was forced to 0
        // this moves the handle back, which re-enters the method once with 0.
        switch (type)
        {
            case 0:
                EarthPoint = newPoint;
                m_USld_Earth.value = newPoint;
                break;
            case 1:
                WaterPoint = newPoint;
                m_USld_Water.value = newPoint;
                break;
            case 2:
                FirePoint = newPoint;
                m_USld_Fire.value = newPoint;
                break;
            case 3:
                WindPoint = newPoint;
                m_USld_Wind.value = newPoint;
                break;
        }


        // Recomputed from all four cached points after every move. Example: earth 3, water 7
        // leaves 0 and allows confirm. Earth 3, water 5 leaves 2 and blocks it.
        remainingAttributePoint = 10 - (EarthPoint + WaterPoint + FirePoint + WindPoint);
    }

    #endregion

    #region Red Point

    public void RefreshRedPoint(Proto_SC_RedPoint info)
    {
        // Only player-type red points are read, and only subtype 1 dots drive the dot on the BP
        // button. If several subtype 1 dots arrive, the last one decides.
        if (info.Type == PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_PLAYER)
        {
            for (int j = 0; j < info.Dots.Count; j++)
            {
                if (info.Dots[j].Subtype == 1) //方案
                {
                    m_Btn_BP.transform.Find("dot").gameObject.SetActive(info.Dots[j].Status);
                }
            }
        }
    }

    #endregion

    #region 切换职业

    private void OnClickChangeJob()
    {
        // Passes -1 as the job id.
        Manager<RoleManager>.Instance.SendChangeJob("请求数据", m_Uid, -1);
    }

    private void OnClickSwitchJob()
    {
        // Nothing is sent until a job is picked. After sending, the selection is cleared and the
        // window hidden, so the next open starts fresh.
        if (nowSelectJob == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择要切换的职业", false);
            return;
        }
        Manager<RoleManager>.Instance.SendChangeJob("职业切换", m_Uid, nowSelectJob);
        nowSelectJob = -1;
        m_Obj_ChangeJob.gameObject.SetActive(false);
    }

    private void OnJobListCallback(int index, GameObject obj)
    {
        Com_SwitchJob com = null;
        // The hash code of the cell object is the cache key. A cell seen before keeps its wrapper,
        // and a new one is bound once and stored.
        int objHash = obj.GetHashCode();
        if (switchJobBtnDict.ContainsKey(objHash))
        {
            com = switchJobBtnDict[objHash];
        }
        else
        {
            com = new Com_SwitchJob();
            com.InitGeneralObjects(obj);
            switchJobBtnDict.Add(objHash, com);
        }

        // Each cell gets the whole sorted list and its own index. The click callback reports a job
        // id and that index back to OnClickJobBtn.
        com.SetData(m_Uid, index, jobList, m_SchemeId, OnClickJobBtn);

        com.ShowSelected(index == m_Index);
    }

    public void ShowJobList(Proto_SC_JobSwitch info)
    {
        // Sorted by Sort so cell index i matches jobList[i] in every cell.
        jobList = info.JobList.OrderBy(x => x.Sort).ToList();
        // A selection made earlier in this window is kept. Only an empty selection takes the
        // reply's Id.
        if (nowSelectJob == -1)
        {
            nowSelectJob = info.Id;
        }

        m_SchemeId = info.Id;

        // One cell more than the saved jobs, unless MaxCount is already reached. Example: 3 jobs
        // with MaxCount 5 gives 4 cells, while 5 jobs with MaxCount 5 gives 5, and 3 jobs with
        // MaxCount 2 gives 2.
        int loopCount = jobList.Count + 1;
        if (info.MaxCount <= jobList.Count)
        {
            loopCount = info.MaxCount;
        }

        m_GRoll_SavedJobList.Load(loopCount, 0);
        m_Txt_Title.text = string.Format("切换职业({0}/{1})", jobList.Count, info.MaxCount);
        // The first reply opens the window. A later reply while it is open refreshes the cells
        // that are already showing.
        if (!m_Obj_ChangeJob.activeSelf)
        {
            m_Obj_ChangeJob.SetActive(true);
        }
        else
        {
            m_GRoll_SavedJobList.Refresh();
        }
    }

    /// <summary>
    /// Records both the job id to send and the cell to highlight, then redraws the cells so the
    /// highlight moves.
    /// </summary>
    private void OnClickJobBtn(int schemeId, int index)
    {
        nowSelectJob = schemeId;
        m_Index = index;
        m_GRoll_SavedJobList.Refresh();
    }

    /// <summary>
    /// Closing resets both the highlight and the selection, so the next open starts with the first
    /// cell highlighted and nothing selected.
    /// </summary>
    private void CloseChangeJob()
    {
        m_Obj_ChangeJob.SetActive(false);
        m_Index = 0;
        nowSelectJob = -1;
    }

    #endregion

    /// <summary>
    /// The list must hold at least one entry per scheme button. An empty entry is replaced in the
    /// caller's list by a default numbered name, so scheme 2 with no name gets the default name for
    /// 2. The window becomes visible only after all five names are set.
    /// </summary>
    public void OpenBpWin(List<string> name)
    {
        for (int i = 0; i < m_btnPage.Count; i++)
        {
            if (name[i] == string.Empty)
            {
                name[i] = string.Format("方案{0}", (i + 1));
            }

            m_btnPage[i].SetName(name[i], i + 1, m_Uid);
        }

        m_Obj_BpPointWin.SetActive(true);
    }

    /// <summary>
    /// Same defaulting as OpenBpWin, but it only renames the buttons and leaves the window's
    /// visibility unchanged.
    /// </summary>
    public void RefreshBPName(List<string> name)
    {
        for (int i = 0; i < m_btnPage.Count; i++)
        {
            if (name[i] == string.Empty)
            {
                name[i] = string.Format("方案{0}", (i + 1));
            }

            m_btnPage[i].ReshreshName(name[i]);
        }
    }
}
