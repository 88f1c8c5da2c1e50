/*
 * A quantity picker for buying an item with a currency. It shows the item, a count from 1 to 999
 * and the total price, and hands the chosen count to a callback when the buy button is pressed.
 * The minus and plus buttons write into the input field, whose value-changed handler clamps the
 * number. A keypad panel edits the count label directly. Both paths end in RefreshCurr, which
 * stores m_eggCount and redraws the price, so m_eggCount holds whichever value was set last.
 * SetData supplies the cost, currency and user id, so it must run before any count is priced.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Com_BuyActivityCoin: IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_buyactivitycoin.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Title;
    public Com_Item m_Com_EggItem;
    public TMP_InputField m_ITxt_BuyEggNum;
    public Button m_Btn_BuyEggNum;
    public TextMeshProUGUI m_Txt_buyNum;
    public CustomButton m_Btn_EggSub;
    public CustomButton m_Btn_EggAdd;
    public Com_Money m_Com_Money;
    public CustomButton m_Btn_BuyEgg;

    private int m_eggCount;
    private string m_Uid;
    private Action<int> m_action;
    private int m_costCount;
    private PROTO_CURRENCY m_coinId;

    /// <summary>
    /// Runs once from InitGeneralObjects. The count starts at 1, and holding minus or plus repeats
    /// the single step. The input field starts hidden, and its keypad button starts shown.
    /// </summary>
    private void OnInit()
    {
        m_eggCount = 1;
        m_Btn_BuyEgg.onClick.AddListener(OnClickBuyEgg);
        m_Btn_EggSub.onClick.AddListener(OnClickEggSub);
        m_Btn_EggSub.SetLongPressListener((CustomButton btn) =>
        {
            OnClickEggSub();
        }, 9999, 0.02f);
        
        m_Btn_EggAdd.onClick.AddListener(OnClickEggAdd);
        m_Btn_EggAdd.SetLongPressListener((CustomButton btn) =>
        {
            OnClickEggAdd();
        }, 9999, 0.02f);
        
        m_Btn_BuyEggNum.onClick.AddListener(OnClickBuyEggNumCallback);
        m_ITxt_BuyEggNum.onValueChanged.AddListener(OnBuyEggNumValueChangeCallback);
        m_Btn_BuyEggNum.gameObject.SetActive(true);
        m_ITxt_BuyEggNum.gameObject.SetActive(false);
    }

    private void OnClear()
    {

    }

    public string GetResPath()
    {
        return RESPATH;
    }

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
        var objs = collector.ReferenceMap;
        m_Txt_Title = objs[0] as TextMeshProUGUI;
        m_Com_EggItem = new Com_Item();
        m_Com_EggItem.InitGeneralObjects(objs[1] as ExportUI);
        m_ITxt_BuyEggNum = objs[2] as TMP_InputField;
        m_Btn_BuyEggNum = objs[3] as Button;
        m_Txt_buyNum = objs[4] as TextMeshProUGUI;
        m_Btn_EggSub = objs[5] as CustomButton;
        m_Btn_EggAdd = objs[6] as CustomButton;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[7] as ExportUI);
        m_Btn_BuyEgg = objs[8] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Txt_Title = null;
        m_Com_EggItem.ClearGeneralObjects();
        m_Com_EggItem = null;
        m_ITxt_BuyEggNum = null;
        m_Btn_BuyEggNum = null;
        m_Txt_buyNum = null;
        m_Btn_EggSub = null;
        m_Btn_EggAdd = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Btn_BuyEgg = null;
    }

    /// <summary>
    /// Sets the field to 1 and replaces the item button's listeners, so only the latest item id
    /// opens its details. The price uses the current m_eggCount.
    /// </summary>
    public void SetData(string uid, string Title, int itemId, int itemCount, PROTO_CURRENCY coinId, int costCount, Action<int> action)
    {
        m_Uid = uid;
        m_Txt_Title.text = Title;
        m_action = action;
        m_costCount = costCount;
        m_coinId = coinId;
        m_Com_EggItem.SetDataById(itemId, itemCount, false);
        m_Com_EggItem.m_Button.onClick.RemoveAllListeners();
        m_Com_EggItem.m_Button.onClick.AddListener(()=>{
            Manager<ItemManager>.Instance.ShowItemTemplate(itemId, new Vector2(85, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
        });
        m_ITxt_BuyEggNum.text = "1";
        m_Com_Money.SetData(m_Uid, m_coinId, m_costCount * m_eggCount, true, "#2CD62C");
    }
    /// <summary>
    /// Upper bound for both the input field and the keypad label.
    /// </summary>
    private int m_maxNum = 999;

    /// <summary>
    /// Only the field text changes here. m_eggCount updates through the value-changed handler
    /// wired to this field in OnInit.
    /// </summary>
    private void OnClickEggSub()
    {
        // At a count of 1 this writes 0, which the value-changed handler lifts back to 1, so the
        // count does not drop below 1 this way.
        int num = m_eggCount - 1;
        m_ITxt_BuyEggNum.text = num.ToString();
    }

    /// <summary>
    /// A step is refused when the new total would exceed what the player holds of m_coinId. For
    /// example, with a cost of 50 and 120 gold, going from 2 to 3 is refused because 150 is more
    /// than 120.
    /// </summary>
    private void OnClickEggAdd()
    {
        // Only the plus step checks the balance. Typed and keypad values are capped only at
        // m_maxNum.
        int num = m_eggCount + 1;
        var costCount = num * m_costCount;
        if(costCount > Manager<RoleManager>.Instance.GetCurrenyNum(m_Uid, m_coinId))
        {
            return;
        }
        m_ITxt_BuyEggNum.text = num.ToString();
    }



    private void OnClickNum(int num)
    {
        // Appends the digit as text and then caps the number at m_maxNum. For example, with 99
        // shown, pressing 9 gives 999; with 999 shown, pressing 1 gives 9991, which is replaced by
        // 999.
        string str = m_Txt_buyNum.text + num;
        if (str.ToInt() > m_maxNum)
        {
            m_Txt_buyNum.text = m_maxNum.ToString();
        }
        else
        {
            m_Txt_buyNum.text = str;
        }
        RefreshCurr(m_Txt_buyNum.text.ToInt());
    }

    private void OnClickMax()
    {
        // Sets the keypad count straight to m_maxNum, with no balance check.
        m_Txt_buyNum.text = m_maxNum.ToString();
        RefreshCurr(m_Txt_buyNum.text.ToInt());
    }

    private void OnClickDel()
    {
        string str = m_Txt_buyNum.text;
        // An empty label is left alone. Otherwise the last digit is dropped and the count is
        // recomputed from what remains.
        if (str.Length > 0)
        {
            m_Txt_buyNum.text = str.Substring(0, str.Length - 1);
            RefreshCurr(m_Txt_buyNum.text.ToInt());
        }
        
    }

    private void OnCloseKeyBord()
    {
        // When the keypad closes on an empty label or 0, the count falls back to 1. Any other
        // value stays as last set.
        if (string.IsNullOrEmpty(m_Txt_buyNum.text) || m_Txt_buyNum.text == "0")
        {
            m_Txt_buyNum.text = "1";
            RefreshCurr(m_Txt_buyNum.text.ToInt());
        }
    }

    private void OnClickBuyEggNumCallback()
    {
        UIManager.GetUIPanel<SmallKeybordPanel>().Open(OnClickNum, OnClickMax, OnClickDel, OnCloseKeyBord, new Vector2(380, 110));
    }

    private void OnBuyEggNumValueChangeCallback(string text)
    {
        // Clamps the value to 1 through 999 and writes the clamped text back into the field, so 0,
        // negatives and out-of-range entries never reach m_eggCount. For example, typing 1500
        // shows 999 and prices 999 units.
        int num = text.ToInt();
        if (num > m_maxNum)
        {
            num = m_maxNum;
            m_ITxt_BuyEggNum.text = m_maxNum.ToString();
        }
        else if (num <= 0)
        {
            num = 1;
            m_ITxt_BuyEggNum.text = "1";
        }
        // Mirrors the count into the keypad label so both displays agree after a change in the
        // field.
        m_Txt_buyNum.text = num.ToString();
        RefreshCurr(num);

    }

    private void RefreshCurr(int value)
    {
        m_eggCount = value;
        m_Com_Money.SetData(m_Uid, m_coinId, m_costCount * m_eggCount, true, "#2CD62C");
    }

    private void OnClickBuyEgg()
    {
        // The callback receives the stored count. Nothing here spends currency or checks the
        // balance.
        m_action?.Invoke(m_eggCount);
    }
}
