/*
 * Runs a stall management window in which a character is picked, the stall state is reviewed, a
 * shelf of backpack items or pets is stocked with prices, and the stall's name or look is changed.
 * Widgets are bound by position from a ReferenceCollector, then OnShow clones the shelf cells and
 * wires every button and toggle once. User actions either edit the local shelf list checkInfo or
 * send command strings through StallManager and NetManager. Server replies come back through
 * OnEvent into RefreshUI, which switches on the reply Type to rebuild the visible sub-window. The
 * current uid, checkInfo, backItemStatusDic and the three selection indices are shared state that
 * most handlers read and reset.
 */
using DG.Tweening;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
public class StallPanel : UIPanel, IUIGeneral
{
    public new const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/stallpanel.prefab";

    public ReferenceCollector collector;
    public UnityEngine.UI.Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public Com_PetAndItem m_Com_ShelfItemObj;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public GameObject m_Obj_shelf;
    public UnityEngine.UI.ScrollRect m_URollv_scrollview_ShelfItem;
    public CustomButton m_Btn_StartSell;
    public UnityEngine.UI.InputField m_UITxt_nameInput;
    public CustomButton m_Btn_Confirm;
    public CustomToggle m_Tog_Back;
    public CustomToggle m_Tog_Pet;
    public Com_Back m_Com_Back;
    public Com_PetSelect m_Com_PetSelect;
    public CustomButton m_Btn_PutOnShelf;
    public GameObject m_Obj_management;
    public CustomToggle m_Tog_1;
    public CustomToggle m_Tog_2;
    public CustomToggle m_Tog_3;
    public CustomToggle m_Tog_4;
    public CustomToggle m_Tog_5;
    public CustomToggle m_Tog_6;
    public CustomToggle m_Tog_7;
    public CustomToggle m_Tog_8;
    public TextMeshProUGUI m_Txt_manageText;
    public GameObject m_Obj_skin;
    public Com_skinlist m_Com_skinlist;
    public UnityEngine.UI.ScrollRect m_URollv_scrollview_Skin;
    public GameObject m_Obj_sellLog;
    public LoopGridScroll m_GRoll_SellLogList;
    public Com_StallSellLog m_Com_SellLog;
    public GameObject m_Obj_LogEmpty;
    public Com_Currency m_Currency;
    public GameObject m_Obj_shelfTip;
    public CustomButton m_Btn_Bg;
    public Com_PetAndItem m_Com_PetAndItem;
    public UnityEngine.UI.InputField m_UITxt_totalPrice;
    public CustomButton m_Btn_submit;
    public CustomButton m_Btn_cancel;
    public TextMeshProUGUI m_Txt_tax;
    public CustomToggle m_Tog_gold;
    public CustomToggle m_Tog_crystal;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Looks up the ReferenceCollector on the given object and binds through the overload below;
    /// when the object has none, nothing is bound and the fields keep their previous values.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// Binds every widget by its fixed position in ReferenceMap, so the order here must match the
    /// order the prefab's collector stores them; inserting or removing a reference shifts every
    /// later index. Sub-panels such as Com_PetAndItem or Com_Currency are built as new objects and
    /// bound to the ExportUI at their slot, cast to ReferenceCollector. An entry of the wrong type
    /// leaves its field null through the as cast.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] references = collector.ReferenceMap;
        m_Btn_Background = references[0] as UnityEngine.UI.Button;
        m_Txt_Title = references[1] as TextMeshProUGUI;
        m_Com_ShelfItemObj = new Com_PetAndItem();
        m_Com_ShelfItemObj.InitGeneralObjects((ReferenceCollector)(references[2] as ExportUI));
        m_Btn_Close = references[3] as CustomButton;
        m_Obj_TabList = references[4] as GameObject;
        m_Tog_Tab_1 = references[5] as CustomToggle;
        m_Tog_Tab_2 = references[6] as CustomToggle;
        m_Tog_Tab_3 = references[7] as CustomToggle;
        m_Tog_Tab_4 = references[8] as CustomToggle;
        m_Tog_Tab_5 = references[9] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((ReferenceCollector)(references[10] as ExportUI));
        m_Obj_Default = references[11] as GameObject;
        m_Obj_shelf = references[12] as GameObject;
        m_URollv_scrollview_ShelfItem = references[13] as UnityEngine.UI.ScrollRect;
        m_Btn_StartSell = references[14] as CustomButton;
        m_UITxt_nameInput = references[15] as UnityEngine.UI.InputField;
        m_Btn_Confirm = references[16] as CustomButton;
        m_Tog_Back = references[17] as CustomToggle;
        m_Tog_Pet = references[18] as CustomToggle;
        m_Com_Back = new Com_Back();
        m_Com_Back.InitGeneralObjects((ReferenceCollector)(references[19] as ExportUI));
        m_Com_PetSelect = new Com_PetSelect();
        m_Com_PetSelect.InitGeneralObjects((ReferenceCollector)(references[20] as ExportUI));
        m_Btn_PutOnShelf = references[21] as CustomButton;
        m_Obj_management = references[22] as GameObject;
        m_Tog_1 = references[23] as CustomToggle;
        m_Tog_2 = references[24] as CustomToggle;
        m_Tog_3 = references[25] as CustomToggle;
        m_Tog_4 = references[26] as CustomToggle;
        m_Tog_5 = references[27] as CustomToggle;
        m_Tog_6 = references[28] as CustomToggle;
        m_Tog_7 = references[29] as CustomToggle;
        m_Tog_8 = references[30] as CustomToggle;
        m_Txt_manageText = references[31] as TextMeshProUGUI;
        m_Obj_skin = references[32] as GameObject;
        m_Com_skinlist = new Com_skinlist();
        m_Com_skinlist.InitGeneralObjects((ReferenceCollector)(references[33] as ExportUI));
        m_URollv_scrollview_Skin = references[34] as UnityEngine.UI.ScrollRect;
        m_Obj_sellLog = references[35] as GameObject;
        m_GRoll_SellLogList = references[36] as LoopGridScroll;
        m_Com_SellLog = new Com_StallSellLog();
        m_Com_SellLog.InitGeneralObjects((ReferenceCollector)(references[37] as ExportUI));
        m_Obj_LogEmpty = references[38] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects((ReferenceCollector)(references[39] as ExportUI));
        m_Obj_shelfTip = references[40] as GameObject;
        m_Btn_Bg = references[41] as CustomButton;
        m_Com_PetAndItem = new Com_PetAndItem();
        m_Com_PetAndItem.InitGeneralObjects((ReferenceCollector)(references[42] as ExportUI));
        m_UITxt_totalPrice = references[43] as UnityEngine.UI.InputField;
        m_Btn_submit = references[44] as CustomButton;
        m_Btn_cancel = references[45] as CustomButton;
        m_Txt_tax = references[46] as TextMeshProUGUI;
        m_Tog_gold = references[47] as CustomToggle;
        m_Tog_crystal = references[48] as CustomToggle;
    }

    /// <summary>
    /// Releases the bindings made above; nested components are cleared before their fields are
    /// nulled, so this has to follow InitGeneralObjects, and a second call would reach those nested
    /// calls with null fields.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Com_ShelfItemObj.ClearGeneralObjects();
        m_Com_ShelfItemObj = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Obj_shelf = null;
        m_URollv_scrollview_ShelfItem = null;
        m_Btn_StartSell = null;
        m_UITxt_nameInput = null;
        m_Btn_Confirm = null;
        m_Tog_Back = null;
        m_Tog_Pet = null;
        m_Com_Back.ClearGeneralObjects();
        m_Com_Back = null;
        m_Com_PetSelect.ClearGeneralObjects();
        m_Com_PetSelect = null;
        m_Btn_PutOnShelf = null;
        m_Obj_management = null;
        m_Tog_1 = null;
        m_Tog_2 = null;
        m_Tog_3 = null;
        m_Tog_4 = null;
        m_Tog_5 = null;
        m_Tog_6 = null;
        m_Tog_7 = null;
        m_Tog_8 = null;
        m_Txt_manageText = null;
        m_Obj_skin = null;
        m_Com_skinlist.ClearGeneralObjects();
        m_Com_skinlist = null;
        m_URollv_scrollview_Skin = null;
        m_Obj_sellLog = null;
        m_GRoll_SellLogList = null;
        m_Com_SellLog.ClearGeneralObjects();
        m_Com_SellLog = null;
        m_Obj_LogEmpty = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_shelfTip = null;
        m_Btn_Bg = null;
        m_Com_PetAndItem.ClearGeneralObjects();
        m_Com_PetAndItem = null;
        m_UITxt_totalPrice = null;
        m_Btn_submit = null;
        m_Btn_cancel = null;
        m_Txt_tax = null;
        m_Tog_gold = null;
        m_Tog_crystal = null;
    }

    /// <summary>
    /// Selected cell in skinListInfo, or -1 for none; reset after each skin list refresh.
    /// </summary>
    private int skinListIndex = -1;
    /// <summary>
    /// Index into checkInfo.List of the shelf entry being edited, or -1; the submit and cancel
    /// handlers treat any other value as editing an existing entry rather than adding one.
    /// </summary>
    private int shelfListIndex = -1;
    /// <summary>
    /// Position in the pet list returned by PlayerDataHolder.GetPetDatasFromUid, or -1.
    /// </summary>
    private int selectPetIndex = -1;
    /// <summary>
    /// Backpack slot index in GetItemDatasFromUid, or -1; the backpack grid m_Com_Back.m_Com_Items
    /// is addressed as this index minus 8.
    /// </summary>
    private int selectBackPackIndex = -1;

    /// <summary>
    /// Number of shelf slots built up front. Slot i always shows checkInfo.List[i]. Further slots
    /// are added when the list, which may also hold Status 4 entries, grows past this.
    /// </summary>
    private int shelfCount = 20;

    /// <summary>
    /// Sub-windows by fixed position: 0 shelf, 1 management, 2 price dialog, 3 skin list, 4 sell
    /// log. The handlers below refer to them by these numbers.
    /// </summary>
    private GameObject[] winObjArr;

    /// <summary>
    /// The eight management buttons; the position decides which command its listener in OnShow
    /// sends and which buttons RefreshUI shows for each stall status.
    /// </summary>
    private UnityEngine.UI.Toggle[] manageItemButtonArr;

    /// <summary>
    /// Currency choice in the price dialog; the position, 0 or 1, becomes shelfTipCurrencyType and
    /// the entry's PricType.
    /// </summary>
    private CustomToggle[] shelfTipCurrencyToggle;

    /// <summary>
    /// Shelf tabs: position 0 shows the backpack picker, 1 the pet picker.
    /// </summary>
    CustomToggle[] shelfPage;

    /// <summary>
    /// The sub-window currently shown; switching windows hides it first, and OnClickClose uses it
    /// to decide between returning to management and closing.
    /// </summary>
    GameObject backObj;

  
    /// <summary>
    /// Highlight object of the shelf cell last clicked, hidden whenever the selection changes.
    /// </summary>
    GameObject m_SelectPetAndItem;
 
    /// <summary>
    /// Shelf list for the current uid, taken from checkInfoDict when a "摊位管理" reply arrives;
    /// refreshShelfConnect and every shelf handler index into it, so it has to be set before they
    /// run.
    /// </summary>
    Proto_commodityInfoArr checkInfo;
    /// <summary>
    /// Shelf lists per character uid, so switching characters keeps each one's entries.
    /// </summary>
    Dictionary<string, Proto_commodityInfoArr> checkInfoDict;


    private int extendTimePric;
    /// <summary>
    /// Stall name last received or entered, used as the default text of the rename dialog.
    /// </summary>
    private string nowName;
    /// <summary>
    /// Skin entries from the last "摊位形象" reply; entry i is shown by the skinObjDict cell with key
    /// i.
    /// </summary>
    private List<Proto_SkinInfo> skinListInfo;

    /// <summary>
    /// Status from the last "摊位状态" reply; management button 0 sends a different command when it is
    /// 3.
    /// </summary>
    private int stallStatus;
    /// <summary>
    /// 0 or 1 from the currency toggles, with -1 meaning not chosen, which submit rejects.
    /// </summary>
    private int shelfTipCurrencyType;
    /// <summary>
    /// Shelved keys for the current uid: an item's backpack index maps to 1, and a pet's Index + 1
    /// maps to its position in the pet list. It is the map from backItemStatusDicByUid for m_Uid
    /// and is assigned only in OnChangeUid, so code that clears it relies on a uid having been
    /// selected there first.
    /// </summary>
    private Dictionary<int, int> backItemStatusDic;
    Dictionary<string, Dictionary<int, int>> backItemStatusDicByUid;

    /// <summary>
    /// Shelf cells keyed by the checkInfo.List index they display.
    /// </summary>
    Dictionary<int, Com_PetAndItem> shelfObjDict;

    /// <summary>
    /// Skin cells keyed by index into skinListInfo, reused across refreshes.
    /// </summary>
    private Dictionary<int, Com_skinlist> skinObjDict;

    /// <summary>
    /// Subscription handles kept so OnDestroy can remove OnEvent and OnRedPointEvent.
    /// </summary>
    private MEventHandle m_EventHandle;
    private MEventHandle mRedPointEventHandle;

    /// <summary>
    /// Places the panel on the first panel layer with whole-screen repel and sets its repel group
    /// id.
    /// </summary>
    public StallPanel() : base(panelType: EUILayer.UI_Panel_1, anim: EUIRepelType.WHOLE)
    {
        customRepelGroupId = 511;
    }
    /// <summary>
    /// Character whose stall is shown; every request uses it and every reply handler filters on it.
    /// </summary>
    string m_Uid;
    /// <summary>
    /// Reply passed to Open, applied by RefreshUI at the end of OnShow.
    /// </summary>
    Proto_SC_Street m_Info;
    /// <summary>
    /// True from Open until the end of OnShow; while it is set, OnChangeUid does not ask
    /// StallManager to open the stall, because the reply is already held in m_Info.
    /// </summary>
    bool isOpen;
    /// <summary>
    /// Stores the reply and its uid before the base Open shows the panel, since OnShow reads m_Info
    /// and m_Uid.
    /// </summary>
    public void Open(Proto_SC_Street info) 
    {
        m_Info = info;
        isOpen = true;
        m_Uid = info.KUid;
        Open();
    }
    /// <summary>
    /// Builds the per-open containers, clones the shelf cells, attaches every listener, then
    /// applies the stored reply.
    /// </summary>
    protected override void OnShow()
    {
        m_Txt_Title.text = "摊位管理";
        // These containers are rebuilt each time the panel shows; OnDestroy clears and nulls them.
        skinListInfo = new List<Proto_SkinInfo>();
        shelfObjDict = new Dictionary<int, Com_PetAndItem>();
        skinObjDict = new Dictionary<int, Com_skinlist>();

        winObjArr = new GameObject[5] { m_Obj_shelf, m_Obj_management, m_Obj_shelfTip, m_Obj_skin, m_Obj_sellLog };
        manageItemButtonArr = new UnityEngine.UI.Toggle[8] { m_Tog_1, m_Tog_2, m_Tog_3, m_Tog_4, m_Tog_5, m_Tog_6, m_Tog_7, m_Tog_8 };
        shelfTipCurrencyToggle = new CustomToggle[2] { m_Tog_gold, m_Tog_crystal };
        checkInfoDict = new Dictionary<string, Proto_commodityInfoArr>();
        backItemStatusDicByUid = new Dictionary<string, Dictionary<int, int>>();
        m_EventHandle = Manager<StallManager>.Instance.OnEvent.Add(OnEvent);
        mRedPointEventHandle = Manager<RedDotManager>.Instance.OnRedPointEvent.Add(OnRedPointEvent);

        shelfPage = new CustomToggle[2] { m_Tog_Back, m_Tog_Pet };
      
        // Starts with the management window as the current one.
        backObj = winObjArr[1];

        RectTransform content = m_URollv_scrollview_ShelfItem.content;
        // All 20 shelf cells are cloned from the template here. After that, refreshShelfConnect
        // hides and refills them, adding a cell only when the list outgrows them.
        for (int i = 0; i < shelfCount; i++)
        {
            var obj = i;
            if (!shelfObjDict.ContainsKey(obj))
            {
                // Each cell is a copy of the template cell under the scroll view content, with its
                // own Com_PetAndItem bound to the copy.
                var btn = GameObject.Instantiate(m_Com_ShelfItemObj.collector.gameObject, content);
                var temCom = new Com_PetAndItem();
                temCom.InitGeneralObjects(btn);
                temCom.collector.gameObject.SetActive(true);
                shelfObjDict.Add(obj, temCom);
            }
        }

        //摊位管理
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            shelfPage[i].gameObject.SetActive(true);
            // Switching tabs shows only the matching picker and drops any selection in the shelf,
            // backpack and pet lists, so a half-made choice does not carry over to the other tab.
            shelfPage[index].onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    m_Com_PetSelect.collector.gameObject.SetActive(index == 1);
                    m_Com_Back.collector.gameObject.SetActive(index == 0);
                    m_SelectPetAndItem?.SetActive(false);
                    shelfListIndex = -1;
                    selectBackPackIndex = -1;
                    m_Com_Back.ClearSelect();

                    selectPetIndex = -1;
                    m_Com_PetSelect.ClearSelect();
                }
            });
        }
        for (int i = 0; i < manageItemButtonArr.Length; i++)
        {
            int index = i;
            // Each button sends one stall command for m_Uid when it turns on, and the reply comes
            // back through OnEvent. Button 0 asks to start selling when stallStatus is 3 and
            // otherwise opens goods management, as button 1 does. Buttons 3 and 6 ask for
            // confirmation first, and button 5 opens a rename dialog prefilled with nowName.
            manageItemButtonArr[i].onValueChanged.AddListener((ison) => 
            {
                if (ison)
                {
                    switch (index)
                    {
                       
                        case 0:
                            if (stallStatus == 3)
                            {
                                Manager<StallManager>.Instance.SendStallMessage(m_Uid, "我要摆摊", "", 1);
                            }
                            else
                            {
                                Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位管理", "", 1);
                            }
                            break;
                        case 1:
                            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位管理", "", 1);
                            break;
                        case 2:
                            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "增加时间", "", 1);
                            break;
                        case 3:
                            Manager<NotifyManager>.Instance.ShowMessageBox("是否收起摊位？", "", () => { Manager<StallManager>.Instance.SendStallMessage(m_Uid, "收起摊位", "", 1); });
                            break;
                        case 4:
                            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位形象", "", 1);
                            break;
                        case 5:
                            Manager<NotifyManager>.Instance.ShowChangeName("请输入摊位名字:", "摊位改名", nowName, (name) =>
                            {
                                Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位名修改", name, 1);
                            }, ChangeNameData.ChangeNameType.Stall);
                            break;
                        case 6:
                            Manager<NotifyManager>.Instance.ShowMessageBox("是否飞到摆摊位置？", "", () => { Manager<StallManager>.Instance.SendStallMessage(m_Uid, "寻找摊位", "", 1); });
                            break;
                        case 7:
                            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位日志", "", 1);
                            break;
                        default:
                            break;
                    }
                }
            });
        }
        /////////上架摊位
        m_Btn_StartSell.onClick.AddListener(() => 
        {
            // Sends the stall opening request with the typed name and every entry whose Status is
            // 2, the ones added locally and not yet sent; an empty list is refused with a tip. For
            // each copied entry the filled payload, Item for type 1 and Pet otherwise, is nulled,
            // leaving the Id (backpack index or pet Index + 1) with price and currency to identify
            // it.
            if (checkInfo.List.Count == 0)
            {
                Manager<NotifyManager>.Instance.Tip("您尚未上架物品哟");
                return;
            }
            nowName = m_UITxt_nameInput.text;
            Proto_CS_Street info = new Proto_CS_Street();
            info.List = new Proto_commodityInfoArr();
            var info1 = info.List;   
            info.Id = nowName;
            info1.Id = "";
            for (int i = 0; i < checkInfo.List.Count; i++)
            {
                if(checkInfo.List[i].Status == 2)
                {
                    info1.List.Add(checkInfo.List[i]);
                    var count = info1.List.Count - 1;
                    if (info1.List[count].Type == 1)
                    {
                        info1.List[count].Item = null;
                    }
                    else
                    {
                        info1.List[count].Pet = null;
                    }
                }
            }
            info.Type = "上架摊位";
            info.KUid = m_Uid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, info);
        });
        //价格框
        m_Btn_submit.onClick.AddListener(() =>
        {
            // Validates the dialog, then either updates the edited entry or adds a new one. The
            // price must parse and be at least 10, and a currency must be chosen. An edited entry
            // with Status 1 sends "修改商品" only when price or currency changed; a Status 2 entry is
            // changed locally and goes out with the next start-selling request. Without an edited
            // entry, the selected backpack item or pet becomes a new Status 2 entry. Every path
            // that passes validation closes the dialog and clears all three selections.
            if (!int.TryParse(m_UITxt_totalPrice.text, out int price) || price < 10)
            {
                Manager<NotifyManager>.Instance.Tip("商品价格不能小于10");
                return;
            }
            if (shelfTipCurrencyType == -1)
            {
                Manager<NotifyManager>.Instance.Tip("尚未选择出售货币");
                return;
            }
            if (shelfListIndex != -1)
            {
                if (checkInfo.List[shelfListIndex].Status == 1)
                {
                    if (checkInfo.List[shelfListIndex].Pric != int.Parse(m_UITxt_totalPrice.text) || checkInfo.List[shelfListIndex].PricType != shelfTipCurrencyType)
                    {
                        Proto_CS_Street changeinfo = new Proto_CS_Street();
                        checkInfo.List[shelfListIndex].Pric = int.Parse(m_UITxt_totalPrice.text);
                        checkInfo.List[shelfListIndex].PricType = shelfTipCurrencyType;
                        changeinfo.Type = "修改商品";
                        changeinfo.List = new Proto_commodityInfoArr();
                        changeinfo.List.List.Add(checkInfo.List[shelfListIndex]);
                        changeinfo.KUid = m_Uid;
                        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, changeinfo);
                    }
                }
                else if (checkInfo.List[shelfListIndex].Status == 2)
                {
                    if (checkInfo.List[shelfListIndex].Pric != int.Parse(m_UITxt_totalPrice.text) || checkInfo.List[shelfListIndex].PricType != shelfTipCurrencyType)
                    {
                        checkInfo.List[shelfListIndex].Pric = int.Parse(m_UITxt_totalPrice.text);
                        checkInfo.List[shelfListIndex].PricType = shelfTipCurrencyType;
                    }
                }
            }
            else if (selectBackPackIndex != -1 || selectPetIndex != -1)
            {
                if (selectBackPackIndex != -1)
                {
                    // Item entries use the backpack index as Id, which is also the key written to
                    // backItemStatusDic and, minus 8, the grid cell to update. Example: slot 10
                    // gives Id "10" and cell m_Com_Items[2].
                    Proto_CommodityInfo temInfo = new Proto_CommodityInfo();
                    temInfo.Status = 2;
                    temInfo.Id = selectBackPackIndex.ToString();
                    temInfo.Type = 1;
                    temInfo.Item = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[selectBackPackIndex].data;
                    temInfo.Pric = int.Parse(m_UITxt_totalPrice.text);
                    temInfo.PricType = shelfTipCurrencyType;
                    checkInfo.List.Add(temInfo);
                }
                else if (selectPetIndex != -1)
                {
                    // Pet entries use the pet's own Index plus 1 as Id, so a pet with Index 0 gets
                    // Id "1"; PutPetOnShelf and shelfTipCancelCall look pets up by the same rule.
                    var index = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[selectPetIndex].data.Index+1;
                    Proto_CommodityInfo temInfo = new Proto_CommodityInfo();
                    temInfo.Status = 2;
                    temInfo.Id = index.ToString();
                    temInfo.Type = 2;
                    temInfo.Pet = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[selectPetIndex].data;
                    temInfo.Pric = int.Parse(m_UITxt_totalPrice.text);
                    temInfo.PricType = shelfTipCurrencyType;
                    checkInfo.List.Add(temInfo);
                }
                // The entry just added is the last one; recording its key in backItemStatusDic is
                // what makes PutItemOnShelf and PutPetOnShelf refuse the same item or pet again.
                var temIndex = checkInfo.List.Count - 1;
                if (checkInfo.List[temIndex].Type == 1)
                {
                    var index = int.Parse(checkInfo.List[temIndex].Id);
                    if (backItemStatusDic.ContainsKey(index))
                    {
                        backItemStatusDic[index] = 1;
                    }
                    else
                    {
                        backItemStatusDic.Add(index, 1);
                    }
                    // Sets the backpack cell's UseFlag to false; shelfTipCancelCall sets it back
                    // to true when the local entry is dropped.
                    m_Com_Back.m_Com_Items[int.Parse(checkInfo.List[temIndex].Id) - 8].UseFlag = false;
                }
                else
                {
                    // Finds which of the first five pet positions holds the pet with this Id,
                    // records that position as the value, and flags it as used in the pet picker.
                    for (int i = 0; i < 5; i++)
                    {
                        if (PlayerDataHolder.GetPetDatasFromUid(m_Uid)[i].data.Index + 1 == int.Parse(checkInfo.List[temIndex].Id))
                        {
                            backItemStatusDic.Add(int.Parse(checkInfo.List[temIndex].Id), i);
                            m_Com_PetSelect.SetUseFlg(i, true);
                            break;
                        }
                    }
                }
                m_Com_Back.ClearSelect();
                // Rebinds all shelf cells so the new entry shows at its list index.
                refreshShelfConnect(0);
            }
            winObjArr[2].SetActive(false);
            if (m_SelectPetAndItem != null)
            {
                m_SelectPetAndItem.SetActive(false);
            }
            shelfListIndex = -1;
            selectBackPackIndex = -1;
            selectPetIndex = -1;
        });
        // Cancel goes through shelfTipCancelCall with type 0, which takes the edited entry off the
        // shelf: a local entry is dropped and a listed one gets a take-down request.
        m_Btn_cancel.onClick.AddListener(() =>
        {
            shelfTipCancelCall();
            winObjArr[2].SetActive(false);
        });

        // Renames the stall with the text in the name field, using the same command as management
        // button 5.
        m_Btn_Confirm.onClick.AddListener(() => 
        {
            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位名修改", m_UITxt_nameInput.text, 1);
        });
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            // Records the chosen currency and shows its name with the 2% tax note.
            shelfTipCurrencyToggle[index].onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    this.shelfTipCurrencyType = index;
                    var type = (index == 0 ? "魔币" : "鼠钻");
                    m_Txt_tax.text = "以" + type + "售卖 税率2%";
                }
            });
        }
        // Uses whichever of backpack or pet is selected, backpack first. PutItemOnShelf receives
        // the index that is already selected, so it skips its select-only branch and goes straight
        // to the checks.
        m_Btn_PutOnShelf.onClick.AddListener(() => 
        {
            if(selectBackPackIndex != -1)
            {
                PutItemOnShelf(selectBackPackIndex);
            }
            else if(selectPetIndex != -1)
            {
                PutPetOnShelf(selectPetIndex);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("请先选择要上架的商品");
            }
        });

        // Both the background and the close button go through OnClickClose, so they step back to
        // management before the panel closes.
        m_Btn_Background.onClick.AddListener(() =>
        {
            OnClickClose();
        });
        m_Btn_Close.onClick.AddListener(() =>
        {
            OnClickClose();

        });
      
        // The character picker reports selections to OnChangeUid.
        m_Com_Mulit.Init(OnChangeUid, "", true);
        // isOpen is still true during this call and is cleared just after.
        RefreshUI(m_Info);
        isOpen = false;
    }

    /// <summary>
    /// Switches the panel to another character. The character must be on map 0 at floor 1000;
    /// otherwise the picker is set back and nothing changes. On success the panel returns to
    /// management if another window was showing, creates the shelf list and shelved-key map for a
    /// new uid, points backItemStatusDic at that map and, unless Open's reply is still being
    /// applied, asks StallManager to open this character's stall.
    /// </summary>
    private void OnChangeUid(string uid)
    { 
        var data = PlayerDataHolder.GetPlayerFromUid(uid);
        if (data.mapId != 0 || data.floor != 1000)
        {
            Manager<NotifyManager>.Instance.Tip("该角色不在法兰城，不能摆摊");
            m_Com_Mulit.ReturnLastSelect();
            return;
        }
        m_Uid = uid;
        if(backObj != winObjArr[1])
        {
            backObj.SetActive(false);
            winObjArr[1].SetActive(true);
            backObj = winObjArr[1];
            // This clears the map of the character being left, since backItemStatusDic still
            // points to it at this step.
            backItemStatusDic.Clear();
        }
        if (!checkInfoDict.ContainsKey(uid))
        {
            checkInfoDict.Add(uid , new Proto_commodityInfoArr());
        }
        if (!backItemStatusDicByUid.ContainsKey(uid))
        {
            backItemStatusDicByUid.Add(uid, new Dictionary<int, int>());
        }
        backItemStatusDic = backItemStatusDicByUid[uid];
        if (!isOpen)
        {
            Manager<StallManager>.Instance.OpenStall(uid);
        }
        m_Currency.SetUid(uid);
    }

    /// <summary>
    /// Handles backpack clicks and the put-on-shelf button. A call for a slot other than the
    /// selected one only selects it, clears the other selections and shows the item's detail when
    /// useFlag is 1. A call with the selected slot runs the checks: the item must exist with
    /// useFlag not 0, must not be shelved already, its grid cell must not show the in-use mark, and
    /// the shelf must hold fewer than 20 counted entries. Then the price dialog opens at 10 with
    /// the current currency toggle on.
    /// </summary>
    private void PutItemOnShelf(int index)
    {
        var item = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
        if (index != selectBackPackIndex)
        {
            m_SelectPetAndItem?.SetActive(false);
            shelfListIndex = -1;
            selectBackPackIndex = index;
            selectPetIndex = -1;
            if (item != null && item.useFlag == 1)
            {
                Vector2 weizh = new Vector2(-252.4f, 0);

                Manager<ItemManager>.Instance.ShowItem(item.data, weizh, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
            return;
        }
        //判断用户是否满足条件
        if (item == null || item.useFlag == 0 || selectBackPackIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择要上架的物品");
            return;
        }
        if (backItemStatusDic.ContainsKey(index))
        {
            Manager<NotifyManager>.Instance.Tip("该道具已上架");
            return;
        }
        if (m_Com_Back.m_Com_Items[index - 8].m_Obj_Use.activeSelf)
        {
            Manager<NotifyManager>.Instance.Tip("该道具不能上架");
            return;
        }
        // Status 4 entries don't count toward the limit of 20. Example: 21 entries with two of
        // Status 4 count as 19, so one more is allowed.
        int num = 0;
        for (int i = 0; i < checkInfo.List.Count; i++)
        {
            if(checkInfo.List[i].Status != 4)
            {
                num++;
            }
        }
        if (num >= 20)
        {
            Manager<NotifyManager>.Instance.Tip("商品数量不能超过20");
            return;
        }
        winObjArr[2].SetActive(true);
        m_UITxt_totalPrice.text = "10";
        shelfTipCurrencyToggle[shelfTipCurrencyType].IsOn = true;
        m_Com_PetAndItem.SetData(item.data, false);
    }

    /// <summary>
    /// Selects the pet at this position and opens the price dialog at 10, unless it is already
    /// shelved under its Index + 1 key, is marked shut in the picker, or the shelf already holds 20
    /// entries not of Status 4. Unlike PutItemOnShelf there is no select-only first step.
    /// </summary>
    private void PutPetOnShelf(int index)
    {
        m_SelectPetAndItem?.SetActive(false);
        shelfListIndex = -1;
        selectBackPackIndex = -1;
        selectPetIndex = index;
        // Reached only when the caller passes -1.
        if (selectPetIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择要上架的宠物");
            return;
        }
        int num = 0;

        var data = PlayerDataHolder.GetPetDatasFromUid(m_Uid)[index];
        var selectIndex = data.data.Index + 1;

        if (backItemStatusDic.ContainsKey(selectIndex))
        {
            Manager<NotifyManager>.Instance.Tip("该宠物已上架");
            return;
        }
        if(m_Com_PetSelect.GetShut(index))
        {
            Manager<NotifyManager>.Instance.Tip("该宠物不能上架");
            return;
        }
        for (int i = 0; i < checkInfo.List.Count; i++)
        {
            if (checkInfo.List[i].Status != 4)
            {
                num++;
            }
        }
        if (num >= 20)
        {
            Manager<NotifyManager>.Instance.Tip("商品数量不能超过20");
            return;
        }
        winObjArr[2].SetActive(true);
        m_UITxt_totalPrice.text = "10";
      
        m_Com_PetAndItem.SetData(data.data);
        shelfTipCurrencyToggle[shelfTipCurrencyType].IsOn = true;
        

    }
    /// <summary>
    /// Unsubscribes from StallManager and RedDotManager, releases the bindings of every cloned
    /// shelf and skin cell, and empties the per-character maps; shelfTipCurrencyType goes back to 0
    /// so the next open starts on the first currency.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var item in shelfObjDict)
        {
            item.Value.ClearGeneralObjects();
        }
        shelfObjDict.Clear();
        shelfObjDict = null;

        Manager<StallManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;

        m_SelectPetAndItem = null;

        Manager<RedDotManager>.Instance.OnRedPointEvent.Remove(mRedPointEventHandle);
        mRedPointEventHandle = null;
        foreach (var skinobj in skinObjDict)
        {
            skinobj.Value.ClearGeneralObjects();
        }
        skinObjDict.Clear();
        skinObjDict = null;
        shelfListIndex = -1;
        selectPetIndex = -1;
        selectBackPackIndex = -1;
        shelfTipCurrencyType = 0;

        checkInfoDict.Clear();
        checkInfoDict = null;

        foreach (var backItemStatusDic in backItemStatusDicByUid)
        {
            backItemStatusDic.Value.Clear();
        }
        backItemStatusDicByUid.Clear();
        backItemStatusDicByUid = null;

        m_Uid = null;
    }
    /// <summary>
    /// Applies a stall reply for the current character; replies for any other uid are ignored.
    /// "下架商品" and "修改商品" find the entry by Id, then remove it or update its price and rebind the
    /// shelf; both rely on checkInfo having been set by an earlier "摊位管理" reply. After the switch
    /// the log button's red dot is synced and the current window is shown.
    /// </summary>
    void RefreshUI(Proto_SC_Street info)
    {
        if(info.KUid != m_Uid)
        {
            return;
        }
        switch (info.Type)
        {
            case "下架商品":
                for (int i = 0; i < checkInfo.List.Count; i++)
                {
                    if (info.Id == checkInfo.List[i].Id)
                    {
                        checkInfo.List.RemoveAt(i);
                        refreshShelfConnect(0);

                        break;
                    }
                }
                break;
            case "修改商品":
                for (int i = 0; i < checkInfo.List.Count; i++)
                {
                    if (info.Id == checkInfo.List[i].Id)
                    {
                        checkInfo.List[i].Pric = info.Pric;
                        refreshShelfConnect(0);
                        break;
                    }
                }
                break;
            // Resets the view to management: clears the shelved keys, hides every window and shows
            // only the buttons for the status. Status 1 shows buttons 0 and 7, status 2 shows 1 to
            // 7 with the expiry time, any other status shows 0, 1 and 7. Every toggle is turned
            // off first, so the next click on the same button fires onValueChanged again.
            case "摊位状态":
                m_Txt_Title.text = "摊位管理";
                backItemStatusDic.Clear();
                for (int i = 0; i < winObjArr.Length; i++)
                {
                    winObjArr[i].SetActive(false);
                }
                backObj = winObjArr[1];
                stallStatus = info.Status;
                for (int i = 0; i < manageItemButtonArr.Length; i++)
                {
                    manageItemButtonArr[i].isOn = false;
                    manageItemButtonArr[i].gameObject.SetActive(false);
                }
                extendTimePric = info.Pric;
                nowName = info.Name;
                if(info.Status == 1)
                {
                    manageItemButtonArr[0].gameObject.SetActive(true);
                    manageItemButtonArr[7].gameObject.SetActive(true);
                    m_Txt_manageText.text = "你可以在这里管理摊位\n祝你游戏愉快";
                }
                else if(info.Status == 2)
                {
                    manageItemButtonArr[1].gameObject.SetActive(true);
                    manageItemButtonArr[2].gameObject.SetActive(true);
                    manageItemButtonArr[3].gameObject.SetActive(true);
                    manageItemButtonArr[4].gameObject.SetActive(true);
                    manageItemButtonArr[5].gameObject.SetActive(true);
                    manageItemButtonArr[6].gameObject.SetActive(true);
                    manageItemButtonArr[7].gameObject.SetActive(true);
                    // The time is converted by TimeFormat.GetDateTime from its string form and
                    // shown as month-day hour:minute.
                    m_Txt_manageText.text = "你可以在这里管理摊位\n摊位到期时间："+ TimeFormat.GetDateTime(info.Time.ToString()).ToString("MM-dd HH:mm") + "\n祝你游戏愉快";
                }
                else
                {
                    manageItemButtonArr[0].gameObject.SetActive(true);
                    manageItemButtonArr[1].gameObject.SetActive(true);
                    manageItemButtonArr[7].gameObject.SetActive(true);
                    m_Txt_manageText.text = "你可以在这里管理摊位\n祝你游戏愉快";
                }

                break;
            // Stores the received shelf list for the uid, shows the shelf window, fills the name
            // field and pet picker, and binds the backpack by passing PutItemOnShelf and bkg to
            // it, starting on the backpack tab.
            case "摊位管理":
                m_Txt_Title.text = "商品管理";
                backObj.SetActive(false);
                backObj = winObjArr[0];
                checkInfoDict[info.KUid] = info.Info;
                checkInfo = checkInfoDict[info.KUid];
                refreshShelfConnect(0);

                m_UITxt_nameInput.text = info.Name;
                nowName = info.Name;
                m_Com_PetSelect.InitPanel(info.KUid);

                // Pet picker selections only set selectPetIndex; the price dialog opens through
                // the put-on-shelf button.
                m_Com_PetSelect.OnChangeSelect = (index) => 
                { 
                    selectPetIndex = index;
                };

                //准备backpack和shelfpet代码
                m_Com_Back.collector.gameObject.SetActive(true);
                backObj.SetActive(true);
                m_Com_Back.SetData(m_Uid, PutItemOnShelf, bkg);
                m_Com_PetSelect.collector.gameObject.SetActive(false);
                shelfListIndex = -1; 
                shelfPage[0].isOn = true;
                break;
            // Swaps in the skin window and rebuilds its cells from the reply's SkinList.
            case "摊位形象":
                m_Txt_Title.text = "摊位形象";
                backObj.SetActive(false);
                backObj = winObjArr[3];
                skinListInfo.Clear();
                skinListInfo.AddRange(info.SkinList);
                refreshSkinConnect();
                skinListIndex = -1;
                break;
            default:
                break;
        }
        // Red dot state may be absent for this uid; when present, the first dot's status drives
        // the dot on management button 7.
        var temInfoArr = Manager<RedDotManager>.Instance.GetRedPointInfoByType(PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_STREET, m_Uid);
        if (temInfoArr != null)
        {
            manageItemButtonArr[7].transform.Find("view/dot").gameObject.SetActive(temInfoArr.Dots[0].Status);
        }
        backObj.SetActive(true);
    }
    /// <summary>
    /// Only MANAGE_STALL events are handled, and their payload is cast to a stall reply.
    /// </summary>
    private void OnEvent(STALLTYPE type, object _obj)
    {
        switch (type)
        {
            case STALLTYPE.MANAGE_STALL:
                RefreshUI((Proto_SC_Street)_obj);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Removes the entry being edited; nothing happens when none is. Status 2 entries, not yet
    /// sent, are dropped locally: their backpack cell or pet regains its usable flag and its key
    /// leaves backItemStatusDic, except that a call with type 1 for a shelved key only clears the
    /// highlight and keeps the entry. Other entries, on a call with type 0, are sent as a take-down
    /// request and leave checkInfo only when the "下架商品" reply reaches RefreshUI.
    /// </summary>
    public void shelfTipCancelCall(int type = 0)
    {
        if(shelfListIndex == -1)
        {
            return;
        }
        if (checkInfo.List[shelfListIndex].Status == 2)
        {
            if (backItemStatusDic.ContainsKey(int.Parse(checkInfo.List[shelfListIndex].Id)))
            {
                if(type == 1)
                {
                    if (m_SelectPetAndItem != null)
                    {
                        m_SelectPetAndItem.SetActive(false);
                    }
                    shelfListIndex = -1;
                    return;
                }

                if (checkInfo.List[shelfListIndex].Type == 1)
                {
                    m_Com_Back.m_Com_Items[int.Parse(checkInfo.List[shelfListIndex].Id) - 8].UseFlag = true;
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (PlayerDataHolder.GetPetDatasFromUid(m_Uid)[i].data.Index + 1 == int.Parse(checkInfo.List[shelfListIndex].Id))
                        {
                            m_Com_PetSelect.SetUseFlg(i, false);
                            break;
                        }
                    }
                }
               
                backItemStatusDic.Remove(int.Parse(checkInfo.List[shelfListIndex].Id));
            }
            shelfObjDict[shelfListIndex].SetEmpty();
            checkInfo.List.RemoveAt(shelfListIndex);
            refreshShelfConnect(0);
        }
        else if(type == 0)
        {
            Proto_CS_Street info = new Proto_CS_Street();
            info.Type = "下架商品";
            info.List = new Proto_commodityInfoArr();
            info.List.List.Add(checkInfo.List[shelfListIndex]);
            info.KUid = m_Uid;
            Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_STREET_FUNC, info);
            shelfObjDict[shelfListIndex].SetEmpty();
        }

        if (m_SelectPetAndItem != null)
        {
            m_SelectPetAndItem.SetActive(false);
        }
        shelfListIndex = -1;
    }
    /// <summary>
    /// Fills one shelf cell from the entry at index, item or pet by its Type, and adds a click
    /// listener that moves the highlight to it and, for type 0, opens the price dialog prefilled
    /// with the entry's price and currency. The listener captures index, so refreshShelfConnect has
    /// to rebind after every list change to keep cells and entries aligned.
    /// </summary>
    void initBuyListPrefab(Com_PetAndItem prefab, int index, int type = 0)
    {
        if (checkInfo.List[index].Type == 1)
        {
            prefab.SetData(checkInfo.List[index].Item, false);
        }
        else
        {
            prefab.SetData(checkInfo.List[index].Pet);
        }
        prefab.button.onClick.AddListener(() =>
        {
            if (m_SelectPetAndItem != null)
            {
                m_SelectPetAndItem.SetActive(false);
            }
            m_SelectPetAndItem = prefab.m_Obj_Select;
            m_SelectPetAndItem.SetActive(true);
            if (type == 0)
            {
                winObjArr[2].SetActive(true);
                shelfListIndex = index;
                shelfTipCurrencyType = checkInfo.List[index].PricType;
                (shelfTipCurrencyType == 0 ? shelfTipCurrencyToggle[0] : shelfTipCurrencyToggle[1]).isOn = true;
                m_UITxt_totalPrice.text = checkInfo.List[index].Pric.ToString();
                if (checkInfo.List[index].Type == 1)
                {
                    m_Com_PetAndItem.SetData(checkInfo.List[index].Item, false);
                }
                else
                {
                    m_Com_PetAndItem.SetData(checkInfo.List[index].Pet);
                }
            }
        });
        prefab.collector.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears every cell and its listeners. With type 0 it binds every entry not of Status 4 to the
    /// cell at its own list index, cloning a cell when that index has none; type 1 rebinds only the
    /// cell at index and leaves the others cleared. Example: entries 0 to 2 with entry 1 of Status
    /// 4 show cells 0 and 2 and leave cell 1 hidden.
    /// </summary>
    void refreshShelfConnect(int type, int index = -1)
    {
        foreach (var targetShelftem in shelfObjDict)
        {
            targetShelftem.Value.SetEmpty();
            targetShelftem.Value.collector.gameObject.SetActive(false);
            // Removing listeners keeps a click from also firing handlers left from earlier
            // bindings.
            targetShelftem.Value.button.onClick.RemoveAllListeners();
        }

        if (type == 0)
        {
            for (int i = 0; i < checkInfo.List.Count; i++)
            {
                if(checkInfo.List[i].Status != 4)
                {
                    if (!shelfObjDict.ContainsKey(i))
                    {
                        var temCom = new Com_PetAndItem();
                        temCom.InitGeneralObjects(GameObject.Instantiate(m_Com_ShelfItemObj.collector.gameObject, m_URollv_scrollview_ShelfItem.content));
                        shelfObjDict.Add(i, temCom);
                    }
                    var targetShelftem = shelfObjDict[i];
                    initBuyListPrefab(targetShelftem, i);
                }
            }
        }
        else if (type == 1)
        {
            Com_PetAndItem prefab = shelfObjDict[index];
            initBuyListPrefab(prefab, index);
        }
    }


    /// <summary>
    /// Shows one skin cell with its gold price and animation, and puts its Toggle in the content's
    /// ToggleGroup so at most one skin is on. Selecting it sends the change request with the
    /// 1-based position: the third skin, index 2, sends "3". Old listeners are removed first
    /// because cells are reused.
    /// </summary>
    void initSkinListPrefab(Com_skinlist prefab, int index)
    {
        var data = skinListInfo[index];
        prefab.collector.gameObject.SetActive(true);
        
        
        prefab.m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, data.Pric, true, "#008000");
     
        prefab.SetAnim((uint)skinListInfo[index].GraNo);
        var m_UiToggle = prefab.collector.GetComponent<UnityEngine.UI.Toggle>();
        m_UiToggle.onValueChanged.RemoveAllListeners();
        m_UiToggle.group = m_URollv_scrollview_Skin.content.GetComponent<UnityEngine.UI.ToggleGroup>();
        m_UiToggle.onValueChanged.AddListener((ison) => 
        {
            if (ison)
            {
                skinListIndex = index;
                Manager<StallManager>.Instance.SendStallMessage(m_Uid, "修改形象", (skinListIndex + 1).ToString(), 1);
            }
        });
    }

    /// <summary>
    /// Hides every skin cell, then shows and rebinds one per entry in skinListInfo, cloning the
    /// template for indices not seen before; cells beyond the list stay hidden.
    /// </summary>
    void refreshSkinConnect()
    {
       
        foreach (var item in skinObjDict)
        {
            item.Value.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < skinListInfo.Count; i++)
        {
            var index = i;
            if (!skinObjDict.ContainsKey(i))
            {
                Com_skinlist com_skinlist = new Com_skinlist();
                var go =  GameObject.Instantiate(m_Com_skinlist.collector.gameObject, m_URollv_scrollview_Skin.content);
                com_skinlist.InitGeneralObjects(go);
                skinObjDict.Add(i, com_skinlist);
            }
            initSkinListPrefab(skinObjDict[index],index);
        }
    }


    /// <summary>
    /// Mirrors red dot pushes of the street type onto management button 7 for the current
    /// character, using only the first dot.
    /// </summary>
    private void OnRedPointEvent(string uid, object obj)
    {
        Proto_SC_RedPoint _info = obj as Proto_SC_RedPoint;
        if (_info.KUid != m_Uid)
        {
            return;
        }
        if (_info.Type == PROTO_REDPOINT_TYPE.PROTO_REDPOINT_TYPE_STREET)
        {
            manageItemButtonArr[7].transform.Find("view/dot").gameObject.SetActive(_info.Dots[0].Status);

        }

    }

    /// <summary>
    /// When a window other than management is showing, goes back to management and clears the
    /// current character's shelved keys; from management it closes the panel.
    /// </summary>
    void OnClickClose()
    {
        if (backObj != winObjArr[1])
        {
            backObj.SetActive(false);
            winObjArr[1].SetActive(true);
            backObj = winObjArr[1];
            backItemStatusDic.Clear();
        }
        else
        {
            Close();
        }
    }
    /// <summary>
    /// Tells whether backpack slot index may be shelved: the item needs the APPRAISAL flag, neither
    /// LOGOUT_PASS nor DICE_PASS, and Locked equal to 0. Example: an appraised, unlocked item with
    /// DICE_PASS set returns false.
    /// </summary>
    bool bkg(int index)
    {
        //判读是否满足上架条件
        ItemData data = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index];
        PROTO_ITEM_FLAG flag = data.data.Flg;
        if (flag.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL) && !flag.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS)
            && !flag.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS) && data.data.Locked == 0)
        {
            return true;
        }
        return false;
    }
}
