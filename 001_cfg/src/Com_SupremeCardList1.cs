/*
 * Drives one row of an activity reward panel: a scrolling list of reward icons, a countdown label
 * and a claim button. InitGeneralObjects binds widgets from the ReferenceCollector by index and
 * then calls OnInit, which creates the item cache, a timer that calls OnTimeCountDown, and the
 * claim click handler. SetData fills the list by reusing or cloning item views. It then sets the
 * button, the received mark and the timer from the status, state and time passed in.
 * ClearGeneralObjects destroys the timer and drops the references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using cfg.Mail;
using cfg.Currency;
using cfg.Limited;
using cfg.Role;
using cfg.Task;
using cfg.General;
using cfg.Recharge;
using cfg;
using TMPro;

/// <summary>
/// 活动-领取奖励界面
/// 类/Com_SupremeCardList1.cs
/// </summary>
public class Com_SupremeCardList1 : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_supremecardlist1.prefab";

    public ReferenceCollector collector;
    public ScrollRect m_URollv_Awards;
    public Com_Item m_Com_Item;
    public TextMeshProUGUI m_Txt_Time;
    public CustomButton m_Btn_Get;
    public GameObject m_Obj_HasGet;
    public Image m_Img_Receive;

    /// <summary>
    /// 礼包数据
    /// </summary>
    private Proto_ActivityData m_Info;

    /// <summary>
    /// Reward views keyed by list position; they are kept across SetData calls so repeated
    /// refreshes reuse the same objects.
    /// </summary>
    private Dictionary<int, Com_Item> m_Items;
    private Timer m_Timer; // 倒计时定时器
    private string m_Uid;
    private int m_ActivityID;

    #region 系统函数
    private void OnInit()
    {
        m_Items = new Dictionary<int, Com_Item>();
        m_Timer = Timer.Create(OnTimeCountDown, 1, 9999);

        // The handler reads m_Info, m_Uid and m_ActivityID at click time, so it sends the values
        // from the latest SetData; Id 1 and Id 2 each pick their own request and any other Id uses
        // the third.
        m_Btn_Get.onClick.AddListener(() =>
        {
            //领取
            if (m_Info.Id == 1)
                Manager<ActivityManager>.Instance.SendActivity("领取每日奖励", m_Uid, 0, m_ActivityID, "", 0); // 每日卡
            else if (m_Info.Id == 2)
                Manager<ActivityManager>.Instance.SendActivity("领取每月奖励", m_Uid, 0, m_ActivityID, "", 0); // 每月卡
            else
                Manager<ActivityManager>.Instance.SendActivity("领取永久奖励", m_Uid, 0, m_ActivityID, "", 0);  // 永久卡
        });
    }
    private void OnClear()
    {
        m_Timer.Destroy();
    }

    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // The indices follow the order of entries in the prefab's ReferenceMap; changing that
        // order mislinks the fields, and an entry of the wrong type becomes null through the as
        // cast.
        UnityEngine.Object[] data = collector.ReferenceMap;
        m_URollv_Awards = data[0] as ScrollRect;
        m_Com_Item = new Com_Item(); m_Com_Item.InitGeneralObjects(data[1] as ExportUI);
        m_Txt_Time = data[2] as TextMeshProUGUI;
        m_Btn_Get = data[3] as CustomButton;
        m_Obj_HasGet = data[4] as GameObject;
        m_Img_Receive = data[5] as Image;

        // Runs after binding because OnInit attaches a listener to m_Btn_Get.
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_URollv_Awards = null; m_Com_Item.ClearGeneralObjects(); m_Com_Item = null; m_Txt_Time = null; m_Btn_Get = null; m_Obj_HasGet = null; m_Img_Receive = null;
    }
    #endregion

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="rewards">礼包奖励</param>
    public void SetData(Proto_ActivityData info, List<Award_s> rewards, string uid, int activityId, int state, int time)
    {
        m_Info = info;
        m_Uid = uid;
        m_ActivityID = activityId;

        // Hiding every cached view first means a shorter reward list leaves no stale items: with
        // five cached views and three rewards, views 3 and 4 stay hidden.
        foreach (var item in m_Items.Values)
        {
            item.collector.gameObject.SetActive(false);
        }

        for (int i = 0; i < rewards.Count; i++)
        {
            Com_Item rewardItem = new Com_Item();
            // The click lambda captures this copy, so each button looks up its own reward rather
            // than the loop's final value.
            int index = i;

            if (m_Items.ContainsKey(index))
            {
                rewardItem = m_Items[index];
            }
            else
            {
                // New views are clones of the template item, placed under the scroll view's
                // content.
                GameObject obj = GameObject.Instantiate(m_Com_Item.collector.gameObject, m_URollv_Awards.content);
                rewardItem.InitGeneralObjects(obj);
                m_Items.Add(index, rewardItem);
            }

            // Views are reused, so old listeners are removed first; otherwise one click would fire
            // every earlier handler. Rewards whose type is neither 1 nor 3 get no data and no
            // listener but are still shown.
            rewardItem.m_Button.onClick.RemoveAllListeners();
            if (rewards[i].Type == 1)
            {
                //道具
                rewardItem.SetDataById(rewards[i].Id, rewards[i].Count);
                rewardItem.m_Button.onClick.AddListener(() =>
                {
                    Manager<ItemManager>.Instance.ShowItemTemplate(rewards[index].Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                });
            }
            else if (rewards[i].Type == 3)
            {
                //货币
                CurrencyTypeConfig data = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(rewards[i].Id);
                if (data != null)
                {
                    rewardItem.SetCurrenyData(data.Image, rewards[i].Count);
                }
                else
                {
                    rewardItem.SetEmpty();
                }
            }

            rewardItem.collector.gameObject.SetActive(true);
        }

        // In both the first and last branch the timer runs only when Id is not 3 and state is 1;
        // otherwise it is stopped and the label cleared.
        if (info.Status == 1)
        {
            //未达成
            if (m_Info.Id != 3  && state == 1)
            {
                m_Timer.ReStart();
                OnTimeCountDown();
            }else
            {
                m_Timer?.Stop();
                m_Txt_Time.text = "";
            }
            m_Btn_Get.Title.text = "未达成";
            m_Btn_Get.SetGray(true);
            m_Btn_Get.gameObject.SetActive(true);
            m_Img_Receive.gameObject.SetActive(false);
        }
        else if (info.Status == 2)
        {
            //未领取
            m_Timer?.Stop();
            m_Txt_Time.text = "";
            m_Btn_Get.Title.text = "领 取";
            m_Btn_Get.SetGray(false);
            m_Btn_Get.gameObject.SetActive(true);
            m_Img_Receive.gameObject.SetActive(false);
        }
        else
        {
            //已领取
            if (m_Info.Id != 3 && state == 1)
            {
                m_Timer.ReStart();
                OnTimeCountDown();
            }
            else
            {
                m_Timer?.Stop();
                m_Txt_Time.text = "";
            }
            m_Btn_Get.gameObject.SetActive(false);
            m_Img_Receive.gameObject.SetActive(true);
        }

        TimeManager.GetServerTime();
        // Applied last, so it overrides the branch above: for any Id other than 1 with time above
        // zero, even a claimable or claimed card shows the grey "未达成" button and no countdown.
        if (time > 0 && m_Info.Id != 1)
        {
            m_Timer?.Stop();
            m_Txt_Time.text = "";
            m_Btn_Get.Title.text = "未达成";
            m_Btn_Get.SetGray(true);
            m_Btn_Get.gameObject.SetActive(true);
            m_Img_Receive.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新领取倒计时
    /// </summary>
    private void OnTimeCountDown()
    {
        var serverTime = TimeManager.GetServerTime();
        // Seconds left until m_Info.Time. 90061 seconds gives 1 day 1:01:01 and the text
        // "领取倒计时:01:01:01:01"; 3661 seconds has no day part and gives "领取倒计时:01:01:01". Zero or
        // less clears the label.
        var leftTime = m_Info.Time - serverTime;
        
        if (leftTime > 0)
        {
            var timeSpan = TimeSpan.FromSeconds(leftTime);

            if (timeSpan.Days > 0)
                m_Txt_Time.text = "领取倒计时:" + timeSpan.Days.ToString("D2") + ":" + timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");
            else
                m_Txt_Time.text = "领取倒计时:" + timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");
        }
        else
        {
            m_Txt_Time.text = "";
        }
    }
}
