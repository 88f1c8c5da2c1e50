/*
 * Drives a chest-draw panel. InitGeneralObjects binds twenty references by index, wrapping nine as
 * Com_Item and two as Com_Money, and then OnInit wires the button handlers once. RefreshData takes
 * an activity message. For the chest-info type only, it stores the message, uid and tip callback,
 * fills the eight prize slots and caches BoxInfo in ActivityManager.ChestInfo. For every message
 * it recounts the player's keys, refreshes the one-draw and ten-draw prices and sets the number
 * text. The handlers read m_Info and m_Uid, so a chest-info message must arrive before any button
 * is clicked.
 */
using System;
using cfg;
using DG.Tweening;
using Hotfix;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// UI代码生成工具自动生成，请勿手动修改

public class Com_BrightChest : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/common/com_brightchest.prefab";
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Num ;
	public CustomButton m_Btn_Tips ;
	public CustomButton m_Btn_Jackpot ;
	public CustomButton m_Btn_Warehouse ;
	public Com_Item m_Com_Item1 ;
	public Com_Item m_Com_Item2 ;
	public Com_Item m_Com_Item3 ;
	public Com_Item m_Com_Item4 ;
	public Com_Item m_Com_Item5 ;
	public Com_Item m_Com_Item6 ;
	public Com_Item m_Com_Item7 ;
	public Com_Item m_Com_Item8 ;
	public TextMeshProUGUI m_Txt_Title1 ;
	public TextMeshProUGUI m_Txt_Title2 ;
	public TextMeshProUGUI m_Txt_Title3 ;
	public Com_Item m_Com_Item ;
	public Com_Money m_Com_MoneyOne ;
	public Com_Money m_Com_MoneyTen ;
	public CustomButton m_Btn_OpenOne ;
	public CustomButton m_Btn_OpenTen ;
	Proto_SC_Activity m_Info = null;
	string m_Uid = null;
	/// <summary>
	/// This is the callback supplied by RefreshData; the tips button passes it m_Info.Msg.
	/// </summary>
	private Action<string> m_Action ;
	Com_Item[] showItems = null;
	/// <summary>
	/// Holds the highlight of the prize slot whose tooltip is open. It is cleared when that tooltip
	/// closes or when the panel is cleared.
	/// </summary>
	GameObject m_SelectItem = null;
    void OnInit()
    {
        m_Btn_Tips.onClick.AddListener(() =>
        {
            m_Action?.Invoke(m_Info.Msg);
        });
        m_Btn_OpenOne.onClick.AddListener(() =>
        {
            OpenChest(1);
        });
        m_Btn_OpenTen.onClick.AddListener(() =>
        {
            // The open-ten button sends type 2, while the open-one button sends type 1.
            OpenChest(2);
        });
        // Button.onClick is assigned here, not added to, so it replaces any earlier handler on the
        // key slot.
        m_Com_Item.Button.onClick = (go) =>
        {
            Manager<ItemManager>.Instance.ShowItemTemplate(m_Info.BoxInfo.KeyId, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        };
        showItems = new Com_Item[]{ m_Com_Item1,m_Com_Item2,m_Com_Item3,m_Com_Item4,m_Com_Item5,m_Com_Item6,m_Com_Item7,m_Com_Item8};
        for (int i = 0; i < showItems.Length; i++)
        {
            // i is copied so each closure keeps its own slot index instead of the loop's final
            // value.
            var index = i;
            showItems[index].Button.onClick = (go) =>
            {
                // The previous highlight is hidden before this slot is marked; the tooltip's hide
                // callback later clears it again.
                m_SelectItem?.SetActive(false);
                m_SelectItem = showItems[index].m_Obj_Select;
                m_SelectItem.SetActive(true);
                // The prize id is read from m_Info.Item at the same index as the slot.
                Manager<ItemManager>.Instance.ShowItemTemplate(m_Info.Item[index].Id,Vector2.zero,new Vector2(0.5f,0.5f),new Vector2(0.5f,0.5f),new Vector2(0.5f,0.5f), OnShowItemHideCallback);
            };
        }

        m_Btn_Warehouse.onClick.AddListener(() =>
        {
            // BrightChestDataDict is keyed by uid. A missing entry means the warehouse data has to
            // be requested from the server before the panel can open.
            if (!Manager<ActivityManager>.Instance.BrightChestDataDict.ContainsKey(m_Uid))
            {
                //没打开过
                Manager<ActivityManager>.Instance.SendActivity("卡仓信息",m_Uid,0,m_Info.ActivityId);
            }
            else
            {
                //直接打开界面
                UIManager.GetUIPanel<LotteryWarehousePanel>().Open(m_Uid,m_Info.ActivityId);
            }
        });
        m_Btn_Jackpot.onClick.AddListener(() =>
        {
            // Jackpot info is requested fresh on every click, with 0 passed as the id.
            Manager<ActivityManager>.Instance.SendActivity("奖池信息",m_Uid,0,m_Info.ActivityId);
        });
    }
    void OnClear()
    {
        m_SelectItem?.SetActive(false);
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
		var _collector = collectorObj.GetComponent<ReferenceCollector>();
		if(_collector != null)
		{
			InitGeneralObjects(_collector);
		}
	}
	public void InitGeneralObjects(ReferenceCollector _collector)
	{
		collector = _collector;
		var _collectorObjects = _collector.ReferenceMap;
		m_Txt_Num  = _collectorObjects[0] as TextMeshProUGUI;
		m_Btn_Tips  = _collectorObjects[1] as CustomButton;
		m_Btn_Jackpot  = _collectorObjects[2] as CustomButton;
		m_Btn_Warehouse  = _collectorObjects[3] as CustomButton;
		m_Com_Item1 = new Com_Item();
		m_Com_Item1.InitGeneralObjects(_collectorObjects[4] as ExportUI);
		m_Com_Item2 = new Com_Item();
		m_Com_Item2.InitGeneralObjects(_collectorObjects[5] as ExportUI);
		m_Com_Item3 = new Com_Item();
		m_Com_Item3.InitGeneralObjects(_collectorObjects[6] as ExportUI);
		m_Com_Item4 = new Com_Item();
		m_Com_Item4.InitGeneralObjects(_collectorObjects[7] as ExportUI);
		m_Com_Item5 = new Com_Item();
		m_Com_Item5.InitGeneralObjects(_collectorObjects[8] as ExportUI);
		m_Com_Item6 = new Com_Item();
		m_Com_Item6.InitGeneralObjects(_collectorObjects[9] as ExportUI);
		m_Com_Item7 = new Com_Item();
		m_Com_Item7.InitGeneralObjects(_collectorObjects[10] as ExportUI);
		m_Com_Item8 = new Com_Item();
		m_Com_Item8.InitGeneralObjects(_collectorObjects[11] as ExportUI);
		m_Txt_Title1  = _collectorObjects[12] as TextMeshProUGUI;
		m_Txt_Title2  = _collectorObjects[13] as TextMeshProUGUI;
		m_Txt_Title3  = _collectorObjects[14] as TextMeshProUGUI;
		m_Com_Item = new Com_Item();
		m_Com_Item.InitGeneralObjects(_collectorObjects[15] as ExportUI);
		m_Com_MoneyOne = new Com_Money();
		m_Com_MoneyOne.InitGeneralObjects(_collectorObjects[16] as ExportUI);
		m_Com_MoneyTen = new Com_Money();
		m_Com_MoneyTen.InitGeneralObjects(_collectorObjects[17] as ExportUI);
		m_Btn_OpenOne  = _collectorObjects[18] as CustomButton;
		m_Btn_OpenTen  = _collectorObjects[19] as CustomButton;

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
		m_Txt_Title1 = null;
		m_Txt_Title2 = null;
		m_Txt_Title3 = null;
		m_Com_Item.ClearGeneralObjects();
		m_Com_Item = null;
		m_Com_MoneyOne.ClearGeneralObjects();
		m_Com_MoneyOne = null;
		m_Com_MoneyTen.ClearGeneralObjects();
		m_Com_MoneyTen = null;
		m_Btn_OpenOne = null;
		m_Btn_OpenTen = null;
	}
    
    #region 界面操作函数

    void OnShowItemHideCallback()
    {
        m_SelectItem?.SetActive(false);
        m_SelectItem = null;
    }

    void RefreshUI()
    {
        var num= FindKey();
        // MoneyType 1 maps to currency 0, and any other value maps to currency 3, cast to
        // PROTO_CURRENCY.
        var type = (PROTO_CURRENCY)(m_Info.BoxInfo.MoneyType==1?0:3);
        // The one-draw price shows as zero while the player holds at least one key. For example, 0
        // keys shows OneCount and 2 keys shows 0.
        var oneNum = num <= 0 ? m_Info.BoxInfo.OneCount : 0;
        m_Com_MoneyOne.SetData(m_Uid,type,oneNum,true,"#008000");
        // The ten-draw price shows as zero once keys reach TenNums. For example, with TenNums 10,
        // holding 7 keys shows TenCount and holding 10 keys shows 0.
        var tenNum = num >= m_Info.BoxInfo.TenNums ? 0 : m_Info.BoxInfo.TenCount;
        m_Com_MoneyTen.SetData(m_Uid,type,tenNum,true,"#008000");
        
        // The key slot updates only when KeyId exists in the item table, and it then shows the
        // counted number of keys.
        var data = Manager<ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(m_Info.BoxInfo.KeyId);
        if (data != null)
        {
            m_Com_Item.SetDataWithColor(data.Id, num);
        }
    }

    void OpenChest(int type)
    {
        Manager<ActivityManager>.Instance.SendOpenChest(m_Uid,"宝箱抽奖",m_Info.ActivityId,type);
    }

    #endregion

	//=====================================以下为外部调用函数=======================================//
	
	public void RefreshData(Proto_SC_Activity info,Action<string> tipsAction)
	{
		// A message of any other type still runs RefreshUI and the text update, using m_Info and
		// m_Uid from the last chest-info message.
		if (info.Type == "璀璨宝箱信息")
		{
            m_Info = info;
            m_Uid = info.KUid;
            m_Action = tipsAction;
            // Each of the eight slots is filled from info.Item by index, so info.Item must hold at
            // least eight entries.
            for (int i = 0; i < showItems.Length; i++)
            {
                showItems[i].SetData(info.Item[i],true);
            }

            //存储
            Manager<ActivityManager>.Instance.ChestInfo[info.ActivityId] = info.BoxInfo;

        }
		RefreshUI();
		m_Txt_Num.text = info.Message;
	}

    int FindKey()
    {
        var list = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        int num = 0;
        // The scan starts at index 8, so the first eight entries of the list are never counted.
        for (int i = 8; i < list.Count; i++)
        {
            var item = list[i];
            // Only entries with useFlag 1 are counted, and their stack sizes add up. For example,
            // stacks of 3 and 5 keys give 8.
            if(item==null||item.useFlag!=1)continue;
            if (item.data.Id == m_Info.BoxInfo.KeyId)
            {
                num += item.data.Pile;
            }
        }

        return num;
    }
}
