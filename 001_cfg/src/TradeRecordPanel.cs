/*
 * Shows a paged list of stall trade log entries for one uid, with a stall-log tab and a full-log
 * tab. Log pages are cached in StallManager. The panel reads a cached page and fills up to eight
 * reusable rows from it. When a page is not cached, it sends a request. StallManager then raises
 * STALL_LOG or STALL_ALL_LOG with the page number, and OnEvent redraws that page. The fields
 * nowPage, nowTypeIsAll, getRewardInPage and changeType carry the navigation state between clicks,
 * claims and server events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TradeRecordPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/tradepanel/traderecordpanel.prefab";

    public ReferenceCollector collector;

    public Button m_Btn_Background;

    public CustomButton m_Btn_Close;

    public CustomToggle m_Tog_Tab_1;

    public CustomToggle m_Tog_Tab_2;

    public GameObject m_Obj_Content;

    public Com_TradeItem m_Com_TradeItem0;

    public Com_TradeItem m_Com_TradeItem1;

    public Com_TradeItem m_Com_TradeItem2;

    public Com_TradeItem m_Com_TradeItem3;

    public Com_TradeItem m_Com_TradeItem4;

    public Com_TradeItem m_Com_TradeItem5;

    public Com_TradeItem m_Com_TradeItem6;

    public Com_TradeItem m_Com_TradeItem7;

    public TextMeshProUGUI m_Txt_ViewNum;

    public CustomButton m_Btn_Previous;

    public CustomButton m_Btn_Next;

    public CustomButton m_Btn_AllReward;

    public GameObject m_Obj_LogEmpty;
    /// <summary>
    /// Exposes RESPATH through the IUIGeneral interface.
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every widget field stays unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    /// <summary>
    /// Binds widgets by fixed positions 0 to 17 in ReferenceMap, so this order must match the
    /// prefab's collector. A slot holding another type gives null through the as casts. Slots 5 to
    /// 12 are nested collectors, and each becomes one Com_TradeItem row.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        this.m_Btn_Background = objs[0] as Button;

        this.m_Btn_Close = objs[1] as CustomButton;

        this.m_Tog_Tab_1 = objs[2] as CustomToggle;

        this.m_Tog_Tab_2 = objs[3] as CustomToggle;

        this.m_Obj_Content = objs[4] as GameObject;

        this.m_Com_TradeItem0 = new Com_TradeItem();
        this.m_Com_TradeItem0.InitGeneralObjects((ReferenceCollector)objs[5] as ExportUI);

        this.m_Com_TradeItem1 = new Com_TradeItem();
        this.m_Com_TradeItem1.InitGeneralObjects((ReferenceCollector)objs[6] as ExportUI);

        this.m_Com_TradeItem2 = new Com_TradeItem();
        this.m_Com_TradeItem2.InitGeneralObjects((ReferenceCollector)objs[7] as ExportUI);

        this.m_Com_TradeItem3 = new Com_TradeItem();
        this.m_Com_TradeItem3.InitGeneralObjects((ReferenceCollector)objs[8] as ExportUI);

        this.m_Com_TradeItem4 = new Com_TradeItem();
        this.m_Com_TradeItem4.InitGeneralObjects((ReferenceCollector)objs[9] as ExportUI);

        this.m_Com_TradeItem5 = new Com_TradeItem();
        this.m_Com_TradeItem5.InitGeneralObjects((ReferenceCollector)objs[10] as ExportUI);

        this.m_Com_TradeItem6 = new Com_TradeItem();
        this.m_Com_TradeItem6.InitGeneralObjects((ReferenceCollector)objs[11] as ExportUI);

        this.m_Com_TradeItem7 = new Com_TradeItem();
        this.m_Com_TradeItem7.InitGeneralObjects((ReferenceCollector)objs[12] as ExportUI);

        this.m_Txt_ViewNum = objs[13] as TextMeshProUGUI;

        this.m_Btn_Previous = objs[14] as CustomButton;

        this.m_Btn_Next = objs[15] as CustomButton;

        this.m_Btn_AllReward = objs[16] as CustomButton;

        this.m_Obj_LogEmpty = objs[17] as GameObject;
    }

    /// <summary>
    /// Must follow InitGeneralObjects(ReferenceCollector), because it calls ClearGeneralObjects on
    /// each row before nulling it.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
            
        this.m_Btn_Background = null;

        this.m_Btn_Close = null;

        this.m_Tog_Tab_1 = null;

        this.m_Tog_Tab_2 = null;

        this.m_Obj_Content = null;

        this.m_Com_TradeItem0.ClearGeneralObjects();
        this.m_Com_TradeItem0 = null;

        this.m_Com_TradeItem1.ClearGeneralObjects();
        this.m_Com_TradeItem1 = null;

        this.m_Com_TradeItem2.ClearGeneralObjects();
        this.m_Com_TradeItem2 = null;

        this.m_Com_TradeItem3.ClearGeneralObjects();
        this.m_Com_TradeItem3 = null;

        this.m_Com_TradeItem4.ClearGeneralObjects();
        this.m_Com_TradeItem4 = null;

        this.m_Com_TradeItem5.ClearGeneralObjects();
        this.m_Com_TradeItem5 = null;

        this.m_Com_TradeItem6.ClearGeneralObjects();
        this.m_Com_TradeItem6 = null;

        this.m_Com_TradeItem7.ClearGeneralObjects();
        this.m_Com_TradeItem7 = null;

        this.m_Txt_ViewNum = null;

        this.m_Btn_Previous = null;

        this.m_Btn_Next = null;

        this.m_Btn_AllReward = null;

        this.m_Obj_LogEmpty = null;
    }
    //上面代码勿动
    //-------------------------分割线-------------------
    //下面代码自由添加

    private string m_Uid;
    /// <summary>
    /// The eight rows in display order, so one page shows at most eight entries.
    /// </summary>
    private Com_TradeItem[] stallSellLogDic;
    private MEventHandle m_Event;
    /// <summary>
    /// Current page, counted from 1, within the active log type.
    /// </summary>
    private int nowPage = 1;
    /// <summary>
    /// Page on which a single claim was last sent, or -1 when there is none. OnClickChangePage
    /// reads it to decide whether the next page must be fetched again.
    /// </summary>
    private int getRewardInPage = -1;
    /// <summary>
    /// When true, the next SetPageData call recomputes whether the empty placeholder or the content
    /// is shown. It starts true and is set again on a tab switch and on claim-all.
    /// </summary>
    private bool changeType = true;
    /// <summary>
    /// False selects the stall log and true selects the full log. This picks the cache, the request
    /// string and the claim string.
    /// </summary>
    private bool nowTypeIsAll = false;


    //打开界面
    public TradeRecordPanel() : base(EUILayer.PopUp, EUIRepelType.RepelBy, EUIRepelType.RepelTo, 0)
    {
        // Uses the same repel group id as UI_INJURY.
        customRepelGroupId = 511;
    }

    public void Open(string uid)
    {
        // The uid is stored before Open so that OnShow and every later request can use it.
        m_Uid = uid;
        Open();
    }

    protected override void OnDestroy()
    {
        stallSellLogDic = null;
        m_Uid = null;
        // Unsubscribes first. Then it puts the state back to the field initializer values and
        // drops the cached log data for both log types.
        Manager<StallManager>.Instance.OnEvent.Remove(m_Event);
        nowPage = 1;
        getRewardInPage = -1;
        changeType = true;
        nowTypeIsAll = false;
        Manager<StallManager>.Instance.CleanStallLogData(true);
        Manager<StallManager>.Instance.CleanStallLogData(false);
    }

    protected override void OnShow()
    {
        // The handle is kept so OnDestroy can remove exactly this subscription.
        m_Event = Manager<StallManager>.Instance.OnEvent.Add(OnEvent);
        stallSellLogDic = new Com_TradeItem[] {m_Com_TradeItem0, m_Com_TradeItem1, m_Com_TradeItem2, m_Com_TradeItem3, m_Com_TradeItem4, m_Com_TradeItem5, m_Com_TradeItem6, m_Com_TradeItem7};
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_AllReward.onClick.AddListener(SendGetAllStllLog);
        m_Tog_Tab_1.onValueChanged.AddListener(ison => OnClickChangeLogType(ison, false));
        m_Tog_Tab_2.onValueChanged.AddListener(ison => OnClickChangeLogType(ison, true));
        m_Btn_Previous.onClick.AddListener(() => OnClickChangePage(false));
        m_Btn_Next.onClick.AddListener(() => OnClickChangePage(true));
        // The first draw uses the stall log and whatever page data the manager already holds.
        // Because changeType starts true, this call also sets the empty or content visibility.
        SetPageData(false);
        ShowLog(nowPage, false);
    }

    //显示摊位日志
    private void ShowLog(int page, bool all)
    {
        // A page that is not cached comes back null. It is treated as an empty list, so all eight
        // rows get hidden.
        List<Proto_LogInfo> list = Manager<StallManager>.Instance.GetLog(page, all);
        if (list == null)
        {
            list = new List<Proto_LogInfo>();
        }
        for (int i = 0; i < stallSellLogDic.Length; i++)
        {
            if (i < list.Count)
            {
                Proto_LogInfo stallLog = list[i];
                //增加日志item界面逻辑表现
                stallSellLogDic[i].m_Com_Money.SetData(m_Uid, (PROTO_CURRENCY)stallLog.PricType, stallLog.Pric, false, "#008000");
                // Flg 0 marks an unclaimed entry: its claim button is shown and clickable and the
                // completed image is hidden. Any other value reverses this.
                stallSellLogDic[i].m_Btn_GetReward.interactable = stallLog.Flg == 0;
                stallSellLogDic[i].m_Txt_Time.text = TimeFormat.GetDateTime(stallLog.Time.ToString()).ToString("MM-dd HH:mm");
                if (stallLog.Flg == 0)
                {
                    stallSellLogDic[i].m_Btn_GetReward.gameObject.SetActive(true);
                    stallSellLogDic[i].m_Img_Completed.gameObject.SetActive(false);
                }
                else
                {
                    stallSellLogDic[i].m_Btn_GetReward.gameObject.SetActive(false);
                    stallSellLogDic[i].m_Img_Completed.gameObject.SetActive(true);
                }
                // Rows are reused across pages. Without removing the old listeners, one click
                // would also fire the handlers of earlier entries.
                stallSellLogDic[i].m_Com_PetAndItem.button.onClick.RemoveAllListeners();
                // Only ItemType 1 is read as an item. Every other value is read as a pet.
                if (stallLog.ItemType == 1)
                {
                    Proto_ItemInfo item = stallLog.Item;
                    stallSellLogDic[i].m_Com_PetAndItem.SetData(item.Data);
                    stallSellLogDic[i].m_Txt_Name.text = item.Name;
                    stallSellLogDic[i].m_Com_PetAndItem.button.onClick.AddListener(() =>
                    {
                        Manager<ItemManager>.Instance.ShowItem(item.Data, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
                    });
                }
                else
                {
                    Proto_PetInfo pet = stallLog.Pet;
                    stallSellLogDic[i].m_Com_PetAndItem.SetData(pet);
                    stallSellLogDic[i].m_Txt_Name.text = pet.Name;
                    stallSellLogDic[i].m_Com_PetAndItem.button.onClick.AddListener(() =>
                    {
                        Manager<PetManager>.Instance.ShowPetInfoWindow(pet);
                    });
                }
                stallSellLogDic[i].m_Btn_GetReward.onClick.RemoveAllListeners();
                // The claim type and nowPage are read when the button is clicked, not when the row
                // is drawn. getRewardInPage then records the page, so the next button fetches the
                // following page from the server.
                stallSellLogDic[i].m_Btn_GetReward.onClick.AddListener(() =>
                {
                    string typeLog = nowTypeIsAll ? "领取全量" : "领取日志";
                    Manager<StallManager>.Instance.GetStallLogCurr(typeLog, stallLog.Id, m_Uid, nowPage);
                    getRewardInPage = nowPage;
                });
                stallSellLogDic[i].collector.gameObject.SetActive(true);
            }
            else
            {
                stallSellLogDic[i].collector.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Claims every entry, clears the cache for the current type and requests page 1 again. The
    /// redraw comes later through OnEvent. Only the stall-log branch sets changeType, so only that
    /// type recomputes the empty or content visibility.
    /// </summary>
    private void SendGetAllStllLog()
    {
        Manager<StallManager>.Instance.GetAllStallLog(m_Uid);
        Manager<StallManager>.Instance.CleanStallLogData(nowTypeIsAll);
        getRewardInPage = -1;
        if (!nowTypeIsAll)
        {
            changeType = true;
            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位日志", "", 1);//读取日志第一页
        }
        else
        {
            Manager<StallManager>.Instance.SendStallMessage(m_Uid, "全量日志", "", 1);//读取日志第一页
        }
    }

    //响应前后端推送事件
    private void OnEvent(STALLTYPE type, object obj)
    {
        // The payload is the page number. The int cast throws InvalidCastException for anything
        // else. The event type, not nowTypeIsAll, decides which log is drawn.
        if (type == STALLTYPE.STALL_LOG)
        {
            nowPage = (int)obj;
            SetPageData(false);
            ShowLog(nowPage, false);
        }
        else if (type == STALLTYPE.STALL_ALL_LOG)
        {
            nowPage = (int)obj;
            SetPageData(true);
            ShowLog(nowPage, true);
        }
    }

    //设置当前页数据
    private void SetPageData(bool all)
    {
        int totalPage = Manager<StallManager>.Instance.GetLogPageByUid(m_Uid, all);
        // For example, page 2 of 5 shows "2/5". With no pages it shows "1/0".
        m_Txt_ViewNum.text = string.Format("{0}/{1}", nowPage, totalPage);
        // Visibility is set once per tab switch or claim-all, then the flag is cleared, so
        // flipping pages never changes it.
        if (changeType)
        {
            changeType = false;
            if (totalPage == 0)
            {
                m_Obj_Content.SetActive(false);
                m_Obj_LogEmpty.SetActive(true);
            }
            else
            {
                m_Obj_Content.SetActive(true);
                m_Obj_LogEmpty.SetActive(false);
            }
        }
    }

    private void OnClickChangeLogType(bool ison, bool all)
    {
        // Only the toggle turning on acts, so the tab that switches off does nothing. Page 1 is
        // requested here, and the view changes when the event arrives.
        if (ison)
        {
            changeType = true;
            nowTypeIsAll = all;
            getRewardInPage = -1;
            if (!all)
            {
                Manager<StallManager>.Instance.SendStallMessage(m_Uid, "摊位日志", "", 1);//读取日志第一页
            }
            else
            {
                Manager<StallManager>.Instance.SendStallMessage(m_Uid, "全量日志", "", 1);//读取日志第一页
            }
        }
    }

    //切换日志页
    private void OnClickChangePage(bool nextPage)
    {
        //上一页 
        if (!nextPage && nowPage > 1)
        {
            // Going back never sends a request. A page missing from the cache shows as all rows
            // hidden.
            nowPage--;
            SetPageData(nowTypeIsAll);
            ShowLog(nowPage, nowTypeIsAll);
        }
        else if (nextPage)
        {
            // Going forward is allowed only while nowPage is below the total page count.
            int allTotalPage = Manager<StallManager>.Instance.GetLogPageByUid(m_Uid, nowTypeIsAll);
            if (nowPage < allTotalPage)
            {
                //在摊位日志并且是领取当前页奖励的情况下可以进入下一页
                if (!nowTypeIsAll && getRewardInPage != -1 && getRewardInPage == nowPage)
                {
                    // After a claim on this stall-log page, the next page is requested from the
                    // server instead of being read from the cache. nowPage changes only when
                    // OnEvent delivers the page.
                    getRewardInPage++;
                    string typeLog = !nowTypeIsAll ? "摊位日志" : "全量日志";
                    Manager<StallManager>.Instance.SendStallMessage(m_Uid, typeLog, "", nowPage+1);
                }
                //先检测是否本地已有数据再进入下一页
                else if (Manager<StallManager>.Instance.GetLog(nowPage + 1, nowTypeIsAll) != null)
                {
                    // The cached next page is drawn at once, with no request.
                    nowPage++;
                    SetPageData(nowTypeIsAll);
                    ShowLog(nowPage, nowTypeIsAll);
                }
                else
                {
                    // The next page is not cached, so it is requested. nowPage is updated later by
                    // OnEvent.
                    string typeLog = !nowTypeIsAll ? "摊位日志" : "全量日志";
                    Manager<StallManager>.Instance.SendStallMessage(m_Uid, typeLog, "", nowPage + 1);
                }
            }
        }
    }
}
