/*
 * Drives a bank screen with three tabs (items, pets and gold) that moves goods between a
 * character's backpack and either a personal or an account bank. OnShow builds every cell and
 * wires every button, and OnChangeUid, handed to m_Com_Mulit, sets the current character and
 * replays cached bank replies. Server replies arrive through OnBankMessageEvent and are rendered
 * by RefreshUI, which is keyed on the reply's Type string. The selection fields and lists are
 * shared by the click, double-click and button handlers. Every store or take-out action ends in
 * RoleManager.SendBankMessage, and the screen waits for the server's reply to redraw.
 */
using System.Collections.Generic;
using System.Linq;
using cfg;
using cfg.Other;
using Google.Protobuf;
using Google.Protobuf.Collections;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.Core;

/// <summary>
/// A panel that can be opened from a type-only reference through GetResPath and the prefab path.
/// Widgets are bound by position from a ReferenceCollector, and bank state is filled in after a
/// character is chosen.
/// </summary>
public class BankPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab asset path returned by GetResPath, used to load this panel's layout.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/bankpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Save;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_UTog_SaveItem;
    public CustomToggle m_UTog_SavePet;
    public CustomToggle m_UTog_SaveMagicCoin;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public Com_Currency m_Currency;
    public GameObject m_Obj_PetPanel;
    public Com_PetListTog m_Com_PetListTog;
    public TMPro.TextMeshProUGUI m_Txt_PetGridNum;
    public ScrollRect m_URollv_PetScrollviewLeft;
    public CustomButton m_Btn_takeOutPet;
    public Com_PetSelect m_Com_PetBack;
    public GameObject m_Obj_itemPanel;
    public ScrollRect m_URollv_ScrollViewBackPack;
    public Com_Item m_Com_item;
    public GameObject m_Obj_ItemLeft;
    public TMPro.TextMeshProUGUI m_Txt_ItemGridNum;
    public CustomButton m_Btn_takeOutItem;
    public CustomButton m_Btn_tidyBank;
    public ScrollRect m_URollv_ItemScrollLeft;
    public Com_Item m_Com_Itemleft;
    public GameObject m_Obj_GoldPanel;
    public Com_Money m_UITxt_BankTotalNum;
    public Com_Money m_UITxt_WillTakeOutNum;
    public GameObject m_Obj_leftNumKey;
    public CustomButton m_Btn_ClearLeft;
    public CustomButton m_Btn_SureLeft;
    public CustomButton m_Btn_TakeOutCoin;
    public Com_Money m_UITxt_BagTotalNum;
    public Com_Money m_UITxt_WillSaveNum;
    public GameObject m_Obj_rightNumKey;
    public CustomButton m_Btn_ClearRight;
    public CustomButton m_Btn_SureRight;

    public string GetResPath()
    {
        return RESPATH;
    }
    // 银行
    private int selectedSaveItem = -1;
    /// <summary>
    /// Selection markers, where -1 means nothing is selected. selectedBackPackItem and
    /// selectedSaveItem record the last item cell picked on each side. selectBankPet and
    /// selectBackPet index petStoreBtnList and m_Com_PetBack.m_PetTogs.
    /// </summary>
    private int selectedBackPackItem = -1;
    private int selectBankPet = -1;
    private int selectBackPet = -1;

    /// <summary>
    /// One Com_Item per bank item slot, built in OnShow from the config's ITEMPOOLMAX, so its
    /// length matches that config value.
    /// </summary>
    private List<Com_Item> saveItemBtnList;
    private List<Com_Item> backpackItemBtnList;
    /// <summary>
    /// Indices into saveItemBtnList that are currently highlighted. OnClickTakeOutItemBtn turns
    /// each one into a storeItemInfo Index.
    /// </summary>
    private List<int> multipleSaveList; // 多选存的道具
    /// <summary>
    /// Indices into backpackItemBtnList that are currently highlighted. Cell i maps to entry i + 8
    /// of the character's item list.
    /// </summary>
    private List<int> multipleBackList; // 多选存的道具

    private List<Com_PetListTog> petStoreBtnList;
    /// <summary>
    /// Chosen by Open before the panel shows. It decides the config for slot counts, the data
    /// source in OnChangeUid, the title, the deposit filters and how server replies are decoded.
    /// </summary>
    private BANK_TYPE bankType;
    /// <summary>
    /// Handle returned by RoleManager's event list in OnShow, and needed to unsubscribe in
    /// OnDestroy.
    /// </summary>
    private MEventHandle eventHandle;

    /// <summary>
    /// Last pet list received from the bank, in cell order. OnClickPetHouseUse and the pet head
    /// button read its Index values, not cell positions.
    /// </summary>
    private List<Proto_Bank_UpdatePet> storePetInfo;
    /// <summary>
    /// Last item list received from the bank, in cell order. A cell index i corresponds to
    /// storeItemInfo[i], and its Index field is what the server expects in take-out requests.
    /// </summary>
    private List<Proto_Bank_UpdateItem> storeItemInfo;
    /// <summary>
    /// Character currently viewed. Each PlayerDataHolder callback compares its uid against this
    /// field and ignores other characters.
    /// </summary>
    private string m_Uid;
    private PlayerData playerData;

    /// <summary>
    /// Last item and pet replies kept so that an account-bank size notice can patch GridNum and
    /// re-render without a new list.
    /// </summary>
    private Proto_SC_Bank m_ItemInfo;
    private Proto_SC_Bank m_PetInfo;

    /// <summary>
    /// Convenience overload that does nothing if the object carries no ReferenceCollector.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Binds widgets by position in ReferenceMap, so the prefab's reference order must match these
    /// 40 indices exactly. A shifted entry makes the as-casts yield null. Nested components get
    /// their own InitGeneralObjects call on the ExportUI at that slot.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var UIObjs = collector.ReferenceMap;
        m_Btn_Background = UIObjs[0] as Button;
        m_Txt_Title = UIObjs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Save = UIObjs[2] as CustomButton;
        m_Btn_Close = UIObjs[3] as CustomButton;
        m_Obj_TabList = UIObjs[4] as GameObject;
        m_UTog_SaveItem = UIObjs[5] as CustomToggle;
        m_UTog_SavePet = UIObjs[6] as CustomToggle;
        m_UTog_SaveMagicCoin = UIObjs[7] as CustomToggle;
        m_Tog_Tab_4 = UIObjs[8] as CustomToggle;
        m_Tog_Tab_5 = UIObjs[9] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(UIObjs[10] as ExportUI);
        m_Obj_Default = UIObjs[11] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(UIObjs[12] as ExportUI);
        m_Obj_PetPanel = UIObjs[13] as GameObject;
        m_Com_PetListTog = new Com_PetListTog();
        m_Com_PetListTog.InitGeneralObjects(UIObjs[14] as ExportUI);
        m_Txt_PetGridNum = UIObjs[15] as TMPro.TextMeshProUGUI;
        m_URollv_PetScrollviewLeft = UIObjs[16] as ScrollRect;
        m_Btn_takeOutPet = UIObjs[17] as CustomButton;
        m_Com_PetBack = new Com_PetSelect();
        m_Com_PetBack.InitGeneralObjects(UIObjs[18] as ExportUI);
        m_Obj_itemPanel = UIObjs[19] as GameObject;
        m_URollv_ScrollViewBackPack = UIObjs[20] as ScrollRect;
        m_Com_item = new Com_Item();
        m_Com_item.InitGeneralObjects(UIObjs[21] as ExportUI);
        m_Obj_ItemLeft = UIObjs[22] as GameObject;
        m_Txt_ItemGridNum = UIObjs[23] as TMPro.TextMeshProUGUI;
        m_Btn_takeOutItem = UIObjs[24] as CustomButton;
        m_Btn_tidyBank = UIObjs[25] as CustomButton;
        m_URollv_ItemScrollLeft = UIObjs[26] as ScrollRect;
        m_Com_Itemleft = new Com_Item();
        m_Com_Itemleft.InitGeneralObjects(UIObjs[27] as ExportUI);
        m_Obj_GoldPanel = UIObjs[28] as GameObject;
        m_UITxt_BankTotalNum = new Com_Money();
        m_UITxt_BankTotalNum.InitGeneralObjects(UIObjs[29] as ExportUI);
        m_UITxt_WillTakeOutNum = new Com_Money();
        m_UITxt_WillTakeOutNum.InitGeneralObjects(UIObjs[30] as ExportUI);
        m_Obj_leftNumKey = UIObjs[31] as GameObject;
        m_Btn_ClearLeft = UIObjs[32] as CustomButton;
        m_Btn_SureLeft = UIObjs[33] as CustomButton;
        m_Btn_TakeOutCoin = UIObjs[34] as CustomButton;
        m_UITxt_BagTotalNum = new Com_Money();
        m_UITxt_BagTotalNum.InitGeneralObjects(UIObjs[35] as ExportUI);
        m_UITxt_WillSaveNum = new Com_Money();
        m_UITxt_WillSaveNum.InitGeneralObjects(UIObjs[36] as ExportUI);
        m_Obj_rightNumKey = UIObjs[37] as GameObject;
        m_Btn_ClearRight = UIObjs[38] as CustomButton;
        m_Btn_SureRight = UIObjs[39] as CustomButton;
    }

    /// <summary>
    /// Drops every widget reference and clears the nested components first. It must run only after
    /// InitGeneralObjects, since it calls into those nested objects without a null check.
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Save = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_UTog_SaveItem = null;
        m_UTog_SavePet = null;
        m_UTog_SaveMagicCoin = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_PetPanel = null;
        m_Com_PetListTog.ClearGeneralObjects();
        m_Com_PetListTog = null;
        m_Txt_PetGridNum = null;
        m_URollv_PetScrollviewLeft = null;
        m_Btn_takeOutPet = null;
        m_Com_PetBack.ClearGeneralObjects();
        m_Com_PetBack = null;
        m_Obj_itemPanel = null;
        m_URollv_ScrollViewBackPack = null;
        m_Com_item.ClearGeneralObjects();
        m_Com_item = null;
        m_Obj_ItemLeft = null;
        m_Txt_ItemGridNum = null;
        m_Btn_takeOutItem = null;
        m_Btn_tidyBank = null;
        m_URollv_ItemScrollLeft = null;
        m_Com_Itemleft.ClearGeneralObjects();
        m_Com_Itemleft = null;
        m_Obj_GoldPanel = null;
        m_UITxt_BankTotalNum.ClearGeneralObjects();
        m_UITxt_BankTotalNum = null;
        m_UITxt_WillTakeOutNum.ClearGeneralObjects();
        m_UITxt_WillTakeOutNum = null;
        m_Obj_leftNumKey = null;
        m_Btn_ClearLeft = null;
        m_Btn_SureLeft = null;
        m_Btn_TakeOutCoin = null;
        m_UITxt_BagTotalNum.ClearGeneralObjects();
        m_UITxt_BagTotalNum = null;
        m_UITxt_WillSaveNum.ClearGeneralObjects();
        m_UITxt_WillSaveNum = null;
        m_Obj_rightNumKey = null;
        m_Btn_ClearRight = null;
        m_Btn_SureRight = null;
    }

    /// <summary>
    /// Places the panel on the TopBmg layer, fading in and out and repelling other panels when it
    /// opens, without closing panels above it.
    /// </summary>
    public BankPanel() : base(EUILayer.TopBmg,
            //渐显渐出 + 互斥
            EUIRepelType.FadeInFadeOut | EUIRepelType.RepelWhenOpen,
            //不关闭上层
            EUIRepelType.None)
    {
        this.customRepelGroupId = 511;
    }

    /// <summary>
    /// Entry point that records the bank type before showing. OnShow reads bankType to size cells
    /// and set the title, so calling plain Open would leave it at its previous value.
    /// </summary>
    public void Open(object obj, BANK_TYPE type)
    {
        bankType = type;
        this.Open();
    }
    // 面板生命周期
    protected override void OnShow()
    {
        // Subscriptions to PlayerDataHolder and RoleManager events are added here and removed in
        // OnDestroy, so the handlers run only while the panel exists.
        m_Btn_Close.onClick.AddListener(MyClose);
        m_Btn_Background.onClick.AddListener(MyClose);
        PlayerDataHolder.OnGoldChanged += RefreshCurrency;
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
        PlayerDataHolder.OnPetDataChanged += RefreshPet;
        eventHandle = RoleManager.Instance.OnEvent.Add(OnBankMessageEvent);

        // Lists are recreated on every show, so cells and selections never carry over from a
        // previous opening.
        saveItemBtnList = new List<Com_Item>();
        backpackItemBtnList = new List<Com_Item>();
        petStoreBtnList = new List<Com_PetListTog>();
        storePetInfo = new List<Proto_Bank_UpdatePet>();
        storeItemInfo = new List<Proto_Bank_UpdateItem>();
        multipleSaveList = new List<int>();
        multipleBackList = new List<int>();



        #region 按钮事件
        // These handlers ignore the toggle value, so they run on both switch-on and switch-off.
        // The last toggle to fire decides which panel is visible. Only the pet and gold tabs clear
        // item selections.
        m_UTog_SaveItem.onValueChanged.AddListener((bool ison) =>
        {
            m_Obj_PetPanel.SetActive(false);
            m_Obj_itemPanel.SetActive(true);
            m_Obj_GoldPanel.SetActive(false);
        });
        m_UTog_SavePet.onValueChanged.AddListener((bool ison) =>
        {
            m_Obj_PetPanel.SetActive(true);
            m_Obj_itemPanel.SetActive(false);
            m_Obj_GoldPanel.SetActive(false);
            CleanBackSelect();
            CleanSaveSelect();
        });
        m_UTog_SaveMagicCoin.onValueChanged.AddListener((bool ison) =>
        {
            m_Obj_PetPanel.SetActive(false);
            m_Obj_itemPanel.SetActive(false);
            m_Obj_GoldPanel.SetActive(true);
            CleanBackSelect();
            CleanSaveSelect();
        });

        // Wires the ten digit keys on each keypad. Type 0 edits the take-out amount and type 1
        // edits the save amount, and the digit passed is the key transform's name as text.
        for (int i = 0; i < 10; ++i)
        {
            Transform tran = m_Obj_leftNumKey.transform.GetChild(i);
            tran.GetComponent<Button>().onClick.AddListener(() => { OnClickGoldKeyInput(0, tran.name); });
            tran = m_Obj_rightNumKey.transform.GetChild(i);
            tran.GetComponent<Button>().onClick.AddListener(() => { OnClickGoldKeyInput(1, tran.name); });
        }
        m_Btn_ClearRight.onClick.AddListener(() => { OnClickGoldKeyClear(1); });
        m_Btn_SureRight.onClick.AddListener(() => { OnClickGoldSure(1); });
        m_Btn_ClearLeft.onClick.AddListener(() => { OnClickGoldKeyClear(0); });
        m_Btn_SureLeft.onClick.AddListener(() => { OnClickGoldSure(0); });
        // Sends a tidy request with zero index and count. The server's item reply then redraws the
        // bank grid through RefreshUI.
        m_Btn_tidyBank.onClick.AddListener(() =>
        {
            RoleManager.Instance.SendBankMessage(bankType, m_Uid, "整理仓库", 0, 0);
        });
        #endregion

        // 背包道具
        for (int j = 0; j < 60; j++)
        {
            int index = j;
            int pageIndex = j / 20;
            Transform parent = m_URollv_ScrollViewBackPack.content.GetChild(pageIndex);
            GameObject cell = UnityEngine.Object.Instantiate<GameObject>(m_Com_item.collector.gameObject, parent);
            Com_Item btn = new Com_Item();
            btn.InitGeneralObjects(cell);
            cell.SetActive(true);

            btn.Button.onClick = (GameObject a) => { OnClickBagBtn(1, index); };
            btn.Button.SignInt = index;
            btn.Button.onDoubleClick = (GameObject go) => { OnDoubleClickBackPack(go.GetComponent<PointerClickListener>()); };
            backpackItemBtnList.Add(btn);
        }
        // 银行道具
        int maxItem = 0;
        int maxPet = 0;
        if (bankType == BANK_TYPE.PERSONAL_BANK)
        {
            TbRoleBankBaseConfig config = ConfigManager.Instance.GetTbRoleBankBaseConfig();
            maxItem = config.ITEMPOOLMAX;
            maxPet = config.PETPOOLMAX;
        }
        else if (bankType == BANK_TYPE.ACCOUNT_BANK)
        {
            TbAccountBankBaseConfig config = ConfigManager.Instance.GetTbAccountBankBaseConfig();
            maxItem = config.ITEMPOOLMAX;
            maxPet = config.PETPOOLMAX;
        }
        // Integer division sets the page count. For example, ITEMPOOLMAX 50 gives 2 pages, so a
        // partial page is not counted.
        m_Obj_ItemLeft.GetComponent<SmoothMoveImage>().SetPageNum(maxItem / 20);
        // Bank item cells start unlocked. RefreshUI later locks those at or beyond the server's
        // GridNum.
        for (int i = 0; i < maxItem; i++)
        {
            int index = i;
            Com_Item btn = new Com_Item();
            GameObject cell = GameObject.Instantiate(m_Com_Itemleft.collector.gameObject, m_URollv_ItemScrollLeft.content.transform);
            btn = new Com_Item();
            btn.InitGeneralObjects(cell);
            cell.SetActive(true);
            btn.LockFlag = false;
            btn.Button.onClick = (GameObject a) => { OnClickBagBtn(0, index); };
            btn.Button.SignInt = index;
            // The double-click handler sets selectedSaveItem first, because OnDoubleClickStore and
            // AccountBankTakeOut read it to find the bank entry.
            btn.Button.onDoubleClick = (GameObject go) => { selectedSaveItem = index; OnDoubleClickStore(go.GetComponent<PointerClickListener>()); };
            saveItemBtnList.Add(btn);
        }


        // Builds one pet cell per configured bank pet slot. The lock button requests an extension,
        // and the head button asks the server for details of storePetInfo[index].
        for (int i = 0; i < maxPet; i++)
        {
            Com_PetListTog b = new Com_PetListTog();
            int index = i;
            ReferenceCollector reference = GameObject.Instantiate(m_Com_PetListTog.collector, m_URollv_PetScrollviewLeft.content);
            b.InitGeneralObjects(reference.gameObject);
            b.isLocked = false;
            b.m_Btn_Lock.onClick.AddListener(() => { AddBankPetCell(); });
            b.m_PetHeadButton.Button.onClick.AddListener(() =>
            {
                RoleManager.Instance.SendBankMessage(bankType, m_Uid, "宠物信息", storePetInfo[index].Index, 0);
            });
            b.m_Btn_Select.onClick.AddListener(() => { OnClickPet(0, index); });
            // SignInt 0 marks a bank-side pet and 1 a backpack-side pet, so that OnDoubleClickPet
            // can pick the direction.
            b.m_Btn_Select.SignInt = 0;
            b.m_Btn_Select.SetDoubleClickListener(OnDoubleClickPet);
            petStoreBtnList.Add(b);
        }
        // Backpack pet toggles already exist in m_Com_PetBack, so they are only wired here, not
        // instantiated.
        for (int i = 0; i < m_Com_PetBack.m_PetTogs.Length; i++)
        {
            int index = i;
            m_Com_PetBack.m_PetTogs[i].m_Btn_Select.onClick.AddListener(() => { OnClickPet(1, index); });
            m_Com_PetBack.m_PetTogs[i].m_Btn_Select.SignInt = 1;
            m_Com_PetBack.m_PetTogs[i].m_Btn_Select.SetDoubleClickListener(OnDoubleClickPet);
        }
        // The four gold displays start at zero for m_Uid as it stands. Real totals are written
        // later by RefreshCurrency and by the gold-update reply.
        m_UITxt_WillSaveNum.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0, false, "#008000");
        m_UITxt_BagTotalNum.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0, false, "#008000");
        m_UITxt_WillTakeOutNum.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0, false, "#008000");
        m_UITxt_BankTotalNum.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, 0, false, "#008000");
        // 按钮
        m_Btn_Save.onClick.AddListener(OnClickSaveBtn); //存
        m_Btn_takeOutPet.onClick.AddListener(OnClickTakeOutPetBtn); //取宠物
        m_Btn_takeOutItem.onClick.AddListener(OnClickTakeOutItemBtn); //取道具
        m_Btn_TakeOutCoin.onClick.AddListener(OnClickTakeOutCoinBtn);

        // In the default case the tidy button and the take-out button keep whatever state the
        // prefab gives them.
        string str = "";
        switch (bankType)
        {
            case BANK_TYPE.PERSONAL_BANK:
                m_Btn_tidyBank.gameObject.SetActive(true);
                m_Btn_takeOutItem.transform.rectTransform().anchoredPosition = new Vector2(-50f, 33f);
                str = "银 行";
                break;
            case BANK_TYPE.ACCOUNT_BANK:
                m_Btn_tidyBank.gameObject.SetActive(false);
                m_Btn_takeOutItem.transform.rectTransform().anchoredPosition = new Vector2(-175f, 33f);
                str = "账号银行";
                break;
            default:
                str = "工会银行";
                break;
        }

        m_Txt_Title.text = str;
        // Turning the item toggle on runs its listener above, so the item panel is the one shown
        // first.
        m_UTog_SaveItem.IsOn = true;

        m_UITxt_WillTakeOutNum.m_Txt_Money.text = "0";
        m_UITxt_WillSaveNum.m_Txt_Money.text = "0";
        // OnChangeUid is handed to the multi-character selector here. Bank data and m_Uid are
        // filled in only when that callback runs.
        m_Com_Mulit.Init(OnChangeUid, "", true);
    }

    /// <summary>
    /// Switches the panel to another character. It refreshes gold, backpack items and pets, replays
    /// cached bank replies for that character or the account, then drops any selection left from
    /// the previous character.
    /// </summary>
    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        playerData = PlayerDataHolder.GetPlayerFromUid(uid);
        // 银行数据
        RefreshCurrency(m_Uid);
        OnItemDataChanged(m_Uid);
        RefreshPet(m_Uid);
        // A personal bank reads per-character cached replies and an account bank reads shared
        // ones. Other types get an empty dictionary, so nothing is replayed.
        Dictionary<string, Proto_SC_Bank> dic = null;
        if (bankType == BANK_TYPE.PERSONAL_BANK)
        {
            dic = RoleManager.Instance.GetBankDataByUid(uid);
        }
        else if (bankType == BANK_TYPE.ACCOUNT_BANK)
        {
            dic = RoleManager.Instance.accountBankData;
        }
        else
        {
            dic = new Dictionary<string, Proto_SC_Bank>();
        }

        // Each cached reply passes through RefreshUI just like a live one, so the order of entries
        // decides which reply of a given Type is shown last.
        foreach (KeyValuePair<string, Proto_SC_Bank> item in dic)
        {
            RefreshUI(item.Value);
        }
        CleanBackSelect();
        CleanSaveSelect();

        m_Currency.SetUid(uid);
    }

    /// <summary>
    /// Clears selections before the lists are dropped, because the clear helpers index into the
    /// button lists. It also unsubscribes from PlayerDataHolder events and releases the RoleManager
    /// handle.
    /// </summary>
    protected override void OnDestroy()
    {
        CleanBackSelect();
        CleanSaveSelect();

        for (int i = 0; i < saveItemBtnList.Count; i++)
        {
            saveItemBtnList[i].ClearGeneralObjects();
        }

        saveItemBtnList.Clear();
        saveItemBtnList = null;

        for (int i = 0; i < backpackItemBtnList.Count; i++)
        {
            backpackItemBtnList[i].ClearGeneralObjects();
        }

        backpackItemBtnList.Clear();
        backpackItemBtnList = null;

        foreach (var item in petStoreBtnList)
        {
            item.ClearGeneralObjects();
        }

        petStoreBtnList.Clear();
        petStoreBtnList = null;
        PlayerDataHolder.OnGoldChanged -= RefreshCurrency;
        PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
        PlayerDataHolder.OnPetDataChanged -= RefreshPet;
        storePetInfo.Clear();
        storePetInfo = null;
        storeItemInfo.Clear();
        storeItemInfo = null;

        RoleManager.Instance.OnEvent.Remove(eventHandle);
        playerData = null;
        m_ItemInfo = null;
        m_PetInfo = null;
    }
    #region 银行 货币
    // 数字键盘
    private void OnClickGoldKeyInput(int type, string keyName)
    {
        TMPro.TextMeshProUGUI tmp;
        TMPro.TextMeshProUGUI total;
        if (type == 0)
        {
            tmp = m_UITxt_WillTakeOutNum.m_Txt_Money;
            total = m_UITxt_BankTotalNum.m_Txt_Money;
        }
        else
        {
            tmp = m_UITxt_WillSaveNum.m_Txt_Money;
            total = m_UITxt_BagTotalNum.m_Txt_Money;
        }

        if (tmp.text == "0")
        {
            tmp.text = "" + keyName;
        }
        else
        {
            tmp.text = tmp.text + keyName;
        }

        if (tmp.text.ToInt() > total.text.ToInt())
        {
            tmp.text = total.text;
        }
    }
    //数字键盘 清空
    private void OnClickGoldKeyClear(int type)
    {
        if (type == 0)
        {
            m_UITxt_WillTakeOutNum.m_Txt_Money.text = "0";
        }
        else
        {
            m_UITxt_WillSaveNum.m_Txt_Money.text = "0";
        }
    }
    // 数字键盘 确认
    private void OnClickGoldSure(int type)
    {
        int num;
        if (type == 0)
        {
            num = m_UITxt_WillTakeOutNum.m_Txt_Money.text.ToInt();
            if (num < 1)
            {
                NotifyManager.Instance.Tip("请输入要取出的金额");
                return;
            }
            else
            {
                RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取魔币", 0, num);
                m_UITxt_WillTakeOutNum.m_Txt_Money.text = "0";
            }
        }
        else
        {
            num = m_UITxt_WillSaveNum.m_Txt_Money.text.ToInt();
            if (num < 1)
            {
                NotifyManager.Instance.Tip("请输入要存入的金额");
                return;
            }
            else
            {
                RoleManager.Instance.SendBankMessage(bankType, m_Uid, "存魔币", 0, num);
                m_UITxt_WillSaveNum.m_Txt_Money.text = "0";
            }
        }
    }
    #endregion

    #region 道具
    // 道具使用 0-银行 1-背包
    private void InitItemInfo(int type, Proto_ItemData item)
    {
        Vector2 pos = Vector2.zero;
        if (type == 0)
        {
            pos = new Vector3(218, 0);
        }
        else
        {
            pos = new Vector3(-218, 0);
        }
        if (type == 0)
        {
            Manager<ItemManager>.Instance.ShowItem(item, pos,
                                new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.WAREHOUSE_TAKEOUT, OnClickItemHouseUse);
        }
        else
        {
            if ((bankType == BANK_TYPE.ACCOUNT_BANK && !(item.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS) || item.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS))) || (bankType == BANK_TYPE.PERSONAL_BANK && !(item.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS))))
            {
                Manager<ItemManager>.Instance.ShowItem(item, pos,
                    new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), ITEM_INFO_PANEL_TYPE.WAREHOUSE_PUTIN, OnClickItemHouseUse);
            }
            else
            {
                Manager<ItemManager>.Instance.ShowItem(item, pos,
                   new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f),ITEM_INFO_PANEL_TYPE.NONE);
            }
        }
    }
    /// <summary>
    /// Single click on an item cell. Type 0 is a bank cell and type 1 a backpack cell. Selecting on
    /// one side clears the other side's multi-selection, so a multi-selection never spans both
    /// grids. A second click on a selected cell deselects it and closes the info window.
    /// </summary>
    private void OnClickBagBtn(int type, int index)
    {
        // 银行
        if (type == 0)
        {
            Com_Item btn = saveItemBtnList[index];
            // A locked bank cell acts as an extension button instead of a selectable slot.
            if (btn.LockFlag == true)
            {
                AddBankItemCell();
                return;
            }
            else if (btn.m_Img_Icon.enabled)
            {
                if (multipleBackList.Count > 0)
                {
                    CleanBackSelect();
                    selectedBackPackItem = -1;
                }
                if (multipleSaveList.Contains(index))
                {
                    saveItemBtnList[index].m_Obj_Select.SetActive(false);
                    multipleSaveList.Remove(index);
                    selectedSaveItem = -1;
                    Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
                }
                else
                {
                    // Selecting a bank item also asks the server for its details, and the detail
                    // reply opens the info window through RefreshUI.
                    if (index < storeItemInfo.Count)
                    {
                        selectedSaveItem = index;
                        saveItemBtnList[index].m_Obj_Select.SetActive(true);
                        multipleSaveList.Add(index);
                        RoleManager.Instance.SendBankMessage(bankType, m_Uid, "获取道具信息", storeItemInfo[index].Index, 0);
                    }
                }

            }
            else return;
        }
        // 背包
        else
        {
            // Backpack clicks beyond the character's grid count, empty entries and entries whose
            // useFlag is not 1 are ignored.
            if (index >= playerData.itemGridNum) return;

            ItemData item = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index + 8];
            if (item == null || item.useFlag != 1) return;
            if (multipleSaveList.Count > 0)
            {
                CleanSaveSelect();
                selectedSaveItem = -1;
            }

            if (multipleBackList.Contains(index))
            {
                backpackItemBtnList[index].m_Obj_Select.SetActive(false);
                multipleBackList.Remove(index);
                selectedBackPackItem = -1;
                Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
            }
            else
            {
                // Items flagged as not storable for this bank type can still be clicked to see
                // their info, but are never added to multipleBackList.
                if ((bankType == BANK_TYPE.ACCOUNT_BANK && !(item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS) || item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS))) || (bankType == BANK_TYPE.PERSONAL_BANK && !(item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS))))
                {
                    backpackItemBtnList[index].m_Obj_Select.SetActive(true);
                    multipleBackList.Add(index);
                    selectedBackPackItem = index;
                }
            }

            InitItemInfo(type, item.data);

        }
    }
    // 使用
    private void OnClickPetHouseUse(int type, int index)
    {
        if (index < 0) return;
        if (type == 0)
        {
            RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取宠物", storePetInfo[index].Index, 0);
        }
        else
        {
            RoleManager.Instance.SendBankMessage(bankType, m_Uid, "存宠物", index, 0);
        }
    }
    /// <summary>
    /// 1道具信息面板上的按钮事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    private void OnClickItemHouseUse(ITEM_INFO_CLICK_TYPE type, int index)
    {
        if (selectedBackPackItem != -1)
        {
            OnClickSaveBtn();
        }
        else if (selectedSaveItem != -1)
        {
            if (bankType == BANK_TYPE.PERSONAL_BANK)
            {
                OnClickTakeOutItemBtn();
            }
            else
            {
                // An account-bank stack of more than one asks for a count first, and
                // AccountBankTakeOut then sends it. A single item is sent at once.
                Proto_Bank_UpdateItem bankItem = storeItemInfo[selectedSaveItem];
                if (bankItem.Pile > 1)
                {
                    NotifyManager.Instance.ShowSelectNum("请选择要取出的数量", "取出物品", "取出数量", bankItem.Pile, AccountBankTakeOut);
                }
                else
                {
                    var targetList = new List<int> { bankItem.Index };
                    RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取道具", selectedSaveItem, 0, targetList);
                    CleanSaveSelect();
                }
            }
        }
        else
        {
            NotifyManager.Instance.Tip("未选中道具");
        }
    }
    #endregion

    #region 数据操作
    // 货币增减
    private void RefreshCurrency(string uid)
    {
        if (uid != m_Uid) return;
        if (gameObject.activeSelf)
        {
            m_UITxt_BagTotalNum.m_Txt_Money.text = playerData.gold.ToString();
            m_UITxt_WillSaveNum.m_Txt_Money.text = "0";
        }
    }

    // 道具栏变化
    private void OnItemDataChanged(string uid)
    {
        if (uid != m_Uid) return;

        if (gameObject.activeSelf)
        {
            for (int i = 0; i < backpackItemBtnList.Count; i++)
            {
                Com_Item btn = backpackItemBtnList[i];
                if (i + 8 < playerData.itemGridNum)
                {
                    btn.LockFlag = false;
                }
                else
                {
                    btn.LockFlag = true;
                }
                ItemData item = PlayerDataHolder.GetItemDatasFromUid(uid)[i + 8];
                btn.SetData(item.data);
                if (item != null && item.useFlag == 1)
                {
                    if (bankType == BANK_TYPE.PERSONAL_BANK && item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS))
                    {
                        btn.UseFlag = false;
                    }
                    else
                    {
                        if (bankType == BANK_TYPE.ACCOUNT_BANK && (item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS) || item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS)))
                        {
                            btn.UseFlag = false;
                        }
                        else
                        {
                            btn.UseFlag = true;
                        }
                    }
                }
                else
                {
                    btn.UseFlag = false;
                }
            }
        }
    }

    // 宠物栏变化
    private void RefreshPet(string uid)
    {
        if (uid != m_Uid) return;
        m_Com_PetBack.InitPanel(uid, 1);
    }
    #endregion

    #region 银行事件
    /// <summary>
    /// Replies of type BANK_MESSAGE are rendered directly. Account-bank events carrying a
    /// warehouse-info type only patch GridNum on the cached item and pet replies, re-rendering
    /// those whose size changed, while other account-bank replies are rendered directly.
    /// </summary>
    private void OnBankMessageEvent(ROLE_TYPE_EVENT type, object obj)
    {
        Proto_SC_Bank data = obj as Proto_SC_Bank;
        if (type == ROLE_TYPE_EVENT.BANK_MESSAGE)
        {
            RefreshUI(data);
        }
        if (type == ROLE_TYPE_EVENT.ACCOUNT_BANK)
        {
            if (data.Type == "仓库信息")
            {
                if (m_ItemInfo.GridNum != data.AitemSize)
                {
                    m_ItemInfo.GridNum = data.AitemSize;
                    RefreshUI(m_ItemInfo);
                }
                if (m_PetInfo.GridNum != data.ApetSize)
                {
                    m_PetInfo.GridNum = data.ApetSize;
                    RefreshUI(m_PetInfo);
                }
            }
            else
            {
                RefreshUI(data);
            }

        }
    }

    /// <summary>
    /// Renders one bank reply, chosen by its Type string. Personal-bank replies for another
    /// character are dropped. Account-bank payloads arrive as bytes and are decoded with
    /// NetManager.ReadMsg, while personal-bank payloads are already typed.
    /// </summary>
    private void RefreshUI(Proto_SC_Bank info)
    {
        if (bankType == BANK_TYPE.PERSONAL_BANK && info.KUid != m_Uid) return;
        if (info.Type == "更新魔币")
        {
            m_UITxt_BankTotalNum.m_Txt_Money.text = info.PickTotalNum.ToString();
        }
        else if (info.Type == "更新道具")
        {
            m_ItemInfo = info;
            // The list is rebuilt from every reply, so saved bank indices such as selectedSaveItem
            // and multipleSaveList are cleared, as their positions may not match the new list.
            CleanSaveSelect();
            storeItemInfo = info.UpdateItem.ToList();
            // Shows used over total, for example 12 items in 40 slots reads "12/40".
            m_Txt_ItemGridNum.text = info.UpdateItem.Count.ToString() + "/" + info.GridNum.ToString();
            // For example, with GridNum 40 and 12 items, cells 0 to 11 show items, cells 12 to 39
            // are empty but open, and cells 40 and above are locked with their count text blanked.
            for (int i = 0; i < saveItemBtnList.Count; i++)
            {
                var btn = saveItemBtnList[i];
                if (i < info.GridNum)
                {
                    btn.LockFlag = false;
                    if (i < info.UpdateItem.Count)
                    {
                        btn.SetData(info.UpdateItem[i]);
                    }
                    else
                    {
                        btn.SetEmpty();
                    }

                }
                else
                {
                    btn.LockFlag = true;
                    btn.m_Txt_Num.text = "";
                }
            }
            // Closes any item info window, since it may describe an entry whose position has just
            // changed.
            Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO);
        }
        else if (info.Type == "宠物信息")
        {
            if (bankType == BANK_TYPE.PERSONAL_BANK)
            {
                Manager<PetManager>.Instance.ShowPetInfoWindow(info.PetInfo, PET_INFO_CLICK_TYPE.NONE);
            }
            else if (bankType == BANK_TYPE.ACCOUNT_BANK)
            {
                Proto_PetInfo petInfo = NetManager.ReadMsg<Proto_PetInfo>(info.PetByte.ToByteArray());
                Manager<PetManager>.Instance.ShowPetInfoWindow(petInfo, PET_INFO_CLICK_TYPE.NONE);
            }
        }
        else if (info.Type == "更新宠物")
        {
            m_PetInfo = info;
            // 宠物仓库宠物
            storePetInfo = info.UpdatePet.ToList();

            m_Txt_PetGridNum.text = info.UpdatePet.Count.ToString() + "/" + info.GridNum.ToString();
            // Every pet cell is hidden and unhighlighted, and the bank pet selection is dropped
            // before the new list is applied.
            for (int i = 0; i < petStoreBtnList.Count; i++)
            {
                petStoreBtnList[i].collector.gameObject.SetActive(false);
                petStoreBtnList[i].m_Img_HighLight.gameObject.SetActive(false);
                selectBankPet = -1;
            }
            // Cells are filled in list order, so cell i always holds storePetInfo[i].
            for (int i = 0; i < info.UpdatePet.Count; i++)
            {
                int index = i;
                Com_PetListTog comPetList = petStoreBtnList[index];
                comPetList.isLocked = false;
                if (bankType == BANK_TYPE.PERSONAL_BANK)
                {
                    comPetList.SetData(info.UpdatePet[index].Pet, null);
                }
                else if (bankType == BANK_TYPE.ACCOUNT_BANK)
                {
                    Proto_PetInfo petInfo = NetManager.ReadMsg<Proto_PetInfo>(info.UpdatePet[index].PetBytes.ToByteArray());
                    comPetList.SetData(petInfo, null);
                }
            }

            // When the granted pet slots are fewer than 20, the cell right after the last pet is
            // shown in its locked state, and its lock button requests an extension through
            // AddBankPetCell.
            if (info.GridNum < 20)
            {
                Com_PetListTog comPetList = petStoreBtnList[info.UpdatePet.Count];
                comPetList.isLocked = true;
                comPetList.collector.gameObject.SetActive(true);
            }
        }
        else if (info.Type == "更新道具详细信息")
        {
            if (bankType == BANK_TYPE.PERSONAL_BANK)
            {
                InitItemInfo(0, info.ItemDetail);
            }
            else if (bankType == BANK_TYPE.ACCOUNT_BANK)
            {
                Proto_ItemData item = NetManager.ReadMsg<Proto_ItemData>(info.ItemByte.ToByteArray());
                InitItemInfo(0, item);
            }
        }
    }
    /// <summary>
    /// Asks the server to add item slots. The new GridNum arrives in a later reply.
    /// </summary>
    private void AddBankItemCell()
    {

        RoleManager.Instance.SendBankMessage(bankType, m_Uid, "道具仓库扩展", 0, 0);
    }
    /// <summary>
    /// Asks the server to add pet slots, the same way as AddBankItemCell.
    /// </summary>
    private void AddBankPetCell()
    {

        RoleManager.Instance.SendBankMessage(bankType, m_Uid, "宠物仓库扩展", 0, 0);
    }
    // 按钮事件
    private void OnClickSaveBtn()
    {
        if (m_UTog_SaveItem.isOn) //存道具
        {
            if (multipleBackList.Count > 0)
            {
                List<ItemData> item = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
                List<int> targetList = new List<int>();
                for (int i = 0; i < multipleBackList.Count; i++)
                {
                    ItemData itemData = item[multipleBackList[i] + 8];
                    targetList.Add(itemData.data.Index);
                }
                RoleManager.Instance.SendBankMessage(bankType, m_Uid, "存道具", 0, 0, targetList);
                CleanBackSelect();
            }
            else
            {
                NotifyManager.Instance.Tip("请先选择要存入的物品");
            }
        }
        else if (m_UTog_SavePet.isOn)
        {
            int petIndex = selectBackPet;
            if (petIndex == -1)
            {
                NotifyManager.Instance.Tip("请先选择要存入的宠物");
                return;
            }
            else
            {
                OnClickPetHouseUse(1, petIndex);
            }
        }
        else if (m_UTog_SaveMagicCoin.isOn)
        {
            OnClickGoldSure(1);
        }
    }
    // 取宠物
    private void OnClickTakeOutPetBtn()
    {
        if (m_UTog_SavePet.isOn)
        {
            if (selectBankPet == -1)
            {
                NotifyManager.Instance.Tip("请先选择要取出的宠物");
            }
            else
            {
                OnClickPetHouseUse(0, selectBankPet);
            }
        }
    }
    // 取道具
    private void OnClickTakeOutItemBtn()
    {
        if (m_UTog_SaveItem.isOn)
        {
            if (multipleSaveList.Count > 0)
            {
                var targetList = new List<int>();
                for (int i = 0; i < multipleSaveList.Count; i++)
                {
                    Proto_Bank_UpdateItem item = storeItemInfo[multipleSaveList[i]];
                    targetList.Add(item.Index);
                }
                RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取道具", 0, 0, targetList);
                CleanSaveSelect();
            }
            else
            {
                NotifyManager.Instance.Tip("请先选择要取出的物品");
            }

        }
    }
    // 取魔币
    private void OnClickTakeOutCoinBtn()
    {
        if (m_UTog_SaveMagicCoin.isOn)
        {
            OnClickGoldSure(0);
        }
    }

    // 取消选择
    private void CleanBackSelect()
    {
        if (multipleBackList.Count > 0)
        {
            for (int i = 0; i < multipleBackList.Count; i++)
            {
                int index = multipleBackList[i];
                backpackItemBtnList[index].m_Obj_Select.SetActive(false);
            }
            multipleBackList.Clear();
        }
        selectedBackPackItem = -1;
    }

    /// <summary>
    /// Same as CleanBackSelect for the bank grid. RefreshUI also calls it, because a new item list
    /// can move entries.
    /// </summary>
    private void CleanSaveSelect()
    {
        if (multipleSaveList.Count > 0)
        {
            for (int i = 0; i < multipleSaveList.Count; i++)
            {
                int index = multipleSaveList[i];
                saveItemBtnList[index].m_Obj_Select.SetActive(false);
            }
            multipleSaveList.Clear();
        }
        selectedSaveItem = -1;
    }

    // 关闭界面
    private void MyClose()
    {
        Proto_CS_Bank proto_Bank = new Proto_CS_Bank();
        proto_Bank.Type = "关闭银行";
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC, proto_Bank);
        Close();

    }

    /// <summary>
    /// Callback from the count picker. num is sent as the amount, together with the selected
    /// entry's Index. Nothing is sent if the selection was cleared before the picker returned.
    /// </summary>
    private void AccountBankTakeOut(int num)
    {
        if (selectedSaveItem != -1)
        {
            int bankIndex = storeItemInfo[selectedSaveItem].Index;
            var targetList = new List<int> { bankIndex };
            RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取道具", 0, num, targetList);
            CleanSaveSelect();
        }
    }
    #endregion

    #region 功能实现
    // 双击 背包存储
    private void OnDoubleClickBackPack(PointerClickListener p)
    {
        int index = p.SignInt;
        ItemData item = PlayerDataHolder.GetItemDatasFromUid(m_Uid)[index + 8];
        if (item == null || item.useFlag != 1) return;
        if (multipleSaveList.Count > 0)
        {
            CleanSaveSelect();
            selectedSaveItem = -1;
        }
        selectedBackPackItem = -1;
        if (bankType == BANK_TYPE.ACCOUNT_BANK)
        {
            if (item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS)
                       || item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS))
            {
                NotifyManager.Instance.Tip("这个道具不能存银行哦！");
                return;
            }
        }
        else
        {
            if (item.data.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS))
            {
                NotifyManager.Instance.Tip("这个道具不能存银行哦！");
                return;
            }
        }

        if (multipleBackList.Contains(index))
        {
            backpackItemBtnList[index].m_Obj_Select.SetActive(false);
            multipleBackList.Remove(index);
        }
        var targetList = new List<int> { item.data.Index };
        RoleManager.Instance.SendBankMessage(bankType, m_Uid, "存道具", 0, 0, targetList);
    }
    /// <summary>
    /// Double-clicking a bank cell withdraws it. A personal bank sends the item at once. An account
    /// bank asks for a count when the stack is larger than one. Empty cells and indices past
    /// storeItemInfo are ignored.
    /// </summary>
    private void OnDoubleClickStore(PointerClickListener p)
    {
        int index = p.SignInt;

        if (saveItemBtnList[index].m_Img_Icon.enabled)
        {
            if (multipleBackList.Count > 0)
            {
                CleanBackSelect();
                selectedBackPackItem = -1;
            }
            if (multipleSaveList.Contains(index))
            {
                saveItemBtnList[index].m_Obj_Select.SetActive(false);
                multipleSaveList.Remove(index);
            }
            if (index >= storeItemInfo.Count) return;
            var bankItem = storeItemInfo[index];

            if (bankType == BANK_TYPE.PERSONAL_BANK)
            {
                var targetList = new List<int> { bankItem.Index };
                RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取道具", 0, 0, targetList);
                CleanSaveSelect();
            }
            else
            {
                if (bankItem.Pile > 1)
                {
                    NotifyManager.Instance.ShowSelectNum("请选择要取出的数量", "取出物品", "取出数量", bankItem.Pile, AccountBankTakeOut);
                }
                else
                {
                    var targetList = new List<int> { bankItem.Index };
                    RoleManager.Instance.SendBankMessage(bankType, m_Uid, "取道具", 0, 0, targetList);
                    CleanSaveSelect();
                }
            }
        }
    }
    // 宠物
    private void OnClickPet(int type, int index)
    {
        if (type == 0)
        {
            if (selectBankPet != -1)
            {
                petStoreBtnList[selectBankPet].m_Img_HighLight.gameObject.SetActive(false);
            }
            selectBankPet = index;
            petStoreBtnList[selectBankPet].m_Img_HighLight.gameObject.SetActive(true);
        }
        else
        {
            if (selectBackPet != -1)
            {
                m_Com_PetBack.m_PetTogs[selectBackPet].m_Img_HighLight.gameObject.SetActive(false);
            }
            selectBackPet = index;
            m_Com_PetBack.m_PetTogs[selectBackPet].m_Img_HighLight.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Acts on the current selection for the clicked side, not on the double-clicked cell's own
    /// index.
    /// </summary>
    private void OnDoubleClickPet(CustomButton btn)
    {
        if (btn.SignInt == 0) OnClickPetHouseUse(0, selectBankPet);
        else OnClickPetHouseUse(1, selectBackPet);
    }

    #endregion
}
