/*
 * Shows a paged, horizontally snapping list of prize items for one jackpot level, fed either by
 * lottery-pool protos or by award configs. SetData stores the list, sets the level badge, computes
 * the page count, rebuilds one dot per page and initialises the LoopListView2, which calls
 * OnGetItemByIndex for each page it shows. Each page is a Com_JackpotItemGroup of four Com_Item
 * slots, cached per list item so recycled objects keep their wrapper. On drag end, the snap page
 * is picked from drag speed and position, and each snap change lights the matching dot; clicking a
 * dot snaps to its page. Tapping a slot shows the item detail and marks that slot until the detail
 * closes.
 */
using SuperScrollView;

public class Com_JackpotTemplate : IUIGeneral
{
    #region 模板方法

    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_jackpottemplate.prefab";

    /// <summary>
    /// 检查面板
    /// </summary>
    public ReferenceCollector collector;

    #region ExportFields

    public UnityEngine.UI.Image m_Img_Level;
    public UnityEngine.UI.ScrollRect m_Rollv_ItemScrollView;
    public UnityEngine.RectTransform m_Tran_DotGroup;
    public UnityEngine.UI.Image m_Img_DotBoder;
    public Com_JackpotItemGroup m_Com_JackpotItemGroup;
    #endregion

    /// <summary>
    /// OnGetItemByIndex checks this list before m_awardDatas, so it takes precedence when both are
    /// set.
    /// </summary>
    private System.Collections.Generic.List<Proto_LotteryPool> m_datas;

    private System.Collections.Generic.List<cfg.Award_s> m_awardDatas;

    private LoopListView2 m_loopListView2;

    private LoopListViewInitParam initParam;

    /// <summary>
    /// The currently shown selection mark. It is hidden before another is shown and cleared when
    /// the item detail closes.
    /// </summary>
    private UnityEngine.GameObject m_SelectItem;

    /// <summary>
    /// Page count for the current data, set by UpdatePageCount. It is also the dot count and the
    /// list view's item count.
    /// </summary>
    private int mPageCount;

    private int mMaxPageCount = 10;
    /// <summary>
    /// Used both as the slot count each page group is built with and as the divisor for paging.
    /// </summary>
    private int mCountEachPage = 4;

    /// <summary>
    /// 缓存
    /// </summary>
    private System.Collections.Generic.Dictionary<int, Com_JackpotItemGroup> m_ItemScriptDics;

    /// <summary>
    /// Instantiated dots in page order, so the entry at index i belongs to page i.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> m_dotBoders;

    /// <summary>
    /// Stores the last click handler added to each slot, so a recycled slot's old handler can be
    /// removed before a new one is added.
    /// </summary>
    private System.Collections.Generic.Dictionary<Com_Item, UnityEngine.Events.UnityAction> m_slotClickActions = new System.Collections.Generic.Dictionary<Com_Item, UnityEngine.Events.UnityAction>();

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void OnInit()
    {
        m_ItemScriptDics = new System.Collections.Generic.Dictionary<int, Com_JackpotItemGroup>();
        m_dotBoders = new System.Collections.Generic.List<UnityEngine.GameObject>();

        // Needs m_Rollv_ItemScrollView, which is why OnInit runs after the references are bound.
        // The scroll view must carry a LoopListView2.
        m_loopListView2 = m_Rollv_ItemScrollView.GetComponent<LoopListView2>();
        // The threshold change is made on a copy, leaving the library's default parameters
        // untouched.
        initParam = LoopListViewInitParam.CopyDefaultInitParam();
        initParam.mSnapVecThreshold = 99999;
        m_loopListView2.mOnBeginDragAction = OnBeginDrag;
        m_loopListView2.mOnDragingAction = OnDraging;
        m_loopListView2.mOnEndDragAction = OnEndDrag;
        m_loopListView2.mOnSnapNearestChanged = OnSnapNearestChanged;
    }

    /// <summary>
    /// 数据清理
    /// </summary>
    private void OnClear()
    {
        m_SelectItem = null;
        if (m_datas != null)
        {
            m_datas.Clear();
            m_datas = null;
        }
        if (m_awardDatas != null)
        {
            m_awardDatas.Clear();
            m_awardDatas = null;
        }
        m_loopListView2 = null;
        initParam = null;
        if (m_ItemScriptDics != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, Com_JackpotItemGroup> kv in m_ItemScriptDics)
            {
                kv.Value.ClearGeneralObjects();
            }
            m_ItemScriptDics.Clear();
            m_ItemScriptDics = null;
        }
    }

    /// <summary>
    /// 路径
    /// </summary>
    /// <returns></returns>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 初始化自身对象
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objects = collector.ReferenceMap;

        // ReferenceMap positions must match the prefab export: 0 level image, 1 scroll view, 2 dot
        // parent, 3 dot template, 4 the page group child.
        this.m_Img_Level = (objects[0] as UnityEngine.UI.Image);
        this.m_Rollv_ItemScrollView = (objects[1] as UnityEngine.UI.ScrollRect);
        this.m_Tran_DotGroup = (objects[2] as UnityEngine.RectTransform);
        this.m_Img_DotBoder = (objects[3] as UnityEngine.UI.Image);
        {
            this.m_Com_JackpotItemGroup = new Com_JackpotItemGroup();
            m_Com_JackpotItemGroup.InitGeneralObjects((objects[4] as global::ExportUI));
        }
        OnInit();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;

        this.m_Img_Level = null;
        this.m_Rollv_ItemScrollView = null;
        this.m_Tran_DotGroup = null;
        this.m_Img_DotBoder = null;
        {
            this.m_Com_JackpotItemGroup.ClearGeneralObjects();
            this.m_Com_JackpotItemGroup = null;
        }
    }

    #endregion

    /// <summary>
    /// Call only after InitGeneralObjects. Page count must be computed before InitAllDots and
    /// InitListView, which both use mPageCount.
    /// </summary>
    public void SetData(UnityEngine.GameObject obj, System.Collections.Generic.List<Proto_LotteryPool> rData, global::JackpotLevel level)
    {
        m_SelectItem = obj;
        m_datas = rData;
        m_Img_Level.LoadSpriteFromProject(GetJackpotLevelIconPath(level));
        UpdatePageCount(m_datas.Count);
        InitAllDots();
        m_loopListView2.InitListView(mPageCount, OnGetItemByIndex, initParam);
    }

    /// <summary>
    /// The award overload follows the same flow but uses a different badge set.
    /// </summary>
    public void SetData(UnityEngine.GameObject obj, System.Collections.Generic.List<cfg.Award_s> rData, global::JackpotLevel level)
    {
        m_SelectItem = obj;
        m_awardDatas = rData;
        m_Img_Level.LoadSpriteFromProject(GetJackpotLevelIconPathT(level));
        UpdatePageCount(m_awardDatas.Count);
        InitAllDots();
        m_loopListView2.InitListView(mPageCount, OnGetItemByIndex, initParam);
    }

    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        // Out-of-range pages return null to the list view.
        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }
        LoopListViewItem2 item = listView.NewListViewItem("Com_JackpotItemGroup");

        //检查是否存在   不存在则创建
        Com_JackpotItemGroup scriptItem = null;
        // Wrappers are cached by the list item's hash code, so an item object reused by the list
        // view gets its existing wrapper instead of being rebound.
        int hashCode = item.GetHashCode();
        if (m_ItemScriptDics.ContainsKey(hashCode))
        {
            scriptItem = m_ItemScriptDics[hashCode];
        }
        else
        {
            scriptItem = new Com_JackpotItemGroup();
            scriptItem.InitGeneralObjects(item.gameObject);
            m_ItemScriptDics.Add(hashCode, scriptItem);
        }

        scriptItem.collector.gameObject.SetActive(true);


        // IsInitHandlerCalled marks pooled items whose slots were already built, so
        // OnInitItemGroup runs once per item object.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            scriptItem.OnInitItemGroup(mCountEachPage);
        }
        int citySlotCount = scriptItem.m_elemItemList.Count;
        // Slots map to data by page. With 4 slots, page 2 covers indices 8 to 11; indices past the
        // end give null, and those slots are hidden.
        int startIndex = pageIndex * citySlotCount;
        int i = 0;
        for (; i < citySlotCount; i++)
        {
            if (m_datas != null)
            {
                Proto_ItemData itemData = GetItemDataByIndex(startIndex + i);
                Com_Item coinPusherCityBonusItem = scriptItem.m_elemItemList[i];
                coinPusherCityBonusItem.collector.gameObject.SetActive(true);

                if (itemData == null)
                {
                    coinPusherCityBonusItem.collector.gameObject.SetActive(false);
                }
                else
                {
                    coinPusherCityBonusItem.SetData(itemData, true, true, true, false);
                    coinPusherCityBonusItem.collector.gameObject.SetActive(true);
                    // The lambda captures this slot's itemData, so each rebind swaps in a new
                    // handler through SetSlotClick.
                    SetSlotClick(coinPusherCityBonusItem, () =>
                    {
                        if (m_SelectItem != null)
                            m_SelectItem.SetActive(false);
                        Manager<ItemManager>.Instance.ShowItemTemplate(itemData.Id, new UnityEngine.Vector2(50, 0),
                            new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), OnShowItemHideCallback);
                        // The selection mark moves to the tapped slot after the previous mark is
                        // hidden.
                        m_SelectItem = coinPusherCityBonusItem.m_Obj_Select;
                        m_SelectItem.SetActive(true);
                    });
                }
            }
            else if (m_awardDatas != null)
            {
                cfg.Award_s itemData = GetAwardDataByIndex(startIndex + i);
                Com_Item coinPusherCityBonusItem = scriptItem.m_elemItemList[i];
                coinPusherCityBonusItem.collector.gameObject.SetActive(true);

                if (itemData == null)
                {
                    coinPusherCityBonusItem.collector.gameObject.SetActive(false);
                }
                else
                {
                    coinPusherCityBonusItem.SetDataById(itemData.Id, itemData.Count, false);
                    coinPusherCityBonusItem.m_Txt_Name.gameObject.SetActive(true);
                    // The name shown comes from the ItemManager entry for the award Id.
                    coinPusherCityBonusItem.m_Txt_Name.text = Manager<ItemManager>.Instance.ItemDic[itemData.Id].Secretname;
                    coinPusherCityBonusItem.collector.gameObject.SetActive(true);
                    SetSlotClick(coinPusherCityBonusItem, () =>
                    {
                        if (m_SelectItem != null)
                            m_SelectItem.SetActive(false);
                        Manager<ItemManager>.Instance.ShowItemTemplate(itemData.Id, new UnityEngine.Vector2(50, 0),
                            new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), new UnityEngine.Vector2(0.5f, 0.5f), OnShowItemHideCallback);
                        m_SelectItem = coinPusherCityBonusItem.m_Obj_Select;
                        m_SelectItem.SetActive(true);
                    });
                }
            }
        }

        if (i < citySlotCount)
        {
            for (; i < citySlotCount; i++)
            {
                scriptItem.m_elemItemList[i].SetEmpty();
            }
        }

        return item;
    }

    /// <summary>
    /// Removing the stored handler first keeps one handler per slot, however often the page is
    /// rebound.
    /// </summary>
    private void SetSlotClick(Com_Item slot, UnityEngine.Events.UnityAction action)
    {
        UnityEngine.Events.UnityAction prev;
        if (m_slotClickActions.TryGetValue(slot, out prev))
            slot.m_Button.onClick.RemoveListener(prev);
        slot.m_Button.onClick.AddListener(action);
        m_slotClickActions[slot] = action;
    }

    /// <summary>
    /// Passed to ShowItemTemplate; hides and forgets the selection mark.
    /// </summary>
    private void OnShowItemHideCallback()
    {
        if (m_SelectItem != null)
            m_SelectItem.SetActive(false);
        m_SelectItem = null;
    }

    public Proto_ItemData GetItemDataByIndex(int index)
    {
        if (index < 0 || index >= m_datas.Count)
        {
            return null;
        }
        return m_datas[index].Item;
    }

    public cfg.Award_s GetAwardDataByIndex(int index)
    {
        if (index < 0 || index >= m_awardDatas.Count)
        {
            return null;
        }
        return m_awardDatas[index];
    }

    /// <summary>
    /// Rounds up to whole pages, and caps the count at mMaxPageCount when the full pages alone
    /// exceed it. With 4 per page, 13 items give 3 full pages plus a remainder, so 4 pages. 44
    /// items give 11 full pages, capped to 10.
    /// </summary>
    void UpdatePageCount(int itemCount)
    {
        int tmpCount = itemCount / mCountEachPage;
        if (tmpCount > mMaxPageCount)
        {
            tmpCount = mMaxPageCount;
        }
        else
        {
            if (itemCount % mCountEachPage > 0)
            {
                tmpCount++;
            }
        }
        mPageCount = tmpCount;
    }

    private string GetJackpotLevelIconPath(JackpotLevel rType)
    {
        string path = "";
        switch (rType)
        {
            case JackpotLevel.C:
                path = "Assets/Res/Art/UI/AtlasTex/ActivityWelfare/img_dengjic.png";
                break;
            case JackpotLevel.B:
                path = "Assets/Res/Art/UI/AtlasTex/ActivityWelfare/img_dengjib.png";
                break;
            case JackpotLevel.A:
                path = "Assets/Res/Art/UI/AtlasTex/ActivityWelfare/img_dengjia.png";
                break;
            case JackpotLevel.S:
                path = "Assets/Res/Art/UI/AtlasTex/ActivityWelfare/img_dengjis.png";
                break;
        }
        return path;
    }

    private string GetJackpotLevelIconPathT(JackpotLevel rType)
    {
        string path = "";
        switch (rType)
        {
            case JackpotLevel.C:
                path = "Assets/Res/Art/UI/AtlasTex/MagicalRuins/img_dengjis04.png";
                break;
            case JackpotLevel.B:
                path = "Assets/Res/Art/UI/AtlasTex/MagicalRuins/img_dengjis03.png";
                break;
            case JackpotLevel.A:
                path = "Assets/Res/Art/UI/AtlasTex/MagicalRuins/img_dengjis02.png";
                break;
            case JackpotLevel.S:
                path = "Assets/Res/Art/UI/AtlasTex/MagicalRuins/img_dengjis01.png";
                break;
        }
        return path;
    }

    void OnBeginDrag()
    {

    }

    void OnDraging()
    {
    }

    void OnEndDrag()
    {
        // The sign of the horizontal velocity gives the drag direction; its magnitude decides
        // whether to settle on the nearest page or step one page.
        float snapMoveSpeed = m_loopListView2.ScrollRect.velocity.x;
        int index = m_loopListView2.CurSnapNearestItemIndex;
        LoopListViewItem2 item = m_loopListView2.GetShownItemByItemIndex(index);
        if (item == null)
        {
            m_loopListView2.ClearSnapData();
            return;
        }
        float absSpeed = UnityEngine.Mathf.Abs(snapMoveSpeed);
        // Slow releases, under 50, settle on the nearest page.
        if (absSpeed < 50)
        {
            m_loopListView2.SetSnapTargetItemIndex(index);
            return;
        }
        // Reads the nearest page's left-top corner in viewport space. With positive speed the
        // target is that page or the one before it; with negative speed, that page or the one
        // after. When the corner sits exactly at 0, it always steps one page in the speed's
        // direction.
        UnityEngine.Vector3 pos = m_loopListView2.GetItemCornerPosInViewPort(item, ItemCornerEnum.LeftTop);
        if (pos.x > 0)
        {
            if (snapMoveSpeed > 0)
            {
                m_loopListView2.SetSnapTargetItemIndex(index - 1);
            }
            else
            {
                m_loopListView2.SetSnapTargetItemIndex(index);
            }
        }
        else if (pos.x < 0)
        {
            if (snapMoveSpeed > 0)
            {
                m_loopListView2.SetSnapTargetItemIndex(index);
            }
            else
            {
                m_loopListView2.SetSnapTargetItemIndex(index + 1);
            }
        }
        else
        {
            if (snapMoveSpeed > 0)
            {
                m_loopListView2.SetSnapTargetItemIndex(index - 1);
            }
            else
            {
                m_loopListView2.SetSnapTargetItemIndex(index + 1);
            }
        }
    }

    /// <summary>
    /// 点的颜色改变
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="item"></param>
    void OnSnapNearestChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // Runs whenever the nearest snapped page changes, keeping the lit dot in step.
        UpdateAllDots();
    }

    void InitAllDots()
    {
        // Hides the template dot, destroys every existing dot and creates mPageCount new ones, so
        // dot i always matches page i.
        m_Img_DotBoder.gameObject.SetActive(false);
        RemoveDots(m_dotBoders.Count);
        CreateDots(mPageCount);
    }

    void CreateDots(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            CreateOneDot(m_Tran_DotGroup, m_Img_DotBoder.rectTransform);
        }
    }

    void CreateOneDot(UnityEngine.RectTransform rectParent, UnityEngine.RectTransform rectTemplate)
    {
        // Captured before Add, so this dot's click handler snaps to the dot's own position in the
        // list.
        int dotIndex = m_dotBoders.Count;
        UnityEngine.GameObject go = UnityEngine.Object.Instantiate(rectTemplate.gameObject, rectParent);
        go.gameObject.SetActive(true);
        UnityEngine.RectTransform rt = go.GetComponent<UnityEngine.RectTransform>();
        rt.localScale = UnityEngine.Vector3.one;
        rt.localEulerAngles = UnityEngine.Vector3.zero;
        rt.anchoredPosition3D = UnityEngine.Vector3.zero;
        // Keeps sibling order the same as list order.
        rt.SetAsLastSibling();
        m_dotBoders.Add(go);

        ClickEventListener listener = ClickEventListener.Get(go);
        listener.SetClickEventHandler((tmpObj) =>
        {
            OnDotClicked(dotIndex);
        });
    }

    void OnDotClicked(int index)
    {
        int itemIndex = m_loopListView2.CurSnapNearestItemIndex;
        if (itemIndex < 0 || itemIndex >= mPageCount)
            return;

        // Clicking the dot of the current page does nothing.
        if (index == itemIndex)
        {
            return;
        }
        m_loopListView2.SetSnapTargetItemIndex(index);
    }

    void UpdateAllDots()
    {
        int selectedIndex = m_loopListView2.CurSnapNearestItemIndex;
        if (selectedIndex < 0 || selectedIndex >= mPageCount)
            return;

        int dotCount = m_dotBoders.Count;
        // Guards against a page index that has no dot yet.
        if (selectedIndex >= dotCount)
            return;

        RefreshAllDots(selectedIndex);
    }

    void RefreshAllDots(int selectedIndex)
    {
        for (int i = 0; i < m_dotBoders.Count; ++i)
        {
            // Each dot object needs a child named Dot; only the selected page's child is shown.
            UnityEngine.GameObject go = m_dotBoders[i].transform.Find("Dot").gameObject;
            if (i == selectedIndex)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds or removes dots at the end until their count equals mPageCount, then relights from the
    /// current snap index. Does nothing when the counts already match.
    /// </summary>
    void ResetDots()
    {
        if (mPageCount == m_dotBoders.Count)
        {
            return;
        }
        if (mPageCount > m_dotBoders.Count)
        {
            int appendCount = mPageCount - m_dotBoders.Count;
            AppendDots(appendCount);
        }
        else
        {
            int removeCount = m_dotBoders.Count - mPageCount;
            RemoveDots(removeCount);
        }
        int selectedIndex = m_loopListView2.CurSnapNearestItemIndex;
        RefreshAllDots(selectedIndex);
    }

    void AppendDots(int count)
    {
        CreateDots(count);
    }

    void RemoveDots(int count)
    {
        // Removes from the end, so the remaining dots keep their indices and captured click
        // targets.
        while (count > 0)
        {
            int index = m_dotBoders.Count - 1;
            UnityEngine.GameObject go = m_dotBoders[index];
            m_dotBoders.RemoveAt(index);
            UnityEngine.Object.Destroy(go);
            --count;
        }
    }
}
