/*
 * Renders an investment-plan panel with the player's level, a fixed-price buy button and up to ten
 * reward rows, one per entry in the message's SevenDaysBox. InitGeneralObjects maps fourteen
 * collector slots and creates the ten nested reward widgets; OnInit then gathers them into a list
 * and hooks the buy button. RefreshFinancialProducts stores the message and uid, looks up player
 * data, sets the button from the purchase status and gives each row its claim flag. Buying sends a
 * recharge request through RechargeManager instead of an activity request.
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
using TMPro;

public class Com_FinancialProducts : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_financialproducts.prefab";
    public ReferenceCollector collector;

    public TextMeshProUGUI m_Txt_Level;
    public GameObject m_Obj_BuyTitle;
    public CustomButton m_Btn_Buy;
    public GameObject m_Obj_FinancialReward;
    public Com_FinancialReward m_Com_FinancialReward0;
    public Com_FinancialReward m_Com_FinancialReward1;
    public Com_FinancialReward m_Com_FinancialReward2;
    public Com_FinancialReward m_Com_FinancialReward3;
    public Com_FinancialReward m_Com_FinancialReward4;
    public Com_FinancialReward m_Com_FinancialReward5;
    public Com_FinancialReward m_Com_FinancialReward6;
    public Com_FinancialReward m_Com_FinancialReward7;
    public Com_FinancialReward m_Com_FinancialReward8;
    public Com_FinancialReward m_Com_FinancialReward9;

    Proto_SC_Activity m_info;
    string m_Uid;
    /// <summary>
    /// The ten reward widgets in slot order; list index i is the row index passed to SetData and
    /// pairs with rData[i].
    /// </summary>
    List<Com_FinancialReward> m_FinancialRewardList;
    PlayerData m_playerData;

    void OnInit()
    {
        m_FinancialRewardList = new List<Com_FinancialReward>()
        {
            m_Com_FinancialReward0,
            m_Com_FinancialReward1,
            m_Com_FinancialReward2,
            m_Com_FinancialReward3,
            m_Com_FinancialReward4,
            m_Com_FinancialReward5,
            m_Com_FinancialReward6,
            m_Com_FinancialReward7,
            m_Com_FinancialReward8,
            m_Com_FinancialReward9,
        };
        m_Btn_Buy.onClick.AddListener(OnClickBuyCallBack);
    }

    /// <summary>
    /// ClearGeneralObjects runs this first and then clears the same reward widgets through their
    /// own fields, so each widget's clear runs twice; the second call only sets already-null fields
    /// to null again.
    /// </summary>
    void OnClear()
    {
        if(m_FinancialRewardList != null)
        {
            foreach(var list in m_FinancialRewardList)
            {
                list.ClearGeneralObjects();
            }
            m_FinancialRewardList.Clear();
            m_FinancialRewardList = null;
        }
        if(m_playerData != null)
        {
            m_playerData = null;
        }
        if(m_info != null)
        {
            m_info = null;
        }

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
        m_Txt_Level = objs[0] as TextMeshProUGUI;
        m_Obj_BuyTitle = objs[1] as GameObject;
        m_Btn_Buy = objs[2] as CustomButton;
        m_Obj_FinancialReward = objs[3] as GameObject;
        m_Com_FinancialReward0 = new Com_FinancialReward();
        m_Com_FinancialReward0.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_FinancialReward1 = new Com_FinancialReward();
        m_Com_FinancialReward1.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_FinancialReward2 = new Com_FinancialReward();
        m_Com_FinancialReward2.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_FinancialReward3 = new Com_FinancialReward();
        m_Com_FinancialReward3.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_FinancialReward4 = new Com_FinancialReward();
        m_Com_FinancialReward4.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_FinancialReward5 = new Com_FinancialReward();
        m_Com_FinancialReward5.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_FinancialReward6 = new Com_FinancialReward();
        m_Com_FinancialReward6.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_FinancialReward7 = new Com_FinancialReward();
        m_Com_FinancialReward7.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_FinancialReward8 = new Com_FinancialReward();
        m_Com_FinancialReward8.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_FinancialReward9 = new Com_FinancialReward();
        m_Com_FinancialReward9.InitGeneralObjects(objs[13] as ExportUI);

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_Level = null;
        m_Obj_BuyTitle = null;
        m_Btn_Buy = null;
        m_Obj_FinancialReward = null;
        m_Com_FinancialReward0.ClearGeneralObjects();
        m_Com_FinancialReward0 = null;
        m_Com_FinancialReward1.ClearGeneralObjects();
        m_Com_FinancialReward1 = null;
        m_Com_FinancialReward2.ClearGeneralObjects();
        m_Com_FinancialReward2 = null;
        m_Com_FinancialReward3.ClearGeneralObjects();
        m_Com_FinancialReward3 = null;
        m_Com_FinancialReward4.ClearGeneralObjects();
        m_Com_FinancialReward4 = null;
        m_Com_FinancialReward5.ClearGeneralObjects();
        m_Com_FinancialReward5 = null;
        m_Com_FinancialReward6.ClearGeneralObjects();
        m_Com_FinancialReward6 = null;
        m_Com_FinancialReward7.ClearGeneralObjects();
        m_Com_FinancialReward7 = null;
        m_Com_FinancialReward8.ClearGeneralObjects();
        m_Com_FinancialReward8 = null;
        m_Com_FinancialReward9.ClearGeneralObjects();
        m_Com_FinancialReward9 = null;

    }
    public void RefreshFinancialProducts(Proto_SC_Activity rInfo, string rUid)
    {
        m_info = rInfo;
        m_Uid = rUid;
        // The uid must resolve to player data, because both the level label and every row's unlock
        // check read its level.
        m_playerData = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        m_Txt_Level.text = string.Format("当前等级:<color=#EC630E>{0}</color>", m_playerData.level);

        // Status 0 means not bought: the button shows a price and is enabled; any other value
        // shows the bought text and disables it. The same status goes to every row, where 0 keeps
        // claiming off.
        if (m_info.Status == 0)
        {
            m_Btn_Buy.Title.text = "￥88 购买";
            m_Btn_Buy.enabled = true;
        }
        else
        {
            m_Btn_Buy.Title.text = "已购买";
            m_Btn_Buy.enabled = false;
        }
        // Each SevenDaysBox element is one row's claim flag, with 0 meaning unclaimed.
        var list = new List<int>(m_info.SevenDaysBox);
        SetFinancialList(list);
    }
    void SetFinancialList(List<int> rData)
    {
        // Rows past the data count are hidden; e.g. 7 entries show rows 0 to 6 and hide 7 to 9,
        // and entries past the tenth are ignored.
        for (int i = 0; i < m_FinancialRewardList.Count; i++)
        {
            if (rData.Count > i)
            {
                // Visibility is toggled through the collector's GameObject, so each reward widget
                // must already have been initialized with a collector.
                m_FinancialRewardList[i].collector.gameObject.SetActive(true);

                // Row index i also selects the invest config entry inside SetData, so the order of
                // SevenDaysBox must match the config order.
                m_FinancialRewardList[i].SetData(i, rData[i], m_playerData.level, m_Uid, m_info.ActivityId, m_info.Status);
            }
            else
            {
                m_FinancialRewardList[i].collector.gameObject.SetActive(false);
            }
        }
    }
    void OnClickBuyCallBack()
    {
        // The price on the button text and the amount sent here are separate literals, so a price
        // change must edit both.
        RechargeTip tip = new RechargeTip()
        {
            MoneyNum = 88,
            ID = (int)PROTO_PLAT.LICAI,
            Type = RechargeTipType.invest,
            Uid = m_Uid,
            Info = "萌子理财计划",
        };
        // Sends the tip with the uid; the tip marks the request as an invest purchase for the
        // plan's platform id.
        Manager<RechargeManager>.Instance.SendS2CGetPlats(m_Uid, tip);
    }

}
