/*
 * Three small pop-up tip panels on the UIPop layer, all built the same way. InitGeneralObjects
 * fills the widgets from a ReferenceCollector in a fixed slot order. A typed Open stores its
 * arguments for OnShow to read, and OnShow wires the background button to Close and fills the
 * widgets. MoneyTipsPanel shows a currency's icon, name, description and the player's balance,
 * adds the bound crystal balance for crystal, and keeps itself inside the standard screen width.
 * TreasureMoneyTipsPanel shows an amount of a currency for the selected player through Com_Money,
 * and TreasurePetTipsPanel shows a pet's head and name from PetManager's enemy data.
 */
using BELVERIO;
using UnityEngine;
using UnityEngine.UI;
using cfg.Currency;
using cfg.Pet;

public class MoneyTipsPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = ART.RES_PATH_PREFABS_UI_PANELS_ITEMINFOPANEL + "moneytipspanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Bg;
    public GameObject m_Obj_Main;
    public Com_Item m_Com_Item;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public GameObject m_Obj_MoneyUnbind;
    public Image m_Img_MoneyUnbind;
    public TMPro.TextMeshProUGUI m_Txt_MoneyUnbind;
    public TMPro.TextMeshProUGUI m_Txt_MoneyUnbindNum;
    public GameObject m_Obj_MoneyBind;
    public Image m_Img_MoneyBind;
    public TMPro.TextMeshProUGUI m_Txt_MoneyBind;
    public TMPro.TextMeshProUGUI m_Txt_MoneyBindNum;
    public TMPro.TextMeshProUGUI m_Txt_Memo;

    string m_Uid;
    PROTO_CURRENCY m_MoneyType;
    bool showBind;
    Vector2 m_Position;

    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap slots: 0 background button, 1 main block, 2 item widget, 3 name, 4–7 the
        // unbound row (object, icon, label, amount), 8–11 the bound row in the same order, 12 the
        // description.
        var objArray = collector.ReferenceMap;
        m_Btn_Bg = objArray[0] as Button;
        m_Obj_Main = objArray[1] as GameObject;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objArray[2] as ExportUI);
        m_Txt_Name = objArray[3] as TMPro.TextMeshProUGUI;
        m_Obj_MoneyUnbind = objArray[4] as GameObject;
        m_Img_MoneyUnbind = objArray[5] as Image;
        m_Txt_MoneyUnbind = objArray[6] as TMPro.TextMeshProUGUI;
        m_Txt_MoneyUnbindNum = objArray[7] as TMPro.TextMeshProUGUI;
        m_Obj_MoneyBind = objArray[8] as GameObject;
        m_Img_MoneyBind = objArray[9] as Image;
        m_Txt_MoneyBind = objArray[10] as TMPro.TextMeshProUGUI;
        m_Txt_MoneyBindNum = objArray[11] as TMPro.TextMeshProUGUI;
        m_Txt_Memo = objArray[12] as TMPro.TextMeshProUGUI;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Obj_Main = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_Name = null;
        m_Obj_MoneyUnbind = null;
        m_Img_MoneyUnbind = null;
        m_Txt_MoneyUnbind = null;
        m_Txt_MoneyUnbindNum = null;
        m_Obj_MoneyBind = null;
        m_Img_MoneyBind = null;
        m_Txt_MoneyBind = null;
        m_Txt_MoneyBindNum = null;
        m_Txt_Memo = null;
    }
    public MoneyTipsPanel() : base(EUILayer.UIPop)
    {
        
    }

    /// <summary>
    /// position is the main block's anchored position before the right-edge clamp. showBindCrystal
    /// matters only for PROTO_CURRENCY_CRYSTAL.
    /// </summary>
    public void Open(string uid, PROTO_CURRENCY type, Vector2 position, bool showBindCrystal = true)
    {
        m_MoneyType = type;
        m_Uid = uid;
        showBind = showBindCrystal;
        m_Position = position;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Bg.onClick.AddListener(Close);
        // Clamps to the right edge: if the block would reach past AppManager.StandardScreenWidth,
        // x becomes that width minus the block width. For example, a 400-wide block opened at
        // x=1800 on a 1920 standard width moves to x=1520. y is unchanged.
        if (m_Position.x + m_Obj_Main.GetComponent<RectTransform>().rect.width > AppManager.StandardScreenWidth)
        {
            m_Position = new Vector2((AppManager.StandardScreenWidth - m_Obj_Main.GetComponent<RectTransform>().rect.width), m_Position.y);
        }

        m_Obj_Main.transform.rectTransform().anchoredPosition = m_Position;
        // The currency config is looked up by the enum's integer value. It supplies the icon, the
        // name used for both the title and the balance label, and the description.
        var config = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().DataMap[(int)m_MoneyType];
        m_Com_Item.SetCurrenyData(config.Image);
        m_Txt_Name.text = config.Name;
        m_Txt_MoneyUnbind.text = config.Name;
        // The unbound row always shows the requested currency's amount for m_Uid, with its icon
        // path from RoleManager.
        m_Txt_MoneyUnbindNum.text = Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, m_MoneyType).ToString();
        m_Img_MoneyUnbind.LoadSpriteFromProject(Manager<RoleManager>.Instance.GetCurrenyRes(m_MoneyType));
        m_Txt_Memo.text = config.Describe;
        // Only crystal with showBind true gets the second row, which shows the bound crystal
        // balance for the same uid. Every other case hides the row, so a panel reused after a
        // crystal tip does not keep it.
        if (showBind && m_MoneyType == PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL)
        {
            m_Obj_MoneyBind.SetActive(true);
            m_Txt_MoneyBindNum.text =
                Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL)
                    .ToString();
        }
        else
        {
            m_Obj_MoneyBind.SetActive(false);
        }
    }
    protected override void OnDestroy()
    {
        // Drops the uid when the panel is destroyed.
        m_Uid = null;
    }

}

public class TreasureMoneyTipsPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = ART.RES_PATH_PREFABS_UI_PANELS_ITEMINFOPANEL + "treasuremoneytipspanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Bg;
    public GameObject m_Obj_MoneyTip;
    public Com_Money m_Com_Money;

    /// <summary>
    /// Amount and currency id stored by Open for OnShow.
    /// </summary>
    private int m_moneyId;
    private int m_num;

    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// ReferenceMap slots: 0 background button, 1 tip object, 2 the Com_Money widget.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objArray = collector.ReferenceMap;
        m_Btn_Bg = objArray[0] as Button;
        m_Obj_MoneyTip = objArray[1] as GameObject;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objArray[2] as ExportUI);
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Obj_MoneyTip = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
    }
    public TreasureMoneyTipsPanel() : base(EUILayer.UIPop)
    {
        
    }

    /// <summary>
    /// moneyId is cast to PROTO_CURRENCY in OnShow, so it must be a currency value.
    /// </summary>
    public void Open(int moneyId, int num)
    {
        m_moneyId = moneyId;
        m_num = num;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Bg.onClick.AddListener(Close);
        // Uses PlayerDataHolder.SelectPlayerUid rather than a uid from the caller. The flag and
        // colour string are passed to Com_Money.SetData as given.
        m_Com_Money.SetData(PlayerDataHolder.SelectPlayerUid, (PROTO_CURRENCY)m_moneyId, m_num, true, "#008000");
    }
    protected override void OnDestroy()
    {
        
    }

}

public class TreasurePetTipsPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = ART.RES_PATH_PREFABS_UI_PANELS_ITEMINFOPANEL + "treasurepettipspanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Bg;
    public GameObject m_Obj_PetTip;
    public Image m_Img_Back;
    public Com_PetHead m_Com_PetHead;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    private int m_petId;

    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// ReferenceMap slots: 0 background button, 1 tip object, 2 back image, 3 pet head widget, 4
    /// name.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objArray = collector.ReferenceMap;
        m_Btn_Bg = objArray[0] as Button;
        m_Obj_PetTip = objArray[1] as GameObject;
        m_Img_Back = objArray[2] as Image;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(objArray[3] as ExportUI);
        m_Txt_Name = objArray[4] as TMPro.TextMeshProUGUI;
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Obj_PetTip = null;
        m_Img_Back = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Txt_Name = null;
    }
    public TreasurePetTipsPanel() : base(EUILayer.UIPop)
    {
        
    }

    /// <summary>
    /// The id is kept for OnShow, which uses it as a key into PetManager's enemy data.
    /// </summary>
    public void Open(int PetId)
    {
        m_petId = PetId;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Bg.onClick.AddListener(Close);
        // m_petId indexes PetManager.EnemyData directly. The entry feeds both the head widget and
        // the name text, which comes from its ETNAME.
        var config = Manager<PetManager>.Instance.EnemyData[m_petId];
        m_Com_PetHead.SetData(config);
        m_Txt_Name.text = config.ETNAME;
    }
    protected override void OnDestroy()
    {
        
    }

}
