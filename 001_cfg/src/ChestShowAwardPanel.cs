/*
 * Shows the results of a chest draw as up to ten award cards that flip into view, with the cost of
 * the next draw and a button that repeats the same draw. Open stores the server reply and the draw
 * size. OnShow then wires the buttons, subscribes to ActivityManager events and calls RefreshUI.
 * Each SHOW_CHEST_AWARDS event swaps in the new reply and runs RefreshUI again. RefreshUI reads
 * m_Info, m_ActivityId and m_Uid, so Open must set them before the panel is shown, and OnDestroy
 * releases the event subscription taken in OnShow.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChestShowAwardPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/chestshowawardpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public Button m_Btn_Main;
    public Com_ChestAward m_Com_ChestAward1;
    public Com_ChestAward m_Com_ChestAward2;
    public Com_ChestAward m_Com_ChestAward3;
    public Com_ChestAward m_Com_ChestAward4;
    public Com_ChestAward m_Com_ChestAward5;
    public Com_ChestAward m_Com_ChestAward6;
    public Com_ChestAward m_Com_ChestAward7;
    public Com_ChestAward m_Com_ChestAward8;
    public Com_ChestAward m_Com_ChestAward9;
    public Com_ChestAward m_Com_ChestAward10;
    public Com_Money m_Com_Money;
    public CustomButton m_Btn_Again;
    public CustomButton m_Btn_Close;

    private Proto_SC_Activity m_Info;
    private string m_Uid;
    private Com_ChestAward[] m_AwardPrefabs;
    private int m_ActivityId;
    private int OpenTimes;
    private MEventHandle m_Event;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if(collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Fields are bound by position in ReferenceMap, so the prefab's reference order must match: 0
    /// and 1 are buttons, 2 to 11 are the ten award cards, 12 is the money widget, and 13 and 14
    /// are the again and close buttons.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Btn_Main = objs[1] as Button;
        m_Com_ChestAward1 = new Com_ChestAward();
        m_Com_ChestAward1.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_ChestAward2 = new Com_ChestAward();
        m_Com_ChestAward2.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_ChestAward3 = new Com_ChestAward();
        m_Com_ChestAward3.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_ChestAward4 = new Com_ChestAward();
        m_Com_ChestAward4.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_ChestAward5 = new Com_ChestAward();
        m_Com_ChestAward5.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_ChestAward6 = new Com_ChestAward();
        m_Com_ChestAward6.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_ChestAward7 = new Com_ChestAward();
        m_Com_ChestAward7.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_ChestAward8 = new Com_ChestAward();
        m_Com_ChestAward8.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_ChestAward9 = new Com_ChestAward();
        m_Com_ChestAward9.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_ChestAward10 = new Com_ChestAward();
        m_Com_ChestAward10.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(objs[12] as ExportUI);
        m_Btn_Again = objs[13] as CustomButton;
        m_Btn_Close = objs[14] as CustomButton;
    }

    /// <summary>
    /// Each child widget is cleared before it is dropped, so calling this before InitGeneralObjects
    /// would reach null children.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Btn_Main = null;
        m_Com_ChestAward1.ClearGeneralObjects();
        m_Com_ChestAward1 = null;
        m_Com_ChestAward2.ClearGeneralObjects();
        m_Com_ChestAward2 = null;
        m_Com_ChestAward3.ClearGeneralObjects();
        m_Com_ChestAward3 = null;
        m_Com_ChestAward4.ClearGeneralObjects();
        m_Com_ChestAward4 = null;
        m_Com_ChestAward5.ClearGeneralObjects();
        m_Com_ChestAward5 = null;
        m_Com_ChestAward6.ClearGeneralObjects();
        m_Com_ChestAward6 = null;
        m_Com_ChestAward7.ClearGeneralObjects();
        m_Com_ChestAward7 = null;
        m_Com_ChestAward8.ClearGeneralObjects();
        m_Com_ChestAward8 = null;
        m_Com_ChestAward9.ClearGeneralObjects();
        m_Com_ChestAward9 = null;
        m_Com_ChestAward10.ClearGeneralObjects();
        m_Com_ChestAward10 = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Btn_Again = null;
        m_Btn_Close = null;
    }

    public ChestShowAwardPanel() : base(EUILayer.Middle, EUIRepelType.None)
    {
    }

    /// <summary>
    /// OpenTimes is the number of awards in this reply. A value of 1 means a single draw, and any
    /// other value is treated as a ten draw. It stays fixed for the life of the panel and drives
    /// the again button.
    /// </summary>
    public void Open(Proto_SC_Activity info)
    {
        m_Info = info;
        m_Uid = info.KUid;
        m_ActivityId = info.ActivityId;
        OpenTimes = info.BagInfo.Count;
        Open();
    }
    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(CloseSelf);
        // The array lets RefreshUI reach each card by the index of its award in BagInfo, so a
        // reply with more than ten entries would run past its end.
        m_AwardPrefabs = new Com_ChestAward[]
        {
            m_Com_ChestAward1,
            m_Com_ChestAward2,
            m_Com_ChestAward3,
            m_Com_ChestAward4,
            m_Com_ChestAward5,
            m_Com_ChestAward6,
            m_Com_ChestAward7,
            m_Com_ChestAward8,
            m_Com_ChestAward9,
            m_Com_ChestAward10,
        };

        m_Event = Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent);
        m_Btn_Again.Title.text = OpenTimes == 1 ? "开启一次" : "开启十次";
        // Repeats the draw size of the first reply, sending request type 1 for a single draw and 2
        // otherwise. The new results arrive through OnEvent, not from this call.
        m_Btn_Again.onClick.AddListener(()=>
        {
            int type = OpenTimes == 1 ? 1 : 2;
            Manager<ActivityManager>.Instance.SendOpenChest(m_Uid, "宝箱抽奖", m_ActivityId, type);
        });
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        Manager<ActivityManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;
    }

    private void RefreshUI()
    {
        // Every visible card is hidden and turned 90 degrees about Y so it sits edge-on. The
        // activeSelf check stops a card that is already hidden from being turned a further 90.
        for(int i = 0; i < m_AwardPrefabs.Length; i++)
        {
            if(m_AwardPrefabs[i].collector.gameObject.activeSelf)
            {
                m_AwardPrefabs[i].collector.gameObject.SetActive(false);
                m_AwardPrefabs[i].collector.transform.rectTransform().Rotate(new Vector3(0f, 90, 0f));
            }
        }

        // The again button stays disabled during the flip, and CloseSelf checks the same flag, so
        // the panel cannot close mid-animation.
        m_Btn_Again.interactable = false;

        for (int i = 0; i < m_Info.BagInfo.Count; i++)
        {
            m_AwardPrefabs[i].SetData(m_Info.BagInfo[i]);
            m_AwardPrefabs[i].collector.gameObject.SetActive(true);
            // Rotating back to zero over 0.5 seconds plays the flip from edge-on to face-on.
            m_AwardPrefabs[i].collector.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).SetEase(Ease.InOutSine).SetAutoKill();

        }

        // The 0.8 second delay gives the 0.5 second flips time to finish before another draw or a
        // close is allowed.
        CommonUtils.DelaySecondDoAction(0.8f, ()=> { m_Btn_Again.interactable = true; });

        var info = Manager<ActivityManager>.Instance.ChestInfo[m_ActivityId];
        // The cost shown is for the next draw of this size and is zero when owned keys cover it.
        // For example, with TenNums of 10 and 7 keys owned, a ten draw shows TenCount, while with
        // 10 keys it shows 0. A single draw costs OneCount only when no key is owned.
        int own = FindKey(info.KeyId);
        // MoneyType 1 maps to currency value 0, and every other MoneyType maps to 3.
        var currencyType = (PROTO_CURRENCY)(info.MoneyType == 1 ? 0 : 3);
        int cost = 0;
        if(m_Info.BagInfo.Count == 1)
        {
            if(own < 1)
            {
                cost = info.OneCount;
            }
        }
        else
        {
            if(own < info.TenNums)
            {
                cost = info.TenCount;
            }
        }

        m_Com_Money.SetData(m_Uid, currencyType, cost, true, "#008000");
    }

    private int FindKey(int id)
    {
        // Sums the pile counts of every non-null entry from index 8 onward whose useFlag is 1 and
        // whose id matches. An id spread over several slots adds together.
        var datas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        int count = 0;
        for(int i = 8; i < datas.Count; i++)
        {
            ItemData data = datas[i];
            if(data != null)
            {
                if(data.useFlag == 1 && data.data.Id == id)
                {
                    count += data.data.Pile;
                }
            }
        }

        return count;
    }

    private void OnEvent(ACTIVITY_TYPE_EVENT type, System.Object obj)
    {
        if(type == ACTIVITY_TYPE_EVENT.SHOW_CHEST_AWARDS)
        {
            // The new reply replaces m_Info, but OpenTimes is kept, so the again button keeps the
            // draw size of the first reply.
            m_Info = obj as Proto_SC_Activity;
            RefreshUI();
        }
    }

    private void CloseSelf()
    {
        if(m_Btn_Again.interactable)
        {
            Close();
        }
    }

}
