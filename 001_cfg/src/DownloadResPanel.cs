/*
 * Runs the resource-download panel for one player uid. It mirrors HotfixUpdateManager's state in a
 * progress bar, message texts and start/pause buttons, and offers a reward once the download
 * completes. OnShow builds reward icons from common reward config 1, subscribes to state and
 * player-data changes, and applies the current state at once. When the download completes,
 * OnUpdataResource sets updataComplete, which switches the start button from resuming the download
 * to claiming the reward.
 */
using System;
using System.Collections.Generic;
using Garrifen.GameHotUpdate;
using Hotfix.Core;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DownloadResPanel : UIPanel, IUIGeneral
{
    public string GetResPath() => RESPATH;
    public ReferenceCollector collector;
    public CustomButton m_Btn_Close;
    public TextMeshProUGUI m_Txt_Describe;
    public TextMeshProUGUI m_Txt_Msg;
    public Com_GreenBatEpx m_Com_GreenBatEpx;
    public ScrollRect m_URollv_Rewards;
    public Com_Item m_Com_Item;
    public GameObject m_Obj_Btns;
    public CustomButton m_Btn_Start;
    public CustomButton m_Btn_Pause;
    public CustomButton m_Btn_CanNotClick;

    /// <summary>
    /// Identifies the player whose downloadResAward flag decides the button state; Open(string)
    /// sets it before showing.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Reward item wrappers, keyed by their position in the config's Award list.
    /// </summary>
    private Dictionary<int,Com_Item> rewardBtns;
    private MEventHandle m_UpdataEvent;
    /// <summary>
    /// Becomes true only when a Complete state is seen, and OnDestroy resets it; it decides what
    /// the start button and the player-data handler do.
    /// </summary>
    private bool updataComplete;
    private Slider mProgressSlider;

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
        m_Btn_Close = objs[0] as CustomButton;
        m_Txt_Describe = objs[1] as TextMeshProUGUI;
        m_Txt_Msg = objs[2] as TextMeshProUGUI;
        m_Com_GreenBatEpx = new Com_GreenBatEpx();
        m_Com_GreenBatEpx.InitGeneralObjects(objs[3] as ExportUI);
        m_URollv_Rewards = objs[4] as ScrollRect;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[5] as ExportUI);
        m_Obj_Btns = objs[6] as GameObject;
        m_Btn_Start = objs[7] as CustomButton;
        m_Btn_Pause = objs[8] as CustomButton;
        m_Btn_CanNotClick = objs[9] as CustomButton;
    }
    public void ClearGeneralObjects()
    { 
        collector = null;
        m_Btn_Close = null;
        m_Txt_Describe = null;
        m_Txt_Msg = null;
        m_Com_GreenBatEpx.ClearGeneralObjects();
        m_Com_GreenBatEpx = null;
        m_URollv_Rewards = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Obj_Btns = null;
        m_Btn_Start = null;
        m_Btn_Pause = null;
        m_Btn_CanNotClick = null;
    }

    public DownloadResPanel() : base(EUILayer.Layer2){}
    
    public const string RESPATH = "assets/res/prefabs/ui/panels/downloadrespanel.prefab";

    public void Open(string uid)
    {
        m_Uid = uid;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(Close);
        m_UpdataEvent = Manager<HotfixUpdateManager>.Instance.StateChangeEvent.Add(OnUpdataResource);
        rewardBtns = new Dictionary<int, Com_Item>();
        PlayerDataHolder.OnPlayerDataChanged += OnPlayerDataChange;
        var cfg = Manager<cfg.ConfigManager>.Instance.GetTbCommonRewardConfig().GetOrDefault(1);
        // A missing config returns here, before the slider is fetched, the current state is
        // applied and the start and pause buttons get their listeners.
        if(cfg == null){return;}
        for (int i = 0; i < cfg.Award.Count; i++) {
            int key = i;
            var award = cfg.Award[i];
            Com_Item item = new Com_Item();
            if (!rewardBtns.ContainsKey(key))
            {
                // Each reward clones the template item under the scroll view's content and
                // activates the clone.
                GameObject obj = GameObject.Instantiate(m_Com_Item.collector.gameObject, m_URollv_Rewards.content);
                item.InitGeneralObjects(obj);
                item.collector.gameObject.SetActive(true);
                item.m_Button.onClick.AddListener(()=>ShowItemTip(award));
                rewardBtns.Add(key, item);
            }else{
                item = rewardBtns[key];
            }
            // Type 1 is filled from the item config. Type 3 comes from the currency config, and
            // the slot is set empty if that currency is unknown. Any other type keeps the clone as
            // copied from the template.
            if(award.Type == 1){
                item.SetDataById(award.Id, award.Count);
                var icfg = Manager<cfg.ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(award.Id);
                if(icfg != null){
                    item.m_Txt_Name.text = icfg.Secretname;
                }
            }else if(award.Type == 3){
                var ccfg = Manager<cfg.ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(award.Id);
                if(ccfg != null){
                    item.SetCurrenyData(ccfg.Image, award.Count);
                    item.m_Txt_Name.text = ccfg.Name;
                }else{
                    item.SetEmpty();
                }
            }
        }
        // The slider must be found before OnUpdataResource, which writes to it. Calling that
        // method with curState brings the panel up to date without waiting for the next change.
        mProgressSlider = m_Com_GreenBatEpx.collector.gameObject.GetComponent<Slider>();
        OnUpdataResource(Manager<HotfixUpdateManager>.Instance.curState);
        m_Btn_Start.onClick.AddListener(OnClickStartBtn);
        m_Btn_Pause.onClick.AddListener(() =>
        {
            Manager<HotfixUpdateManager>.Instance.PauseLoad();
        });
    }
    
    protected override void OnDestroy()
    {
        foreach (var data in rewardBtns.Values) {
            data.ClearGeneralObjects();
        }
        rewardBtns = null;
        // Clearing the flag makes a later OnShow start with the start button resuming the
        // download.
        updataComplete = false;
        m_UpdataEvent.Destroy();
        m_UpdataEvent = null;
        PlayerDataHolder.OnPlayerDataChanged -= OnPlayerDataChange;
    }
    private void OnUpdataResource(HotfixUpdateState state){
        // Every call rewrites the texts and progress and re-enables the button row; the default
        // case then hides the row for any state not listed.
        m_Txt_Msg.text = state.CurMsg;
        m_Txt_Describe.text = $"下载将消耗<color=#ec630e>{state.TotalWaitUpdateFileSize}M流量</color>（WIFI下自动启动）";
        m_Obj_Btns.SetActive(true);
        mProgressSlider.value = state.CurProgress;
        // CurProgress is scaled by 100 and shown with two decimals, so 0.4567 becomes 45.67%.
        m_Com_GreenBatEpx.m_Txt_Value.text = (state.CurProgress * 100).ToString("F2") + "%";
        switch (state.State)
        {
            // The waiting and paused states both show the start button, which resumes loading
            // while updataComplete is still false.
            case EInnerUpdateState.WaitDownLoad:
            {
                m_Btn_Start.Title.text = "开始下载";
                m_Btn_Start.gameObject.SetActive(true);
                m_Btn_Pause.gameObject.SetActive(false);
                m_Btn_CanNotClick.gameObject.SetActive(false);
            }
                break;
            case EInnerUpdateState.PauseDownLoading:
            {
                m_Btn_Start.Title.text = "开始下载";
                m_Btn_Start.gameObject.SetActive(true);
                m_Btn_Pause.gameObject.SetActive(false);
                m_Btn_CanNotClick.gameObject.SetActive(false);
            }
                break;
            case EInnerUpdateState.DownLoading:
            {
                m_Btn_Start.gameObject.SetActive(false);
                m_Btn_Pause.gameObject.SetActive(true);
                m_Btn_CanNotClick.gameObject.SetActive(false);
            }
                break;
            case EInnerUpdateState.Complete:
            {
                // Set before the buttons change, so any later start click claims the reward
                // instead of resuming.
                updataComplete = true;
                var data = PlayerDataHolder.GetPlayerFromUid(m_Uid);
                m_Btn_Pause.gameObject.SetActive(false);
                m_Com_GreenBatEpx.SetPersentsData(1, 1);
                // A downloadResAward of 1 shows the CanNotClick button in place of start; any
                // other value retitles start to claim the reward.
                if(data.downloadResAward == 1){
                    m_Btn_Start.gameObject.SetActive(false);
                    m_Btn_CanNotClick.gameObject.SetActive(true);
                }else{
                    m_Btn_Start.Title.text = "领取奖励";
                    m_Btn_Start.gameObject.SetActive(true);
                    m_Btn_CanNotClick.gameObject.SetActive(false);
                }
            }
                break;
            default:
            {
                m_Obj_Btns.SetActive(false);
            }
                break;
        }
    }
    private void ShowItemTip(cfg.Award_s award){
        if (award.Type == 1)
        {
            // Only item rewards (type 1) open a tip, with all three vector arguments at (0.5,
            // 0.5).
            Manager<ItemManager>.Instance.ShowItemTemplate(award.Id, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), null);
        }
    }
    private void OnClickStartBtn()
    {
        if (updataComplete)
        {
            //领取奖励
            if(PlayerDataHolder.GetPlayerFromUid(m_Uid).downloadResAward == 0){
                // The claim is sent only while the flag is still 0, so clicks after a recorded
                // claim send nothing.
                Manager<RoleManager>.Instance.SendResetBp("资源下载", m_Uid);
            }
        }
        else
        {
            // Before completion, the same button resumes the download in both the waiting and
            // paused states.
            Manager<HotfixUpdateManager>.Instance.ResumeLoad();
        }
    }
    
    private void OnPlayerDataChange(string uid)
    {
        // Changes for other players are ignored, and nothing updates until the download has
        // completed. After that, the buttons are recomputed exactly as in the Complete case, so a
        // recorded claim swaps start for the CanNotClick button.
        if(uid != m_Uid){return;}
        if (updataComplete)
        {
            if (PlayerDataHolder.GetPlayerFromUid(m_Uid).downloadResAward == 1)
            {
                m_Btn_Start.gameObject.SetActive(false);
                m_Btn_CanNotClick.gameObject.SetActive(true);
            }
            else
            {
                m_Btn_Start.Title.text = "领取奖励";
                m_Btn_Start.gameObject.SetActive(true);
                m_Btn_CanNotClick.gameObject.SetActive(false);
            }
        }
    }
}
