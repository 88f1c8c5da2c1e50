/*
 * Shows one player's currency totals in a strip of counters and wires each counter's button to a
 * currency tip, a recharge panel or an extra "more" popup. InitGeneralObjects binds the prefab
 * references by index and then calls OnInit, which hooks the buttons, subscribes to
 * PlayerDataHolder.OnGoldChanged, draws the first totals, asks RoleManager for a vigor update and
 * picks which crystal buttons to show for the client version. Every refresh reads from m_Uid,
 * which SetUid sets. ClearGeneralObjects unsubscribes before dropping the references, so no later
 * event writes to released text fields.
 */
using cfg;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_Currency : IUIGeneral
{
    public const string RESPATH = RESNAME.PREFABS_UI_COMMON_OLD_COM_CURRENCY_PREFAB;

    /// <summary>
    /// Player whose totals are shown and whose uid every tip, recharge and vigor request carries;
    /// if it is still empty at the first refresh, it is filled from
    /// PlayerDataHolder.SelectPlayerUid and then kept.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Refreshes the texts right away, so it needs InitGeneralObjects to have bound the text fields
    /// first.
    /// </summary>
    public void SetUid(string uid)
    {
        m_Uid = uid;
        OnGoldChanged(uid);
    }

    /// <summary>
    /// The uid argument is not read; the player always comes from m_Uid, so an event for any player
    /// redraws this component's own player.
    /// </summary>
    private void OnGoldChanged(string uid)
    {
        if (string.IsNullOrEmpty(m_Uid))
            m_Uid = PlayerDataHolder.SelectPlayerUid;
        var playerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        m_Txt_Gold.text = playerData.gold.ToString();
        // Vigor is shown as current over daily amount, for example vigor 30 and dayVigor 120 give
        // "30/120".
        m_Txt_Vigor.text = playerData.vigor + "/" + playerData.dayVigor;
        m_Txt_Crystal.text = playerData.crystal.ToString();
        // The same crystal count goes to both crystal texts because OnInit shows only one of the
        // two crystal buttons, depending on the version.
        m_Txt_CrystalAdvanced.text = playerData.crystal.ToString();
        m_Txt_CrystalLock.text = playerData.lockCrystal.ToString();
        m_Txt_Integral.text = playerData.integralNum.ToString();
        m_Txt_ShenMi.text = playerData.petResetItemNum.ToString();
        m_Txt_MagicCore.text = playerData.MagicCore.ToString();
    }

    private void ShowMoneyTips(Vector2 position, PROTO_CURRENCY type)
    {
        // Each currency click comes through here with a fixed position for its tip and the
        // currency type, and the tip is opened for m_Uid.
        Manager<RoleManager>.Instance.ShowMoneyTips(m_Uid, type, position, false);
    }

    public void ShowIntegral()
    {
    }

    public void HideIntegral()
    {
    }

    /// <summary>
    /// The magic core "add" button opens a different recharge panel per version, while the crystal
    /// "add" button in OnInit always opens RechargePanel.
    /// </summary>
    private void OnClickMagicCoreAddCallback()
    {
        if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
            UIManager.GetUIPanel<MagicCoreRechargePanel>().Open(m_Uid);
        else
            UIManager.GetUIPanel<RechargePanel>().Open(m_Uid);
    }

    private void OnClickGoldCallback()
    {
        ShowMoneyTips(new Vector2(-300, 306), PROTO_CURRENCY.PROTO_CURRENCY_GOLD);
    }

    private void OnClickVigorCallback()
    {
        ShowMoneyTips(new Vector2(-145, 306), PROTO_CURRENCY.PROTO_CURRENCY_CARD);
    }
    private void OnClickShenMiCallback()
    {
        ShowMoneyTips(new Vector2(-145, 306), PROTO_CURRENCY.PROTO_CURRENCY_ITEMSTONE);
    }

    private void OnClickCrystalLockCallback()
    {
        ShowMoneyTips(new Vector2(-86, 306), PROTO_CURRENCY.PROTO_CURRENCY_BIND_CRYSTAL);
    }

    private void OnClickCrystalCallback()
    {
        ShowMoneyTips(new Vector2(118, 306), PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL);
    }

    /// <summary>
    /// Same tip and position as the plain crystal button, since the two buttons take each other's
    /// place on screen.
    /// </summary>
    private void OnClickCrystalAdvancedCallback()
    {
        ShowMoneyTips(new Vector2(118, 306), PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL);
    }

    private void OnClickMagicCoreCallback()
    {
        ShowMoneyTips(new Vector2(195, 306), PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE);
    }

    private void OnClickIntegralCallback()
    {
        ShowMoneyTips(new Vector2(-145, 306), PROTO_CURRENCY.PROTO_CURRENCY_SHARE_POINT);
    }

    private void OnClickMoreCallback()
    {
        m_Obj_MoreTips.SetActive(true);
    }
    
    private void OnClickMoreTipsCloseCallback()
    {
        m_Obj_MoreTips.SetActive(false);
    }
    
    #region Android
    /// <summary>
    /// Filled by index from the ReferenceCollector in InitGeneralObjects and set back to null in
    /// ClearGeneralObjects.
    /// </summary>
    public RectTransform m_Tran_Main;
    public Button m_Btn_Gold;
    public TextMeshProUGUI m_Txt_Gold;
    public Button m_Btn_CrystalLock; //绑钻
    public TextMeshProUGUI m_Txt_CrystalLock;
    public Button m_Btn_Crystal;//钻石
    public TextMeshProUGUI m_Txt_Crystal;
    public CustomButton m_Btn_CrystalAdd;
    public Button m_Btn_CrystalAdvanced;//钻石
    public TextMeshProUGUI m_Txt_CrystalAdvanced;
    public Button m_Btn_MagicCore;//魔晶
    public TextMeshProUGUI m_Txt_MagicCore;
    public CustomButton m_Btn_MagicCoreAdd;
    public Button m_Btn_More;
    public GameObject m_Obj_MoreTips;
    public Button m_Btn_MoreTipsClose;
    public Button m_Btn_Integral;
    public TextMeshProUGUI m_Txt_Integral;
    public Button m_Btn_ShenMi;
    public TextMeshProUGUI m_Txt_ShenMi;
    public Button m_Btn_Vigor;
    public TextMeshProUGUI m_Txt_Vigor;
    public CustomButton m_Btn_VigorAdd;
    #endregion

   

    /// <summary>
    /// With no main player uid this returns before anything is wired: no buttons, no event, no
    /// first refresh and no version-based visibility.
    /// </summary>
    private void OnInit()
    {
        if (string.IsNullOrEmpty(PlayerDataHolder.MainPlayerUid))
            return;
        // Matched by the removal in OnClear, which must run before the text fields are set to
        // null.
        PlayerDataHolder.OnGoldChanged += OnGoldChanged;

        m_Btn_VigorAdd.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendOpenVigor(m_Uid);
        });

        m_Btn_CrystalAdd.onClick.AddListener(() =>
        {
            UIManager.GetUIPanel<RechargePanel>().Open(m_Uid);
        });

        m_Btn_MagicCoreAdd.onClick.AddListener(OnClickMagicCoreAddCallback);
        m_Btn_Gold.onClick.AddListener(OnClickGoldCallback);
        m_Btn_Vigor.onClick.AddListener(OnClickVigorCallback);
        m_Btn_ShenMi.onClick.AddListener(OnClickShenMiCallback);
        m_Btn_CrystalLock.onClick.AddListener(OnClickCrystalLockCallback);
        m_Btn_Crystal.onClick.AddListener(OnClickCrystalCallback);
        m_Btn_CrystalAdvanced.onClick.AddListener(OnClickCrystalAdvancedCallback);
        m_Btn_MagicCore.onClick.AddListener(OnClickMagicCoreCallback);
        m_Btn_More.onClick.AddListener(OnClickMoreCallback);
        m_Btn_MoreTipsClose.onClick.AddListener(OnClickMoreTipsCloseCallback);
        m_Btn_Integral.onClick.AddListener(OnClickIntegralCallback);

        // First draw of the totals; with m_Uid still empty this is where it takes the selected
        // player's uid.
        OnGoldChanged(m_Uid);

        // Requests a player update with the vigor option, so the counters can change again when
        // OnGoldChanged is next raised.
        Manager<RoleManager>.Instance.SendPlayerUpdate(CurrencyUpdateOption.RecoverVigor);

        // The advanced version swaps the plain crystal button for the advanced one and adds the
        // magic core button; the other version shows only the plain crystal button.
        if (Manager<LoginManager>.Instance.IsAdvancedVerSion)
        {
            m_Btn_Crystal.gameObject.SetActive(false);
            m_Btn_CrystalAdvanced.gameObject.SetActive(true);
            m_Btn_MagicCore.gameObject.SetActive(true);
        }
        else
        {
            m_Btn_Crystal.gameObject.SetActive(true);
            m_Btn_CrystalAdvanced.gameObject.SetActive(false);
            m_Btn_MagicCore.gameObject.SetActive(false);
        }
    }

    private void OnClear()
    {
        PlayerDataHolder.OnGoldChanged -= OnGoldChanged;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }

    public ReferenceCollector collector = null;

    /// <summary>
    /// The index order must match the prefab's ReferenceMap order; an entry of the wrong type
    /// becomes null through the as casts.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        UnityEngine.Object[] objs = collector.ReferenceMap;

        {
            m_Tran_Main = objs[0] as RectTransform;
            m_Btn_Gold = objs[1] as Button;
            m_Txt_Gold = objs[2] as TextMeshProUGUI;

            m_Btn_CrystalLock = objs[3] as Button;
            m_Txt_CrystalLock = objs[4] as TextMeshProUGUI;
            m_Btn_Crystal = objs[5] as Button;
            m_Txt_Crystal = objs[6] as TextMeshProUGUI;
            m_Btn_CrystalAdd = objs[7] as CustomButton;
            m_Btn_CrystalAdvanced = objs[8] as Button;
            m_Txt_CrystalAdvanced = objs[9] as TextMeshProUGUI;
            m_Btn_MagicCore = objs[10] as Button;
            m_Txt_MagicCore = objs[11] as TextMeshProUGUI;
            m_Btn_MagicCoreAdd = objs[12] as CustomButton;
            m_Btn_More = objs[13] as Button;
            m_Obj_MoreTips = objs[14] as GameObject;
            m_Btn_MoreTipsClose = objs[15] as Button;
            m_Btn_Integral = objs[16] as Button;
            m_Txt_Integral = objs[17] as TextMeshProUGUI;
            
            m_Btn_ShenMi = objs[18] as Button;
            m_Txt_ShenMi = objs[19] as TextMeshProUGUI;
            m_Btn_Vigor = objs[20] as Button;
            m_Txt_Vigor = objs[21] as TextMeshProUGUI;
            m_Btn_VigorAdd = objs[22] as CustomButton;
}

        OnInit();
    }

    /// <summary>
    /// OnClear runs first so the event handler is removed while the component still exists.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Tran_Main = null;
        m_Btn_Gold = null;
        m_Txt_Gold = null;

        m_Btn_CrystalLock = null;
        m_Txt_CrystalLock = null;
        m_Btn_Crystal = null;
        m_Txt_Crystal = null;
        m_Btn_CrystalAdd = null;
        
        m_Btn_CrystalAdvanced = null;
        m_Txt_CrystalAdvanced = null;
        m_Btn_MagicCore = null;
        m_Txt_MagicCore = null;
        m_Btn_MagicCoreAdd = null;
        
        m_Btn_More = null;
        m_Obj_MoreTips = null;
        m_Btn_MoreTipsClose = null;
        
        m_Btn_Integral = null;
        m_Txt_Integral = null;
        
        m_Btn_ShenMi = null;
        m_Txt_ShenMi = null;

        m_Btn_Vigor = null;
        m_Txt_Vigor = null;
        m_Btn_VigorAdd = null;
    }
}
