/*
 * Drives a popup for a seven-day activity. It binds prefab references by fixed index, and on show
 * it wires the close buttons, subscribes to ActivityManager events and hands OnChangeUid to
 * Com_Mulit. Each uid change sends a request, reads the cached Proto_SC_Activity for that uid into
 * m_Info and calls RefreUi, which also runs whenever a CHEST_SEVENDAY event arrives. RefreUi shows
 * either the view (day buttons, chests, day counter and score) or the empty state. Day buttons
 * carry click handlers that highlight the day and rebuild the task list, and nowSelectDay keeps
 * the chosen day across refreshes until OnDestroy resets it.
 */
using cfg.Active;
using proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SevenDayPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab path handed out by GetResPath.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/sevendaypanel.prefab";
    #region 赋值参数
    /// <summary>
    /// These are filled by InitGeneralObjects from the collector's ReferenceMap; the Com_ fields
    /// are wrapper objects created with new there and bound to their ExportUI slot.
    /// </summary>
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Currency m_Com_Currency;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public TMPro.TextMeshProUGUI m_Txt_Time;
    public GameObject m_Obj_View;
    public TMPro.TextMeshProUGUI m_Txt_CurrJiFen;
    public Com_Btn_Days m_Com_Btn_Days1;
    public Com_Btn_Days m_Com_Btn_Days2;
    public Com_Btn_Days m_Com_Btn_Days3;
    public Com_Btn_Days m_Com_Btn_Days4;
    public Com_Btn_Days m_Com_Btn_Days5;
    public Com_Btn_Days m_Com_Btn_Days6;
    public Com_Btn_Days m_Com_Btn_Days7;
    public ScrollRect m_Rollv_Chest;
    public Com_Btn_Chest m_Com_Btn_Chest1;
    public Com_Btn_Chest m_Com_Btn_Chest2;
    public Com_Btn_Chest m_Com_Btn_Chest3;
    public Com_Btn_Chest m_Com_Btn_Chest4;
    public Com_Btn_Chest m_Com_Btn_Chest5;
    public Com_Btn_Chest m_Com_Btn_Chest6;
    public Com_Btn_Chest m_Com_Btn_Chest7;
    public ScrollRect m_URollv_Infos;
    public Com_ActivityListInfo m_Com_ActivityListInfo;
    public GameObject m_Obj_Null;
    #endregion

    /// <summary>
    /// Data for the current uid; it stays null until OnChangeUid runs, and RefreUi does nothing
    /// while it is null.
    /// </summary>
    private Proto_SC_Activity m_Info;
    private string m_Uid;
    /// <summary>
    /// Both arrays are built in OnShow in slot order, so index i matches day i + 1 and chest i + 1
    /// in the data lists.
    /// </summary>
    private Com_Btn_Days[] dayBtnList;
    private Com_Btn_Chest[] boxBtnList;
    /// <summary>
    /// Cloned task rows, reused across day switches and cleared in OnDestroy.
    /// </summary>
    private List<Com_ActivityListInfo> m_activityLists;
    /// <summary>
    /// Tasks of the selected day in display order, rebuilt by SortList on every day click.
    /// </summary>
    private List<Proto_ActivityData> m_DataList;

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, which leaves every field unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var refer = collectorObj.GetComponent<ReferenceCollector>();
        if (refer != null)
        {
            InitGeneralObjects(refer);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Each index must match the slot order in the prefab's ReferenceCollector; a slot of the
        // wrong type yields null from the as-cast rather than an exception.
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Com_Currency = new Com_Currency();
        m_Com_Currency.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
        m_Obj_Default = objs[11] as GameObject;
        m_Txt_Time = objs[12] as TMPro.TextMeshProUGUI;
        m_Obj_View = objs[13] as GameObject;
        m_Txt_CurrJiFen = objs[14] as TMPro.TextMeshProUGUI;
        m_Com_Btn_Days1 = new Com_Btn_Days();
        m_Com_Btn_Days1.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_Btn_Days2 = new Com_Btn_Days();
        m_Com_Btn_Days2.InitGeneralObjects(objs[16] as ExportUI);
        m_Com_Btn_Days3 = new Com_Btn_Days();
        m_Com_Btn_Days3.InitGeneralObjects(objs[17] as ExportUI);
        m_Com_Btn_Days4 = new Com_Btn_Days();
        m_Com_Btn_Days4.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_Btn_Days5 = new Com_Btn_Days();
        m_Com_Btn_Days5.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_Btn_Days6 = new Com_Btn_Days();
        m_Com_Btn_Days6.InitGeneralObjects(objs[20] as ExportUI);
        m_Com_Btn_Days7 = new Com_Btn_Days();
        m_Com_Btn_Days7.InitGeneralObjects(objs[21] as ExportUI);
        m_Rollv_Chest = objs[22] as ScrollRect;
        m_Com_Btn_Chest1 = new Com_Btn_Chest();
        m_Com_Btn_Chest1.InitGeneralObjects(objs[23] as ExportUI);
        m_Com_Btn_Chest2 = new Com_Btn_Chest();
        m_Com_Btn_Chest2.InitGeneralObjects(objs[24] as ExportUI);
        m_Com_Btn_Chest3 = new Com_Btn_Chest();
        m_Com_Btn_Chest3.InitGeneralObjects(objs[25] as ExportUI);
        m_Com_Btn_Chest4 = new Com_Btn_Chest();
        m_Com_Btn_Chest4.InitGeneralObjects(objs[26] as ExportUI);
        m_Com_Btn_Chest5 = new Com_Btn_Chest();
        m_Com_Btn_Chest5.InitGeneralObjects(objs[27] as ExportUI);
        m_Com_Btn_Chest6 = new Com_Btn_Chest();
        m_Com_Btn_Chest6.InitGeneralObjects(objs[28] as ExportUI);
        m_Com_Btn_Chest7 = new Com_Btn_Chest();
        m_Com_Btn_Chest7.InitGeneralObjects(objs[29] as ExportUI);
        m_URollv_Infos = objs[30] as ScrollRect;
        m_Com_ActivityListInfo = new Com_ActivityListInfo();
        m_Com_ActivityListInfo.InitGeneralObjects(objs[31] as ExportUI);
        m_Obj_Null = objs[32] as GameObject;
    }

    /// <summary>
    /// Must run only after InitGeneralObjects, since it calls ClearGeneralObjects on each nested
    /// wrapper before dropping it.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Currency.ClearGeneralObjects();
        m_Com_Currency = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Txt_Time = null;
        m_Obj_View = null;
        m_Txt_CurrJiFen = null;
        m_Com_Btn_Days1.ClearGeneralObjects();
        m_Com_Btn_Days1 = null;
        m_Com_Btn_Days2.ClearGeneralObjects();
        m_Com_Btn_Days2 = null;
        m_Com_Btn_Days3.ClearGeneralObjects();
        m_Com_Btn_Days3 = null;
        m_Com_Btn_Days4.ClearGeneralObjects();
        m_Com_Btn_Days4 = null;
        m_Com_Btn_Days5.ClearGeneralObjects();
        m_Com_Btn_Days5 = null;
        m_Com_Btn_Days6.ClearGeneralObjects();
        m_Com_Btn_Days6 = null;
        m_Com_Btn_Days7.ClearGeneralObjects();
        m_Com_Btn_Days7 = null;
        m_Rollv_Chest = null;
        m_Com_Btn_Chest1.ClearGeneralObjects();
        m_Com_Btn_Chest1 = null;
        m_Com_Btn_Chest2.ClearGeneralObjects();
        m_Com_Btn_Chest2 = null;
        m_Com_Btn_Chest3.ClearGeneralObjects();
        m_Com_Btn_Chest3 = null;
        m_Com_Btn_Chest4.ClearGeneralObjects();
        m_Com_Btn_Chest4 = null;
        m_Com_Btn_Chest5.ClearGeneralObjects();
        m_Com_Btn_Chest5 = null;
        m_Com_Btn_Chest6.ClearGeneralObjects();
        m_Com_Btn_Chest6 = null;
        m_Com_Btn_Chest7.ClearGeneralObjects();
        m_Com_Btn_Chest7 = null;
        m_URollv_Infos = null;
        m_Com_ActivityListInfo.ClearGeneralObjects();
        m_Com_ActivityListInfo = null;
        m_Obj_Null = null;
    }

    public SevenDayPanel() : base(EUILayer.PopUp, EUIRepelType.PassEventNameString, EUIRepelType.Destroy)
    {
        customRepelGroupId = 511;
    }
    protected override void OnShow()
    {
        m_Txt_Title.text = "7日狂欢";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnSevenDayEventCallback));
        m_activityLists = new List<Com_ActivityListInfo>();
        m_DataList = new List<Proto_ActivityData>();
        dayBtnList = new Com_Btn_Days[] { m_Com_Btn_Days1, m_Com_Btn_Days2, m_Com_Btn_Days3, m_Com_Btn_Days4, m_Com_Btn_Days5, m_Com_Btn_Days6, m_Com_Btn_Days7 };
        boxBtnList = new Com_Btn_Chest[] { m_Com_Btn_Chest1, m_Com_Btn_Chest2, m_Com_Btn_Chest3, m_Com_Btn_Chest4, m_Com_Btn_Chest5, m_Com_Btn_Chest6, m_Com_Btn_Chest7 };
        // Data loading starts only when Com_Mulit invokes OnChangeUid with a uid; until then
        // m_Info is null and nothing is refreshed.
        m_Com_Mulit.Init(OnChangeUid);
    }

    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Com_Currency.SetUid(m_Uid);
        // The request is sent before the cached data is read, so this first refresh shows whatever
        // ActivityManager already holds for the uid; OnSevenDayEventCallback refreshes again on
        // CHEST_SEVENDAY.
        Manager<ActivityManager>.Instance.SendSevenDay("活动信息", uid, 0);
        m_Info = Manager<ActivityManager>.Instance.GetSevendayDataByUid(uid);
        RefreUi();
    }

    private void RefreUi()
    {
        // Any Type other than the two compared below also leaves the view as it was.
        if (m_Info is null) { return; }
        if (m_Info.Type == "新手7日活动")
        {
            m_Obj_View.SetActive(true);
            m_Obj_Null.SetActive(false);
            // Day buttons are refreshed before chests; RefreshDayBtn may click a day, which fills
            // the task list.
            RefreshDayBtn();
            RefreshBox();
            // Time is treated as a timestamp in seconds and compared with server time. With 5 days
            // and 3 hours left, r2.Days is 5 and the label shows day 2.
            var r2 = System.TimeSpan.FromSeconds(m_Info.Time.ToInt() - TimeManager.GetServerTime());
            var r = 7 - r2.Days;
            m_Txt_Time.text = string.Format("当前第<color=#FAD940>{0}</color>天", r);
            m_Txt_CurrJiFen.gameObject.SetActive(true);
            m_Txt_CurrJiFen.text = string.Format("当前积分:<color=#C63B1B>{0}</color>", m_Info.SevenDaysIntegral);
        }
        else if (m_Info.Type == "活动已结束")
        {
            m_Obj_View.SetActive(false);
            m_Obj_Null.SetActive(true);
            m_Txt_Time.text = "活动已结束";
            m_Txt_CurrJiFen.gameObject.SetActive(false);
        }
    }

    protected override void OnDestroy()
    {
        // Each cloned row wrapper is cleared before the list is dropped.
        if (m_activityLists != null)
        {
            foreach (var item in m_activityLists)
            {
                item.ClearGeneralObjects();
            }
            m_activityLists.Clear();
            m_activityLists = null;
        }
        if (dayBtnList != null) { dayBtnList = null; }
        if (boxBtnList != null) { boxBtnList = null; }
        // Resetting the selection makes the next show open on the last available day.
        nowSelectDay = -1;
        m_DataList.Clear();
        m_DataList = null;
    }


    /// <summary> 刷新宝箱 </summary>
    private void RefreshBox()
    {
        // Every chest is reset to full size with its arrow and pushed to the end in index order,
        // so the content starts in order 1 to 7 before sorting.
        for (var i = 0; i < boxBtnList.Length; i++)
        {
            boxBtnList[i].collector.transform.SetAsLastSibling();
            boxBtnList[i].m_Obj_JianTou.SetActive(true);
            boxBtnList[i].collector.GetComponent<RectTransform>().sizeDelta = new Vector2(201, 220);
        }
        var scoreInfo = Manager<ActivityManager>.Instance.ScoreAwardInfo;
        // SevenDaysBox lists claimed chests, and position i counts as claimed only when it holds i
        // + 1. For example, [1, 2] marks chests 1 and 2, while [2] marks none.
        var sevenBoxGet = m_Info.SevenDaysBox;

        var siblingIndex = 0;

        // Only as many chests as both scoreInfo and boxBtnList allow are set; extra slots keep the
        // state from the reset loop.
        for (var i = 0; i < scoreInfo.Count; i++)
        {
            if (boxBtnList.Length > i)
            {
                boxBtnList[i].SetData(scoreInfo[i], m_Uid);

                // Claimed chests move to the end and reachable ones to the front in index order.
                // With chest 1 claimed and chests 2 and 3 reached, the order becomes 2, 3, 4..7,
                // 1.
                if (sevenBoxGet.Count > i && sevenBoxGet[i] == i + 1)
                {
                    boxBtnList[i].SetButton(Com_Btn_Chest.ButtonState.Get);
                    boxBtnList[i].collector.transform.SetAsLastSibling();
                }
                else if (scoreInfo.Count > i && scoreInfo[i].NeedScore <= m_Info.SevenDaysIntegral)
                {
                    boxBtnList[i].SetButton(Com_Btn_Chest.ButtonState.Reach);
                    boxBtnList[i].collector.transform.SetSiblingIndex(siblingIndex);
                    siblingIndex++;
                }
                else
                {
                    boxBtnList[i].SetButton(Com_Btn_Chest.ButtonState.UnReach);
                }
            }
        }
        //最后一个宝箱设置
        var curChest = m_Rollv_Chest.content.GetChild(m_Rollv_Chest.content.childCount - 1);
        // curChest is whichever child ends up last after sorting. It needs a child named
        // Obj_JianTou, the content must have at least one child, and this child alone gets the
        // shorter height.
        curChest.Find("Obj_JianTou").gameObject.SetActive(false);
        curChest.GetComponent<RectTransform>().sizeDelta = new Vector2(201, 200);//201是默认宽
    }

    /// <summary>
    /// Index into dayBtnList of the highlighted day, or -1 when none; it is kept across refreshes
    /// and uid changes.
    /// </summary>
    private int nowSelectDay = -1;
    /// <summary> 刷新天数按钮 </summary>
    private void RefreshDayBtn()
    {
        // Days with data form a prefix, since buttons past SevenDaysInfo.Count are disabled, so
        // count ends as the smaller of Count and 7.
        var dayInfo = m_Info.SevenDaysInfo;
        var count = 0;
        for (var i = 0; i < dayBtnList.Length; i++)
        {
            // This is a per-iteration copy, so each click handler keeps its own day index rather
            // than the shared loop variable.
            int id = i;
            if (dayInfo.Count > i)
            {
                dayBtnList[i].m_Obj_Selected.SetActive(true);
                dayBtnList[i].button.enabled = true;
                // The day's tasks are copied once here, and a click shows this copy until the next
                // refresh rebuilds the handlers.
                var nowData = new List<Proto_ActivityData>(dayInfo[i].ListInfo);
                // Old handlers are removed so that repeated refreshes don't stack clicks.
                dayBtnList[i].button.onClick.RemoveAllListeners();
                dayBtnList[i].button.onClick.AddListener(() =>
                {
                    // Undo the previous highlight before applying it to the clicked day.
                    if (nowSelectDay != -1)
                    {
                        dayBtnList[nowSelectDay].m_Obj_Green.SetActive(false);
                        dayBtnList[nowSelectDay].outline.effectColor = new Color32(152, 114, 60, 255);
                        dayBtnList[nowSelectDay].outline.Refresh();
                    }
                    nowSelectDay = id;
                    dayBtnList[nowSelectDay].m_Obj_Green.SetActive(true);
                    dayBtnList[nowSelectDay].outline.effectColor = new Color32(91, 104, 38, 255);
                    dayBtnList[nowSelectDay].outline.Refresh();
                    RefreshItemList(nowData);
                });
                count++;
            }
            else
            {
                dayBtnList[i].m_Obj_Selected.SetActive(false);
                dayBtnList[i].button.enabled = false;
            }
        }
        if (count > 0)
        {
            // With no selection, or a selection past the available days, the last available day is
            // clicked. For example, 3 days of data with nowSelectDay 5 selects index 2.
            if (nowSelectDay == -1 || nowSelectDay >= count)
            {
                dayBtnList[count - 1].button.onClick?.Invoke();
            }
            else
            {
                dayBtnList[nowSelectDay].button.onClick?.Invoke();
            }
        }
    }

    /// <summary> 刷新列表项 </summary>
    private void RefreshItemList(List<Proto_ActivityData> rData)
    {
        // Fills m_DataList in display order. Rows beyond this day's task count are hidden.
        SortList(rData);
        // With 6 rows built earlier and 4 tasks now, rows 4 and 5 are hidden.
        for (var i = m_DataList.Count; i < m_activityLists.Count; i++)
        {
            m_activityLists[i].collector.gameObject.SetActive(false);
        }
        if (m_DataList.Count > 0)
        {
            // DayTaskInfo is indexed by task Id for score and description, so each Id in the day's
            // data must exist in it.
            var dayTask = Manager<ActivityManager>.Instance.DayTaskInfo;
            for (var i = 0; i < m_DataList.Count; i++)
            {
                var data = m_DataList[i];
                Com_ActivityListInfo item;
                // Row objects are reused by index and new clones are added only when this day has
                // more tasks than any earlier one. Extra old rows are hidden above.
                if (m_activityLists.Count > i)
                {
                    item = m_activityLists[i];
                }
                else
                {
                    item = new Com_ActivityListInfo();
                    // Clones the template's collector under the scroll content; the template
                    // itself is never added to m_activityLists.
                    var obj = Object.Instantiate(m_Com_ActivityListInfo.collector, m_URollv_Infos.content);
                    item.InitGeneralObjects(obj);
                    m_activityLists.Add(item);
                }
                item.m_Btn_Submit.onClick.RemoveAllListeners();
                // data is declared inside the loop, so each row's handler sends its own task Id,
                // with m_Uid read at click time.
                item.m_Btn_Submit.onClick.AddListener(() => { Manager<ActivityManager>.Instance.SendSevenDay("七日活动奖励领取", m_Uid, data.Id); });
                item.collector.gameObject.SetActive(true);
                item.m_Txt_JiFenNum.text = dayTask[data.Id].Score.ToString();
                item.m_Txt_Msg.text = dayTask[data.Id].Desc;
                var txtoutline = item.m_Btn_Submit.Title.GetComponent<TMP_Outline>();
                // Status 1 gets an active button with a red dot, 0 gets a disabled button with the
                // _03 sprite, and any other value hides the button and shows the received image.
                if (data.Status == 1)
                {
                    item.m_Btn_Submit.interactable = true;
                    item.m_Btn_Submit.Title.text = "领 取";
                    txtoutline.effectColor = new Color32(91, 104, 38, 255);
                    txtoutline.Refresh();
                    item.m_Img_RedDot.gameObject.SetActive(true);
                    item.m_Img_Receive.gameObject.SetActive(false);
                    item.m_Btn_Submit.gameObject.SetActive(true);
                    item.m_Btn_Submit.image.LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Moli/btn_universal_01.png");
                }
                else
                {
                    item.m_Img_RedDot.gameObject.SetActive(false);
                    item.m_Btn_Submit.interactable = false;
                    if (data.Status == 0)
                    {
                        item.m_Btn_Submit.Title.text = "未完成";
                        txtoutline.effectColor = new Color32(148, 133, 107, 255);
                        txtoutline.Refresh();
                        item.m_Img_Receive.gameObject.SetActive(false);
                        item.m_Btn_Submit.gameObject.SetActive(true);
                        item.m_Btn_Submit.image.LoadSpriteFromProject("assets/res/art/ui/atlastex/Common_Moli/btn_universal_03.png");
                    }
                    else
                    {
                        item.m_Btn_Submit.Title.text = "已领取";
                        item.m_Img_Receive.gameObject.SetActive(true);
                        item.m_Btn_Submit.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary> 列表项排序 </summary>
    private void SortList(List<Proto_ActivityData> rData)
    {
        // This is a stable three-way partition: Status 1 or any value other than 0 and 2 comes
        // first, then 0, then 2, each group keeping input order. For example, statuses [2, 0, 1,
        // 3] become [1, 3, 0, 2].
        var listYiLingQu = new List<Proto_ActivityData>();
        var listNotComplete = new List<Proto_ActivityData>();
        // m_DataList is cleared and refilled here as the output that RefreshItemList reads.
        m_DataList.Clear();
        for (var j = 0; j < rData.Count; j++)
        {
            if (rData[j].Status == 2)
            {
                listYiLingQu.Add(rData[j]);
            }
            else if (rData[j].Status == 0)
            {
                listNotComplete.Add(rData[j]);
            }
            else
            {
                m_DataList.Add(rData[j]);
            }
        }

        if (listNotComplete.Count > 0)
        {
            for (var i = 0; i < listNotComplete.Count; i++)
            {
                m_DataList.Add(listNotComplete[i]);
            }
        }

        if (listYiLingQu.Count > 0)
        {
            for (var i = 0; i < listYiLingQu.Count; i++)
            {
                m_DataList.Add(listYiLingQu[i]);
            }
        }
    }

    private void OnSevenDayEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        // Other event types are ignored. On a chest event the data for the current uid is re-read
        // and the whole view refreshed, including the day click.
        if (rType == ACTIVITY_TYPE_EVENT.CHEST_SEVENDAY)
        {
            m_Info = Manager<ActivityManager>.Instance.GetSevendayDataByUid(m_Uid);
            RefreUi();
        }
    }
}
