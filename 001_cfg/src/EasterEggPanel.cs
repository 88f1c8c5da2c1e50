/*
 * Runs a per-character layer-climbing draw panel. OnShow subscribes to activity events, loads the
 * layer configs, wires the buttons and starts the character selector. The selector reports its
 * choice through OnChangeUid, which fetches that character's state and refreshes the countdown,
 * buttons, coin purchase, layer text, result marker and scroll position. Draw buttons only send
 * requests through SendEasterEgg. New state arrives in OnEventCallback, which either plays a
 * flashing result animation or updates directly. m_Uid and m_easterEggStruct are shared by every
 * handler. The cached row templates and the two timers live until OnDestroy releases them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cfg;
using cfg.Active;

public class EasterEggPanel : UIPanel, IUIGeneral
{    
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/eastereggpanel.prefab";

    public ReferenceCollector collector;

    public UnityEngine.UI.Button m_Btn_Background; // 背景/按钮组件
    public TMPro.TextMeshProUGUI m_Txt_Title; // 标题/文本
    public CustomButton m_Btn_Close; // 按钮
    public UnityEngine.GameObject m_Obj_TabList; // TabList/
    public CustomToggle m_Tog_Tab_1; // 混装1与Tab1/CustomToggle组件
    public CustomToggle m_Tog_Tab_2; // 混装2与Tab2/CustomToggle组件
    public CustomToggle m_Tog_Tab_3; // 混装3与Tab3/CustomToggle组件
    public CustomToggle m_Tog_Tab_4; // 混装4与Tab4/CustomToggle组件
    public CustomToggle m_Tog_Tab_5; // 混装5与Tab5/CustomToggle组件
    public Com_Currency m_Com_Currency; // 右上角通用货币界面
    public Com_Mulit m_Com_Mulit; // 多角色
    public UnityEngine.GameObject m_Obj_Default; // Default
    public TMPro.TextMeshProUGUI m_Txt_Time; // 时间文本/文本
    public LoopGridScroll m_GRoll_EasterEgg; // EnumGroup/Viewport/Content
    public Com_EasterEggTemplate m_Com_EasterEggTemplate; // Com_EasterEggTemplate
    public CustomButton m_Btn_Detail; // 详情与底部按钮/CustomButton组件
    public TMPro.TextMeshProUGUI m_Txt_CurrLayer; // 层数/文本
    public UnityEngine.UI.Image m_Img_Result_2; // 混装1与结果/层-2
    public UnityEngine.UI.Image m_Img_Result_1; // 混装2与结果/层-1
    public UnityEngine.UI.Image m_Img_Result1; // 混装3与结果/层1
    public UnityEngine.UI.Image m_Img_Result2; // 混装4与结果/层2
    public UnityEngine.UI.Image m_Img_Result3; // 混装5与结果/层3
    public CustomButton m_Btn_FreeOpen; // 免费开启
    public CustomButton m_Btn_ProtectOpen; // 保护开启
    public Com_BuyActivityCoin m_Com_BuyActivityCoin; // 右下角购买扭蛋币
    public UnityEngine.UI.Button m_Btn_Exchange; // 兑换商店按钮
    public Com_ActivityTips m_Com_ActivityTips; // 活动提示
    private string m_Uid;
    /// <summary>
    /// Per-layer configs, indexed by layer number: the button costs and the scroll position both
    /// index it with the current layer.
    /// </summary>
    private List<EasterEggLayerConfig> m_layerConfig;
    /// <summary>
    /// Row templates keyed by the hash code of the row GameObject, so recycled scroll rows reuse
    /// their template instead of binding again.
    /// </summary>
    private Dictionary<int, Com_EasterEggTemplate> m_templateList;
    /// <summary>
    /// Current draw state of the selected character, with fields such as init, draw, layer,
    /// retLayer and endTime.
    /// </summary>
    private EasterEggStruct m_easterEggStruct;
    private Timer m_Time;
    private Timer m_DoToweenTime;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        ReferenceCollector temp = collectorObj.GetComponent<ReferenceCollector>();
        if(temp != null) 
        {
            this.InitGeneralObjects(temp);                
        }
    }

    /// <summary>
    /// Indices must match the prefab's reference order. Composite sub-views are created here and
    /// bound from their ExportUI entries, so ClearGeneralObjects can only run after this, because
    /// it calls their Clear methods.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = this.collector.ReferenceMap;
        this.m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        this.m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
        this.m_Btn_Close = objs[2] as CustomButton;
        this.m_Obj_TabList = objs[3] as UnityEngine.GameObject;
        this.m_Tog_Tab_1 = objs[4] as CustomToggle;
        this.m_Tog_Tab_2 = objs[5] as CustomToggle;
        this.m_Tog_Tab_3 = objs[6] as CustomToggle;
        this.m_Tog_Tab_4 = objs[7] as CustomToggle;
        this.m_Tog_Tab_5 = objs[8] as CustomToggle;
        this.m_Com_Currency = new Com_Currency();
        this.m_Com_Currency.InitGeneralObjects(objs[9] as ExportUI);
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(objs[10] as ExportUI);
        this.m_Obj_Default = objs[11] as UnityEngine.GameObject;
        this.m_Txt_Time = objs[12] as TMPro.TextMeshProUGUI;
        this.m_GRoll_EasterEgg = objs[13] as LoopGridScroll;
        this.m_Com_EasterEggTemplate = new Com_EasterEggTemplate();
        this.m_Com_EasterEggTemplate.InitGeneralObjects(objs[14] as ExportUI);
        this.m_Btn_Detail = objs[15] as CustomButton;
        this.m_Txt_CurrLayer = objs[16] as TMPro.TextMeshProUGUI;
        this.m_Img_Result_2 = objs[17] as UnityEngine.UI.Image;
        this.m_Img_Result_1 = objs[18] as UnityEngine.UI.Image;
        this.m_Img_Result1 = objs[19] as UnityEngine.UI.Image;
        this.m_Img_Result2 = objs[20] as UnityEngine.UI.Image;
        this.m_Img_Result3 = objs[21] as UnityEngine.UI.Image;
        this.m_Btn_FreeOpen = objs[22] as CustomButton;
        this.m_Btn_ProtectOpen = objs[23] as CustomButton;
        this.m_Com_BuyActivityCoin = new Com_BuyActivityCoin();
        this.m_Com_BuyActivityCoin.InitGeneralObjects(objs[24] as ExportUI);
        this.m_Btn_Exchange = objs[25] as UnityEngine.UI.Button;
        this.m_Com_ActivityTips = new Com_ActivityTips();
        this.m_Com_ActivityTips.InitGeneralObjects(objs[26] as ExportUI);
    }
    
    public void ClearGeneralObjects()
    {        
        this.collector = null;        
        this.m_Btn_Background = null;
        this.m_Txt_Title = null;
        this.m_Btn_Close = null;
        this.m_Obj_TabList = null;
        this.m_Tog_Tab_1 = null;
        this.m_Tog_Tab_2 = null;
        this.m_Tog_Tab_3 = null;
        this.m_Tog_Tab_4 = null;
        this.m_Tog_Tab_5 = null;
        this.m_Com_Currency.ClearGeneralObjects();
        this.m_Com_Currency = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
        this.m_Obj_Default = null;
        this.m_Txt_Time = null;
        this.m_GRoll_EasterEgg = null;
        this.m_Com_EasterEggTemplate.ClearGeneralObjects();
        this.m_Com_EasterEggTemplate = null;
        this.m_Btn_Detail = null;
        this.m_Txt_CurrLayer = null;
        this.m_Img_Result_2 = null;
        this.m_Img_Result_1 = null;
        this.m_Img_Result1 = null;
        this.m_Img_Result2 = null;
        this.m_Img_Result3 = null;
        this.m_Btn_FreeOpen = null;
        this.m_Btn_ProtectOpen = null;
        this.m_Com_BuyActivityCoin.ClearGeneralObjects();
        this.m_Com_BuyActivityCoin = null;
        this.m_Btn_Exchange = null;
        this.m_Com_ActivityTips.ClearGeneralObjects();
        this.m_Com_ActivityTips = null;
    } 

    public EasterEggPanel() : 
            base(EUILayer.Other, EUIRepelType.PrePanel, EUIRepelType.NowPanel)
    {
        customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "扭蛋机";
        TrustEventHandle(Manager<ActivityManager>.Instance.OnEvent.Add(OnEventCallback));
        // The dictionary is created before the selector's Init, because OnChangeUid reads its
        // Count.
        m_templateList = new Dictionary<int, Com_EasterEggTemplate>();
        m_layerConfig = Manager<ActivityManager>.Instance.EasterEggLayerInfo;
        // The rules and probability text is fixed here and is not built from m_layerConfig costs.
        m_Com_ActivityTips.m_Txt_Message.text = "首次抽取规则：\r\n" +
            "1、首次抽取 必定升层\r\n" +
            "保护抽取规则\r\n" +
            "1、保护抽取需要消耗一定数量的扭蛋币层数越高消耗越多\r\n" +
            "1层5、2层20、3层100、4层180、5层*280\r\n" +
            "2、保护抽取失败不会降低层数，在同一层级下保护3次必定升层\r\n" +
            "免费抽取规则\r\n" +
            "1、免费抽取如果降层(最低0层)，则降到对应层数，并且结束本轮抽取\r\n" +
            "扭扭券规则\r\n" +
            "1、收集扭扭券可以在扭蛋兑换商店里面兑换物品\r\n"+
            "抽取概率\r\n"+
            "首次抽取：升1层80%，升2层19.5%，升3层0.5%\r\n" +
            "免费抽取：升1层16%，升2层3.9%，升3层0.1%，降1层70%，降2层10%";
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Detail.onClick.AddListener(OnClickDetailCallback);
        m_Btn_Exchange.onClick.AddListener(OnClickExchangeCallback);
        // If OnChangeUid runs while no rows exist yet, it skips scrolling, and OnShow's own
        // ScrollToByLayer call below handles it.
        m_Com_Mulit.Init(OnChangeUid,"",true);
        SetItemLayer();
        ScrollToByLayer();
    }

    /// <summary>
    /// Switching characters reloads all state for that uid. The layer text and result marker are
    /// set directly here, with no animation.
    /// </summary>
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Com_Currency.SetUid(m_Uid);
        m_easterEggStruct = Manager<ActivityManager>.Instance.GetEasterEggByUid(m_Uid);
        RefreshUI();
        m_Txt_CurrLayer.text = m_easterEggStruct.layer.ToString();
        SetLayerResult();
        if(m_templateList.Count >0)
        {
            ScrollToByLayer();
        }
    }

    protected override void OnDestroy()
    {
        if( m_templateList != null)
        {
            foreach(var item in  m_templateList)
            {
                item.Value.ClearGeneralObjects();
            }
            m_templateList.Clear();
            m_templateList = null;
        }
        m_Time?.Destroy();
        m_Time = null;
        m_DoToweenTime?.Destroy();
        m_DoToweenTime = null;
    }

    void RefreshUI()
    {        
        // Remaining seconds until the activity ends. For example, 90061 s shows as 01天01时01分,
        // because seconds are not displayed.
        var time = m_easterEggStruct.endTime - TimeManager.GetServerTime();
        TimeSpan ts = TimeSpan.FromSeconds(time);
        m_Txt_Time.text = $"活动剩余时间：<color=#DDDF06>{ts.Days:D2}天{ts.Hours:D2}时{ts.Minutes:D2}分</color>";
        // The countdown timer is created once and then reloaded with the new remaining time on
        // each refresh, so repeated refreshes never stack timers.
        if(m_Time == null) 
        {
            m_Time = Timer.Create(OnTimeCall, 1, time);
        }
        else
        {
            m_Time.SetLoop(time);
        }
        m_Time.ReStart();
        SetButtonState();
        SetBuyEgg();
    }

    void OnTimeCall()
    {
        // CurLoopTimes is used as the remaining seconds, so the text counts down as the loops run
        // out.
        TimeSpan ts = TimeSpan.FromSeconds(m_Time.CurLoopTimes);
        m_Txt_Time.text = $"活动剩余时间：<color=#DDDF06>{ts.Days:D2}天{ts.Hours:D2}时{ts.Minutes:D2}分</color>";
    }

    void  SetItemLayer()
    {
        // The row count equals the number of layer configs, and each visible row is bound lazily
        // through OnCellValid.
        m_GRoll_EasterEgg.OnCellValid = OnCellValid;
        m_GRoll_EasterEgg.Load(m_layerConfig.Count);
    }

    void OnCellValid(int rIndex, GameObject rObj)
    {
        int iHashCode = rObj.GetHashCode();
        // Rows are listed in reverse layer order. With 6 configs, row 0 shows config 5, so the
        // highest layer sits at the top.
        var index = m_layerConfig.Count - rIndex-1;
        var info = m_layerConfig[index];
        Com_EasterEggTemplate item;
        if (m_templateList.ContainsKey(iHashCode))
        {
            item = m_templateList[iHashCode];
        }
        else
        {
            item = new Com_EasterEggTemplate();
            item.InitGeneralObjects(rObj);
            m_templateList.Add(iHashCode, item);
        }
        // Every bind passes the current state, so a Refresh rebinds the visible rows with the
        // latest layer.
        item.SetData(info, m_easterEggStruct.init,m_easterEggStruct.layer,m_Uid);
    }

    void SetLayerResult()
    {
        // All five markers are hidden first. Any retLayer other than 1, 2, 3, -1 or -2 (for
        // example 0) leaves none shown.
        m_Img_Result1.gameObject.SetActive(false);
        m_Img_Result2.gameObject.SetActive(false);
        m_Img_Result3.gameObject.SetActive(false);
        m_Img_Result_1.gameObject.SetActive(false);
        m_Img_Result_2.gameObject.SetActive(false);
        switch (m_easterEggStruct.retLayer)
        {
            case 1:
                m_Img_Result1.gameObject.SetActive(true);
                break;
            case 2:
                m_Img_Result2.gameObject.SetActive(true);
                break;
            case 3:
                m_Img_Result3.gameObject.SetActive(true);
                break;
            case -1:
                m_Img_Result_1.gameObject.SetActive(true);
                break;
            case -2:
                m_Img_Result_2.gameObject.SetActive(true);
                break;
        }
    }

    void SetLayerResultDoTween()
    {
        // Fifteen ticks at 0.2 s take about 3 s. The timer is reused like the countdown timer.
        if(m_DoToweenTime == null)
        {
            m_DoToweenTime = Timer.Create(OnDoTweenTimeCall, 0.2f, 15);
        }
        else
        {
            m_DoToweenTime.SetLoop(15);
        }
        m_DoToweenTime.ReStart();
    }

    void OnDoTweenTimeCall()
    {
        // The tick where the count reaches 0 is treated as the last one: it shows the real result
        // and only now updates the scroll and layer text, so the new layer appears together with
        // the result.
        if(m_DoToweenTime.CurLoopTimes == 0)
        {
            SetLayerResult();
            ScrollToByLayer();
            m_Txt_CurrLayer.text = m_easterEggStruct.layer.ToString();
        }
        else
        {
            m_Img_Result1.gameObject.SetActive(false);
            m_Img_Result2.gameObject.SetActive(false);
            m_Img_Result3.gameObject.SetActive(false);
            m_Img_Result_1.gameObject.SetActive(false);
            m_Img_Result_2.gameObject.SetActive(false);
            // Intermediate ticks cycle one marker by count mod 5. For example, 14→4 shows +3, 13→3
            // shows +2, 12→2 shows +1, 11→1 shows -2 and 10→0 shows -1.
            var index = m_DoToweenTime.CurLoopTimes % 5;
            switch (index)
            {
                case 0:
                    m_Img_Result_1.gameObject.SetActive(true);
                    break;
                case 1:
                    m_Img_Result_2.gameObject.SetActive(true);
                    break;
                case 2:
                    m_Img_Result1.gameObject.SetActive(true);
                    break;
                case 3:
                    m_Img_Result2.gameObject.SetActive(true);
                    break;
                case 4:
                    m_Img_Result3.gameObject.SetActive(true);
                    break;
            }
        }
        // The same sound plays on every tick, including the final one.
        Singleton<AudioUtil>.Instance.PlaySE(471);
    }

    void ScrollToByLayer()
    {
        // Refresh rebinds the visible rows to the new state before scrolling.
        m_GRoll_EasterEgg.Refresh();
        // This mirrors the reversed row order in OnCellValid. With 6 configs and layer 2, the
        // index is 3. A layer at or beyond the config count gives a negative index, which is
        // clamped to the top row.
        int index = m_layerConfig.Count - m_easterEggStruct.layer - 1;
        if(index<0)
        {
            index = 0;
        } 
        m_GRoll_EasterEgg.ScrollTo(index, 1);
    }

    void SetButtonState()
    {     
        // Two-button mode applies only when the state is both init and draw. The protect price is
        // the first ProtectCost entry of the current layer, or 0 when that list is null.
        if(m_easterEggStruct.init && m_easterEggStruct.draw)
        {
            List<Award_s> costlist = m_layerConfig[m_easterEggStruct.layer].ProtectCost;
            int count = 0;
            if(costlist != null)
            {
                count = costlist[0].Count;
            }
            
            m_Btn_FreeOpen.Title.text = "免费抽取";
            m_Btn_ProtectOpen.Title.text = $"扭蛋币x{count}保护抽取";           
            // Listeners are removed before adding, because this runs on every refresh and would
            // otherwise stack handlers.
            m_Btn_FreeOpen.onClick.RemoveAllListeners();
            m_Btn_FreeOpen.onClick.AddListener(OnClickFreeGetCallback);   
            m_Btn_ProtectOpen.gameObject.SetActive(true);
            m_Btn_ProtectOpen.onClick.RemoveAllListeners();
            m_Btn_ProtectOpen.onClick.AddListener(OnClickProtectGetCallback);   
        }
        else
        {
            // Otherwise a single button shows the base open cost and is routed to
            // OnClickFreeOpenCallback. The protect button is hidden.
            var config = Manager<ConfigManager>.Instance.GetTbEasterEggBaseConfig();
            var cost = config.OpenCost[0];
            m_Btn_FreeOpen.Title.text = $"扭蛋币x{cost.Count}";
            m_Btn_FreeOpen.onClick.RemoveAllListeners();
            m_Btn_FreeOpen.onClick.AddListener(OnClickFreeOpenCallback);
            m_Btn_ProtectOpen.gameObject.SetActive(false);
        }
    }

    void SetBuyEgg()
    {
        var config = Manager<ConfigManager>.Instance.GetTbEasterEggBaseConfig();
        // Sums Pile over held items whose data is present, whose useFlag is 1 and whose Id matches
        // the first EggReward id, giving the coin count shown in the purchase widget.
        var list = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
        int count = 0;
        for(int i=0;i<list.Count; i++)
        {
            if(list[i].data != null)
            {
                if(list[i].useFlag == 1)
                {
                    if(list[i].data.Id == config.EggReward[0].Id)
                    {
                        count += list[i].data.Pile;
                    }
                }
            }
        }
        // The price currency comes from the first EggCost entry's Id, cast to PROTO_CURRENCY.
        m_Com_BuyActivityCoin.SetData(m_Uid, "扭蛋币", config.EggReward[0].Id, count,
            (PROTO_CURRENCY)config.EggCost[0].Id,config.EggCost[0].Count,BuyCoinCallback);
    }

    void BuyCoinCallback(int Count)
    {
        // Only sends the request. The updated coin count arrives later as the 刷新扭蛋币 event, which
        // calls SetBuyEgg.
        Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid,"购买扭蛋币",0,Count);
    }

    void OnClickFreeOpenCallback()
    {
        // Three outcomes: with no init it sends the open request, with init and draw it sends a
        // free draw, and with init but no draw it shows a tip to claim the layer's reward first.
        if(m_easterEggStruct.init)
        {
            if(m_easterEggStruct.draw)
            {
                // 进行免费抽取
                Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid,"免费抽取",0,0);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("请先在对应层数点击物品领奖", false);
            }
        }
        else
        {
            Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid,"开启彩蛋",0,0);
        }
    }

    void OnClickFreeGetCallback()
    {
        Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid,"免费抽取",0,0);
    }

    void OnClickProtectGetCallback()
    {
         Manager<ActivityManager>.Instance.SendEasterEgg(m_Uid,"保护抽取",0,0);
    }

    void OnClickDetailCallback()
    {
        // Only shows the tips view. The handler never hides it.
        m_Com_ActivityTips.collector.gameObject.SetActive(true);
    }

    void OnClickExchangeCallback()
    {
        UIManager.GetUIPanel<StoreExchangePanel>().Open();
    }

    /// <summary>
    /// Only EASTER_EGG events are handled, and obj is cast to Proto_SC_EasterEgg. The response Type
    /// string picks the branch, and other strings are ignored.
    /// </summary>
    void OnEventCallback(ACTIVITY_TYPE_EVENT rType, object obj)
    {
        if(rType == ACTIVITY_TYPE_EVENT.EASTER_EGG)
        {
            Proto_SC_EasterEgg ret =(Proto_SC_EasterEgg)obj;
            if(ret.Type == "数据同步")
            {
                // The state is re-read for the currently selected uid, whatever the event's
                // content.
                m_easterEggStruct = Manager<ActivityManager>.Instance.GetEasterEggByUid(m_Uid);
                if(m_easterEggStruct.init)
                {
                    // When init is true, RefreshUI updates the buttons and time at once, while the
                    // layer text and scroll wait for the animation's final tick.
                    RefreshUI();
                    SetLayerResultDoTween();
                }
                else
                {
                    // Without init there is no animation: the layer text, result marker and scroll
                    // update immediately.
                    RefreshUI();
                    m_Txt_CurrLayer.text = m_easterEggStruct.layer.ToString();
                    SetLayerResult();
                    ScrollToByLayer();
                }
            }
            else if(ret.Type == "刷新扭蛋币")
            {
                SetBuyEgg();
            }
        }
    }
}
