/*
 * Displays a browsable pet book whose content arrives in three server replies, all routed through
 * PetManager's event into RefreshUi and told apart by the reply's Type string. The first reply
 * lists categories and builds one expandable button per category; the panel then clicks the first
 * one itself, which requests that category's pets. The second reply fills a container of pet
 * heads, which is moved within the scroll content to sit right below the expanded category, then
 * clicks the first head, which requests its details. The third reply fills the name, element,
 * stat, resistance, price, sprite and capture-location widgets and sets the character display.
 * Open(info) must supply the first reply, and OnDestroy undoes the buttons, character entity and
 * event subscription that OnShow and RefreshUi create.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Hotfix.Core;

public class PetBookPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petbookpanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public ScrollRect m_URollv_PetTypeList;
    public GameObject m_Obj_Content;
    public Com_PetHead m_Com_PetHead;
    public Com_DropDownButton m_Com_PageButton;
    public TextMeshProUGUI m_Txt_PetName;
    public CustomButton m_Btn_Tip;
    public Image m_Img_petFlg;
    public Image m_Img_petType;
    public Image m_Img_Status;
    public Com_Attribute m_Com_AttributeLand;
    public Com_Attribute m_Com_AttributeWater;
    public Com_Attribute m_Com_AttributeFire;
    public Com_Attribute m_Com_AttributeWind;
    public Com_Race m_Com_Race;
    public Com_PetAnimator m_Com_PetAnimator;
    public TextMeshProUGUI m_Txt_GetDescribe;
    public Com_Money m_Com_MoneyGold;
    public Com_Money m_Com_MoneyCrystal;
    public TextMeshProUGUI m_Txt_PetDescribe;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public TextMeshProUGUI m_Txt_All;
    public TextMeshProUGUI m_Txt_physical;
    public TextMeshProUGUI m_Txt_Strength;
    public TextMeshProUGUI m_Txt_Intensity;
    public TextMeshProUGUI m_Txt_Speed;
    public TextMeshProUGUI m_Txt_Magic;
    public TextMeshProUGUI m_Txt_Fatal;
    public TextMeshProUGUI m_Txt_Counterattack;
    public TextMeshProUGUI m_Txt_Hit;
    public TextMeshProUGUI m_Txt_Dodge;
    public TextMeshProUGUI m_Txt_Skill;
    public TextMeshProUGUI m_Txt_RefreshPrice;
    public TextMeshProUGUI m_Txt_Poisoning;
    public TextMeshProUGUI m_Txt_Unconscious;
    public TextMeshProUGUI m_Txt_Petrification;
    public TextMeshProUGUI m_Txt_Drunk;
    public TextMeshProUGUI m_Txt_Chaos;
    public TextMeshProUGUI m_Txt_Forget;
    public CustomButton m_Btn_Go;
    public GameObject m_Obj_Tips;
    public GameObject m_Obj_Default;
    public Com_Currency m_Currency;
    /// <summary>
    /// -1 means no category is expanded; otherwise it is the key in petTypeBtnDict of the expanded
    /// category, which is also its position in petTypeInfo.
    /// </summary>
    private int selectTypeIndex = -1;
    /// <summary>
    /// Category buttons keyed by position in the latest category list; entries are created on
    /// demand, reused across replies, and not removed until OnDestroy.
    /// </summary>
    private Dictionary<int, Com_DropDownButton> petTypeBtnDict;
    /// <summary>
    /// -1 means no pet head is highlighted. It is reset on each category click so that the
    /// automatic click on the first head passes the change check and sends a request.
    /// </summary>
    private int selectPetHeadIndex = -1;
    /// <summary>
    /// Pet head buttons keyed by position and reused like petTypeBtnDict; each button's click
    /// listener is bound once, when the button is created.
    /// </summary>
    private Dictionary<int, Com_PetHead> petHeadBtnDict;
    private int typeId = -1;
    private List<Proto_PetBookType> petTypeInfo;
    private List<Proto_PetBookList> petHeadInfo;
    /// <summary>
    /// Capture location from the latest detail reply; it is set only when that reply carries Info,
    /// which is also the only case where the go button can be visible.
    /// </summary>
    private MapPoint catchPetPoint;
    /// <summary>
    /// Handle returned when OnShow subscribes to PetManager's event, kept so OnDestroy can remove
    /// exactly that subscription.
    /// </summary>
    private MEventHandle m_EventHandle;
    /// <summary>
    /// Created on each show from the pet animator component and destroyed in OnDestroy; each detail
    /// reply passes it the pet's animation id.
    /// </summary>
    private UICharacterEntity mCharacterEntity;


    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Forwards the object's ReferenceCollector; if the object has none, nothing is assigned and
    /// every field keeps its value.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Binds fields by position in the collector's ReferenceMap, so slots 0 through 50 must stay in
    /// this order; a slot holding the wrong type yields null through the as casts. Composite
    /// widgets are wrapped in new component objects, which bind their own children from the
    /// ExportUI in their slot.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {

        this.collector = collector;
        var objects = collector.ReferenceMap;
        m_Btn_Background = objects[0] as Button;
        m_Txt_Title = objects[1] as TextMeshProUGUI;
        m_URollv_PetTypeList = objects[2] as ScrollRect;
        m_Obj_Content = objects[3] as GameObject;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(objects[4] as ExportUI);
        m_Com_PageButton = new Com_DropDownButton();
        m_Com_PageButton.InitGeneralObjects(objects[5] as ExportUI);
        m_Txt_PetName = objects[6] as TextMeshProUGUI;
        m_Btn_Tip = objects[7] as CustomButton;
        m_Img_petFlg = objects[8] as Image;
        m_Img_petType = objects[9] as Image;
        m_Img_Status = objects[10] as Image;
        m_Com_AttributeLand = new Com_Attribute();
        m_Com_AttributeLand.InitGeneralObjects(objects[11] as ExportUI);
        m_Com_AttributeWater = new Com_Attribute();
        m_Com_AttributeWater.InitGeneralObjects(objects[12] as ExportUI);
        m_Com_AttributeFire = new Com_Attribute();
        m_Com_AttributeFire.InitGeneralObjects(objects[13] as ExportUI);
        m_Com_AttributeWind = new Com_Attribute();
        m_Com_AttributeWind.InitGeneralObjects(objects[14] as ExportUI);
        m_Com_Race = new Com_Race();
        m_Com_Race.InitGeneralObjects(objects[15] as ExportUI);
        m_Com_PetAnimator = new Com_PetAnimator();
        m_Com_PetAnimator.InitGeneralObjects(objects[16] as ExportUI);
        m_Txt_GetDescribe = objects[17] as TextMeshProUGUI;
        m_Com_MoneyGold = new Com_Money();
        m_Com_MoneyGold.InitGeneralObjects(objects[18] as ExportUI);
        m_Com_MoneyCrystal = new Com_Money();
        m_Com_MoneyCrystal.InitGeneralObjects(objects[19] as ExportUI);
        m_Txt_PetDescribe = objects[20] as TextMeshProUGUI;
        m_Btn_Close = objects[21] as CustomButton;
        m_Obj_TabList = objects[22] as GameObject;
        m_Tog_Tab_1 = objects[23] as CustomToggle;
        m_Tog_Tab_2 = objects[24] as CustomToggle;
        m_Tog_Tab_3 = objects[25] as CustomToggle;
        m_Tog_Tab_4 = objects[26] as CustomToggle;
        m_Tog_Tab_5 = objects[27] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objects[28] as ExportUI);
        m_Txt_All = objects[29] as TextMeshProUGUI;
        m_Txt_physical = objects[30] as TextMeshProUGUI;
        m_Txt_Strength = objects[31] as TextMeshProUGUI;
        m_Txt_Intensity = objects[32] as TextMeshProUGUI;
        m_Txt_Speed = objects[33] as TextMeshProUGUI;
        m_Txt_Magic = objects[34] as TextMeshProUGUI;
        m_Txt_Fatal = objects[35] as TextMeshProUGUI;
        m_Txt_Counterattack = objects[36] as TextMeshProUGUI;
        m_Txt_Hit = objects[37] as TextMeshProUGUI;
        m_Txt_Dodge = objects[38] as TextMeshProUGUI;
        m_Txt_Skill = objects[39] as TextMeshProUGUI;
        m_Txt_RefreshPrice = objects[40] as TextMeshProUGUI;
        m_Txt_Poisoning = objects[41] as TextMeshProUGUI;
        m_Txt_Unconscious = objects[42] as TextMeshProUGUI;
        m_Txt_Petrification = objects[43] as TextMeshProUGUI;
        m_Txt_Drunk = objects[44] as TextMeshProUGUI;
        m_Txt_Chaos = objects[45] as TextMeshProUGUI;
        m_Txt_Forget = objects[46] as TextMeshProUGUI;
        m_Btn_Go = objects[47] as CustomButton;
        m_Obj_Tips = objects[48] as GameObject;
        m_Obj_Default = objects[49] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objects[50] as ExportUI);
    }

    /// <summary>
    /// Counterpart of InitGeneralObjects: each composite component releases its own references
    /// before its field is nulled, so this must run only after InitGeneralObjects has created those
    /// components.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_URollv_PetTypeList = null;
        m_Obj_Content = null;

        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;

        m_Com_PageButton.ClearGeneralObjects();
        m_Com_PageButton = null;
        m_Txt_PetName = null;
        m_Btn_Tip = null;
        m_Img_petFlg = null;
        m_Img_petType = null;
        m_Img_Status = null;

        m_Com_AttributeLand.ClearGeneralObjects();
        m_Com_AttributeLand = null;

        m_Com_AttributeWater.ClearGeneralObjects();
        m_Com_AttributeWater = null;

        m_Com_AttributeFire.ClearGeneralObjects();
        m_Com_AttributeFire = null;

        m_Com_AttributeWind.ClearGeneralObjects();
        m_Com_AttributeWind = null;

        m_Com_Race.ClearGeneralObjects();
        m_Com_Race = null;

        m_Com_PetAnimator.ClearGeneralObjects();
        m_Com_PetAnimator = null;
        m_Txt_GetDescribe = null;

        m_Com_MoneyGold.ClearGeneralObjects();
        m_Com_MoneyGold = null;

        m_Com_MoneyCrystal.ClearGeneralObjects();
        m_Com_MoneyCrystal = null;
        m_Txt_PetDescribe = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;

        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Txt_All = null;
        m_Txt_physical = null;
        m_Txt_Strength = null;
        m_Txt_Intensity = null;
        m_Txt_Speed = null;
        m_Txt_Magic = null;
        m_Txt_Fatal = null;
        m_Txt_Counterattack = null;
        m_Txt_Hit = null;
        m_Txt_Dodge = null;
        m_Txt_Skill = null;
        m_Txt_RefreshPrice = null;
        m_Txt_Poisoning = null;
        m_Txt_Unconscious = null;
        m_Txt_Petrification = null;
        m_Txt_Drunk = null;
        m_Txt_Chaos = null;
        m_Txt_Forget = null;
        m_Btn_Go = null;
        m_Obj_Tips = null;
        m_Obj_Default = null;

        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }

    public PetBookPanel() : base(EUILayer.BottomLayer, EUIRepelType.AllButton, EUIRepelType.UIPanel | EUIRepelType.All, EUIAnimatorType.None)
    {
        this.customRepelGroupId = 511;
    }

    /// <summary>
    /// Id taken from each reply and echoed back in every SendPetBook request this panel makes.
    /// </summary>
    private string m_Uid;
    private Proto_SC_PetBook m_Info;
    /// <summary>
    /// OnShow renders m_Info, so the category reply is stored before the base Open runs.
    /// </summary>
    public void Open(Proto_SC_PetBook info)
    {
        m_Info = info;
        Open();
    }

    /// <summary>
    /// The dictionaries are recreated on each show because OnDestroy nulls them; the character
    /// entity is created here so it exists before any detail reply uses it.
    /// </summary>
    protected override void OnShow()
    {
        mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());

        // The background and the close button both close the panel directly, without collapsing
        // the expanded category as OnClickClose does.
        m_Btn_Background.onClick.AddListener(Close);

        m_Btn_Close.onClick.AddListener(Close);

        petTypeBtnDict = new Dictionary<int, Com_DropDownButton>();

        petHeadBtnDict = new Dictionary<int, Com_PetHead>();

        m_Btn_Go.onClick.AddListener(() =>
        {
            // Collapses the expanded category and closes the panel before the walk starts;
            // MoveTo's returned time is then passed to both navigation displays.
            OnClickClose();
            // Walks to the selected pet's catch point.
            int time = Manager<PlayerManager>.Instance.playerEntity.MoveTo(catchPetPoint);
            Manager<PlayerManager>.Instance.ShowMapNavgate(time);
            Manager<PlayerManager>.Instance.ShowAutoPathFindPanel(time);
        });
        //添加事件
        m_EventHandle = Manager<PetManager>.Instance.OnEvent.Add(OnEvent);

        m_Btn_Tip.onClick.AddListener(() =>
        {
            m_Obj_Tips.gameObject.SetActive(true);
        });
        RefreshUi(m_Info);
    }

    /// <summary>
    /// Clears each cloned button's component bindings, drops both dictionaries and removes the
    /// event subscription, so later BOOK events no longer reach this panel.
    /// </summary>
    protected override void OnDestroy()
    {
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
        foreach (var kv in petTypeBtnDict)
        {
            kv.Value.ClearGeneralObjects();
        }
        petTypeBtnDict.Clear();
        petTypeBtnDict = null;

        foreach (var kv in petHeadBtnDict)
        {
            kv.Value.ClearGeneralObjects();
        }
        petHeadBtnDict.Clear();
        petHeadBtnDict = null;
        Manager<PetManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;

        // Reset so the next show starts with nothing expanded; a stale index would make the
        // automatic first-category click take the collapse branch instead of requesting the list.
        selectTypeIndex = -1;
    }

    /// <summary>
    /// Single entry point for all three replies. The Type string picks the case, and each case
    /// reads only its own payload field: Data1, Data2 or Data3. A Type that matches no case changes
    /// nothing but m_Uid.
    /// </summary>
    private void RefreshUi(Proto_SC_PetBook info)
    {
        m_Uid = info.KUid;
        switch (info.Type)
        {
            // Category list reply: rebuilds the category buttons from Data1.
            case "发送宠物图鉴类型":
                petTypeInfo = info.Data1.ToList();
                foreach (var kv in petTypeBtnDict)
                {
                    // Every cached button is hidden first and only the first Count are shown
                    // again, so a shorter list leaves no stale buttons; for example, 6 cached and
                    // 4 received shows keys 0 to 3.
                    kv.Value.collector.gameObject.SetActive(false);
                }
                for (int i = 0; i < petTypeInfo.Count; i++)
                {
                    // Copy of i for the closures, so each callback keeps its own position.
                    var index = i;
                    if (!petTypeBtnDict.ContainsKey(index))
                    {
                        Com_DropDownButton comPageButton = new Com_DropDownButton();
                        // Clones the template button's object under the scroll content.
                        var typeButton = GameObject.Instantiate(m_Com_PageButton.collector.gameObject, m_URollv_PetTypeList.content);
                        comPageButton.InitGeneralObjects(typeButton);
                        petTypeBtnDict.Add(index, comPageButton);
                    }
                    string name = petTypeInfo[index].Name;
                    // SetData runs on every category reply, including for reused buttons, with a
                    // callback that captures index; the callback expands this category, or
                    // collapses it if it is already expanded.
                    petTypeBtnDict[index].SetData(name, false, () =>
                    {
                        if (selectTypeIndex != index)
                        {
                            //之前展开的二级选项
                            if (selectTypeIndex != -1)
                            {
                                // Lets the previously expanded category's button update its arrow
                                // before this one takes over.
                                petTypeBtnDict[selectTypeIndex].RefreshArrow();
                            }
                            //记录点击的是第几个一级分页,向上记录
                            int currIndex = GetIndex(petTypeBtnDict[index].collector.transform);
                            // -1 means the button is not a direct child of the scroll content; the
                            // head container then stays where it is.
                            if (currIndex != -1)
                            {
                                // Moves the head container so it sits directly after the clicked
                                // button. With children [A,B,Content,C,D], clicking A gives
                                // currIndex 0, which is less than t 2, so num is 1 and the order
                                // becomes [A,Content,B,C,D]. Clicking C next (index 3, t 1) gives
                                // num 3: removing Content shifts C to index 2, so Content lands
                                // after C. The last child uses SetAsLastSibling.
                                if (currIndex == m_URollv_PetTypeList.content.childCount - 1)
                                {
                                    m_Obj_Content.transform.SetAsLastSibling();
                                }
                                else
                                {
                                    int t = GetIndex(m_Obj_Content.transform);
                                    int num = currIndex < t ? currIndex + 1 : currIndex;
                                    m_Obj_Content.transform.SetSiblingIndex(num);
                                }
                            }
                            selectTypeIndex = index;
                            // Cleared so the automatic click on head 0 in the coming list reply
                            // counts as a change and requests details.
                            selectPetHeadIndex = -1;
                            // Requests this category's pets; the reply comes back through OnEvent
                            // into the list case below.
                            Manager<PetManager>.Instance.SendPetBook(m_Uid, "获取宠物图鉴列表", petTypeInfo[index].Id);
                            typeId = petTypeInfo[index].Id;
                        }
                        else
                        {
                            // Clicking the expanded category again hides the head container and
                            // leaves nothing expanded, without sending any request.
                            m_Obj_Content.SetActive(false);
                            selectTypeIndex = -1;
                        }
                    });
                    petTypeBtnDict[index].collector.gameObject.SetActive(true);
                }
                // 点击第一个
                petTypeBtnDict[0].button.onClick.Invoke();
                break;
            // Pet list reply for the category requested above; fills the head container from
            // Data2.
            case "发送宠物图鉴列表":
                petHeadInfo = info.Data2.ToList();
                // Hides every cached head and clears its highlight, so no stale selection carries
                // into the new list.
                foreach (var kv in petHeadBtnDict)
                {
                    kv.Value.collector.gameObject.SetActive(false);
                    if (kv.Value.m_Img_Select.gameObject.activeSelf)
                    {
                        kv.Value.m_Img_Select.gameObject.SetActive(false);
                    }
                }
                for (int i = 0; i < petHeadInfo.Count; i++)
                {
                    var index = i;
                    if (!petHeadBtnDict.ContainsKey(index))
                    {
                        Com_PetHead comPetHead = new Com_PetHead();
                        // Clones the head template into the container that is moved under the
                        // expanded category.
                        var typeButton = GameObject.Instantiate(m_Com_PetHead.collector.gameObject, m_Obj_Content.transform);
                        comPetHead.InitGeneralObjects(typeButton);
                        // Bound only once, when the button is created. The index is fixed per
                        // button, but petHeadInfo is read at click time, so a reused button
                        // requests whichever pet is now at its position.
                        comPetHead.Button.onClick.AddListener(() =>
                        {
                            if (selectPetHeadIndex != index)
                            {
                                // ContainsKey also handles -1, when no head is highlighted yet.
                                if (petHeadBtnDict.ContainsKey(selectPetHeadIndex))
                                {
                                    petHeadBtnDict[selectPetHeadIndex].m_Img_Select.gameObject.SetActive(false);
                                }
                                selectPetHeadIndex = index;
                                petHeadBtnDict[index].m_Img_Select.gameObject.SetActive(true);
                                // Requests the detail reply that the next case handles.
                                Manager<PetManager>.Instance.SendPetBook(m_Uid, "获取宠物图鉴数据", petHeadInfo[index].Id);
                            }
                        });

                        petHeadBtnDict.Add(index, comPetHead);
                    }
                    var headData = petHeadInfo[index];
                    petHeadBtnDict[index].SetData(headData);
                    petHeadBtnDict[index].collector.gameObject.SetActive(true);
                }
                // Shows the container again, since the collapse branch may have hidden it.
                m_Obj_Content.SetActive(true);
                // Selects the first pet automatically, which highlights it and requests its
                // details.
                petHeadBtnDict[0].Button.onClick.Invoke();
                break;
            // Detail reply: fills every detail widget from Data3.
            case "发送宠物图鉴数据":
                {
                    var dataInfo = info.Data3;
                    m_Txt_PetName.text = dataInfo.Name;
                    // The race widget receives the position of the expanded category, not a value
                    // from the reply.
                    m_Com_Race.SetData(selectTypeIndex);
                    // Each element badge appears only when its value is positive and shows the
                    // value divided by ten, e.g. Fire 30 shows 3; a value of zero hides the badge.
                    m_Com_AttributeLand.collector.gameObject.SetActive(dataInfo.Earth > 0);
                    m_Com_AttributeLand.m_Txt_Value.text = (dataInfo.Earth / 10).ToString();
                    m_Com_AttributeWater.collector.gameObject.SetActive(dataInfo.Water > 0);
                    m_Com_AttributeWater.m_Txt_Value.text = (dataInfo.Water / 10).ToString();
                    m_Com_AttributeFire.collector.gameObject.SetActive(dataInfo.Fire > 0);
                    m_Com_AttributeFire.m_Txt_Value.text = (dataInfo.Fire / 10).ToString();
                    m_Com_AttributeWind.collector.gameObject.SetActive(dataInfo.Wind > 0);
                    m_Com_AttributeWind.m_Txt_Value.text = (dataInfo.Wind / 10).ToString();
                    // The total is the sum of the five base maxima, e.g. 10+20+30+40+50 gives 150.
                    m_Txt_All.text = (dataInfo.Maxvitalbase + dataInfo.Maxstrbase + dataInfo.Maxtghbase + dataInfo.Maxquickbase + dataInfo.Maxmagicbase).ToString();
                    m_Txt_physical.text = dataInfo.Maxvitalbase.ToString();
                    m_Txt_Speed.text = dataInfo.Maxquickbase.ToString();
                    m_Txt_Poisoning.text = dataInfo.Poison.ToString();
                    m_Txt_Strength.text = dataInfo.Maxstrbase.ToString();
                    m_Txt_Magic.text = dataInfo.Maxmagicbase.ToString();
                    m_Txt_Drunk.text = dataInfo.Drunk.ToString();
                    m_Txt_Intensity.text = dataInfo.Maxtghbase.ToString();
                    m_Txt_Skill.text = dataInfo.Slot.ToString();
                    m_Txt_Unconscious.text = dataInfo.Sleep.ToString();
                    m_Txt_Fatal.text = dataInfo.Critical.ToString();
                    m_Txt_Hit.text = dataInfo.Hitrate.ToString();
                    m_Txt_Petrification.text = dataInfo.Stone.ToString();
                    m_Txt_Counterattack.text = dataInfo.Counter.ToString();
                    m_Txt_Dodge.text = dataInfo.Avoidrate.ToString();
                    m_Txt_Forget.text = dataInfo.Amnesia.ToString();
                    m_Txt_Chaos.text = dataInfo.Confusion.ToString();

                    mCharacterEntity.SetData(dataInfo.AnimationDataID);
                    if (dataInfo.Info != null)
                    {
                        m_Txt_PetDescribe.text = dataInfo.Info.Desc;
                        // The source text holds literal backslash-n pairs, which are turned into
                        // real line breaks here.
                        m_Txt_GetDescribe.text = dataInfo.Info.From.Replace("\\n", "\n");
                        // The go button appears only for a positive map id; the point is built
                        // either way, from values narrowed to ushort.
                        m_Btn_Go.gameObject.SetActive(dataInfo.Info.MapId > 0);
                        catchPetPoint = new MapPoint((ushort)dataInfo.Info.MapId, (ushort)dataInfo.Info.X, (ushort)dataInfo.Info.Y);
                    }
                    else
                    {
                        // Without Info, the description is blanked, a fixed capture text is shown
                        // and the go button is hidden, while catchPetPoint keeps its previous
                        // value.
                        m_Txt_PetDescribe.text = "";
                        m_Txt_GetDescribe.text = "暂时未开放捕捉";
                        m_Btn_Go.gameObject.SetActive(false);
                    }

                    string priceStr = "";
                    // Values above 10000 are divided by 10000 and given a suffix, e.g. 20000 shows
                    // 2 with the suffix; exactly 10000 stays 10000 because the test is strictly
                    // greater.
                    if (dataInfo.Reset2 > 10000)
                    {
                        priceStr = (dataInfo.Reset2 / 10000).ToString() + "万";
                    }
                    else
                    {
                        priceStr = dataInfo.Reset2.ToString();
                    }
                    m_Txt_RefreshPrice.text = priceStr;
                    // Flg 0 picks one sprite and any other value picks the other.
                    if (dataInfo.Flg == 0)
                    {
                        m_Img_petFlg.LoadSpriteFromProject("assets/res/art/ui/atlastex/petbook/101.png", null, false, true);
                    }
                    else
                    {
                        m_Img_petFlg.LoadSpriteFromProject("assets/res/art/ui/atlastex/petbook/100.png", null, false, true);
                    }
                    // Type 0 and Type 1 each have their own sprite, and every other value shares a
                    // third.
                    if (dataInfo.Type == 0)
                    {
                        m_Img_petType.LoadSpriteFromProject("assets/res/art/ui/atlastex/petbook/104.png", null, false, true);
                    }
                    else if (dataInfo.Type == 1)
                    {
                        m_Img_petType.LoadSpriteFromProject("assets/res/art/ui/atlastex/petbook/102.png", null, false, true);
                    }
                    else
                    {
                        m_Img_petType.LoadSpriteFromProject("assets/res/art/ui/atlastex/petbook/103.png", null, false, true);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Only BOOK is handled. Every server reply for this book, whatever its Type, arrives
    /// through this event.
    /// </summary>
    private void OnEvent(PET_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case PET_TYPE_EVENT.BOOK:
                // The payload is cast directly, so a BOOK event must carry a Proto_SC_PetBook.
                RefreshUi((Proto_SC_PetBook)_obj);
                break;
        }
    }


    /// <summary>
    /// 获得对象在scroll content中的索引
    /// </summary>
    private int GetIndex(Transform trans)
    {
        // Linear scan of the scroll content's direct children only; it returns -1 when trans is
        // not one of them, which the caller treats as not found.
        RectTransform scrollContent = m_URollv_PetTypeList.content;
        for (int i = 0; i < scrollContent.childCount; i++)
        {
            if (scrollContent.GetChild(i) == trans)
            {
                return i;
            }
        }
        return -1;
    }

    private void OnClickClose()
    {
        // Invoking the expanded category's click takes its collapse branch, which hides the head
        // container and resets selectTypeIndex before Close; with nothing expanded, the panel only
        // closes.
        if (selectTypeIndex != -1)
        {
            petTypeBtnDict[selectTypeIndex].button.onClick.Invoke();
        }
        Close();
    }
}
