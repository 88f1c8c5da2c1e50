/*
 * Shows a list of dungeons on the left, and on the right the details of the one chosen. Toggling a
 * left page calls RefreshRightInfo, which fills the name, player count, level, reward grid, entry
 * costs and boss model. It stores that config and sends a data request for the selected uid. The
 * server reply comes back through OnEvent and fills the remaining challenge count and the buy
 * count. Changing the uid in the multi-role component reselects the first page, which refreshes
 * everything for that uid. Enter checks team rules when more than one role is needed, then asks
 * for confirmation before sending the enter request; the buy button sends a purchase request for
 * the same dungeon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Hotfix;
using DG.Tweening;
using cfg;
using cfg.Other;
using cfg.Currency;
using UnityEngine.EventSystems;

/// <summary>
/// Dungeonenterpanel
/// </summary>
public class DungeonEnterPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/bountyofferedpanel/dungeonenterpanel.prefab";
    public ReferenceCollector collector;

    public UnityEngine.UI.Button m_Btn_Background;
    public Com_Currency m_Com_Currency;
    public TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public GameObject m_Obj_Default;
    public Com_PageToggle m_Com_PageToggle;
    public ScrollRect m_URollv_LeftScrollView;
    public TextMeshProUGUI m_Txt_DungeonName;
    public TextMeshProUGUI m_Txt_PlayerNum;
    public TextMeshProUGUI m_Txt_PlayerLevel;
    public LoopGridScroll m_GRoll_DungeonReward;
    public Com_PetAndItem m_Com_RewardPetAndItem;
    public Com_Item m_Com_CostItem;
    public ScrollRect m_Rollv_EnterCostScrollView;
    public CustomButton m_Btn_BuyJoinNum;
    public Com_UICharacterDisplay m_Com_BossFigure;
    public TextMeshProUGUI m_Txt_BossName;
    public TextMeshProUGUI m_Txt_BossNum;
    public CustomButton m_Btn_Enter;
    public Com_Mulit m_Com_Mulit;

    List<Com_PageToggle> m_leftPage;
    Dictionary<int, Com_PetAndItem> m_rewardDic;
    List<Com_Item> m_enterCostList;
    List<Award_s> rewardListData;
    DungeonEnterConfig m_dungeonData;
    string m_Uid;

    /// <summary>
    /// Character display created in OnShow from m_Com_BossFigure and destroyed in OnDestroy;
    /// RefreshRightInfo swaps its model per dungeon.
    /// </summary>
    UICharacterDisplay mBossFigureAnimEnity = null;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(tmpCollector != null)
            InitGeneralObjects(tmpCollector);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        // ReferenceMap is read by position, slots 0 to 25. Composite slots are wrapped in new
        // component objects, whose ClearGeneralObjects is called in ClearGeneralObjects.
        this.m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        this.m_Com_Currency = new Com_Currency();
        this.m_Com_Currency.InitGeneralObjects(objs[1] as ExportUI);
        this.m_Txt_Title = objs[2] as TMPro.TextMeshProUGUI;
        this.m_Btn_Close = objs[3] as CustomButton;
        this.m_Obj_TabList = objs[4] as UnityEngine.GameObject;
        this.m_Tog_Tab_1 = objs[5] as CustomToggle;
        this.m_Tog_Tab_2 = objs[6] as CustomToggle;
        this.m_Tog_Tab_3 = objs[7] as CustomToggle;
        this.m_Tog_Tab_4 = objs[8] as CustomToggle;
        this.m_Tog_Tab_5 = objs[9] as CustomToggle;
        this.m_Obj_Default = objs[10] as UnityEngine.GameObject;
        this.m_Com_PageToggle = new Com_PageToggle();
        this.m_Com_PageToggle.InitGeneralObjects(objs[11] as ExportUI);
        this.m_URollv_LeftScrollView = objs[12] as UnityEngine.UI.ScrollRect;
        this.m_Txt_DungeonName = objs[13] as TMPro.TextMeshProUGUI;
        this.m_Txt_PlayerNum = objs[14] as TMPro.TextMeshProUGUI;
        this.m_Txt_PlayerLevel = objs[15] as TMPro.TextMeshProUGUI;
        this.m_GRoll_DungeonReward = objs[16] as LoopGridScroll;
        this.m_Com_RewardPetAndItem = new Com_PetAndItem();
        this.m_Com_RewardPetAndItem.InitGeneralObjects(objs[17] as ExportUI);
        this.m_Com_CostItem = new Com_Item();
        this.m_Com_CostItem.InitGeneralObjects(objs[18] as ExportUI);
        this.m_Rollv_EnterCostScrollView = objs[19] as UnityEngine.UI.ScrollRect;
        this.m_Btn_BuyJoinNum = objs[20] as CustomButton;
        this.m_Com_BossFigure = new Com_UICharacterDisplay();
        this.m_Com_BossFigure.InitGeneralObjects(objs[21] as ExportUI);
        this.m_Txt_BossName = objs[22] as TMPro.TextMeshProUGUI;
        this.m_Txt_BossNum = objs[23] as TMPro.TextMeshProUGUI;
        this.m_Btn_Enter = objs[24] as CustomButton;
        this.m_Com_Mulit = new Com_Mulit();
        this.m_Com_Mulit.InitGeneralObjects(objs[25] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Btn_Background = null;
        this.m_Com_Currency.ClearGeneralObjects();
        this.m_Com_Currency = null;
        this.m_Txt_Title = null;
        this.m_Btn_Close = null;
        this.m_Obj_TabList = null;
        this.m_Tog_Tab_1 = null;
        this.m_Tog_Tab_2 = null;
        this.m_Tog_Tab_3 = null;
        this.m_Tog_Tab_4 = null;
        this.m_Tog_Tab_5 = null;
        this.m_Obj_Default = null;
        this.m_Com_PageToggle.ClearGeneralObjects();
        this.m_Com_PageToggle = null;
        this.m_URollv_LeftScrollView = null;
        this.m_Txt_DungeonName = null;
        this.m_Txt_PlayerNum = null;
        this.m_Txt_PlayerLevel = null;
        this.m_GRoll_DungeonReward = null;
        this.m_Com_RewardPetAndItem.ClearGeneralObjects();
        this.m_Com_RewardPetAndItem = null;
        this.m_Com_CostItem.ClearGeneralObjects();
        this.m_Com_CostItem = null;
        this.m_Rollv_EnterCostScrollView = null;
        this.m_Btn_BuyJoinNum = null;
        this.m_Com_BossFigure.ClearGeneralObjects();
        this.m_Com_BossFigure = null;
        this.m_Txt_BossName = null;
        this.m_Txt_BossNum = null;
        this.m_Btn_Enter = null;
        this.m_Com_Mulit.ClearGeneralObjects();
        this.m_Com_Mulit = null;
    }

    public DungeonEnterPanel() : base(EUILayer.Middle, EUIRepelType.RepelLowOrLongAnim, EUIRepelType.Common, 0)
    {
        // The panel also takes custom repel group id 511 on top of the repel types passed to the
        // base constructor.
        this.customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        mBossFigureAnimEnity = UICharacterDisplay.Create(m_Com_BossFigure);
        m_Txt_Title.text = "勇者的试炼";
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);

        // The handle from Add is passed to TrustEventHandle instead of being kept in a field, so
        // OnDestroy has no matching Remove here.
        TrustEventHandle(Manager<BountyOfferedManager>.Instance.OnEvent.Add(OnEvent));

        // These caches must exist before RefreshLeft and the grid callback, which fill them.
        // OnDestroy clears every wrapper they hold.
        m_leftPage = new List<Com_PageToggle>();
        m_rewardDic = new Dictionary<int, Com_PetAndItem>();
        m_enterCostList = new List<Com_Item>();

        // The reward grid calls OnItemByIndex for each visible cell after Load, so rewardListData
        // must be set first.
        m_GRoll_DungeonReward.OnCellValid = OnItemByIndex;

        m_Btn_Enter.onClick.AddListener(OnClickEnterCallback);
        m_Btn_BuyJoinNum.onClick.AddListener(OnClickBuyNumCallback);

        // OnChangeUid receives each uid the multi-role component selects.
        m_Com_Mulit.Init(OnChangeUid, string.Empty, true);

        RefreshLeft();
    }
    void OnChangeUid(string uid)
    {
        m_Uid = uid;
        m_Com_Currency.SetUid(m_Uid);
        // The count check covers the case where no left pages have been built yet.
        if (m_leftPage.Count > 0)
        {
            m_leftPage[0].Toggle.isOn = true;
            // Setting isOn on a toggle that is already on fires no change event, so the listener
            // is invoked by hand to refresh the right side and request data for the new uid.
            m_leftPage[0].Toggle.onValueChanged?.Invoke(true);
        }
    }
    protected override void OnDestroy()
    {
        mBossFigureAnimEnity.Destroy();
        mBossFigureAnimEnity = null;

        foreach (var page in m_leftPage)
        {
            page.ClearGeneralObjects();
        }
        m_leftPage.Clear();
        m_leftPage = null;

        foreach (var page in m_rewardDic.Values)
        {
            page.ClearGeneralObjects();
        }
        m_rewardDic.Clear();
        m_rewardDic = null;

        foreach (var page in m_enterCostList)
        {
            page.ClearGeneralObjects();
        }
        m_enterCostList.Clear();
        m_enterCostList = null;
    }

    void RefreshLeft()
    {
        // Dungeon list from the bounty manager; a null list leaves every page hidden.
        List<DungeonEnterConfig> data = Manager<BountyOfferedManager>.Instance.DungronInfo;

        // Every existing page is hidden first, and only the first data.Count pages are shown again
        // below, so pages beyond the list stay hidden.
        if (m_leftPage.Count > 0)
        {
            foreach (var page in m_leftPage)
            {
                page.collector.gameObject.SetActive(false);
            }
        }

        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                // A per-iteration copy is needed because the listener lambda would otherwise
                // capture the shared loop variable and read data at its final value.
                int index = i;
                Com_PageToggle obj;
                // Pages are reused by position. A new one is cloned from the template page into
                // the scroll content only when the list is longer than the cache.
                if (m_leftPage.Count > i)
                {
                    obj = m_leftPage[i];
                }
                else
                {
                    obj = new Com_PageToggle();
                    GameObject cell = GameObject.Instantiate(m_Com_PageToggle.collector.gameObject, m_URollv_LeftScrollView.content);
                    obj.InitGeneralObjects(cell);
                    m_leftPage.Add(obj);
                    // All pages share the content's ToggleGroup, so turning one on turns the
                    // others off.
                    obj.Toggle.group = m_URollv_LeftScrollView.content.GetComponent<ToggleGroup>();
                    // The listener is added only when a page is created, and it reads the data
                    // list captured from this call. Only the turning-on event refreshes the right
                    // side.
                    obj.Toggle.onValueChanged.AddListener((ison) =>
                    {
                        if (ison)
                        {
                            RefreshRightInfo(data[index]);
                        }
                    });
                }
                obj.m_Txt_Name.text = data[index].Name;
                obj.m_Txt_UnName.text = data[index].Name;
                obj.collector.gameObject.SetActive(true);
            }

            // Turning page 0 on fires its listener, which shows the first dungeon's details; if it
            // is already on, no event fires.
            m_leftPage[0].Toggle.isOn = true;
        }
    }

    void RefreshRightInfo(DungeonEnterConfig rInfo)
    {
        // For example, MaxRole 4 and OpenLevel 30 give "4人" and "30级".
        m_Txt_DungeonName.text = rInfo.Desc;
        m_Txt_PlayerNum.text = $"{rInfo.MaxRole}人";
        m_Txt_PlayerLevel.text = $"{rInfo.OpenLevel}级";

        RefreshReward(rInfo.Reward);
        RefreshEnterCost(rInfo.EnterCost);
        mBossFigureAnimEnity.SetCharacter((uint)rInfo.BoosImage, 0);

        // m_dungeonData must be set before the request, because OnEvent, the enter button and the
        // buy button all read it.
        m_dungeonData = rInfo;
        Manager<BountyOfferedManager>.Instance.DungeonEnterC2S(m_Uid, "获取数据", m_dungeonData.Id);
    }

    void RefreshReward(List<Award_s> reward)
    {
        // The list is stored before Load, because OnItemByIndex indexes rewardListData with the
        // grid's cell index.
        rewardListData = reward;
        m_GRoll_DungeonReward.Load(reward.Count);
    }

    void OnItemByIndex(int rIndex, GameObject rObj)
    {
        Award_s srewardData = rewardListData[rIndex];
        // Wrappers are cached by the cell GameObject's hash code, so a recycled cell keeps its
        // Com_PetAndItem instead of being initialised again.
        int hashCode = rObj.GetHashCode();
        Com_PetAndItem curCell;
        if (m_rewardDic.ContainsKey(hashCode))
        {
            curCell = m_rewardDic[hashCode];
        }
        else
        {
            curCell = new Com_PetAndItem();
            curCell.InitGeneralObjects(rObj);
            m_rewardDic.Add(hashCode, curCell);
        }

        curCell.SetData(srewardData);

        // Old listeners are removed because cells are reused for other rewards. Only type 1
        // rewards get a click that opens the item template at offset (-180, 0).
        curCell.button.onClick.RemoveAllListeners();
        if (srewardData.Type == 1)
        {
            curCell.button.onClick.AddListener(() => {
                Manager<ItemManager>.Instance.ShowItemTemplate(srewardData.Id, new Vector2(-180, 0));
            });
        }
    }

    void RefreshEnterCost(List<Award_s> enterCost)
    {
        // Same reuse scheme as the left pages: hide all cells, then reuse or clone one from the
        // template cost item for each entry.
        if (m_enterCostList.Count > 0)
        {
            foreach (var page in m_enterCostList)
            {
                page.collector.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < enterCost.Count; i++)
        {
            // data is declared inside the loop, so each click lambda below captures its own entry.
            Award_s data = enterCost[i];
            Com_Item comp;
            if (m_enterCostList.Count > i)
            {
                comp = m_enterCostList[i];
            }
            else
            {
                comp = new Com_Item();
                GameObject cell = GameObject.Instantiate(m_Com_CostItem.collector.gameObject, m_Rollv_EnterCostScrollView.content);
                comp.InitGeneralObjects(cell);
                m_enterCostList.Add(comp);
            }
            comp.collector.gameObject.SetActive(true);
            if (data.Type == 1)
            {
                comp.SetDataById(data.Id, data.Count);
            }
            else if (data.Type == 3)
            {
                // GetOrDefault gives null for an unknown currency id, and that cell is shown
                // empty.
                CurrencyTypeConfig currencyTypeData = Manager<ConfigManager>.Instance.GetTbCurrencyTypeConfig().GetOrDefault(data.Id);
                if (currencyTypeData != null)
                {
                    int num = data.Count;
                    if (data.Id == 4)
                    {
                        // For currency id 4 the count is divided by 60 with integer division; for
                        // example 150 becomes 2.
                        num = data.Count / 60;
                    }
                    comp.SetCurrenyData(currencyTypeData.Image, num);
                }
                else
                {
                    comp.SetEmpty();
                }
            }

            comp.m_Button.onClick.RemoveAllListeners();
            if (data.Type == 1)
            {
                comp.m_Button.onClick.AddListener(() => {
                    Manager<ItemManager>.Instance.ShowItemTemplate(data.Id, new Vector2(-180, 0));
                });
            }
        }
    }

    void OnEvent(OtherFunctionType type, object obj)
    {
        if (type == OtherFunctionType.DungeonEnter)
        {
            // Times and BuyTimes are indexed by the current dungeon id. The remaining count text
            // is set only for Type "day" or "week", and other types leave it unchanged.
            Proto_SC_DungeonEnter mdata = obj as Proto_SC_DungeonEnter;
            if (mdata != null)
            {
                if(m_dungeonData.Type== "day")
                    m_Txt_BossNum.text = string.Format("本日挑战剩余次数：<color=#EC6E23>{0}次</color>", mdata.Times[m_dungeonData.Id]);
                else if (m_dungeonData.Type == "week")
                    m_Txt_BossNum.text = string.Format("本周挑战剩余次数：<color=#EC6E23>{0}次</color>", mdata.Times[m_dungeonData.Id]);
                // The buy button shows bought count over BuyLimit, for example "(1/3)".
                m_Btn_BuyJoinNum.Title.text = string.Format("购买({0}/{1})", mdata.BuyTimes[m_dungeonData.Id], m_dungeonData.BuyLimit);
            }
        }
    }

    void OnClickEnterCallback()
    {
        // Team checks run only when more than one role is needed. Slot 0 must be in use and its
        // player uid must equal the selected uid; used slots (UseFlag 1) are then counted against
        // MinRole.
        if(m_dungeonData.MinRole > 1)
        {
            if(PlayerDataHolder.teamData==null || PlayerDataHolder.teamData[0]==null || PlayerDataHolder.teamData[0].UseFlag == 0)
            {
                Manager<NotifyManager>.Instance.Tip("需要组队才能进入");
                return;
            }
            else if (PlayerDataHolder.teamData[0].Player.Uid != m_Uid)
            {
                Manager<NotifyManager>.Instance.Tip("队长才可以确认进入");
                return;
            }

            int heroCount = 0;
            for (int i = 0; i < PlayerDataHolder.teamData.Length; i++)
            {
                if (PlayerDataHolder.teamData[i] != null && PlayerDataHolder.teamData[i].UseFlag == 1)
                {
                    heroCount++;
                }
            }
            // For example, MinRole 3 with two used slots shows the tip and stops.
            if (heroCount < m_dungeonData.MinRole)
            {
                Manager<NotifyManager>.Instance.Tip(string.Format("最少需要{0}人才能进入", m_dungeonData.MinRole));
                return;
            }
        }
        // Nothing is sent until the player confirms the message box, which then calls
        // EnterDungeon.
        Manager<NotifyManager>.Instance.ShowMessageBox("是否消耗一次机会", callback: EnterDungeon);
    }

    void EnterDungeon() 
    {
        // The same request method serves fetching data, entering and buying; only the type literal
        // differs, always with the dungeon last shown on the right.
        Manager<BountyOfferedManager>.Instance.DungeonEnterC2S(m_Uid, "次数进入", m_dungeonData.Id);
    }

    void OnClickBuyNumCallback()
    {
        Manager<BountyOfferedManager>.Instance.DungeonEnterC2S(m_Uid, "购买次数", m_dungeonData.Id);
    }
}
