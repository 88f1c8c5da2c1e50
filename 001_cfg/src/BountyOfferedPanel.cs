/*
 * Drives a bounty task panel. The caller passes a server reply to Open, and OnShow wires the
 * buttons and renders that reply. Later replies arrive through the BountyOfferedManager event and
 * are routed by their Type string to rebuild the task list on the left and the progress and reward
 * pages on the right. UI references come from a ReferenceCollector by fixed index, and task rows
 * and reward items are cloned from template components and pooled for reuse. Info requests, reward
 * claims and star refreshes are all Proto_CS_Trust messages carrying the uid chosen in the
 * Com_Mulit selector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;

public class BountyOfferedPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/bountyofferedpanel/bountyofferedpanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public Com_Currency m_Currency;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public GameObject m_Obj_Default;
    public ScrollRect m_URollv_LeftScrollView;
    public Com_SubmitResource m_Com_SubmitResource;
    public GameObject m_Obj_Empty;
    public Com_NameTitle m_Com_NameTitle;
    public TextMeshProUGUI m_Txt_Stat;
    public CustomButton m_Btn_LeftClick;
    public CustomButton m_Btn_RightClick;
    public RectTransform m_Tran_AwardlGroup;
    public Com_Item m_Com_AwardItem;
    public GameObject m_Obj_RewardText;
    public TextMeshProUGUI m_Txt_ScheduleNum;
    public TextMeshProUGUI m_Txt_StarNum;
    public CustomButton m_Btn_SettlemmentReward;
    public CustomButton m_Btn_SelectedBtn;
    public Image m_Img_Selected;
    public Com_Mulit m_Com_Mulit;
    #region IUIGeneral
    public string GetResPath()
    {
        return RESPATH;
    }
    
    /// <summary>
    /// Looks up the ReferenceCollector on the given object; if there is none, nothing is bound and
    /// every field keeps its previous value.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if(collector!=null){
            InitGeneralObjects(collector);
        }
    }
    
    /// <summary>
    /// Binds fields by position in ReferenceMap, so this order must match the collector's list in
    /// the prefab. Entries holding nested exported widgets are wrapped in new component objects
    /// that bind from their own ExportUI. An entry of the wrong type becomes null through the as
    /// casts rather than throwing.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as Button;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[1] as ExportUI);
        m_Txt_Title = objs[2] as TextMeshProUGUI;
        m_Btn_Close = objs[3] as CustomButton;
        m_Obj_TabList = objs[4] as GameObject;
        m_Tog_Tab_1 = objs[5] as CustomToggle;
        m_Tog_Tab_2 = objs[6] as CustomToggle;
        m_Tog_Tab_3 = objs[7] as CustomToggle;
        m_Tog_Tab_4 = objs[8] as CustomToggle;
        m_Tog_Tab_5 = objs[9] as CustomToggle;
        m_Obj_Default = objs[10] as GameObject;
        m_URollv_LeftScrollView = objs[11] as ScrollRect;
        m_Com_SubmitResource = new Com_SubmitResource();
        m_Com_SubmitResource.InitGeneralObjects(objs[12] as ExportUI);
        m_Obj_Empty = objs[13] as GameObject;
        m_Com_NameTitle = new Com_NameTitle();
        m_Com_NameTitle.InitGeneralObjects(objs[14] as ExportUI);
        m_Txt_Stat = objs[15] as TextMeshProUGUI;
        m_Btn_LeftClick = objs[16] as CustomButton;
        m_Btn_RightClick = objs[17] as CustomButton;
        m_Tran_AwardlGroup = objs[18] as RectTransform;
        m_Com_AwardItem = new Com_Item();
        m_Com_AwardItem.InitGeneralObjects(objs[19] as ExportUI);
        m_Obj_RewardText = objs[20] as GameObject;
        m_Txt_ScheduleNum = objs[21] as TextMeshProUGUI;
        m_Txt_StarNum = objs[22] as TextMeshProUGUI;
        m_Btn_SettlemmentReward = objs[23] as CustomButton;
        m_Btn_SelectedBtn = objs[24] as CustomButton;
        m_Img_Selected = objs[25] as Image;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[26] as ExportUI);
    }
    
    /// <summary>
    /// Releases references and lets nested components release theirs; it assumes InitGeneralObjects
    /// ran, since the nested components are dereferenced without null checks.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Obj_Default = null;
        m_URollv_LeftScrollView = null;
        m_Com_SubmitResource.ClearGeneralObjects();
        m_Com_SubmitResource = null;
        m_Obj_Empty = null;
        m_Com_NameTitle.ClearGeneralObjects();
        m_Com_NameTitle = null;
        m_Txt_Stat = null;
        m_Btn_LeftClick = null;
        m_Btn_RightClick = null;
        m_Tran_AwardlGroup = null;
        m_Com_AwardItem.ClearGeneralObjects();
        m_Com_AwardItem = null;
        m_Obj_RewardText = null;
        m_Txt_ScheduleNum = null;
        m_Txt_StarNum = null;
        m_Btn_SettlemmentReward = null;
        m_Btn_SelectedBtn = null;
        m_Img_Selected = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
    }

    #endregion
    /// <summary>
    /// Subscription token from the manager's OnEvent, kept so OnDestroy can remove the same
    /// handler.
    /// </summary>
    private MEventHandle m_EventHandle;
    private RepeatedField<Proto_TrustTask> m_tasksList;
    private RepeatedField<Proto_TrustReward> m_rewardsList;
    /// <summary>
    /// Zero-based index into m_rewardsList of the reward page on show; the claim request sends it
    /// plus one.
    /// </summary>
    private int m_rewardsPage;
    /// <summary>
    /// Pool of cloned task rows, grown on demand and reused across refreshes; m_rewardItemList does
    /// the same for reward items.
    /// </summary>
    private List<Com_SubmitResource> m_submitResources;
    private int m_gold;
    private int m_vip;
    private int m_count;
    private int m_max;
    private List<Com_Item> m_rewardItemList;
    private string m_Uid;
    private Proto_SC_Trust m_Info;
    /// <summary>
    /// True from Open(info) until the end of OnShow, so a uid callback in that span skips the info
    /// request and the passed reply is shown instead.
    /// </summary>
    private bool isOpen;

    public BountyOfferedPanel() : base(EUILayer.Normal, EUIRepelType.RepelLower, EUIRepelType.AntiRepel , 0)
    {
        customRepelGroupId = 511;
    }

    /// <summary>
    /// m_Info and isOpen are set before the base Open so that OnShow renders this reply and
    /// suppresses the uid-triggered request.
    /// </summary>
    public void Open(Proto_SC_Trust info)
    {
        m_Info = info;
        isOpen = true;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "王宫悬赏";
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_EventHandle  = Manager<BountyOfferedManager>.Instance.OnEvent.Add(OnEvent);

        m_submitResources = new List<Com_SubmitResource>();
        m_rewardItemList = new List<Com_Item>();

        // Steps back one reward page and wraps to the last; with three pages, page 0 becomes -1
        // and then 2. The index changes even before any rewards have arrived.
        m_Btn_LeftClick.onClick.AddListener(() => {
            m_rewardsPage--;
            if(m_rewardsList != null){
                if(m_rewardsPage < 0){
                    m_rewardsPage = m_rewardsList.Count - 1;
                }
                RewardRefresh(m_rewardsPage);
            }
        });
        // Steps forward and wraps to the first page; with three pages, page 2 becomes 3, which
        // exceeds Count - 1, so it resets to 0.
        m_Btn_RightClick.onClick.AddListener(() => {
            m_rewardsPage++;
            if(m_rewardsList != null){
                if(m_rewardsPage > m_rewardsList.Count - 1){
                    m_rewardsPage = 0;
                }
                RewardRefresh(m_rewardsPage);
            }
        });
        // Claims the reward of the page on show for the selected uid, converted to one-based, so
        // page 0 is sent as RewardIdx 1.
        m_Btn_SettlemmentReward.onClick.AddListener(() => {
            Proto_CS_Trust info = new Proto_CS_Trust();
            info.Type = "领取奖励";
            info.RewardIdx = m_rewardsPage + 1;
            info.KUid = m_Uid;
            Manager<BountyOfferedManager>.Instance.SendBountyOfferedC2S(info);
        });
        
        m_Com_Mulit.Init(OnChangeUid, "", true);
        // Renders the reply given to Open through the same path as later events, then clears
        // isOpen so later uid changes fetch fresh info.
        OnEvent(OtherFunctionType.BountyOffered,m_Info);
        isOpen = false;
    }

    /// <summary>
    /// Each uid change updates the currency display; outside the opening phase it also requests
    /// that uid's bounty info.
    /// </summary>
    private void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Currency.SetUid(m_Uid);
        if (!isOpen)
        {
            OnPanelRefersh();
        }
    }
    
    /// <summary>
    /// Unsubscribes and clears every pooled clone; the template components bound in
    /// InitGeneralObjects are left to ClearGeneralObjects.
    /// </summary>
    protected override void OnDestroy()
    {
        Manager<BountyOfferedManager>.Instance.OnEvent.Remove(m_EventHandle);
        if(m_submitResources != null){
            foreach (Com_SubmitResource copySubmitRes in m_submitResources)
            {
                copySubmitRes.ClearGeneralObjects();
            }
            m_submitResources.Clear();
            m_submitResources = null;
        }
        if(m_rewardItemList != null){
            foreach (Com_Item copyAward in m_rewardItemList)
            {
                copyAward.ClearGeneralObjects();
            }
            m_rewardItemList.Clear();
            m_rewardItemList = null;
        }

        isOpen = false;
    }

    private void OnEvent(OtherFunctionType type, object _obj)
    {
        // The manager's event carries several function types; only bounty replies are handled
        // here.
        if(type != OtherFunctionType.BountyOffered)
        {
            return;
        }
        // The explicit cast throws InvalidCastException if a bounty event carries another payload
        // type; a null payload is ignored.
        Proto_SC_Trust info = (Proto_SC_Trust)_obj;
        if (info != null)
        {
            // Reply types other than the two matched below are ignored.
            switch (info.Type)
            {
                case "显示信息":
                    OnInfoRefresh(info);
                    break;
                case "功能未开启":
                    // Hides the task list and reward items and shows both empty placeholders
                    // instead.
                    m_URollv_LeftScrollView.gameObject.SetActive(false);
                    m_Obj_Empty.SetActive(true);
                    m_Tran_AwardlGroup.gameObject.SetActive(false);
                    m_Obj_RewardText.SetActive(true);
                    break;
            }
        }
    }

    //刷新整个Panel数据
    private void OnPanelRefersh()
    {
        // Only sends the request; the panel changes when a reply is dispatched through OnEvent.
        Proto_CS_Trust info = new Proto_CS_Trust();
        info.Type = "获取信息";
        info.KUid = m_Uid;
        Manager<BountyOfferedManager>.Instance.SendBountyOfferedC2S(info);
    }

    private void OnInfoRefresh(Proto_SC_Trust rInfo)
    {
        // Tasks must be stored before RightInfoRefresh, which counts finished tasks from
        // m_tasksList.
        m_tasksList = rInfo.Tasks;
        LeftTasksListRefresh();
        RightInfoRefresh(rInfo);
        // The refresh-related values are only stored here.
        m_gold = rInfo.RefreshNeedGold;
        m_vip = rInfo.RefreshNeedVip;
        m_count = rInfo.RefreshCount;
        m_max = rInfo.RefreshMax;
    }

    //左侧信息刷新
    private void LeftTasksListRefresh()
    {
        // Hides every pooled row first so rows beyond the new task count stay hidden; with five
        // pooled rows and three tasks, rows 0 to 2 are reused and shown while rows 3 and 4 stay
        // hidden.
        foreach (Com_SubmitResource copySubmitRes in m_submitResources)
        {
            copySubmitRes.collector.gameObject.SetActive(false);
        }
        if (m_tasksList.Count > 0)
        {
            m_URollv_LeftScrollView.gameObject.SetActive(true);
            m_Obj_Empty.SetActive(false);
            for (int i = 0; i < m_tasksList.Count; i++)
            {
                Proto_TrustTask temp = m_tasksList[i];
                Com_SubmitResource copySubmitRes;
                if (m_submitResources.Count > i)
                {
                    copySubmitRes = m_submitResources[i];
                }
                else
                {
                    copySubmitRes = new Com_SubmitResource();
                    // A new row is a clone of the template row's collector placed under the scroll
                    // view content and bound to a fresh component.
                    copySubmitRes.InitGeneralObjects(UnityEngine.Object.Instantiate(m_Com_SubmitResource.collector, m_URollv_LeftScrollView.content));
                    m_submitResources.Add(copySubmitRes);
                }
                copySubmitRes.collector.gameObject.SetActive(true);
                // Rows get a one-based position, i + 1, and the add-star callback is set again on
                // every refresh, reused rows included.
                copySubmitRes.SetData(temp, i+1, m_Uid);
                copySubmitRes.SetAddCallBack(OnClickAddStarCallBack);   
            }
        }
        else
        {
            m_URollv_LeftScrollView.gameObject.SetActive(false);
            m_Obj_Empty.SetActive(true);
        }
    }

    //右侧信息刷新
    private void RightInfoRefresh(Proto_SC_Trust rInfo)
    {
        int finishCount = 0;
        // Counts only tasks whose Finished is exactly 1; two finished out of five tasks shows 2/5.
        for (int i = 0; i < m_tasksList.Count; i++)
        {
            if(m_tasksList[i].Finished == 1){
                finishCount++;
            }
        }
        m_Txt_ScheduleNum.text = string.Format("{0}/{1}", finishCount, m_tasksList.Count);
        // The star total is shown against a fixed denominator of 30.
        m_Txt_StarNum.text = string.Format("{0}/30", rInfo.Maxcnt);
        m_rewardsList = rInfo.Rewards;
        // The claim button is enabled only while GotState is false.
        if(!rInfo.GotState){
            m_Btn_SettlemmentReward.Title.text = "结算奖励";
            m_Btn_SettlemmentReward.enabled = true;
        }
        else{
            m_Btn_SettlemmentReward.Title.text = "已领取";
            m_Btn_SettlemmentReward.enabled = false;
        }
        // Every info refresh returns the reward pager to the first page.
        m_rewardsPage = 0;
        RewardRefresh(m_rewardsPage);
        // The selected marker shows only when AwardType is 2.
        m_Img_Selected.gameObject.SetActive(rInfo.AwardType == 2);
    }

    #region 奖励
    //奖励刷新
    private void RewardRefresh(int rIndex)
    {
        // Same pooling as the task rows: hide all items, then reuse or clone one per reward entry.
        foreach (Com_Item copyAward in m_rewardItemList)
        {
            copyAward.collector.gameObject.SetActive(false);
        }
        // rIndex must lie within m_rewardsList; the pager buttons keep it there by wrapping.
        Proto_TrustReward data = m_rewardsList[rIndex];
        // The header shows this page's Starneed threshold.
        m_Txt_Stat.text = string.Format("完成星级≥{0} 额外奖励", data.Starneed);
        if(data.Items.Count>0){
            m_Tran_AwardlGroup.gameObject.SetActive(true);
            m_Obj_RewardText.SetActive(false);
            for (int i = 0; i < data.Items.Count; i++)
            {
                // Copies i so each click handler reads its own entry; the handler also captures
                // this page's data.
                var tIndex = i;
                Com_Item copyAward;
                if (m_rewardItemList.Count > i)
                {
                    copyAward = m_rewardItemList[i];
                }
                else
                {
                    copyAward = new Com_Item();
                    copyAward.InitGeneralObjects(UnityEngine.Object.Instantiate(m_Com_AwardItem.collector, m_Tran_AwardlGroup));
                    m_rewardItemList.Add(copyAward);
                }
                //道具点击查看Tips
                copyAward.Button.onClick = delegate(GameObject go)
                {
                    Proto_ItemData itemData = data.Items[tIndex].Item;
                    if (itemData != null && itemData.UseFlag)
                    {
                        Manager<ItemManager>.Instance.ShowItemTemplate(itemData.Id, new Vector2(50, 0), new Vector2(0.5f,0.5f), new Vector2(0.5f,0.5f), new Vector2(0.5f,0.5f), null, false);
                    }
                };
                copyAward.collector.gameObject.SetActive(true);
                copyAward.SetData(data.Items[i].Item, true, false, false, false);
            }
        }
        else{
            m_Tran_AwardlGroup.gameObject.SetActive(false);
            m_Obj_RewardText.SetActive(true);
        }
    }
    #endregion

    #region 点击刷新星星
    /// <summary>
    /// Invoked through the callback each task row receives; sends a star refresh request with the
    /// given task index and the current uid.
    /// </summary>
    private void OnClickAddStarCallBack(int rId)
    {
        Proto_CS_Trust info = new Proto_CS_Trust();
        info.Type = "任务刷星";
        info.RefreshTaskIdx = rId;
        info.KUid = m_Uid;
        Manager<BountyOfferedManager>.Instance.SendBountyOfferedC2S(info);
    }
    #endregion
}
