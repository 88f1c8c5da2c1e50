/*
 * Shows a confirm dialog for buying one thing, built entirely from a BuyItemData passed to Open.
 * OnShow wires the buttons and fills the title and button labels. It then fills the preview cell
 * and name from an award entry, an item or a pet, and the price from the currency type and amount.
 * Confirm runs the caller's callback and closes the panel; cancel, close and the background only
 * close it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Hotfix;
using Hotfix.Core;
using DG.Tweening;
using cfg;
using cfg.Currency;
/// <summary>
/// Buyitempanel
/// </summary>
public class BuyItemPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/buyitempanel.prefab";
    public ReferenceCollector collector;

    public UnityEngine.UI.Button m_Btn_Bg;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_confirm;
    public CustomButton m_Btn_cancle;
    public CustomButton m_Btn_Close;
    public Com_Money m_Com_Money;
    public Com_PetAndItem m_Com_PetAndItem;
    public TextMeshProUGUI m_Txt_itemName;

    System.Action doOnConfirm;
    BuyItemData m_itemData;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
            InitGeneralObjects(tmpCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        // ReferenceMap is read by position. Slots 5 and 6 are wrapped in new Com_Money and
        // Com_PetAndItem objects, which ClearGeneralObjects later clears in turn.
        this.m_Btn_Bg = objs[0] as UnityEngine.UI.Button;
        this.m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        this.m_Btn_confirm = objs[2] as CustomButton;
        this.m_Btn_cancle = objs[3] as CustomButton;
        this.m_Btn_Close = objs[4] as CustomButton;
        this.m_Com_Money = new Com_Money();
        this.m_Com_Money.InitGeneralObjects(objs[5] as ExportUI);
        this.m_Com_PetAndItem = new Com_PetAndItem();
        this.m_Com_PetAndItem.InitGeneralObjects(objs[6] as ExportUI);
        this.m_Txt_itemName = objs[7] as TMPro.TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Bg = null;
        this.m_Txt_Title = null;
        this.m_Btn_confirm = null;
        this.m_Btn_cancle = null;
        this.m_Btn_Close = null;
        this.m_Com_Money.ClearGeneralObjects();
        this.m_Com_Money = null;
        this.m_Com_PetAndItem.ClearGeneralObjects();
        this.m_Com_PetAndItem = null;
        this.m_Txt_itemName = null;
    }

    public BuyItemPanel() : base(EUILayer.Top, EUIRepelType.None, EUIRepelType.None, 0)
    {
    }

    public void Open(object obj)
    {
        // The cast throws if obj is not a BuyItemData. Callers must use this overload rather than
        // the base Open, because OnShow reads m_itemData without a null check.
        this.m_itemData = (BuyItemData)obj;
        base.Open();
    }

    protected override void OnShow()
    {
        m_Btn_cancle.onClick.AddListener(Close);
        m_Btn_confirm.onClick.AddListener(OnClickConfirm);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);

        // The callback is captured when the panel is shown, so OnClickConfirm uses the one
        // supplied with this Open.
        doOnConfirm = m_itemData._callback;

        m_Txt_Title.text = m_itemData.title;
        m_Btn_confirm.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = m_itemData.submitname;
        m_Btn_cancle.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = m_itemData.cancelname;

        if (m_itemData.awardItem != null)
        {
            Proto_AwardData awardData = m_itemData.awardItem;
            // Award type 1 is shown through its Item. Type 3 casts the award Id to a
            // PROTO_CURRENCY and shows only the item cell, hiding the pet head.
            if (awardData.Tp == 1)
            {
                m_Com_PetAndItem.SetData(awardData.Item, m_itemData.itemNum, m_itemData.showAppaisal);
                m_Txt_itemName.text = awardData.Item.Name;
            }
            else if (awardData.Tp == 3)
            {
                m_Com_PetAndItem.m_Com_Item.SetCurrencyData((PROTO_CURRENCY)awardData.Id);
                m_Com_PetAndItem.m_Com_PetHead.collector.gameObject.SetActive(false);
                m_Com_PetAndItem.m_Com_Item.collector.gameObject.SetActive(true);

                // DataMap is indexed directly, so the award Id must exist in the currency type
                // table.
                CurrencyTypeConfig scurrencyData = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().DataMap[awardData.Id];
                // The currency name is followed directly by the count, with no separator; for
                // example a name "X" and Count 50 gives "X50".
                m_Txt_itemName.text = $"{scurrencyData.Name}{awardData.Count}";
            }
        }

        // This block runs after the award block. An item or pet therefore overwrites the preview
        // and name set from awardItem, with the item taking priority over the pet.
        if (m_itemData.item != null)
        {
            m_Com_PetAndItem.SetData(m_itemData.item, m_itemData.itemNum, m_itemData.showAppaisal);
            m_Txt_itemName.text = m_itemData.item.Name;
        }
        else if (m_itemData.petInfo != null)
        {
            m_Com_PetAndItem.SetData(m_itemData.petInfo);
            m_Txt_itemName.text = m_itemData.petInfo.Name;
        }

        // The price always uses the selected player's uid, whatever the preview showed.
        m_Com_Money.SetData(PlayerDataHolder.SelectPlayerUid, m_itemData.currType, m_itemData.currNum);
    }

    protected override void OnDestroy()
    {
        doOnConfirm = null;
        m_itemData = null;
    }

    void OnClickConfirm()
    {
        // The callback runs before Close, and a null callback just closes the panel.
        doOnConfirm?.Invoke();
        Close();
    }
}
