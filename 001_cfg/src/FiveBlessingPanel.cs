/*
 * Drives a spinning-wheel prize panel for a festival activity. The prefab's references are bound
 * by index in InitGeneralObjects and released in ClearGeneralObjects. Once the panel shows,
 * choosing a server in Com_Mulit either draws the data passed to Open or asks ActivityManager for
 * fresh data. Replies come back through OnEventCallback: info replies refresh the ten slots and
 * the countdown, and a draw reply spins the wheel and then lists the rewards. The m_isStart flag
 * lets only one draw request be outstanding, and the wish list lets the player pick a target
 * reward and submit it by its one-based position.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix_LT.UI;
using Proto;
using UnityEngine;
using UnityEngine.UI;

public class FiveBlessingPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/fiveblessingpanel.prefab";
    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // Binds only when the object carries a ReferenceCollector; otherwise every reference field
        // keeps its previous value.
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector!=null)
        {
            this.InitGeneralObjects(collector);
        }
    }
    public ReferenceCollector collector;
    /// <summary>活动背景</summary>
    public Button m_Btn_Background;
    /// <summary>活动主题：TxT</summary>
    public TMPro.TextMeshProUGUI m_Txt_Title;
    /// <summary>关闭按钮</summary>
    public CustomButton m_Btn_Close;
    /// <summary>页签按钮列表:预制体</summary>
    public GameObject m_Obj_TabList;
    /// <summary>参与的子服</summary>
    public CustomToggle m_Tog_Tab_1;
    /// <summary>参与的子服</summary>
    public CustomToggle m_Tog_Tab_2;
    /// <summary>参与的子服</summary>
    public CustomToggle m_Tog_Tab_3;
    /// <summary>参与的子服</summary>
    public CustomToggle m_Tog_Tab_4;
    /// <summary>参与的子服</summary>
    public CustomToggle m_Tog_Tab_5;
    /// <summary>多子服组件：预制体</summary>
    public Com_Mulit m_Com_Mulit;
    /// <summary>开抽之前界面</summary>
    public GameObject m_Obj_Default;
    /// <summary>活动时间：TxT</summary>
    public TMPro.TextMeshProUGUI m_Txt_Time;
    /// <summary>活动奖励：按钮</summary>
    public CustomButton m_Btn_Detail;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item1;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item2;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item3;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item4;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item5;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item6;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item7;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item8;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_Item9;
    /// <summary>物品组件:预制体</summary>
    public Com_Item m_Com_ItemWish;
    /// <summary>转盘奖励旋转</summary>
    public GameObject m_Obj_Rotation;
    /// <summary>中间指针图标</summary>
    public Image m_Img_Pointer;
    /// <summary>抽奖按钮</summary>
    public CustomButton m_Btn_FiveBlessing;
    /// <summary>心愿入口按钮</summary>
    public CustomButton m_Btn_WishList;
    /// <summary>心愿列表</summary>
    public GameObject m_Obj_WishList;
    /// <summary>关闭按钮：按钮</summary>
    public CustomButton m_Btn_WishListClose;
    /// <summary>奖励道具：LoopGridScroll滑动区</summary>
    public LoopGridScroll m_GRoll_WishItemScrollView;
    /// <summary>心愿物品:预制体</summary>
    public Com_Item m_Com_WishItem;
    /// <summary>提交更换按钮</summary>
    public CustomButton m_Btn_WishSubmit;
    /// <summary>滑动区主题：TxT</summary>
    public TMPro.TextMeshProUGUI m_Txt_WishListTitle;
    /// <summary>抽奖日志</summary>
    public GameObject m_Obj_DrawList;
    /// <summary>关闭按钮：按钮</summary>
    public Button m_Btn_DrawListClose;
    /// <summary>内容管理列表：ScrollRect</summary>
    public ScrollRect m_Rollv_DrawListScrollView;
    /// <summary>抽奖物品:预制体</summary>
    public Com_Item m_Com_DrawListItem;
    /// <summary>活动详情页面:预制体</summary>
    public Com_ActivityTips m_Com_ActivityTips;
    /// <summary>货币组件:预制体</summary>
    public Com_Currency m_Currency;
    /// <summary>
    /// Undoes InitGeneralObjects. Each nested component wrapper is cleared before its field is
    /// nulled, so this must run while those wrappers are still set, after a successful bind.
    /// </summary>
    public void ClearGeneralObjects() 
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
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
        m_Txt_Time = null;
        m_Btn_Detail = null;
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
        m_Com_Item9.ClearGeneralObjects();
        m_Com_Item9 = null;
        m_Com_ItemWish.ClearGeneralObjects();
        m_Com_ItemWish = null;
        m_Obj_Rotation = null;
        m_Img_Pointer = null;
        m_Btn_FiveBlessing = null;
        m_Btn_WishList = null;
        m_Obj_WishList = null;
        m_Btn_WishListClose = null;
        m_GRoll_WishItemScrollView = null;
        m_Com_WishItem.ClearGeneralObjects();
        m_Com_WishItem = null;
        m_Btn_WishSubmit = null;
        m_Txt_WishListTitle = null;
        m_Obj_DrawList = null;
        m_Btn_DrawListClose = null;
        m_Rollv_DrawListScrollView = null;
        m_Com_DrawListItem.ClearGeneralObjects();
        m_Com_DrawListItem = null;
        m_Com_ActivityTips.ClearGeneralObjects();
        m_Com_ActivityTips = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }
    
    
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap is read by fixed position, so slots 0 to 38 must stay in the same order as
        // the prefab's collector; inserting a reference there shifts every later field to the
        // wrong object.
        Object[] objects = collector.ReferenceMap;
        this.m_Btn_Background = objects[0] as Button;
        this.m_Txt_Title = objects[1] as TMPro.TextMeshProUGUI;
        this.m_Btn_Close = objects[2] as CustomButton;
        this.m_Obj_TabList = objects[3] as GameObject;
        this.m_Tog_Tab_1 = objects[4] as CustomToggle;
        this.m_Tog_Tab_2 = objects[5] as CustomToggle;
        this.m_Tog_Tab_3 = objects[6] as CustomToggle;
        this.m_Tog_Tab_4 = objects[7] as CustomToggle;
        this.m_Tog_Tab_5 = objects[8] as CustomToggle;
        // Composite parts are not stored as raw objects: a fresh wrapper is built and bound to the
        // ExportUI held in that slot.
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(objects[9] as ExportUI);
        this.m_Obj_Default = objects[10] as GameObject;
        this.m_Txt_Time = objects[11] as TMPro.TextMeshProUGUI;
        this.m_Btn_Detail = objects[12] as CustomButton;
        this.m_Com_Item1 = new Com_Item();
        this.m_Com_Item1.InitGeneralObjects(objects[13] as ExportUI);
        this.m_Com_Item2 = new Com_Item();
        this.m_Com_Item2.InitGeneralObjects(objects[14] as ExportUI);
        this.m_Com_Item3 = new Com_Item();
        this.m_Com_Item3.InitGeneralObjects(objects[15] as ExportUI);
        this.m_Com_Item4 = new Com_Item();
        this.m_Com_Item4.InitGeneralObjects(objects[16] as ExportUI);
        this.m_Com_Item5 = new Com_Item();
        this.m_Com_Item5.InitGeneralObjects(objects[17] as ExportUI);
        this.m_Com_Item6 = new Com_Item();
        this.m_Com_Item6.InitGeneralObjects(objects[18] as ExportUI);
        this.m_Com_Item7 = new Com_Item();
        this.m_Com_Item7.InitGeneralObjects(objects[19] as ExportUI);
        this.m_Com_Item8 = new Com_Item();
        this.m_Com_Item8.InitGeneralObjects(objects[20] as ExportUI);
        this.m_Com_Item9 = new Com_Item();
        this.m_Com_Item9.InitGeneralObjects(objects[21] as ExportUI);
        this.m_Com_ItemWish = new Com_Item();
        this.m_Com_ItemWish.InitGeneralObjects(objects[22] as ExportUI);
        this.m_Obj_Rotation = objects[23] as GameObject;
        this.m_Img_Pointer = objects[24] as Image;
        this.m_Btn_FiveBlessing = objects[25] as CustomButton;
        this.m_Btn_WishList = objects[26] as CustomButton;
        this.m_Obj_WishList = objects[27] as GameObject;
        this.m_Btn_WishListClose = objects[28] as CustomButton;
        this.m_GRoll_WishItemScrollView = objects[29] as LoopGridScroll;
        this.m_Com_WishItem = new Com_Item();
        this.m_Com_WishItem.InitGeneralObjects(objects[30] as ExportUI);
        this.m_Btn_WishSubmit = objects[31] as CustomButton;
        this.m_Txt_WishListTitle = objects[32] as TMPro.TextMeshProUGUI;
        this.m_Obj_DrawList = objects[33] as GameObject;
        this.m_Btn_DrawListClose = objects[34] as Button;
        this.m_Rollv_DrawListScrollView = objects[35] as ScrollRect;
        this.m_Com_DrawListItem = new Com_Item();
        this.m_Com_DrawListItem.InitGeneralObjects(objects[36] as ExportUI);
        this.m_Com_ActivityTips = new Com_ActivityTips();
        this.m_Com_ActivityTips.InitGeneralObjects(objects[37] as ExportUI);
        this.m_Currency = new Com_Currency();
        this.m_Currency.InitGeneralObjects(objects[38] as ExportUI);
    }
    
    
    string m_Uid; // 区服Id
    Proto_SC_FiveCharDraw m_data; // 五福数据
    List<Com_Item> m_ItemList; // 转盘物品列表

    Timer m_Time;//倒计时
    float[] m_rotationsStart;// 开始转动角度
    float[] m_rotationsEnd;// 结束转动角度
    DG.Tweening.Tween m_Tween;//动画信息
    List<Com_Item> m_itemDrawList; // 物品列表
    Dictionary<int, Com_Item> m_itemWishDic; // 心愿物品列表
    int m_wishItemId; //选中的奖励
    int m_wishItemCode; //选中的奖励
    bool m_isFirst; //第一次进入判断
    bool m_isStart; //开始抽奖
    // 唯一自定义构造函数，必须调用基类构造函数
    public FiveBlessingPanel() : base(EUILayer.Common, EUIRepelType.City, EUIRepelType.CommonPanel, 0) 
    {
        // Places this panel in its own exclusion group, alongside the layer and repel types passed
        // to the base constructor.
        customRepelGroupId = 511;
    }
    /// <summary>
    /// Stores the initial data before opening; m_isFirst makes the first server selection in
    /// OnChangeUid draw this data instead of sending a request.
    /// </summary>
    public void Open(Proto_SC_FiveCharDraw data) 
    {
        m_data = data;
        m_isFirst = true;
        Open();
    }
    // 加载面板成功回调(加载和面板打开的过程是异步的，加载和打开过程被打断会自动关闭界面)
    protected override void OnShow() 
    {
        m_Txt_Title.text = "新春集五福";
        // Clicking either the backdrop or the close button closes the panel.
        m_Btn_Background.onClick.AddListener(this.Close);
        m_Btn_Close.onClick.AddListener(this.Close);
        m_Com_ActivityTips.m_Txt_Message.text = "新春福运转盘 \r\n（1）抽奖规则 玩家使用 1 张福气符即可参与转盘抽奖。转盘包含多个奖励格，每次抽取会随机获得其中一个奖励，抽中后该奖励从转盘中移除。 \r\n（2）大奖规则 在抽奖过程中，有一定概率直接获得大奖。若获得大奖，转盘上的所有剩余奖励将一次性全部获得。 \r\n（3）抽完所有奖励 如果玩家抽完所有奖励但未获得大奖，则会自动获得心愿宠物作为最终奖励。 \r\n（4）心愿宠物 玩家在活动开始时可选择一只“心愿宠物”作为目标奖励";
        m_Btn_Detail.onClick.AddListener(this.OnClickDetailCallback);
        // Routes every activity event to OnEventCallback for as long as the panel keeps this
        // handle.
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(this.OnEventCallback));
        // The slot order here is the index into LeftPools used by OnRefreshItemList and the index
        // DrawIndex picks in the angle tables. The wish item is slot 9.
        m_ItemList = new List<Com_Item>() {
            m_Com_Item1,
            m_Com_Item2,
            m_Com_Item3,
            m_Com_Item4,
            m_Com_Item5,
            m_Com_Item6,
            m_Com_Item7,
            m_Com_Item8,
            m_Com_Item9,
            m_Com_ItemWish,
        };
        m_itemDrawList = new List<Com_Item>();
        m_itemWishDic = new Dictionary<int, Com_Item>();
        // Per slot index, the pair m_rotationsStart[i] and m_rotationsEnd[i] bounds the final
        // wheel angle chosen for that slot. Both arrays need ten entries, to match m_ItemList.
        m_rotationsStart = new float[10]{-273.7f,31.1f,-17.12f,-68.8f,-121.3f,-172.1f,-222.2f,-276.9f,-66.1f,-118.2f};
        m_rotationsEnd = new float[10]{-276.9f,-17.12f,-66.1f,-118.2f,-172.1f,-222.2f,-273.7f,-327f,-68.8f,-121.3f};
        m_Btn_DrawListClose.onClick.AddListener(this.OnClickDrawListCloseCallback);
        m_Btn_WishList.onClick.AddListener(this.OnClickWishListCallback);
        m_Btn_WishSubmit.onClick.AddListener(this.OnClickWishSubmitCallback);
        m_Btn_FiveBlessing.onClick.AddListener(this.OnClickFiveBlessingCallback);
        m_Btn_WishListClose.onClick.AddListener(this.OnClickWishListCloseCallback);
        // The scroll view calls WishOnCellValid for each visible wish row it fills.
        m_GRoll_WishItemScrollView.OnCellValid = this.WishOnCellValid;
        // The server selector reports its choice through OnChangeUid, which starts the first
        // refresh.
        m_Com_Mulit.Init(OnChangeUid,"",true);
        // The draw button is enabled from the start; OnClickFiveBlessingCallback clears this flag
        // while a request is pending.
        m_isStart = true;
    }
    protected override void OnDestroy()
    {
        m_data = null;// 五福数据
        // Stops the countdown so OnTimeCall no longer writes to a destroyed text.
        m_Time?.Destroy();
        m_Time = null;
        m_rotationsStart = null;
        m_rotationsEnd = null;
        // Kills any spin still running so its OnComplete cannot touch the released arrays and
        // lists.
        m_Tween?.Kill();
        m_Tween = null;
        // Draw-log rows made by OnShowDrawInfos and wish-row wrappers made by WishOnCellValid are
        // owned here and released one by one.
        foreach (var item in m_itemDrawList)
        {
            item.ClearGeneralObjects();
        }
        m_itemDrawList.Clear();
        m_itemDrawList = null;
        foreach (var item in m_itemWishDic)
        {
            item.Value.ClearGeneralObjects();
        }
        m_itemWishDic.Clear();
        m_itemWishDic = null;
    }


    void OnChangeUid(string uid)
    {
        // The currency display follows the same server as the requests.
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);
        // The first call reuses the data from Open. Later calls request an info reply for the new
        // server, which comes back through OnEventCallback and refreshes the UI.
        if (m_isFirst)
        {
            m_isFirst = false;
            OnRefreshUI();
        }
        else
        {
            Manager<ActivityManager>.Instance.SendFiveBlessing("活动信息",m_Uid, 0, "");
        }
    }
    void OnEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        // Only five-blessing events are handled, and the reply is chosen by its Type string. An
        // info reply redraws everything, a draw reply starts the spin, and a failure reply only
        // re-enables the draw button.
        if (rType == ACTIVITY_TYPE_EVENT.FIVE_BLESSING)
        {
            Proto_SC_FiveCharDraw data = (Proto_SC_FiveCharDraw)obj;
            if (data.Type == "活动信息")
            {
                m_data = data;
                OnRefreshUI();
            }
            if (data.Type == "新春福运转盘抽中奖励")
            {
                m_data = data;
                DoRotationTween();
            }
            if (data.Type == "新春福运转盘失败")
            {
                m_isStart = true;
            }
        }
    }
    void OnRefreshUI()
    {
        // Gives the remaining seconds. For example, 90061 seconds becomes a TimeSpan of 1 day, 1
        // hour and 1 minute, shown as 01, 01 and 01 by the D2 formats.
        int time = m_data.EndTime - TimeManager.GetServerTime();
        System.TimeSpan ts = System.TimeSpan.FromSeconds(time);
        this.m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>",ts.Days,ts.Hours,ts.Minutes);
        // The timer is created once and reused: later refreshes only reset its loop count to the
        // new remaining time before restarting it.
        if (m_Time == null)
        {
            m_Time = Timer.Create(OnTimeCall,1, time,false,1);
        }
        else
        {
            m_Time.SetLoop(time);
        }
        m_Time.ReStart();
        // LeftPools is copied into a new list, and the button closures in OnRefreshItemList keep
        // that copy.
        OnRefreshItemList(new List<Proto_AwardData>(m_data.LeftPools));
    }
    //倒计时回调
    void OnTimeCall()
    {
        // Shows the timer's CurLoopTimes as the remaining seconds, in the same format as
        // OnRefreshUI.
        System.TimeSpan ts = System.TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        this.m_Txt_Time.text = string.Format("活动剩余时间：<color=#DDDF06>{0:D2}天{1:D2}时{2:D2}分</color>",ts.Days,ts.Hours,ts.Minutes);
    }
    void OnRefreshItemList(List<Proto_AwardData> datas)
    {
        // Slot i takes entry i, so LeftPools must hold at least as many entries as m_ItemList has
        // slots (ten).
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Copies the loop index so each click closure keeps its own slot rather than the final
            // value of i.
            int index = i;
            m_ItemList[i].SetData(datas[i].Item,datas[i].Count,false,true);
            m_ItemList[i].m_Button.onClick.AddListener(()=> {
                Manager<ItemManager>.Instance.ShowItemTemplate(datas[index].Item.Id, new Vector2(-180.0f,0), new Vector2(0.5f,0.5f), 
                    new Vector2(0.5f,0.5f), new Vector2(0.5f,0.5f));
            });
        }
    }

    //转动动画
    void DoRotationTween()
    {
        float rotate_start = 0;
        float rotate_end = 0;
        // A DrawIndex outside the ten angle entries skips the spin entirely, so OnShowDrawInfos
        // and OnRefreshUI are not run for that reply.
        if (m_data.DrawIndex >= m_rotationsStart.Length)
        {
            return;
        }

        rotate_start = m_rotationsStart[m_data.DrawIndex];
        rotate_end = m_rotationsEnd[m_data.DrawIndex];
        // Picks a random final angle inside the slot's range, so repeated wins on one slot stop at
        // slightly different spots.
        float cullRotation = Random.Range(rotate_start,rotate_end);
        // Adds ten full turns backwards. For example, a chosen angle of 10 gives a target of
        // -3590, and since that is 10 minus 3600 it ends at the same place as 10.
        float value = -360f*10+cullRotation;
        // Pauses any earlier spin so two tweens do not drive the same transform.
        if (m_Tween != null)
        {
            m_Tween.Pause();
        }

        // FastBeyond360 makes the tween turn through all ten turns instead of taking the shortest
        // path. The spin lasts two seconds and eases in and out.
        m_Tween = m_Obj_Rotation.transform.DOLocalRotate(new Vector3(0,0,value),2f,RotateMode.FastBeyond360).SetEase(Ease.InOutQuad).OnComplete(()=>
        {
            // Sets the angle exactly to the chosen value, the same orientation as the tween
            // target, so the wheel keeps a small angle for the next spin. It then shows the reward
            // log and reloads the slots from the draw reply.
            m_Obj_Rotation.transform.localEulerAngles = new Vector3(0, 0, cullRotation);
            OnShowDrawInfos();
            OnRefreshUI();
        }).Play();
    }
    //展示奖励信息
    void OnShowDrawInfos()
    {
        // Rows are pooled: all are hidden, the first ones are reused by position, and clones of
        // the template are added under the scroll content only when there are more rewards. For
        // example, 3 pooled rows and 5 rewards reuse 3 rows and create 2.
        List<Proto_AwardData> datas = new List<Proto_AwardData>(m_data.DrawInfos);
        m_Obj_DrawList.SetActive(true);
        foreach (var item in m_itemDrawList)
        {
            item.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < datas.Count; i++)
        {
            var data = datas[i];
            Com_Item comitem = null;
            if (m_itemDrawList.Count > i)
            {
                comitem = m_itemDrawList[i];
            }
            else
            {
                comitem = new Com_Item();
                GameObject obj = GameObject.Instantiate(m_Com_DrawListItem.collector.gameObject, m_Rollv_DrawListScrollView.content);
                comitem.InitGeneralObjects(obj);
                m_itemDrawList.Add(comitem);
            }
            comitem.collector.gameObject.SetActive(true);
            comitem.SetData(data.Item,data.Count,true,true);
        }
        // Re-enables drawing only after the spin has finished and the rewards are shown.
        m_isStart = true;
    }
    //刷新心愿单
    void RefreshWishList()
    {
        // Loads one row per wish entry; the scroll view fills them through WishOnCellValid.
        m_GRoll_WishItemScrollView.Load(m_data.WishLists.Count,0);
        //选中心愿物品
        if (m_itemWishDic.ContainsKey(m_wishItemCode))
        {
            m_itemWishDic[m_wishItemCode].collector.gameObject.GetComponent<CustomToggle>().IsOn = true;
        }
        else
        {
            foreach (var item in m_itemWishDic)
            {
                item.Value.collector.gameObject.GetComponent<CustomToggle>().IsOn = true;
                break;
            }
        }
    }
    //心愿列表初始化
    void WishOnCellValid(int rIndex,GameObject rObj)
    {
        Proto_AwardData data = m_data.WishLists[rIndex];
        int index = rIndex;
        // Wrappers are keyed by the row GameObject's hash code, so a pooled row is wrapped once
        // and reused as it is scrolled onto other entries.
        int code = rObj.GetHashCode();
        Com_Item item = null;

        if (m_itemWishDic.ContainsKey(code))
        {
            item = m_itemWishDic[code];
        }
        else
        {
            item = new Com_Item();
            item.InitGeneralObjects(rObj);
            m_itemWishDic.Add(code,item);
        }
        item.SetData(data.Item,data.Count,false,true);
        CustomToggle tog = item.collector.gameObject.GetComponent<CustomToggle>();
        // Rows are reused for different entries, so old listeners are removed to stop a row from
        // reporting an earlier entry's index.
        tog.onValueChanged.RemoveAllListeners();
        tog.onValueChanged.AddListener(ison =>
        {
            if (ison)
            {
                // The id sent to the server is one-based: the first wish entry gives 1.
                // m_wishItemId stays 0 until a toggle turns on.
                m_wishItemId = index + 1;
                m_wishItemCode = code;
            }
        });
        item.m_Btn_Detial.onClick.RemoveAllListeners();
        item.m_Btn_Detial.onClick.AddListener(()=> {
            Manager<ItemManager>.Instance.ShowItemTemplate(data.Item.Id, new Vector2(-180.0f,0), new Vector2(0.5f,0.5f), 
                new Vector2(0.5f,0.5f), new Vector2(0.5f,0.5f));
        });
    }
    void OnClickDrawListCloseCallback()
    {
        m_Obj_DrawList.SetActive(false);
    }
    void OnClickWishListCallback()
    {
        m_Obj_WishList.SetActive(true);
        RefreshWishList();
    }
    void OnClickWishSubmitCallback()
    {
        // Sends the selected wish position for the current server, then hides the list without
        // waiting for a reply.
        Manager<ActivityManager>.Instance.SendFiveBlessing("更换心愿",m_Uid, m_wishItemId, "");
        m_Obj_WishList.SetActive(false);
    }
    void OnClickDetailCallback()
    {
        m_Com_ActivityTips.collector.gameObject.SetActive(true);
    }
    void OnClickFiveBlessingCallback()
    {
        // Sends at most one draw request at a time. The flag is set back by a failure reply in
        // OnEventCallback or by OnShowDrawInfos after the spin, and further clicks do nothing
        // until then.
        if (m_isStart)
        {
            Manager<ActivityManager>.Instance.SendFiveBlessing("抽奖1次",m_Uid, 0, "");
            m_isStart = false;
        }
    }
    void OnClickWishListCloseCallback()
    {
        m_Obj_WishList.SetActive(false);
    }
}
