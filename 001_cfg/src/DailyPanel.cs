/*
 * Shows the daily-activity panel: seven week tabs and a recycled list of activities. Open stores
 * the server's Proto_SC_DailyExpand. OnShow wires the tabs, close button and list, then renders
 * that payload through RefreshUi; later payloads arrive as ActivityManager events. A week-list
 * payload selects the recommended tab, whose handler requests that week's activities. The
 * activity-list payload fills m_dailys, which OnItemByIndex reads to build each row.
 */
using Proto;
using System;
using System.Collections.Generic;
using cfg.Item;
using Google.Protobuf.Collections;
using Hotfix.Core;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyPanel : UIPanel, IUIGeneral
{
    public string GetResPath() => RESPATH;
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public Com_PageToggle m_1;
    public Com_PageToggle m_2;
    public Com_PageToggle m_3;
    public Com_PageToggle m_4;
    public Com_PageToggle m_5;
    public Com_PageToggle m_6;
    public Com_PageToggle m_7;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public Com_Currency m_Currency;
    
    /// <summary>
    /// Set only by RefreshUi; each stays null until its matching payload type arrives, and the tab
    /// handlers and item builder check for that.
    /// </summary>
    RepeatedField<Proto_DailyData> m_dailys;
    RepeatedField<Proto_WeekData> m_weeks;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null) {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_1 = new Com_PageToggle();
        m_1.InitGeneralObjects(objs[2] as ExportUI);
        m_2 = new Com_PageToggle();
        m_2.InitGeneralObjects(objs[3] as ExportUI);
        m_3 = new Com_PageToggle();
        m_3.InitGeneralObjects(objs[4] as ExportUI);
        m_4 = new Com_PageToggle();
        m_4.InitGeneralObjects(objs[5] as ExportUI);
        m_5 = new Com_PageToggle();
        m_5.InitGeneralObjects(objs[6] as ExportUI);
        m_6 = new Com_PageToggle();
        m_6.InitGeneralObjects(objs[7] as ExportUI);
        m_7 = new Com_PageToggle();
        m_7.InitGeneralObjects(objs[8] as ExportUI);
        m_Btn_Close = objs[9] as CustomButton;
        m_Obj_TabList = objs[10] as GameObject;
        m_Tog_Tab_1 = objs[11] as CustomToggle;
        m_Tog_Tab_2 = objs[12] as CustomToggle;
        m_Tog_Tab_3 = objs[13] as CustomToggle;
        m_Tog_Tab_4 = objs[14] as CustomToggle;
        m_Tog_Tab_5 = objs[15] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[16] as ExportUI);
        m_Obj_Default = objs[17] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[18] as ExportUI);
    }
    public void ClearGeneralObjects()
    { 
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_1.ClearGeneralObjects();
        m_1 = null;
        m_2.ClearGeneralObjects();
        m_2 = null;
        m_3.ClearGeneralObjects();
        m_3 = null;
        m_4.ClearGeneralObjects();
        m_4 = null;
        m_5.ClearGeneralObjects();
        m_5 = null;
        m_6.ClearGeneralObjects();
        m_6 = null;
        m_7.ClearGeneralObjects();
        m_7 = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }

    public DailyPanel() : base(EUILayer.Layer1, EUIRepelType.MainMenu | EUIRepelType.AuctionPanel, EUIRepelType.MainMenu | EUIRepelType.AuctionPanel | EUIRepelType.PersonInfoPanel, 0){}
    private MEventHandle m_EventHandle;
    private Proto_SC_DailyExpand m_dailyExpand;
    #region 公共
    public const string RESPATH = "assets/res/prefabs/ui/panels/dailypanel.prefab";
    
    /// <summary>
    /// Casts the argument, so anything other than a Proto_SC_DailyExpand throws here; OnShow
    /// renders the stored payload first.
    /// </summary>
    public void Open(object _obj){m_dailyExpand = (Proto_SC_DailyExpand)_obj; Open();}
    #endregion

    #region 
    public UnityEngine.UI.Toggle[] leftToggleArr;
    public GameObject listPrefab;
    public LoopStaggeredGridView mLoopListView;
    protected override void OnShow()
    {
        // The handle is kept so OnDestroy can remove exactly this subscription.
        m_EventHandle = Manager<ActivityManager>.Instance.OnEvent.Add(OnEvent);
        // The week tabs are the seven page toggles, the list the view's staggered grid.
        leftToggleArr = new UnityEngine.UI.Toggle[] { m_1.Toggle, m_2.Toggle, m_3.Toggle, m_4.Toggle, m_5.Toggle, m_6.Toggle, m_7.Toggle };
        // Passing true includes inactive children, so the grid is found even while it is hidden.
        mLoopListView = collector.GetComponentInChildren<LoopStaggeredGridView>(true);
        m_Btn_Close.onClick.AddListener(Close);
        // A column-or-row count of 1 with item size 300 and both padding values at 2 lays the grid
        // out as a single line of 300-unit items.
        GridViewLayoutParam data = new GridViewLayoutParam();
        data.mPadding1 = 2.0f;
        data.mPadding2 = 2.0f;
        data.mColumnOrRowCount = 1;
        data.mItemWidthOrHeight = 300;
        mLoopListView.InitListView(100, data,
            OnItemByIndex);

        for (int a = 0; a < leftToggleArr.Length; a++) {
            // Copies the loop variable because closures in a C# for loop share one variable;
            // without the copy, every tab would read m_weeks[7] once the loop ends.
            int index = a;
            leftToggleArr[a].onValueChanged.AddListener((bool ison) => {
                // A request is sent only when a tab turns on and the weeks are already known. Tab
                // i requests m_weeks[i].Id, so m_weeks needs an entry for every tab that can be
                // selected.
                if(ison && m_weeks != null){
                    SendItemData(m_weeks[index].Id);
                }
            });
        }
         
        RefreshUi(m_dailyExpand);
    }
    protected override void OnDestroy()
    {
        Manager<ActivityManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
    }

    private void RefreshUi(Proto_SC_DailyExpand info){
        var type = info.Type;
        switch (type)
        {
            // Stores the weeks and selects tab RecommendId - 1, so RecommendId must be 1 to 7. For
            // RecommendId 3, the toggle m_3 turns on and requests m_weeks[2].Id.
            case "列表信息":
            {
                m_weeks = info.Weeks;
                // Setting isOn to the value it already has raises no onValueChanged, so an
                // already-selected tab is invoked by hand to still send the request.
                if(leftToggleArr[info.RecommendId - 1].isOn){
                    leftToggleArr[info.RecommendId - 1].onValueChanged.Invoke(true);
                }else{
                    leftToggleArr[info.RecommendId - 1].isOn = true;
                }
            }
                break;
            case "活动列表":
            {
                m_dailys = info.Dailys;
                // A null list shows zero rows; otherwise the row count equals the payload's
                // length, so the view asks only for indexes inside it.
                if (info.Dailys == null)
                {
                    mLoopListView.SetListItemCount(0, true);
                }
                else
                {
                    mLoopListView.SetListItemCount(info.Dailys.Count, true);
                }
                
                // Rebuilds the visible rows so reused items show the new data rather than the
                // previous week's.
                mLoopListView.RefreshAllShownItem();
            }
                break;
        }
        
    }
    /// <summary>
    /// Only DAILY_EXPAND events are handled; their payload goes through the same RefreshUi switch
    /// as the opening one, and other event types are ignored.
    /// </summary>
    void OnEvent(ACTIVITY_TYPE_EVENT type, object _obj){
        switch (type)
        {
            case ACTIVITY_TYPE_EVENT.DAILY_EXPAND:
            {
                RefreshUi((Proto_SC_DailyExpand)_obj);
            }
                break;
        }
    }
    LoopStaggeredGridViewItem OnItemByIndex(LoopStaggeredGridView loopView, int index)
    {
        // Returns null without building an item when no list is loaded or the index falls outside
        // 0 to Count - 1.
        if (m_dailys == null) return null;
        if (index < 0) return null;
        if (index >= m_dailys.Count) return null;
        var data = m_dailys[index];
        //get a reusable item from view
        LoopStaggeredGridViewItem item = loopView.NewListViewItem("listPrefab");
        GameObject itemObj = item.gameObject;
        itemObj.SetActive(true);

        // The child paths item/Mask/Icon, name, need, memo and submit must exist in the row
        // prefab; otherwise Find returns null and the following GetComponent call throws.
        Image img = itemObj.transform.Find("item/Mask/Icon").GetComponent<Image>();
        // The icon file name comes from the entry's Grano field, and SetNativeSize resizes the
        // image to match that sprite.
        img.LoadSpriteFromProject("assets/res/art/ui/atlastex/dailyactivities/" + data.Grano + ".png");
        img.SetNativeSize();
        itemObj.transform.Find("name").GetComponent<UnityEngine.UI.Text>().text = data.Name;
        itemObj.transform.Find("need").GetComponent<UnityEngine.UI.Text>().text = data.Condition;
        itemObj.transform.Find("memo").GetComponent<UnityEngine.UI.Text>().text = data.Memo;
        var btn = itemObj.transform.Find("submit").GetComponent<Button>();
        if (data.FoundFlag)
        {
            btn.gameObject.SetActive(true);
            // Rows are reused, so old listeners are removed first; otherwise a click would also
            // run handlers bound to an earlier entry.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                MapPoint npcPoint = new MapPoint((ushort)data.Mapid, (ushort)data.X, (ushort)data.Y);
            });
        }
        else
        {
            btn.gameObject.SetActive(false);
        }

        return item;
    }
    private void SendItemData(int id){
        // Uses the same type string as the activity-list case of RefreshUi, which handles the
        // payload that carries the daily entries.
        Manager<ActivityManager>.Instance.SendDaily("活动列表", id);
    }
    #endregion
}
