/*
 * Drives a chest-lottery panel that shows eight prize cells, a key item with the owned key count,
 * and prices for the two opening buttons, and sends open, prize-pool and warehouse requests
 * through ActivityManager. InitGeneralObjects maps seventeen collector slots by position, then
 * OnInit wires every click handler. RefreshData stores the server message, uid and tips callback,
 * fills the prize cells and caches the box info; RefreshUI then recomputes prices from the owned
 * key count found by FindKey. The click handlers read m_Info, so RefreshData must have stored a
 * message before the buttons are used.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Zalsabex;
using PZLBase;
using PB;
using TMPro;

public class Com_CrystalChest : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_crystalchest.prefab";
    public ReferenceCollector collector;

    public TextMeshProUGUI m_Txt_Num;
    public CustomButton m_Btn_Tips;
    public CustomButton m_Btn_Jackpot;
    public CustomButton m_Btn_Warehouse;
    public Com_Item m_Com_Item1;
    public Com_Item m_Com_Item2;
    public Com_Item m_Com_Item3;
    public Com_Item m_Com_Item4;
    public Com_Item m_Com_Item5;
    public Com_Item m_Com_Item6;
    public Com_Item m_Com_Item7;
    public Com_Item m_Com_Item8;
    public Com_Item m_Com_Item;
    public Com_Money m_Com_MoneyOne;
    public Com_Money m_Com_MoneyTen;
    public CustomButton m_Btn_OpenOne;
    public CustomButton m_Btn_OpenTen;

    /// <summary>
    /// Last stored server message; the click handlers, RefreshUI and FindKey all read it.
    /// </summary>
    Proto_SC_Activity m_Info;
    string m_Uid;
    Action<string> m_Action;
    Com_Item[] showItems;
    /// <summary>
    /// Highlight object of the currently selected prize cell, or null when none is selected, so at
    /// most one highlight is lit.
    /// </summary>
    GameObject m_SelectItem;

    void OnInit()
    {
        m_Btn_Tips.onClick.AddListener(() =>
        {
            // Passes the stored message's tips text to the callback given in RefreshData; if no
            // callback was given, nothing happens.
            m_Action?.Invoke(m_Info.Msg);
        });

        m_Btn_OpenOne.onClick.AddListener(() =>
        {
            OpenChest(1);
        });

        m_Btn_OpenTen.onClick.AddListener(() =>
        {
            // The ten-pull button sends open type 2, while the single button sends type 1.
            OpenChest(2);
        });

        // Clicking the key item opens the item detail for the box's key id.
        m_Com_Item.Button.onClick = (GameObject obj) =>
        {
            Manager<ItemManager>.Instance.ShowItemTemplate(m_Info.BoxInfo.KeyId, new Vector2(0.0f,0f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        };

        showItems = new Com_Item[] { m_Com_Item1, m_Com_Item2, m_Com_Item3, m_Com_Item4, m_Com_Item5, m_Com_Item6, m_Com_Item7, m_Com_Item8 };
        for(int i = 0; i < showItems.Length; i++)
        {
            // Each lambda captures its own copy of the index; capturing i directly would share one
            // variable, and every cell would use the loop's final value.
            var index = i;
            showItems[index].Button.onClick = (GameObject obj) =>
            {
                // Turns off the previous highlight before lighting this cell's, so switching cells
                // keeps a single highlight; OnShowItemHideCallback clears it when the detail view
                // closes.
                m_SelectItem?.SetActive(false);
                m_SelectItem = showItems[index].m_Obj_Select;
                m_SelectItem.SetActive(true);
                // Cell index maps to m_Info.Item[index], so the message must list its prizes in
                // the same order as the eight cells.
                Manager<ItemManager>.Instance.ShowItemTemplate(m_Info.Item[index].Id, new Vector2(0.0f,0f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), OnShowItemHideCallback);
            };
        }

        m_Btn_Warehouse.onClick.AddListener(() =>
        {
            // If no warehouse data is cached for this uid, the click only requests it from the
            // server and does not open the panel.
            if (!Manager<ActivityManager>.Instance.CrystalChestDataDict.ContainsKey(m_Uid))
            {
                Manager<ActivityManager>.Instance.SendActivity("卡仓信息", m_Uid, 0, m_Info.ActivityId, "", 0);
                return;
            }
            UIManager.GetUIPanel<LotteryWarehousePanel>().Open(m_Uid, m_Info.ActivityId);
        });

        m_Btn_Jackpot.onClick.AddListener(() =>
        {
            Manager<ActivityManager>.Instance.SendActivity("奖池信息", m_Uid, 0, m_Info.ActivityId, "", 0);
        });
    }

    /// <summary>
    /// Drops the message, tips callback and selection set by RefreshData and the cell handlers.
    /// </summary>
    void OnClear()
    {
        m_SelectItem = null;
        m_Action = null;
        m_Info = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        m_Txt_Num = objs[0] as TextMeshProUGUI;
        m_Btn_Tips = objs[1] as CustomButton;
        m_Btn_Jackpot = objs[2] as CustomButton;
        m_Btn_Warehouse = objs[3] as CustomButton;
        m_Com_Item1 = new Com_Item();
        m_Com_Item1.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Item2 = new Com_Item();
        m_Com_Item2.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Item3 = new Com_Item();
        m_Com_Item3.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Item4 = new Com_Item();
        m_Com_Item4.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Item5 = new Com_Item();
        m_Com_Item5.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Item6 = new Com_Item();
        m_Com_Item6.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Item7 = new Com_Item();
        m_Com_Item7.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_Item8 = new Com_Item();
        m_Com_Item8.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_MoneyOne = new Com_Money();
        m_Com_MoneyOne.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_MoneyTen = new Com_Money();
        m_Com_MoneyTen.InitGeneralObjects(objs[14] as ExportUI);
        m_Btn_OpenOne = objs[15] as CustomButton;
        m_Btn_OpenTen = objs[16] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_Num = null;
        m_Btn_Tips = null;
        m_Btn_Jackpot = null;
        m_Btn_Warehouse = null;
        m_Com_Item1.ClearGeneralObjects();
m_Com_Item1 = null;
m_Com_Item2.ClearGeneralObjects();
m_Com_Item2 = null;
m_Com_Item3.ClearGeneralObjects();
m_Com_Item3 = null;
m_Com_Item4.ClearGeneralObjects();
m_Com_Item4 = null;
m_Com_Item5.ClearGeneralObjects();
m_Com_Item5 = null;
m_Com_Item6.ClearGeneralObjects();
m_Com_Item6 = null;
m_Com_Item7.ClearGeneralObjects();
m_Com_Item7 = null;
m_Com_Item8.ClearGeneralObjects();
m_Com_Item8 = null;
m_Com_Item.ClearGeneralObjects();
m_Com_Item = null;
m_Com_MoneyOne.ClearGeneralObjects();
m_Com_MoneyOne = null;
m_Com_MoneyTen.ClearGeneralObjects();
m_Com_MoneyTen = null;
m_Btn_OpenOne = null;
m_Btn_OpenTen = null;

    }

    void OnShowItemHideCallback()
    {
        m_SelectItem?.SetActive(false);
        m_SelectItem = null;
    }

    void RefreshUI()
    {
        var FindKeyCount = FindKey();
        // MoneyType 1 selects diamonds; any other value selects tickets.
        PROTO_CURRENCY proto_cy = m_Info.BoxInfo.MoneyType == 1 ? PROTO_CURRENCY.DIAMOND : PROTO_CURRENCY.TICKET;
        // Owning at least one key makes the single-open price 0; with no keys it shows OneCount.
        var oneCount = FindKeyCount > 0 ? 0 : m_Info.BoxInfo.OneCount;
        m_Com_MoneyOne.SetData(m_Uid, proto_cy, oneCount,true, "#008000");
        // The ten-pull is free only once owned keys reach TenNums; e.g. with TenNums 10, owning 9
        // keys shows TenCount and owning 10 shows 0.
        var tenCount = FindKeyCount >= m_Info.BoxInfo.TenNums ? 0 : m_Info.BoxInfo.TenCount;
        m_Com_MoneyTen.SetData(m_Uid,proto_cy, tenCount, true, "#008000");
        System.Int32 itemId = m_Info.BoxInfo.KeyId;
        ItemConfig itemConfig = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(itemId);
        // If the key id is not in the item config, the key widget keeps whatever it showed before.
        if(itemConfig != null)
        {
            m_Com_Item.SetDataWithColor(itemConfig.Id, FindKeyCount, 1);
        }
    }

    void OpenChest(int type)
    {
        Manager<ActivityManager>.Instance.SendOpenChest(m_Uid, "宝箱抽奖", m_Info.ActivityId, type);         
    }

    public void RefreshData(Proto_SC_Activity info, Action<string> tipsAction)
    {
        // Only a chest-info message replaces the stored state; other message types still refresh
        // prices and the count text, but against the message stored earlier.
        if (info.Type == "水晶宝箱信息")
        {
            m_Info = info;
            m_Uid = info.KUid;
            m_Action = tipsAction;
            for(int i = 0; i< showItems.Length; i++)
            {
                // Requires info.Item to have at least as many entries as the eight cells, or the
                // index goes out of range.
                showItems[i].SetData(info.Item[i], true);
            }
            // Caches this box info in ActivityManager by activity id, overwriting any earlier
            // entry for the same id.
            Manager<ActivityManager>.Instance.ChestInfo[info.ActivityId] = info.BoxInfo;
        }
        RefreshUI();
        m_Txt_Num.text = info.Message;
    }

    int FindKey()
    {
        List<ItemData> itemList = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        int count = 0;
        // The scan starts at the index equal to BagType.ACTIVITY, so list entries before that
        // position are never counted.
        for (int i = (int)BagType.ACTIVITY; i < itemList.Count; i++)
        {
            ItemData item = itemList[i];
            // Counts only entries with useFlag 1 whose id matches the key id, summing their pile
            // sizes; e.g. two matching piles of 3 and 5 give 8.
            if (item != null && item.useFlag == 1 && item.data.Id == m_Info.BoxInfo.KeyId)
            {
                count += item.data.Pile;
            }
        }
        return count;
    }
}
