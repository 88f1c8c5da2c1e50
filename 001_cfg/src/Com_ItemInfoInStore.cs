/*
 * Shows the detail card for one store or exchange entry and lets the player pick a purchase
 * quantity. InitGeneralObjects binds the prefab's widgets by fixed index and then builds 22
 * reusable attribute rows plus a description text inside the scroll view. After that, SetData for
 * an item or shop entry, or SetExchangeData, fills in the name, icon, flag labels, stat rows and
 * limit line. Each of these also stores maxNum and the quantity callback. The buttons, the
 * keyboard handlers and the input handlers then clamp the count, write it back to the active
 * quantity widget and report it through that callback. ClearGeneralObjects undoes the binding.
 */
using cfg.Item;
using cfg.Msg;
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_ItemInfoInStore : IUIGeneral
{
    /// <summary>
    /// Prefab asset path for this component; GetResPath returns it.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/stallpanel/com_iteminfoinstore.prefab";
    /// <summary>
    /// The fields from here to m_Btn_Max are filled by InitGeneralObjects from fixed ReferenceMap
    /// indexes, so their order must match the prefab's reference list.
    /// </summary>
    public ReferenceCollector collector;
    public GameObject m_Obj_core;
    public CustomText m_UTxt_Rate;
    public Com_Item m_Com_Item;
    public TextMeshProUGUI m_Txt_itemName;
    public TextMeshProUGUI m_Txt_limitBuyText;
    public ScrollRect m_URollv_itemInfo;
    public TextMeshProUGUI m_Txt_dropJewelry;
    public TextMeshProUGUI m_Txt_dropDescrib;
    public Com_AttrInStore m_Com_AttrInStore;
    public TextMeshProUGUI m_Txt_discribtion;
    public Button m_Btn_BuyNum;
    /// <summary>
    /// Quantity label used when isPc is false; all keyboard handlers edit only this one.
    /// </summary>
    public TextMeshProUGUI m_Txt_buyNum;
    /// <summary>
    /// Editable quantity field used instead of m_Txt_buyNum when isPc is true.
    /// </summary>
    public InputField m_UITxt_buyNum;
    public CustomButton m_Btn_cut;
    public CustomButton m_Btn_add;
    public CustomButton m_Btn_Max;
    /// <summary>
    /// Attribute rows keyed 0 to 21. Keys 0 to 19 hold fixed stats, 20 holds level and 21 holds
    /// durability. Both fill paths use the same key for the same stat.
    /// </summary>
    Dictionary<int, Com_AttrInStore> AttrDict;
    /// <summary>
    /// Clone of m_Txt_discribtion that sits below the attribute rows and shows the item's long
    /// description.
    /// </summary>
    TextMeshProUGUI discribtion;
    /// <summary>
    /// Receives the current quantity after every change; a null callback is skipped.
    /// </summary>
    System.Action<int> action;
    /// <summary>
    /// Step size for the add and cut buttons; both reset it to 1 before using it.
    /// </summary>
    int speedNum = 0;
    /// <summary>
    /// Upper bound for the quantity, set by each SetData variant before any quantity handler runs.
    /// </summary>
    int maxNum = 0;
    /// <summary>
    /// Chooses which quantity widget the buttons and SetData read and write.
    /// </summary>
    bool isPc = false;

    /// <summary>
    /// Needs m_Com_AttrInStore and m_URollv_itemInfo already bound, which is why InitGeneralObjects
    /// calls it last.
    /// </summary>
    void OnInit()
    {
        AttrDict = new Dictionary<int, Com_AttrInStore>();
        for (int i = 0; i < 22; i++)
        {
            if (!AttrDict.ContainsKey(i))
            {
                Com_AttrInStore value = new Com_AttrInStore();
                // Each row is a clone of the template row, parented to the scroll content; a new
                // child goes after existing siblings, so rows appear in key order.
                var obj = GameObject.Instantiate(m_Com_AttrInStore.collector.gameObject, m_URollv_itemInfo.content);
                value.InitGeneralObjects(obj);
                AttrDict.Add(i, value);
            }
        }
        // Cloned after the 22 rows, so the description is the last child of the content and shows
        // below every row.
        discribtion = GameObject.Instantiate(m_Txt_discribtion, m_URollv_itemInfo.content);
        discribtion.gameObject.SetActive(true);
        m_Btn_cut.onClick.AddListener(ClickCut);
        // Holding the button repeats the same one-step decrement as a tap.
        m_Btn_cut.SetLongPressListener((btn) =>
        {
            ClickCut();
        }, 9999u, 0.02f);
        m_Btn_add.onClick.AddListener(ClickAdd);
        // Holding the button repeats the same one-step increment as a tap.
        m_Btn_add.SetLongPressListener((btn) =>
        {
            ClickAdd();
        }, 9999u, 0.02f);
        m_Btn_Max.onClick.AddListener(ClickMax);
        // The on-screen keyboard gets four callbacks. Digits, max, delete and close all act on
        // m_Txt_buyNum, not on the input field.
        m_Btn_BuyNum.onClick.AddListener(() =>
        {
            UIManager.GetUIPanel<SmallKeybordPanel>().Open(OnClickNum, OnClickMax, OnClickDel, OnCloseKeyBord, new UnityEngine.Vector2(380, 110));
        });
    }
    /// <summary>
    /// Leaves AttrDict null. Any SetData variant would then fail on its row loop until
    /// InitGeneralObjects runs again.
    /// </summary>
    void OnClear()
    {
        foreach (var item in AttrDict)
        {
            item.Value.ClearGeneralObjects();
        }
        AttrDict = null;
    }

    public string GetResPath()
    {
        return Com_ItemInfoInStore.RESPATH;
    }

    /// <summary>
    /// When the object has no ReferenceCollector nothing is bound and OnInit does not run.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }

    /// <summary>
    /// Binds widgets by position in ReferenceMap. Entries 2 and 8 are nested components, each
    /// initialised from its own collector. The entry at index 8 becomes the template row that
    /// OnInit clones.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        this.m_Obj_core = objs[0] as GameObject;
        this.m_UTxt_Rate = objs[1] as CustomText;
        this.m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects((ReferenceCollector)(objs[2] as ExportUI));
        this.m_Txt_itemName = objs[3] as TextMeshProUGUI;
        this.m_Txt_limitBuyText = objs[4] as TextMeshProUGUI;
        this.m_URollv_itemInfo = objs[5] as ScrollRect;
        this.m_Txt_dropJewelry = objs[6] as TextMeshProUGUI;
        this.m_Txt_dropDescrib = objs[7] as TextMeshProUGUI;
        this.m_Com_AttrInStore = new Com_AttrInStore();
        m_Com_AttrInStore.InitGeneralObjects((ReferenceCollector)(objs[8] as ExportUI));
        this.m_Txt_discribtion = objs[9] as TextMeshProUGUI;
        this.m_Btn_BuyNum = objs[10] as Button;
        this.m_Txt_buyNum = objs[11] as TextMeshProUGUI;
        this.m_UITxt_buyNum = objs[12] as InputField;
        this.m_Btn_cut = objs[13] as CustomButton;
        this.m_Btn_add = objs[14] as CustomButton;
        this.m_Btn_Max = objs[15] as CustomButton;
        OnInit();
    }

    /// <summary>
    /// OnClear runs first, while AttrDict is still populated. Nested components are cleared before
    /// their references are dropped.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        this.m_Obj_core = null;
        this.m_UTxt_Rate = null;
        this.m_Com_Item.ClearGeneralObjects();
        this.m_Com_Item = null;
        this.m_Txt_itemName = null;
        this.m_Txt_limitBuyText = null;
        this.m_URollv_itemInfo = null;
        this.m_Txt_dropJewelry = null;
        this.m_Txt_dropDescrib = null;
        this.m_Com_AttrInStore.ClearGeneralObjects();
        this.m_Com_AttrInStore = null;
        this.m_Txt_discribtion = null;
        this.m_Btn_BuyNum = null;
        this.m_Txt_buyNum = null;
        this.m_UITxt_buyNum = null;
        this.m_Btn_cut = null;
        this.m_Btn_add = null;
        this.m_Btn_Max = null;
    }

    /// <summary>
    /// Reads the count from the active widget, subtracts one and floors at 1. For example, "1"
    /// becomes 0, is clamped back to 1, and the callback still fires with 1.
    /// </summary>
    void ClickCut()
    {
        speedNum = 1;
        int num = isPc ? m_UITxt_buyNum.text.ToInt() : m_Txt_buyNum.text.ToInt();
        num -= speedNum;
        if (num < 1)
        {
            num = 1;
        }
        if (!isPc)
        {
            m_Txt_buyNum.text = num.ToString();
        }
        else
        {
            m_UITxt_buyNum.text = num.ToString();
        }
        action?.Invoke(num);
    }

    /// <summary>
    /// Adds one and caps at maxNum. For example, with maxNum 5 a count of "5" becomes 6 and is
    /// clamped to 5. If maxNum is 0 the result is 0.
    /// </summary>
    void ClickAdd()
    {
        speedNum = 1;
        int num = isPc ? m_UITxt_buyNum.text.ToInt() : m_Txt_buyNum.text.ToInt();
        num += speedNum;
        if (num > maxNum)
        {
            num = maxNum;
        }
        if (!isPc)
        {
            m_Txt_buyNum.text = num.ToString();
        }
        else
        {
            m_UITxt_buyNum.text = num.ToString();
        }
        action?.Invoke(num);
    }

    /// <summary>
    /// Jumps to maxNum but never above 999. For example, maxNum 1500 gives 999. The keyboard's max
    /// button, OnClickMax, has no such cap.
    /// </summary>
    void ClickMax()
    {
        int num = maxNum;

        if (num > 999)
        {
            num = 999;
        }
        if (!isPc)
        {
            m_Txt_buyNum.text = num.ToString();
        }
        else
        {
            m_UITxt_buyNum.text = num.ToString();
        }
        action?.Invoke(num);
    }

    /// <summary>
    /// Appends the typed digit to the current text and replaces anything above maxNum with maxNum.
    /// With maxNum 50, "12" plus 7 gives "127", so the text becomes "50". "1" plus 3 gives "13".
    /// </summary>
    void OnClickNum(int num)
    {
        string total = m_Txt_buyNum.text + num;
        if(total.ToInt() > maxNum)
        {
            m_Txt_buyNum.text = maxNum.ToString();
        }
        else
        {
            m_Txt_buyNum.text = total;
        }
        action?.Invoke(m_Txt_buyNum.text.ToInt());
    }

    /// <summary>
    /// Sets the keyboard quantity straight to maxNum, without the 999 cap that ClickMax applies.
    /// </summary>
    void OnClickMax()
    {
        m_Txt_buyNum.text = maxNum.ToString();
        action?.Invoke(maxNum);
    }

    /// <summary>
    /// Drops the last character. An already empty label is left alone and the callback is not
    /// fired.
    /// </summary>
    void OnClickDel()
    {
        string num = m_Txt_buyNum.text;
        if (num.Length > 0)
        {
            m_Txt_buyNum.text = num.Substring(0, num.Length - 1);
            action?.Invoke(m_Txt_buyNum.text.ToInt());
        }
        
    }

    /// <summary>
    /// Turns an empty or "0" quantity into 1 when the keyboard closes, so the callback ends on a
    /// count of at least 1.
    /// </summary>
    void OnCloseKeyBord()
    {
        if (string.IsNullOrEmpty(m_Txt_buyNum.text) || m_Txt_buyNum.text == "0")
        {
            m_Txt_buyNum.text = "1";
            action?.Invoke(1);
        }
            
    }

    /// <summary>
    /// Per-edit handler for the input field. Values above maxNum are reported as maxNum and written
    /// back to the field. Negative values are reported as 0 but the field text is left as typed.
    /// </summary>
    void OnInputNum(string inputNum)
    {
        int num = inputNum.ToInt();
        if (num > maxNum)
        {
            num = maxNum;
            m_UITxt_buyNum.text = num.ToString();
        }
        else if (num < 0)
        {
            num = 0;
        }
        action?.Invoke(num);
    }

    /// <summary>
    /// Final check when editing ends: anything below 1, such as 0 or a negative, becomes 1 in both
    /// the field and the callback.
    /// </summary>
    void OnInputNumEnd(string inputNum)
    {
        int num = inputNum.ToInt();
        if (num<1)
        {
            num = 1;
            m_UITxt_buyNum.text = num.ToString();
        }
        action?.Invoke(num);
    }
    /// <summary>
    /// A max of 0 means the item's Pile is the limit. For example, max 0 with Pile 20 gives maxNum
    /// 20. The displayed count is set to startNum as given, without clamping to maxNum.
    /// </summary>
    public void SetData(Proto_ItemData info, Action<int> callback, int max = 0, bool ShowAppaisal = true, int startNum = 1, bool isShowItemQuality = false)
    {
        if(max == 0)
        {
            maxNum = info.Pile;
        }
        else
        {
            maxNum = max;
        }
        action = callback;
        m_Com_Item.SetData(info, false, false, ShowAppaisal, isShowItemQuality);
        m_Txt_itemName.text = info.Name;
        if(!isPc)
        {
            m_Txt_buyNum.text = startNum.ToString();
        }
        else
        {
            m_UITxt_buyNum.text = startNum.ToString();
        }
        // Every row starts hidden; only the stats filled below become visible again.
        foreach (var item in AttrDict)
        {
            item.Value.collector.gameObject.SetActive(false);
        }

        // DICE_PASS sets the first label and LOGOUT_PASS appends the second. The line is shown
        // only when at least one flag is set.
        string descripbe = "";
        if (info.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_DICE_PASS))
        {
            descripbe = "绑定道具 ";
        }
        if (info.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_LOGOUT_PASS))
        {
            descripbe += "登出消失 ";
        }
        if (!string.IsNullOrEmpty(descripbe))
        {
            m_Txt_dropDescrib.text = descripbe;
            m_Txt_dropDescrib.gameObject.SetActive(true);
        }    
        else
        {
            m_Txt_dropDescrib.gameObject.SetActive(false);
        }
        // The jewelry line is shown only when Jewelry has text.
        if (string.IsNullOrEmpty(info.Jewelry))
        {
            m_Txt_dropJewelry.gameObject.SetActive(false);
        }
        else
        {
            m_Txt_dropJewelry.gameObject.SetActive(true);
            m_Txt_dropJewelry.text = info.Jewelry;
        }
        discribtion.text = info.Memo2;
        // Stat rows are filled only for Type below 23, and only when the item carries the
        // appraisal flag or ShowAppaisal is false. Otherwise all stat rows stay hidden.
        if(info.Type < 23)
        {
            if(info.Flg.HasFlag(PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL)|| !ShowAppaisal)
            {
                // In each stat block below, a row is shown only when its value is nonzero, and
                // each SetData call also receives info.Modify.
                var equipData = info.Equip;
                AttrDict[0].collector.gameObject.SetActive(equipData.AttackPower != 0);
                if (equipData.AttackPower != 0)
                {
                    AttrDict[0].SetData("攻击", equipData.AttackPower, info.Modify);
                }            
                AttrDict[1].collector.gameObject.SetActive(equipData.DefencePower != 0);
                if (equipData.DefencePower != 0)
                {
                    AttrDict[1].SetData("防御", equipData.DefencePower, info.Modify);
                }            
                AttrDict[2].collector.gameObject.SetActive(equipData.Agility != 0);
                if (equipData.Agility != 0)
                {
                    AttrDict[2].SetData("敏捷", equipData.Agility, info.Modify);
                }            
                AttrDict[3].collector.gameObject.SetActive(equipData.MagicPower != 0);
                if (equipData.MagicPower != 0)
                {
                    AttrDict[3].SetData("精神", equipData.MagicPower, info.Modify);
                }            
                AttrDict[4].collector.gameObject.SetActive(equipData.Recovery != 0);
                if (equipData.Recovery != 0)
                {
                    AttrDict[4].SetData("回复", equipData.Recovery, info.Modify);
                }            
                AttrDict[5].collector.gameObject.SetActive(equipData.Poison != 0);
                if (equipData.Poison != 0)
                {
                    AttrDict[5].SetData("中毒", equipData.Poison, info.Modify);
                }            
                AttrDict[6].collector.gameObject.SetActive(equipData.Sleep != 0);
                if (equipData.Sleep != 0)
                {
                    AttrDict[6].SetData("昏睡", equipData.Sleep, info.Modify);
                }            
                AttrDict[7].collector.gameObject.SetActive(equipData.Stone != 0);
                if (equipData.Stone != 0)
                {
                    AttrDict[7].SetData("石化", equipData.Stone, info.Modify);
                }            
                AttrDict[8].collector.gameObject.SetActive(equipData.Drunk != 0);
                if (equipData.Drunk != 0)
                {
                    AttrDict[8].SetData("醉酒", equipData.Drunk, info.Modify);
                }            
                AttrDict[9].collector.gameObject.SetActive(equipData.Confusion != 0);
                if (equipData.Confusion != 0)
                {
                    AttrDict[9].SetData("混乱", equipData.Confusion, info.Modify);
                }            
                AttrDict[10].collector.gameObject.SetActive(equipData.Amnesia != 0);
                if (equipData.Amnesia != 0)
                {
                    AttrDict[10].SetData("遗忘", equipData.Amnesia, info.Modify);
                }            
                AttrDict[11].collector.gameObject.SetActive(equipData.ModCritical != 0);
                if (equipData.ModCritical != 0)
                {
                    AttrDict[11].SetData("必杀", equipData.ModCritical, info.Modify);
                }            
                AttrDict[12].collector.gameObject.SetActive(equipData.ModCounter != 0);
                if (equipData.ModCounter != 0)
                {
                    AttrDict[12].SetData("反击", equipData.ModCounter, info.Modify);
                }            
                AttrDict[13].collector.gameObject.SetActive(equipData.ModHitrate != 0);
                if (equipData.ModHitrate != 0)
                {
                    AttrDict[13].SetData("命中", equipData.ModHitrate, info.Modify);
                }            
                AttrDict[14].collector.gameObject.SetActive(equipData.ModAvoid != 0);
                if (equipData.ModAvoid != 0)
                {
                    AttrDict[14].SetData("闪躲", equipData.ModAvoid, info.Modify);
                }            
                AttrDict[15].collector.gameObject.SetActive(equipData.Hp != 0);
                if (equipData.Hp != 0)
                {
                    AttrDict[15].SetData("生命", equipData.Hp, info.Modify);
                }            
                AttrDict[16].collector.gameObject.SetActive(equipData.Forcepoint != 0);
                if (equipData.Forcepoint != 0)
                {
                    AttrDict[16].SetData("魔法", equipData.Forcepoint, info.Modify);
                }            
                AttrDict[17].collector.gameObject.SetActive(equipData.FixCharm != 0);
                if (equipData.FixCharm != 0)
                {
                    AttrDict[17].SetData("魅力", equipData.FixCharm, info.Modify);
                }            
                AttrDict[18].collector.gameObject.SetActive(equipData.Adm != 0);
                if (equipData.Adm != 0)
                {
                    AttrDict[18].SetData("魔攻", equipData.Adm, info.Modify);
                }            
                AttrDict[19].collector.gameObject.SetActive(equipData.Rss != 0);
                if (equipData.Rss != 0)
                {
                    AttrDict[19].SetData("魔抗", equipData.Rss, info.Modify);
                }
            }
        }
        
        // Level and durability are checked for every type, not only the types below 23. Durability
        // appears when MinDurable is positive, as "min/max", for example "30/50".
        if (info.MinDurable > 0)
        {
            AttrDict[21].m_Txt_attrName.text = "耐久";
            AttrDict[21].m_Txt_attrNum.text = string.Format("{0}/{1}", info.MinDurable, info.MaxDurable);

            AttrDict[21].collector.gameObject.SetActive(true);
        }
        // The level row is shown for any level above 0.
        if (info.Level > 0)
        {
            AttrDict[20].m_Txt_attrName.text = "等级";
            AttrDict[20].m_Txt_attrNum.text = info.Level.ToString();
            AttrDict[20].collector.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Type 0 hides the limit line. Types 1, 2 and 3 each pick a different period label and show
    /// LimitNum/LimitMax, for example "2/5".
    /// </summary>
    public void SetData(Proto_ShopItemData data, Action<int> callback, int max)
    {
        m_Txt_limitBuyText.gameObject.SetActive(data.Type!=0);
        if (data.Type == 1)
        {
            m_Txt_limitBuyText.text = $"每日限购：{data.LimitNum}/{data.LimitMax}";
        }else if(data.Type == 2)
        {
            m_Txt_limitBuyText.text = $"每周限购：{data.LimitNum}/{data.LimitMax}";
        }
        else if (data.Type == 3)
        {
            m_Txt_limitBuyText.text = $"每月限购：{data.LimitNum}/{data.LimitMax}";
        }
        // Only the first reward entry is shown. Tp 1 goes through the item path with ShowAppaisal
        // false, so stat rows appear without the appraisal check. Tp 3 goes through the currency
        // path. Other Tp values update only the limit line.
        if (data.Item[0].Tp == 1)
        {
            SetData(data.Item[0].Item, callback, max, false);
        }
        else if(data.Item[0].Tp== 3)
        {
            SetCurrencyData(data, callback, max);
        }
    }

    /// <summary>
    /// A max of 0 becomes 1, so the quantity can always reach one.
    /// </summary>
    void SetCurrencyData(Proto_ShopItemData data, Action<int> callback, int max)
    {
        if (max == 0)
        {
            max = 1;
        }
        maxNum = max;
        action = callback;
        m_Com_Item.SetCurrencyData((PROTO_CURRENCY)data.Item[0].Id);
        // Looks up the currency's config by the reward's Id. That Id is also cast to
        // PROTO_CURRENCY for the icon just above.
        var config= Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().DataMap[data.Item[0].Id];
        // The count is appended straight after the currency name with no separator, for example a
        // name followed by "100".
        m_Txt_itemName.text = config.Name + data.Item[0].Count;
        if (!isPc)
        {
            m_Txt_buyNum.text = "1";
        }
        else
        {
            m_UITxt_buyNum.text = "1";
        }
        // Currency entries have no stats, so every attribute row stays hidden.
        foreach (var item in AttrDict)
        {
            item.Value.collector.gameObject.SetActive(false);
        }
        discribtion.text = data.Desc;
    }

    /// <param name="award">物品</param>
    /// <param name="buyNum">已经购买的数量</param>
    public void SetExchangeData(int limit, cfg.Award_s award, Action<int> callback, int buyNum)
    {
        // A limit of 0 means unlimited and caps the quantity at 999. Otherwise maxNum is the
        // remaining allowance, floored at 1. For example, limit 5 with buyNum 3 gives maxNum 2.
        // With buyNum 5 or more, maxNum is 1.
        if(limit == 0)
        {
            maxNum = 999;
            m_Txt_limitBuyText.gameObject.SetActive(false);
        }
        else
        {
            m_Txt_limitBuyText.gameObject.SetActive(true);
            if (limit - buyNum > 0)
            {
                maxNum = limit - buyNum;
            }
            else
            {
                maxNum = 1;
            }
            

            // Shows purchases so far against the limit, for example "3/5".
            m_Txt_limitBuyText.text = $"限购：{buyNum}/{limit}";
        }    
        action = callback; 
        // Draws the reward icon by config id and count rather than from a proto item.
        m_Com_Item.SetDataById(award.Id, award.Count, false);
        if (!isPc)
        {
            m_Txt_buyNum.text = "1";
        }
        else
        {
            m_UITxt_buyNum.text = "1";
        }
        // All rows are hidden first; only the stats and extras set below reappear.
        foreach (var item in AttrDict)
        {
            item.Value.collector.gameObject.SetActive(false);
        }
        m_Txt_dropDescrib.gameObject.SetActive(false);
        // Takes the name from the item config. The description is a message looked up by the
        // config's Exp2 key.
        var config = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().DataMap[award.Id];
        discribtion.text = Manager<cfg.ConfigManager>.Instance.GetTbMsgConfig().DataMap[config.Exp2].Msg;
        m_Txt_itemName.text = config.Secretname;
        string descripbe = "";
        // Vanishatdrop sets the first label and Dropatlogout sets the second. Both can show
        // together.
        if (config.Vanishatdrop)
        {
            descripbe = "绑定道具 ";
        }
        if (config.Dropatlogout)
        {
            descripbe += "登出消失 ";
        }
        if (!string.IsNullOrEmpty(descripbe))
        {
            m_Txt_dropDescrib.text = descripbe;
            m_Txt_dropDescrib.gameObject.SetActive(true);
        }
        else
        {
            m_Txt_dropDescrib.gameObject.SetActive(false);
        }
        // Stats come from config ranges. A row is shown when either bound is nonzero and receives
        // both bounds plus Modflg. There is no appraisal check on this path.
        if (config.Type < 23)
        {
            AttrDict[0].collector.gameObject.SetActive(config.AttackMin != 0 || config.AttackMax != 0);
            if (config.AttackMin != 0 || config.AttackMax != 0)
            {
                AttrDict[0].SetData("攻击", config.AttackMin, config.AttackMax, config.Modflg);
            }
            AttrDict[1].collector.gameObject.SetActive(config.DefenceMin != 0 || config.DefenceMax != 0);
            if (config.DefenceMin != 0 || config.DefenceMax != 0)
            {
                AttrDict[1].SetData("防御", config.DefenceMin, config.DefenceMax, config.Modflg);
            }
            AttrDict[2].collector.gameObject.SetActive(config.AgilityMin != 0 || config.AgilityMax != 0);
            if (config.AgilityMin != 0 || config.AgilityMax != 0)
            {
                AttrDict[2].SetData("敏捷", config.AgilityMin, config.AgilityMax, config.Modflg);
            }
            AttrDict[3].collector.gameObject.SetActive(config.MagicMin != 0 || config.MagicMax != 0);
            if (config.MagicMin != 0 || config.MagicMax != 0)
            {
                AttrDict[3].SetData("精神", config.MagicMin, config.MagicMax, config.Modflg);
            }
            AttrDict[4].collector.gameObject.SetActive(config.RecoveryMin != 0 || config.RecoveryMax != 0);
            if (config.RecoveryMin != 0 || config.RecoveryMax != 0)
            {
                AttrDict[4].SetData("回复", config.RecoveryMin, config.RecoveryMax, config.Modflg);
            }
            AttrDict[5].collector.gameObject.SetActive(config.PoisonMin != 0 || config.PoisonMax != 0);
            if (config.PoisonMin != 0 || config.PoisonMax != 0)
            {
                AttrDict[5].SetData("中毒", config.PoisonMin, config.PoisonMax, config.Modflg);
            }
            AttrDict[6].collector.gameObject.SetActive(config.SleepMin != 0 || config.SleepMax != 0);
            if (config.SleepMin != 0 || config.SleepMax != 0)
            {
                AttrDict[6].SetData("昏睡", config.SleepMin, config.SleepMax, config.Modflg);
            }
            AttrDict[7].collector.gameObject.SetActive(config.StoneMin != 0 || config.StoneMax != 0);
            if (config.StoneMin != 0 || config.StoneMax != 0)
            {
                AttrDict[7].SetData("石化", config.StoneMin, config.StoneMax, config.Modflg);
            }
            AttrDict[8].collector.gameObject.SetActive(config.DrunkMin != 0 || config.DrunkMax != 0);
            if (config.DrunkMin != 0 || config.DrunkMax != 0)
            {
                AttrDict[8].SetData("醉酒", config.DrunkMin, config.DrunkMax, config.Modflg);
            }
            AttrDict[9].collector.gameObject.SetActive(config.ConfusionMin != 0 || config.ConfusionMax != 0);
            if (config.ConfusionMin != 0 || config.ConfusionMax != 0)
            {
                AttrDict[9].SetData("混乱", config.ConfusionMin, config.ConfusionMax, config.Modflg);
            }
            AttrDict[10].collector.gameObject.SetActive(config.AmnesiaMin != 0 || config.AmnesiaMax != 0);
            if (config.AmnesiaMin != 0 || config.AmnesiaMax != 0)
            {
                AttrDict[10].SetData("遗忘", config.AmnesiaMin, config.AmnesiaMax, config.Modflg);
            }
            AttrDict[11].collector.gameObject.SetActive(config.CriticalMin != 0 || config.CriticalMax != 0);
            if (config.CriticalMin != 0 || config.CriticalMax != 0)
            {
                AttrDict[11].SetData("必杀", config.CriticalMin, config.CriticalMax, config.Modflg);
            }
            AttrDict[12].collector.gameObject.SetActive(config.CounterMin != 0 || config.CounterMax != 0);
            if (config.CounterMin != 0 || config.CounterMax != 0)
            {
                AttrDict[12].SetData("反击", config.CounterMin, config.CounterMax, config.Modflg);
            }
            AttrDict[13].collector.gameObject.SetActive(config.HitrateMin != 0 || config.HitrateMax != 0);
            if (config.HitrateMin != 0 || config.HitrateMax != 0)
            {
                AttrDict[13].SetData("命中", config.HitrateMin, config.HitrateMax, config.Modflg);
            }
            AttrDict[14].collector.gameObject.SetActive(config.AvoidMin != 0 || config.AvoidMax != 0);
            if (config.AvoidMin != 0 || config.AvoidMax != 0)
            {
                AttrDict[14].SetData("闪躲", config.AvoidMin, config.AvoidMax, config.Modflg);
            }
            AttrDict[15].collector.gameObject.SetActive(config.HpMin != 0 || config.HpMax != 0);
            if (config.HpMin != 0 || config.HpMax != 0)
            {
                AttrDict[15].SetData("生命", config.HpMin, config.HpMax, config.Modflg);
            }
            AttrDict[16].collector.gameObject.SetActive(config.FpMin != 0 || config.FpMax != 0);
            if (config.FpMin != 0 || config.FpMax != 0)
            {
                AttrDict[16].SetData("魔法", config.FpMin, config.FpMax, config.Modflg);
            }
            AttrDict[17].collector.gameObject.SetActive(config.CharismaMin != 0 || config.CharismaMax != 0);
            if (config.CharismaMin != 0 || config.CharismaMax != 0)
            {
                AttrDict[17].SetData("魅力", config.CharismaMin, config.CharismaMax, config.Modflg);
            }
            AttrDict[18].collector.gameObject.SetActive(config.AdmMin != 0 || config.AdmMax != 0);
            if (config.AdmMin != 0 || config.AdmMax != 0)
            {
                AttrDict[18].SetData("魔攻", config.AdmMin, config.AdmMax, config.Modflg);
            }
            AttrDict[19].collector.gameObject.SetActive(config.RssMin != 0 || config.RssMax != 0);
            if (config.RssMin != 0 || config.RssMax != 0)
            {
                AttrDict[19].SetData("魔抗", config.RssMin, config.RssMax, config.Modflg);
            }
        }

        // This path checks DurabilityMax, whereas the proto path checks MinDurable. It shows
        // "min/max" from the config, for example "0/100".
        if (config.DurabilityMax > 0)
        {
            AttrDict[21].m_Txt_attrName.text = "耐久";
            AttrDict[21].m_Txt_attrNum.text = string.Format("{0}/{1}", config.DurabilityMin, config.DurabilityMax);

            AttrDict[21].collector.gameObject.SetActive(true);
        }
        // The level row comes from the item config and is shown for any level above 0.
        if (config.Level > 0)
        {
            AttrDict[20].m_Txt_attrName.text = "等级";
            AttrDict[20].m_Txt_attrNum.text = config.Level.ToString();
            AttrDict[20].collector.gameObject.SetActive(true);
        }
    }
}
