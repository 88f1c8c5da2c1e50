/*
 * Shows the items stored for one chest activity as a horizontally snapping list of twelve pages,
 * with one toggle per page kept in step with the list. Open picks the item dictionary for the uid
 * and activity, then shows the panel; OnShow wires the buttons, toggles and list callbacks, and
 * OnGetItemByIndex fills each page's slots from m_ItemDatas using slot numbers that start at 1. In
 * normal mode, clicking a filled slot opens the item info panel, and its take-out action sends the
 * remembered slot. In multi-select mode, clicks add slots to multiTakeOutList, capped by the free
 * bag cells counted on entry, and Sure sends them in one request. A refresh event for the same uid
 * and activity redraws the shown pages and clears highlights; OnDestroy releases the page wrappers
 * and unsubscribes.
 */
using System.Collections.Generic;
using Hotfix.Core;
using JetBrains.Annotations;
using Moli;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;

[UsedImplicitly]
public class LotteryWarehousePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/lotterywarehousepanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public ScrollRect m_URollv_Warehouse;
    public Com_CardWarehousePage m_Com_CardWarehousePage;
    public Toggle m_UTog_page1;
    public Toggle m_UTog_page2;
    public Toggle m_UTog_page3;
    public Toggle m_UTog_page4;
    public Toggle m_UTog_page5;
    public Toggle m_UTog_page6;
    public Toggle m_UTog_page7;
    public Toggle m_UTog_page8;
    public Toggle m_UTog_page9;
    public Toggle m_UTog_page10;
    public Toggle m_UTog_page11;
    public Toggle m_UTog_page12;
    public GameObject m_Obj_Nomal;
    public CustomButton m_Btn_ItemMore;
    public GameObject m_Obj_ItemMore;
    public CustomButton m_Btn_ItemDiscard2;
    public CustomButton m_Btn_Split;
    public CustomButton m_Btn_ItemCompound;
    public CustomButton m_Btn_TakeOutAll;
    public GameObject m_Obj_More;
    public Button m_Btn_MoreBg;
    public CustomButton m_Btn_TakeOut;
    public CustomButton m_Btn_Sort;
    public GameObject m_Obj_MultiMode;
    public CustomButton m_Btn_Calcel;
    public CustomButton m_Btn_Sure;
    public CustomButton m_Btn_Close;

    #region 模板方法

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var _Collector = collectorObj.GetComponent<ReferenceCollector>();
        if (_Collector != null)
        {
            InitGeneralObjects(_Collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        // ReferenceMap is read by fixed position, so the prefab's reference order must match these
        // indices; a mismatched entry becomes null through the as-casts rather than throwing here.
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_URollv_Warehouse = objs[1] as ScrollRect;
        // The nested page wrapper is built from the ExportUI at index 2, not fetched as a
        // component.
        m_Com_CardWarehousePage = new Com_CardWarehousePage();
        m_Com_CardWarehousePage.InitGeneralObjects(objs[2] as ExportUI);
        m_UTog_page1 = objs[3] as Toggle;
        m_UTog_page2 = objs[4] as Toggle;
        m_UTog_page3 = objs[5] as Toggle;
        m_UTog_page4 = objs[6] as Toggle;
        m_UTog_page5 = objs[7] as Toggle;
        m_UTog_page6 = objs[8] as Toggle;
        m_UTog_page7 = objs[9] as Toggle;
        m_UTog_page8 = objs[10] as Toggle;
        m_UTog_page9 = objs[11] as Toggle;
        m_UTog_page10 = objs[12] as Toggle;
        m_UTog_page11 = objs[13] as Toggle;
        m_UTog_page12 = objs[14] as Toggle;
        m_Obj_Nomal = objs[15] as GameObject;
        m_Btn_ItemMore = objs[16] as CustomButton;
        m_Obj_ItemMore = objs[17] as GameObject;
        m_Btn_ItemDiscard2 = objs[18] as CustomButton;
        m_Btn_Split = objs[19] as CustomButton;
        m_Btn_ItemCompound = objs[20] as CustomButton;
        m_Btn_TakeOutAll = objs[21] as CustomButton;
        m_Obj_More = objs[22] as GameObject;
        m_Btn_MoreBg = objs[23] as Button;
        m_Btn_TakeOut = objs[24] as CustomButton;
        m_Btn_Sort = objs[25] as CustomButton;
        m_Obj_MultiMode = objs[26] as GameObject;
        m_Btn_Calcel = objs[27] as CustomButton;
        m_Btn_Sure = objs[28] as CustomButton;
        m_Btn_Close = objs[29] as CustomButton;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_URollv_Warehouse = null;
        // The nested wrapper releases its own references before the field is dropped.
        m_Com_CardWarehousePage.ClearGeneralObjects();
        m_Com_CardWarehousePage = null;
        m_UTog_page1 = null;
        m_UTog_page2 = null;
        m_UTog_page3 = null;
        m_UTog_page4 = null;
        m_UTog_page5 = null;
        m_UTog_page6 = null;
        m_UTog_page7 = null;
        m_UTog_page8 = null;
        m_UTog_page9 = null;
        m_UTog_page10 = null;
        m_UTog_page11 = null;
        m_UTog_page12 = null;
        m_Obj_Nomal = null;
        m_Btn_ItemMore = null;
        m_Obj_ItemMore = null;
        m_Btn_ItemDiscard2 = null;
        m_Btn_Split = null;
        m_Btn_ItemCompound = null;
        m_Btn_TakeOutAll = null;
        m_Obj_More = null;
        m_Btn_MoreBg = null;
        m_Btn_TakeOut = null;
        m_Btn_Sort = null;
        m_Obj_MultiMode = null;
        m_Btn_Calcel = null;
        m_Btn_Sure = null;
        m_Btn_Close = null;
    }

    #endregion

    #region 数据

    private string m_Uid;
    /// <summary>
    /// Built in OnShow; array position equals page index, which equals list item index.
    /// </summary>
    private Toggle[] m_PageTogs;
    private LoopListView2 mLoopListView;
    /// <summary>
    /// Keyed by slot number counted from 1 across all pages, e.g. the first slot of page 1 is key
    /// 1.
    /// </summary>
    private Dictionary<int, Proto_ItemData> m_ItemDatas;

    /// <summary>
    /// Keyed by the hash of each pooled list item's GameObject, so a recycled page object reuses
    /// one wrapper whatever page index it is showing.
    /// </summary>
    private Dictionary<int, Com_CardWarehousePage> pageDict;

    /// <summary>
    /// Twelve pages to match the twelve page toggles; used as the list item count and as the bound
    /// for every page index check.
    /// </summary>
    private int maxPage = 12;
    private int totalItem = 300;
    private int m_ActivityID;

    /// <summary>
    /// -1 means no single slot is selected; TakeOutItem sends nothing while it holds -1.
    /// </summary>
    private int selectItemIndex = -1;

    #endregion

    #region 事件

    private MEventHandle m_Event;

    #endregion

    public LotteryWarehousePanel() : base(EUILayer.Center, EUIRepelType.None, EUIRepelType.CoverGame)
    {
    }

    /// <summary>
    /// uid,宝箱类型，5-青铜，6-黄金，7-钻石，8-水晶，9-光辉
    /// </summary>
    public void Open(string uid, int activityID)
    {
        m_Uid = uid;

        m_ActivityID = activityID;
        // Activity IDs 8 and 9 read from separate ActivityManager tables; a uid missing from the
        // table gets an empty dictionary, so every slot shows as empty.
        if (activityID == 8)
        {
            if (Manager<ActivityManager>.Instance.CrystalChestDataDict.ContainsKey(uid))
            {
                m_ItemDatas = Manager<ActivityManager>.Instance.CrystalChestDataDict[uid];
            }
            else
            {
                m_ItemDatas = new Dictionary<int, Proto_ItemData>();
            }
        }
        else if (activityID == 9)
        {
            if (Manager<ActivityManager>.Instance.BrightChestDataDict.ContainsKey(uid))
            {
                m_ItemDatas = Manager<ActivityManager>.Instance.BrightChestDataDict[uid];
            }
            else
            {
                m_ItemDatas = new Dictionary<int, Proto_ItemData>();
            }
        }

        // m_ItemDatas is set before Open() because OnGetItemByIndex reads it whenever a page is
        // built.
        Open();
    }

    protected override void OnShow()
    {
        m_PageTogs = new Toggle[]
        {
            m_UTog_page1, m_UTog_page2, m_UTog_page3, m_UTog_page4, m_UTog_page5, m_UTog_page6,
            m_UTog_page7, m_UTog_page8, m_UTog_page9, m_UTog_page10, m_UTog_page11, m_UTog_page12
        };
        pageDict = new Dictionary<int, Com_CardWarehousePage>();

        // The handle is kept so OnDestroy can remove exactly this subscription.
        m_Event = Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent);

        multiTakeOutList=new List<int>();
        for (int i = 0; i < m_PageTogs.Length; i++)
        {
            // A copy of i is captured so that each listener keeps its own page index instead of
            // the loop's final value.
            var index = i;
            m_PageTogs[index].onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    // The toggle only steers the list: an invalid snap index or the page already
                    // nearest is ignored, so re-selecting the current page does not restart a
                    // snap.
                    var cur = mLoopListView.CurSnapNearestItemIndex;
                    if (cur < 0 || cur >= maxPage)
                    {
                        return;
                    }

                    if (index == cur)
                    {
                        return;
                    }

                    mLoopListView.SetSnapTargetItemIndex(index);
                }
            });
        }

        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);


        m_Btn_MoreBg.onClick.AddListener(() => { m_Obj_More.SetActive(false); });
        m_Btn_ItemMore.onClick.AddListener(() => { m_Obj_More.SetActive(true); });

        m_Btn_TakeOutAll.onClick.AddListener(() =>
        {
            Manager<ActivityManager>.Instance.SendActivity("全部取出", m_Uid, 0, m_ActivityID);
        });

        m_Btn_Sort.onClick.AddListener(() =>
        {
            Manager<ActivityManager>.Instance.SendActivity("整理卡仓", m_Uid, 0, m_ActivityID);
            m_Obj_More.SetActive(false);
        });

        m_Btn_TakeOut.onClick.AddListener(() =>
        {
            // Only entering multi-select does anything here; a second press while already in
            // multi-select is ignored.
            if (!multiChose)
            {
                // The free-cell count is taken once on entry and caps how many slots can be picked
                // until the mode is left.
                emptyBagCount = GetEmptyCellCount();
                if (emptyBagCount == 0)
                {
                    Manager<NotifyManager>.Instance.Tip("背包已满，请先整理背包");
                    m_Obj_More.SetActive(false);
                    return;
                }

                multiChose = true;
                Manager<NotifyManager>.Instance.Tip("请选择要批量取出的道具");
                multiTakeOutList.Clear();
                m_Obj_More.SetActive(false);

                m_Obj_Nomal.SetActive(false);
                m_Obj_MultiMode.SetActive(true);
            }
        });

        m_Btn_Sure.onClick.AddListener(() =>
        {
            // The mode is left before the empty check, so Sure with nothing picked still returns
            // to the normal buttons.
            multiChose = false;
            m_Obj_Nomal.SetActive(true);
            m_Obj_MultiMode.SetActive(false);
            if (multiTakeOutList.Count == 0)
            {
                return;
            }

            // Slot highlights are left as they are here; OnEvent clears them when a matching
            // refresh arrives.
            Manager<ActivityManager>.Instance.ChestMultiTakeOut(m_Uid, m_ActivityID, multiTakeOutList);
            multiTakeOutList.Clear();
        });

        m_Btn_Calcel.onClick.AddListener(() =>
        {
            multiChose = false;
            m_Obj_Nomal.SetActive(true);
            m_Obj_MultiMode.SetActive(false);

            // Highlights are cleared on every built page only when something was picked.
            if (multiTakeOutList.Count > 0)
            {
                CleanSelect();
            }

            multiTakeOutList.Clear();
        });


        var param = LoopListViewInitParam.CopyDefaultInitParam();
        param.mSnapVecThreshold = 99999;
        mLoopListView = m_URollv_Warehouse.GetComponent<LoopListView2>();
        // Only the end of a drag has logic; it chooses the page to snap to.
        mLoopListView.mOnBeginDragAction = this.OnBeginDrag;
        mLoopListView.mOnDragingAction = this.OnDraging;
        mLoopListView.mOnEndDragAction = this.OnEndDrag;
        mLoopListView.mOnSnapNearestChanged = this.OnSnapNearestChanged;
        // Each of the maxPage list items is one page, produced on demand by OnGetItemByIndex.
        mLoopListView.InitListView(maxPage, OnGetItemByIndex, param);

        mLoopListView.SetListItemCount(maxPage);
        mLoopListView.RefreshAllShownItem();
        // Marks the first toggle without firing its listener, which would otherwise try to snap
        // the list.
        ResetDots();
    }

    protected override void OnDestroy()
    {
        // The highlighted slot belongs to a pooled page, so it is hidden before the reference is
        // dropped.
        if (m_SelectItem != null)
        {
            m_SelectItem.SetActive(false);
        }

        m_SelectItem = null;
        // Each wrapper created in OnGetItemByIndex releases its references; the dictionary is then
        // discarded.
        foreach (var page in pageDict)
        {
            page.Value.ClearGeneralObjects();
        }

        pageDict.Clear();
        pageDict = null;

        m_ItemDatas = null;
        mLoopListView = null;

        // Unsubscribing stops refresh events from reaching a panel whose list view has been
        // cleared.
        Manager<ActivityManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;

        selectItemIndex = -1;

        multiChose = false;
        multiTakeOutList.Clear();
    }

    void OnBeginDrag()
    {
    }

    void OnDraging()
    {
    }

    /// <summary>
    /// Picks the snap target from the horizontal velocity and the position of the nearest page's
    /// left edge. Below 50 in magnitude it snaps back to the nearest page. Otherwise, with nearest
    /// page 3: left edge right of the viewport origin and velocity +200 gives page 2, velocity -200
    /// gives page 3; left edge left of the origin and velocity +200 gives page 3, velocity -200
    /// gives page 4; an edge exactly at the origin follows the velocity sign to 2 or 4.
    /// </summary>
    void OnEndDrag()
    {
        var scrollRect = mLoopListView.ScrollRect;
        float moveSpeed = scrollRect.velocity.x;
        var snapItemIndex = mLoopListView.CurSnapNearestItemIndex;
        var item = mLoopListView.GetShownItemByItemIndex(snapItemIndex);
        // If the nearest page is not currently shown, any pending snap is dropped instead of
        // targeting it.
        if (item == null)
        {
            mLoopListView.ClearSnapData();
            return;
        }

        if (Mathf.Abs(moveSpeed) < 50)
        {
            mLoopListView.SetSnapTargetItemIndex(snapItemIndex);
            return;
        }

        var viewPortItemPos = mLoopListView.GetItemCornerPosInViewPort(item, ItemCornerEnum.LeftTop);

        if (viewPortItemPos.x > 0)
        {
            if (moveSpeed > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(snapItemIndex - 1);
            }
            else
            {
                mLoopListView.SetSnapTargetItemIndex(snapItemIndex);
            }
        }
        else if (viewPortItemPos.x < 0)
        {
            if (moveSpeed > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(snapItemIndex);
            }
            else
            {
                mLoopListView.SetSnapTargetItemIndex(snapItemIndex + 1);
            }
        }
        else
        {
            if (moveSpeed > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(snapItemIndex - 1);
            }
            else
            {
                mLoopListView.SetSnapTargetItemIndex(snapItemIndex + 1);
            }
        }
    }

    void OnSnapNearestChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // Keeps the toggles in step as the nearest page changes during drags and snaps.
        UpdateAllDots();
    }

    void UpdateAllDots()
    {
        int curSnapNearestItemIndex = mLoopListView.CurSnapNearestItemIndex;
        // Guards both the list range and the toggle array length before indexing m_PageTogs.
        if (curSnapNearestItemIndex < 0 || curSnapNearestItemIndex >= maxPage)
        {
            return;
        }

        int count = m_PageTogs.Length;

        if (curSnapNearestItemIndex >= count)
        {
            return;
        }

        RefreshAllDots(curSnapNearestItemIndex);
    }

    void RefreshAllDots(int selectedIndex)
    {
        // Set without notification so the toggle's listener does not call SetSnapTargetItemIndex
        // in response.
        m_PageTogs[selectedIndex].SetIsOnWithoutNotify(true);
    }

    private void ResetDots()
    {
        m_PageTogs[0].SetIsOnWithoutNotify(true);
    }

    /// <summary>
    /// Builds or rebinds one page: with n slots per page, page p covers slots p*n+1 to p*n+n, e.g.
    /// 25 slots per page puts page 2 at slots 51 to 75. Indices outside 0 to maxPage-1 return null.
    /// </summary>
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        if (pageIndex < 0 || pageIndex >= maxPage)
        {
            return null;
        }

        LoopListViewItem2 item = listView.NewListViewItem("Com_CardWarehousePage");

        Com_CardWarehousePage page;
        // Pooled list items come back for other pages, so the wrapper is looked up by the
        // GameObject, not by page index.
        var key = item.gameObject.GetHashCode();
        if (pageDict.ContainsKey(key))
        {
            page = pageDict[key];
        }
        else
        {
            page = new Com_CardWarehousePage();
            page.InitGeneralObjects(item.gameObject);
            pageDict.Add(key, page);
        }

        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        var multies = page.com_Items;
        int rowCount = multies.Length;
        int startingIndex = pageIndex * rowCount;
        for (int j = 0; j < rowCount; j++)
        {
            Com_Item elem = multies[j];
            // Slots are rebound when their page object is reused, so old click handlers for
            // another slot number must be removed first.
            elem.m_Button.onClick.RemoveAllListeners();
            var curIndex = startingIndex + j + 1;

            // In normal mode the highlight state is left untouched here.
            if (multiChose)
            {
                if (multiTakeOutList.Contains(curIndex))
                {
                    elem.m_Obj_Select.SetActive(true);
                }
                else
                {
                    elem.m_Obj_Select.SetActive(false);
                }
            }

            // A slot number with no entry is shown empty and gets no click handler.
            if (m_ItemDatas.ContainsKey(curIndex))
            {
                //道具数据
                var itemData = m_ItemDatas[curIndex];
                elem.SetData(itemData, true, false, true);

                elem.m_Button.onClick.AddListener(
                    () =>
                    {
                        // Normal mode: only one slot is highlighted at a time, and its number is
                        // remembered for TakeOutItem.
                        if (!multiChose)
                        {
                            if (m_SelectItem != null)
                            {
                                m_SelectItem.SetActive(false);
                            }

                            // TakeOutItem handles the take-out choice in the info panel;
                            // OnShowItemHideCallback removes the highlight when that panel hides.
                            Manager<ItemManager>.Instance.ShowItem(
                                itemData,
                                new Vector2(-440, 0),
                                new Vector2(0.5f, 0.5f),
                                new Vector2(0.5f, 0.5f),
                                ITEM_INFO_PANEL_TYPE.WAREHOUSE_TAKEOUT,
                                TakeOutItem,
                                OnShowItemHideCallback
                            );
                            m_SelectItem = elem.m_Obj_Select;
                            m_SelectItem.SetActive(true);
                            selectItemIndex = curIndex;
                        }
                        else
                        {
                            // In multi-select the highlight itself marks selection; adding stops
                            // once the count reaches the free cells counted on entry.
                            if (!elem.m_Obj_Select.activeSelf)
                            {
                                if (multiTakeOutList.Count >= emptyBagCount)
                                {
                                    Manager<NotifyManager>.Instance.Tip("超出背包剩余容量");
                                    return;
                                }

                                elem.m_Obj_Select.SetActive(true);
                                multiTakeOutList.Add(curIndex);
                            }
                            else
                            {
                                elem.m_Obj_Select.SetActive(false);
                                if (multiTakeOutList.Contains(curIndex))
                                {
                                    multiTakeOutList.Remove(curIndex);
                                }
                            }
                        }
                    });
            }
            else
            {
                elem.SetEmpty();
            }
        }

        return item;
    }

    /// <summary>
    /// Runs when the item info panel hides; it clears only the highlight, while selectItemIndex
    /// keeps the last slot number.
    /// </summary>
    private void OnShowItemHideCallback()
    {
        if (m_SelectItem != null)
        {
            m_SelectItem.SetActive(false);
        }

        m_SelectItem = null;
    }

    private void OnEvent(ACTIVITY_TYPE_EVENT type, object obj)
    {
        // Only refreshes for this panel's uid and activity are applied; other chests' updates are
        // ignored.
        if (type == ACTIVITY_TYPE_EVENT.CHEST_WAREHOUSE_DATA_REFRESH)
        {
            var data = obj as Proto_SC_Activity;
            if (data.KUid != m_Uid || data.ActivityId != m_ActivityID)
            {
                return;
            }

            // Shown pages are rebuilt through OnGetItemByIndex from the current m_ItemDatas, and
            // then all highlights are cleared.
            mLoopListView.RefreshAllShownItem();
            CleanSelect();
        }
    }

    /// <summary>
    /// The slot sent is selectItemIndex, set by the last normal-mode click, not the index argument.
    /// </summary>
    private void TakeOutItem(ITEM_INFO_CLICK_TYPE type, int index)
    {
        if (type == ITEM_INFO_CLICK_TYPE.TAKEOUT)
        {
            if (selectItemIndex != -1)
            {
                Manager<ActivityManager>.Instance.ChestTakeOut(m_Uid, m_ActivityID, selectItemIndex);
            }
        }
    }

    /// <summary>
    /// True while batch selection is active; it changes what a slot click does.
    /// </summary>
    private bool multiChose;
    private List<int> multiTakeOutList;
    /// <summary>
    /// Free bag cells counted when multi-select started; it caps multiTakeOutList.
    /// </summary>
    private int emptyBagCount;
    private GameObject m_SelectItem;

    /// <summary>
    /// Counts bag cells from index 8 up to itemGridNum - 1 that are null or have useFlag 0; e.g.
    /// itemGridNum 40 checks 32 cells, and returns 0 when all are in use.
    /// </summary>
    public int GetEmptyCellCount()
    {
        var list = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        int count = 0;
        for (int i = 8; i < PlayerDataHolder.GetPlayerFromUid(m_Uid).itemGridNum; i++)
        {
            if (list[i] == null || list[i].useFlag == 0)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Clears highlights on every page wrapper built so far, including pages not currently shown.
    /// </summary>
    private void CleanSelect()
    {
        foreach (var page in pageDict)
        {
            page.Value.CleanSelect();
        }
    }
}
