/*
 * Drives a leaderboard panel. Every piece of content arrives as a Proto_SC_RankList message, and
 * OnEvent routes each one by its Type string to a single refresh method. The category list on the
 * left is built first. Selecting a category sends a Proto_CS_GetRank request through
 * LeaderboardManager, and the reply comes back through the same OnEvent subscription to fill the
 * matching window. The pet ranking is a longer chain of category, pet type buttons, pet heads,
 * player rows and then pet details, where each reply drives the next request. Created buttons and
 * row wrappers are cached in lists and a dictionary for the panel's lifetime and released in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SuperScrollView;

/// <summary>
///  排行榜界面
/// </summary>
public partial class LeaderboardPanel : UIPanel
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public LeaderboardPanel() : base(EUILayer.NormalLayer, EUIRepelType.HideFirst, EUIRepelType.ReShowFirst, 0)
    {
        customRepelGroupId = 511;
    }
    /// <summary>
    /// Sibling position of the category entry named 宠物排行 in the left list. It stays -1 until
    /// RefreshLeftList finds that entry, and pet type buttons are inserted directly after this
    /// position.
    /// </summary>
    private int PetBtnIndex = -1;
    /// <summary>
    /// Panel-owned copies of the battle top and bairen rows, cleared and refilled on each refresh
    /// so their loop view callbacks index these lists rather than the message.
    /// </summary>
    private List<Proto_RankInfo> battleTopList = new List<Proto_RankInfo>();
    private List<Proto_RankInfo> bairenList = new List<Proto_RankInfo>();
    private Hotfix.Core.MEventHandle m_EventHandle;
    /// <summary>
    /// Layout shared by the family, battle top and bairen loop views: one column, 300 units per
    /// item, paddings of 12 and 2. It is applied only when each view is first initialised.
    /// </summary>
    private GridViewLayoutParam param;
    /// <summary>
    /// Row wrappers keyed by the row GameObject's hash code, shared by every grid and loop view
    /// callback. A recycled row object reuses the wrapper built the first time it was seen instead
    /// of running InitGeneralObjects again.
    /// </summary>
    private Dictionary<int, Com_RankListPrefab> m_rankListsPre;
    private List<Com_PageSecondBtn> leftSecondBtn;
    private List<Com_PageToggle> m_pageTogglePres;
    /// <summary>
    /// True only between Open(info) and the end of OnShow. While it is set, OnExpandClicked skips
    /// its server request, because OnShow dispatches the opening message directly.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// Stores the message before the base Open runs, so OnShow can dispatch it. isOpen is raised
    /// here and lowered at the end of OnShow.
    /// </summary>
    public void Open(Proto_SC_RankList info)
    {
        m_Info = info;
        isOpen = true;
        this.Open();
    }

    /// <summary>
    /// The order matters: the wrapper collections must exist before the two OnEvent calls, because
    /// the refresh methods add to them. The manager's cached data is dispatched first, then m_Info.
    /// </summary>
    protected override void OnShow()
    {
        m_Btn_Close.onClick.AddListener(this.Close);
        m_Btn_Background.onClick.AddListener(this.Close);


        // Subscribes before the initial dispatch, so replies to requests sent while the view is
        // being built also reach OnEvent. The handle is kept so OnDestroy can remove it.
        m_EventHandle = Manager<LeaderboardManager>.Instance.OnEvent.Add(OnEvent);
        param = new SuperScrollView.GridViewLayoutParam();
        param.mPadding1 = 12;
        param.mPadding2 = 2;
        param.mColumnOrRowCount = 1;
        param.mItemWidthOrHeight = 300;
        m_rankListsPre = new Dictionary<int, Com_RankListPrefab>();
        leftSecondBtn = new List<Com_PageSecondBtn>();
        m_pageTogglePres = new List<Com_PageToggle>();
        m_petHeadLists = new List<Com_PetHead>();
        m_petRankingList = new List<Com_PetRankingTemplate>();
        // Opens the pet picker for the main player. The chosen index comes back to
        // OnSelectPetCallback, which submits it.
        m_Btn_SubmitPet.onClick.AddListener(() =>
        {
            UIManager.GetUIPanel<PetSelectPanel>().Open(PlayerDataHolder.MainPlayerUid, OnSelectPetCallback);
        });

        m_Btn_CloseAttributeBounsWin.onClick.AddListener(OnClickCloseAttributeBounsCallback);

        OnEvent(Manager<LeaderboardManager>.Instance.rankListData);
        OnEvent(m_Info);
        m_Currency.SetUid(PlayerDataHolder.MainPlayerUid);
        // Lowered after the initial dispatch so that later category clicks send their own
        // requests.
        isOpen = false;
    }


    /// <summary>
    /// Undoes OnShow: unsubscribes, clears each cached wrapper's references, drops the lists, hides
    /// every window and nulls the manager's cached rankListData so the next opening does not see
    /// this session's data. m_clickPageBtnIndex returns to 0, so the next opening selects the first
    /// category.
    /// </summary>
    protected override void OnDestroy()
    {
        // The selection marker belongs to a pet head whose wrapper is released below.
        m_Select = null;
        Manager<LeaderboardManager>.Instance.OnEvent.Remove(m_EventHandle);

        if (m_rankListsPre != null)
        {
            foreach (var item in m_rankListsPre)
            {
                item.Value.ClearGeneralObjects();
            }
            m_rankListsPre.Clear();
            m_rankListsPre = null;
        }

        if (leftSecondBtn != null)
        {
            foreach (var item in leftSecondBtn)
            {
                item.ClearGeneralObjects();
            }
            leftSecondBtn.Clear();
            leftSecondBtn = null;
        }

        if (m_pageTogglePres != null)
        {
            foreach (var item in m_pageTogglePres)
            {
                item.ClearGeneralObjects();
            }
            m_pageTogglePres.Clear();
            m_pageTogglePres = null;
        }

        if (m_petHeadLists != null)
        {
            foreach (var item in m_petHeadLists)
            {
                item.ClearGeneralObjects();
            }
            m_petHeadLists.Clear();
            m_petHeadLists = null;
        }

        if (m_petRankingList != null)
        {
            foreach (var item in m_petRankingList)
            {
                item.ClearGeneralObjects();
            }
            m_petRankingList.Clear();
            m_petRankingList = null;
        }

        levelList = null;
        magicDropList = null;
        fameList = null;
        sealList = null;
        killList = null;
        HideWin();
        isOpen = false;
        Manager<LeaderboardManager>.Instance.rankListData = null;
        m_clickPageBtnIndex = 0;
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    private void HideWin()
    {
        // Switches off every ranking window. Each refresh calls this first, so only the window it
        // then activates remains visible.
        m_Obj_PetWin.SetActive(false);
        m_Obj_FameWin.SetActive(false);
        m_Obj_FamilyWIn.SetActive(false);
        m_Obj_LevelWin.SetActive(false);
        m_Obj_BairenWin.SetActive(false);
        m_Obj_MagicStoneWin.SetActive(false);
        m_Obj_BattleTopWin.SetActive(false);
        m_Obj_SealWin.SetActive(false);
        m_Obj_KillWin.SetActive(false);
    }

    /// <summary>
    /// Message passed to Open(info). OnShow dispatches it once, after the manager's cached data.
    /// </summary>
    private Proto_SC_RankList m_Info;

    /// <summary>
    /// 刷新第一大类左侧信息
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshLeftList(Proto_SC_RankList rInfo)
    {
        // Clears the window area and hides every existing toggle. Only the first Namelist.Count
        // toggles are shown again, so extras left over from a longer earlier list stay hidden.
        HideWin();
        for (int i = 0; i < m_pageTogglePres.Count; i++)
        {
            m_pageTogglePres[i].collector.gameObject.SetActive(false);
        }
        m_namelist = rInfo.Namelist;
        for (int i = 0; i < m_namelist.Count; i++)
        {
            // Copied on each iteration so this toggle's index stays fixed.
            int index = i;
            Com_PageToggle button;
            // Toggles are reused by position. A new one is instantiated from the template under
            // the left scroll content only when the list grows, and its click callback is
            // registered only at that moment.
            if (m_pageTogglePres.Count > i)
            {
                button = m_pageTogglePres[index];
            }
            else
            {
                button = new Com_PageToggle();
                ReferenceCollector buttonPre = GameObject.Instantiate(m_Com_PageButtonPrefab.collector, m_URollv_LeftScrollView.content);
                button.InitGeneralObjects(buttonPre);
                m_pageTogglePres.Add(button);
                button.SetClickCallBack(OnExpandClicked);
            }
            button.collector.gameObject.SetActive(true);
            button.m_Txt_Name.text = m_namelist[index].Name;
            button.ItemIndex = index;

            // The entry named 宠物排行 gets the expand arrow and records its position.
            // RefreshLeftPetNameList uses that position to place the pet type buttons beneath it.
            if (m_namelist[index].Name == "宠物排行")
            {
                button.m_Img_Shrink.gameObject.SetActive(true);
                PetBtnIndex = index;
            }
            else
            {
                button.m_Img_Shrink.gameObject.SetActive(false);
            }
        }

        // Replays onClick on the toggle at m_clickPageBtnIndex, which is 0 on first opening, so
        // the remembered category is re-selected after the list is rebuilt. For example, with 5
        // entries and index 3 chosen last, toggle 3 is clicked again.
        for (int i = 0; i < m_pageTogglePres.Count; i++)
        {
            if (i == m_clickPageBtnIndex)
            {
                m_pageTogglePres[i].button.onClick?.Invoke();
            }
        }
    }
    /// <summary>
    /// Position of the last chosen category. OnDestroy resets it to 0.
    /// </summary>
    private int m_clickPageBtnIndex = 0;
    /// <summary>
    /// Marks the chosen toggle and unmarks all the others. Clicking the pet entry flips
    /// isClickPetList and rotates its arrow, so two clicks in a row give true and then false.
    /// Choosing any other entry sets the flag to false and hides the pet sub-buttons.
    /// </summary>
    private void OnExpandClicked(int index)
    {
        m_clickPageBtnIndex = index;
        for (int i = 0; i < m_pageTogglePres.Count; i++)
        {
            if (i == index)
            {
                m_pageTogglePres[i].IsClick = true;

                if (m_namelist[i].Name == "宠物排行")
                {
                    isClickPetList = !isClickPetList;
                    m_pageTogglePres[i].RotateShrink(isClickPetList);
                }
            }
            else
            {
                m_pageTogglePres[i].IsClick = false;

                if (m_namelist[i].Name == "宠物排行")
                {
                    isClickPetList = false;
                    HideAllLeftSecondBtn();
                }
            }
        }

        // Unless isOpen is set, a 排行信息 request goes out for the chosen RankId. The reply arrives
        // later through OnEvent and is routed by its Type.
        if (!isOpen)
        {
            Proto_CS_GetRank proto = new Proto_CS_GetRank();
            proto.Type = "排行信息";
            proto.RankId = m_namelist[index].RankId;
            Manager<LeaderboardManager>.Instance.SendGetRankingData(proto);
        }
    }




    /// <summary>
    /// Category entries from the last 排行列表 message. Their indexes match toggle positions.
    /// </summary>
    private Google.Protobuf.Collections.RepeatedField<Proto_RankName> m_namelist;
    /// <summary>
    /// Whether the pet sub-buttons are expanded. OnExpandClicked flips it and
    /// RefreshLeftPetNameList checks it.
    /// </summary>
    private bool isClickPetList = false;

    /// <summary>
    /// Rows of the current fame, seal and kill rankings. Each refresh replaces them, and the cell
    /// click handlers read them at click time, so a refreshed list is indexed with the captured row
    /// number.
    /// </summary>
    private Google.Protobuf.Collections.RepeatedField<Proto_RankInfo> fameList;
    private Google.Protobuf.Collections.RepeatedField<Proto_RankInfo> sealList;
    private Google.Protobuf.Collections.RepeatedField<Proto_RankInfo> killList;
    /// <summary>
    /// 刷新声望面板
    /// </summary>
    /// 
    /// <param name="rInfo"></param>
    private void RefreshFameList(Proto_SC_RankList rInfo)
    {
        // Also hides the pet sub-buttons, because a non-pet ranking is now shown.
        HideWin();
        HideAllLeftSecondBtn();
        m_Obj_FameWin.SetActive(true);
        fameList = rInfo.List;
        // An empty list shows the empty placeholder in place of the scroll view, and nothing is
        // loaded.
        if (fameList.Count > 0)
        {
            m_GRoll_FameScrollView.gameObject.SetActive(true);
            m_Obj_FameEmpty.SetActive(false);

            m_GRoll_FameScrollView.OnCellValid = FameListCellCallBack;
            m_GRoll_FameScrollView.Load(fameList.Count);
        }
        else
        {
            m_GRoll_FameScrollView.gameObject.SetActive(false);
            m_Obj_FameEmpty.SetActive(true);
        }
    }

    /// <summary>
    /// Fills one recycled cell for row rIndex. The wrapper is looked up by the GameObject's hash
    /// code and built only the first time. Old click listeners are removed before the new one is
    /// added, so a reused cell opens only the player of its current row.
    /// </summary>
    private void FameListCellCallBack(int rIndex, GameObject rObj)
    {
        // Copy captured by the click handler below.
        var i = rIndex;


        int key = rObj.GetHashCode();
        Com_RankListPrefab prefab = null;
        if (m_rankListsPre.ContainsKey(key))
        {
            prefab = m_rankListsPre[key];
        }
        else
        {
            prefab = new Com_RankListPrefab();
            prefab.InitGeneralObjects(rObj);
            m_rankListsPre.Add(key, prefab);
        }
        prefab.Button.onClick.RemoveAllListeners();
        prefab.Button.onClick.AddListener(() =>
        {
            // Queries the row's player by Cdkey. OnClickItemCallBack opens the info panel with the
            // result.
            PlayerDataHolder.initQueryCharacterInfo(fameList[i].Cdkey,null,OnClickItemCallBack);
        });
        prefab.collector.gameObject.SetActive(true);
        var img = rObj.GetComponent<Image>();
        // Backgrounds alternate by 1-based rank. rIndex 0 gives 1 % 2 = 1 and loads bg_figure_02;
        // rIndex 1 gives 2 % 2 = 0 and loads bg_figure_01.
        if ((i + 1) % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        // SetEffectByRanking receives the 1-based rank, so rIndex 0 passes 1.
        prefab.SetEffectByRanking(i + 1);
        prefab.Name = fameList[rIndex].Name;
        prefab.CustonText1 = fameList[rIndex].Job;
        prefab.CustonText2 = fameList[rIndex].Fame.ToString();
    }


    /// <summary>
    /// 刷新封印面板
    /// </summary>
    /// 
    /// <param name="rInfo"></param>
    private void RefreshSealList(Proto_SC_RankList rInfo)
    {
        
        // Same flow as RefreshFameList, using the seal window, scroll view and empty placeholder.
        HideWin();
        HideAllLeftSecondBtn();
        m_Obj_SealWin.SetActive(true);
        sealList = rInfo.List;
        if (sealList.Count > 0)
        {
            m_GRoll_SealScrollView.gameObject.SetActive(true);
            m_Obj_SealEmpty.SetActive(false);

            m_GRoll_SealScrollView.OnCellValid = SealListCellCallBack;
            m_GRoll_SealScrollView.Load(sealList.Count);
        }
        else
        {
            m_GRoll_SealScrollView.gameObject.SetActive(false);
            m_Obj_SealEmpty.SetActive(true);
        }
    }

    /// <summary>
    /// Same cell filling as the fame list, but over sealList, showing level and seal count.
    /// </summary>
    private void SealListCellCallBack(int rIndex, GameObject rObj)
    {
        var i = rIndex;


        int key = rObj.GetHashCode();
        Com_RankListPrefab prefab = null;
        if (m_rankListsPre.ContainsKey(key))
        {
            prefab = m_rankListsPre[key];
        }
        else
        {
            prefab = new Com_RankListPrefab();
            prefab.InitGeneralObjects(rObj);
            m_rankListsPre.Add(key, prefab);
        }
        prefab.Button.onClick.RemoveAllListeners();
        prefab.Button.onClick.AddListener(() =>
        {
            PlayerDataHolder.initQueryCharacterInfo(sealList[i].Cdkey, null,OnClickItemCallBack);
        });
        prefab.collector.gameObject.SetActive(true);
        var img = rObj.GetComponent<Image>();
        if ((i + 1) % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        prefab.SetEffectByRanking(i + 1);
        prefab.Name = sealList[rIndex].Name;
        prefab.CustonText1 = sealList[rIndex].Level.ToString();
        prefab.CustonText2 = sealList[rIndex].Seal.ToString();
    }


    /// <summary>
    /// 刷新杀敌面板
    /// </summary>
    /// 
    /// <param name="rInfo"></param>
    private void RefreshKillList(Proto_SC_RankList rInfo)
    {
        // Same flow as RefreshFameList, using the kill window, scroll view and empty placeholder.
        HideWin();
        HideAllLeftSecondBtn();
        m_Obj_KillWin.SetActive(true);
        killList = rInfo.List;
        if (killList.Count > 0)
        {
            m_GRoll_KillScrollView.gameObject.SetActive(true);
            m_Obj_KillEmpty.SetActive(false);

            m_GRoll_KillScrollView.OnCellValid = KillListCellCallBack;
            m_GRoll_KillScrollView.Load(killList.Count);
        }
        else
        {
            m_GRoll_KillScrollView.gameObject.SetActive(false);
            m_Obj_KillEmpty.SetActive(true);
        }
    }

    /// <summary>
    /// Same cell filling as the fame list, but over killList, showing job and kill count.
    /// </summary>
    private void KillListCellCallBack(int rIndex, GameObject rObj)
    {
        var i = rIndex;


        int key = rObj.GetHashCode();
        Com_RankListPrefab prefab = null;
        if (m_rankListsPre.ContainsKey(key))
        {
            prefab = m_rankListsPre[key];
        }
        else
        {
            prefab = new Com_RankListPrefab();
            prefab.InitGeneralObjects(rObj);
            m_rankListsPre.Add(key, prefab);
        }
        prefab.Button.onClick.RemoveAllListeners();
        prefab.Button.onClick.AddListener(() =>
        {
            PlayerDataHolder.initQueryCharacterInfo(killList[i].Cdkey,null,OnClickItemCallBack);
        });
        prefab.collector.gameObject.SetActive(true);
        var img = rObj.GetComponent<Image>();
        if ((i + 1) % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        prefab.SetEffectByRanking(i + 1);
        prefab.Name = killList[rIndex].Name;
        prefab.CustonText1 = killList[rIndex].Job;
        prefab.CustonText2 = killList[rIndex].Kill.ToString();
    }

    /// <summary>
    /// Family rows from the last 家族排行 message, read by OnFamilyItemByIndex.
    /// </summary>
    private Google.Protobuf.Collections.RepeatedField<Proto_RankInfo> familyList;
    /// <summary>
    /// Fetched and initialised on the first family refresh only. Later refreshes only reset its
    /// item count.
    /// </summary>
    private LoopStaggeredGridView familyLoopView;
    /// <summary>
    /// 刷新家族排行面板
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshFamilyList(Proto_SC_RankList rInfo)
    {
        // Unlike most refreshes, this one leaves the pet sub-buttons as they are and has no empty
        // placeholder.
        HideWin();
        m_Obj_FamilyWIn.SetActive(true);
        familyList = rInfo.List;
        // The first refresh initialises the loop view with the shared layout and item callback.
        // Later refreshes set the new count and redraw the visible items.
        if (familyLoopView == null)
        {
            familyLoopView = m_URollv_FamilyScrollView.GetComponent<LoopStaggeredGridView>();
            familyLoopView.InitListView(familyList.Count, param, OnFamilyItemByIndex);
        }
        else
        {
            familyLoopView.SetListItemCount(familyList.Count);
            familyLoopView.RefreshAllShownItem();
        }
    }

    /// <summary>
    /// Builds the row for rIndex from the Com_FameRankListPrefab template and sets its background
    /// and rank badge. With rank = rIndex + 1, even ranks get their background alpha set to 0, so
    /// ranks 2 and 4 are transparent and ranks 1 and 3 keep the template colour.
    /// </summary>
    private LoopStaggeredGridViewItem OnFamilyItemByIndex(LoopStaggeredGridView rView, int rIndex)
    {
        if (rIndex < 0 || rIndex > familyList.Count)
        {
            return null;
        }
        var item = rView.NewListViewItem("Com_FameRankListPrefab");
        var i = rIndex + 1;
        var trans = item.transform;
        trans.gameObject.SetActive(true);
        if (i % 2 == 0)
        {
            var bgImg = trans.GetComponent<Image>();
            var color = bgImg.color;
            bgImg.color = new Color(color.r, color.g, color.b, 0);
        }
        // Each row shows its own badge.
        var rankingImage = item.GetComponent<ReferenceCollector>().GetComponent<Image>("Img_RankingImage");
        // The badge is shown for ranks 1 to 3 only and loads the file named rank + 2. Rank 1 loads
        // 3.png and rank 3 loads 5.png.
        rankingImage.gameObject.SetActive(i <= 3);
        if (i <= 3)
        {
            rankingImage.LoadSpriteFromProject($"assets/res/art/ui/atlastex/leaderboard/{i + 2}.png");
        }
        return item;
    }

    /// <summary>
    /// 刷新等级面板
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshLevelList(Proto_SC_RankList rInfo)
    {
        // Same flow as RefreshFameList, using the level window, scroll view and empty placeholder.
        HideWin();
        HideAllLeftSecondBtn();
        m_Obj_LevelWin.SetActive(true);
        levelList = rInfo.List;
        if (levelList.Count > 0)
        {
            m_GRoll_LevelScrollView.gameObject.SetActive(true);
            m_Obj_LevelEmpty.SetActive(false);

            m_GRoll_LevelScrollView.OnCellValid = LevelListCellCallBack;
            m_GRoll_LevelScrollView.Load(levelList.Count);
        }
        else
        {
            m_GRoll_LevelScrollView.gameObject.SetActive(false);
            m_Obj_LevelEmpty.SetActive(true);
        }
    }

    /// <summary>
    /// Same cell filling as the fame list, but over levelList, showing level and family name.
    /// </summary>
    private void LevelListCellCallBack(int rIndex, GameObject rObj)
    {
        var i = rIndex;


        int key = rObj.GetHashCode();
        Com_RankListPrefab prefab = null;
        if (m_rankListsPre.ContainsKey(key))
        {
            prefab = m_rankListsPre[key];
        }
        else
        {
            prefab = new Com_RankListPrefab();
            prefab.InitGeneralObjects(rObj);
            m_rankListsPre.Add(key, prefab);
        }
        prefab.Button.onClick.RemoveAllListeners();
        prefab.Button.onClick.AddListener(() =>
        {
            PlayerDataHolder.initQueryCharacterInfo(levelList[i].Cdkey,null,OnClickItemCallBack);
        });
        prefab.collector.gameObject.SetActive(true);
        var img = rObj.GetComponent<Image>();
        if ((i + 1) % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        prefab.SetEffectByRanking(i + 1);
        prefab.Name = levelList[rIndex].Name;
        prefab.CustonText1 = levelList[rIndex].Level.ToString();
        prefab.CustonText2 = levelList[rIndex].Family;
    }



    /// <summary>
    /// 声望\家族\百人擂台\等级 格子打开玩家信息回调事件
    /// </summary>
    /// <param name="info">玩家信息</param>
    private void OnClickItemCallBack(Proto_PlayerInfo info)
    {
        // Wraps the query result and opens PlayerInfoPanel. Every row click in the fame, seal,
        // kill, level and magic stone lists ends here.
        PlayerInfoData data = new PlayerInfoData();
        data.info = info;
        data.ismid = true;
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(data, "");
    }



    /// <summary>
    /// Level and magic stone rows. Each refresh replaces them, and their cell callbacks read them.
    /// </summary>
    private Google.Protobuf.Collections.RepeatedField<Proto_RankInfo> levelList;
    private Google.Protobuf.Collections.RepeatedField<Proto_RankInfo> magicDropList;

    /// <summary>
    /// 刷新魔石面板
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshmagicDropList(Proto_SC_RankList rInfo)
    {
        HideWin();
        HideAllLeftSecondBtn();
        m_Obj_MagicStoneWin.SetActive(true);
        magicDropList = rInfo.List;
        // UpdateTime is turned into text, parsed by TimeFormat.GetDateTime and shown as yyyy/MM/dd
        // HH:mm after the fixed rule text.
        m_Txt_DropRule.text = "每4小时更新一次当日数据 当前数据更新时间 " + TimeFormat.GetDateTime(rInfo.UpdateTime.ToString()).ToString("yyyy/MM/dd HH:mm");
        if (magicDropList.Count > 0)
        {
            m_GRoll_MagicStoneScrollView.gameObject.SetActive(true);
            m_Obj_MagicStoneEmpty.gameObject.SetActive(false);

            m_GRoll_MagicStoneScrollView.OnCellValid = MagicStoneCellCallBack;
            m_GRoll_MagicStoneScrollView.Load(magicDropList.Count);
        }
        else
        {
            m_GRoll_MagicStoneScrollView.gameObject.SetActive(false);
            m_Obj_MagicStoneEmpty.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same cell filling as the fame list, but over magicDropList, showing job and the Moshi value.
    /// </summary>
    private void MagicStoneCellCallBack(int rIndex, GameObject rObj)
    {
        var i = rIndex;


        int key = rObj.GetHashCode();
        Com_RankListPrefab prefab = null;
        if (m_rankListsPre.ContainsKey(key))
        {
            prefab = m_rankListsPre[key];
        }
        else
        {
            prefab = new Com_RankListPrefab();
            prefab.InitGeneralObjects(rObj);
            m_rankListsPre.Add(key, prefab);
        }
        prefab.Button.onClick.RemoveAllListeners();
        prefab.Button.onClick.AddListener(() =>
        {
            PlayerDataHolder.initQueryCharacterInfo(magicDropList[i].Cdkey,null,OnClickItemCallBack);
        });
        prefab.collector.gameObject.SetActive(true);
        var img = rObj.GetComponent<Image>();
        if ((i + 1) % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        prefab.SetEffectByRanking(i + 1);
        prefab.Name = magicDropList[rIndex].Name;
        prefab.CustonText1 = magicDropList[rIndex].Job;
        prefab.CustonText2 = $"{magicDropList[rIndex].Moshi}";
    }

    /// <summary>
    /// Created on the first battle top refresh only, like familyLoopView.
    /// </summary>
    private LoopStaggeredGridView battleTopLoopView;
    /// <summary>
    /// 刷新战力面板
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshbattleTopList(Proto_SC_RankList rInfo)
    {
        HideWin();
        HideAllLeftSecondBtn();
        m_Obj_BattleTopWin.SetActive(true);
        // Rows are copied out of the message into the panel's list, so the list changes only here.
        battleTopList.Clear();
        for (int i = 0; i < rInfo.List.Count; i++)
        {
            battleTopList.Add(rInfo.List[i]);
        }
        if (battleTopLoopView == null)
        {
            battleTopLoopView = m_URollv_BattleTopScrollview.GetComponent<LoopStaggeredGridView>();
            battleTopLoopView.InitListView(battleTopList.Count, param, OnBattleTopItemByIndex);
        }
        else
        {
            battleTopLoopView.SetListItemCount(battleTopList.Count);
            battleTopLoopView.RefreshAllShownItem();
        }
    }

    /// <summary>
    /// Builds a battle top row from the Com_BattleTopRankListPrefab template. Unlike the family and
    /// bairen rows, it uses a cached Com_RankListPrefab wrapper and writes name, level and family.
    /// i is the 1-based rank, so i = 2 loads bg_figure_01 and i = 1 loads bg_figure_02.
    /// </summary>
    private LoopStaggeredGridViewItem OnBattleTopItemByIndex(LoopStaggeredGridView rView, int rIndex)
    {
        if (rIndex < 0 || rIndex > battleTopList.Count)
        {
            return null;
        }
        var item = rView.NewListViewItem("Com_BattleTopRankListPrefab");
        var i = rIndex + 1;
        // Keyed by the pooled item's GameObject, so a recycled item reuses its wrapper from the
        // shared dictionary.
        int key = item.gameObject.GetHashCode();
        Com_RankListPrefab prefab = null;
        if (m_rankListsPre.ContainsKey(key))
        {
            prefab = m_rankListsPre[key];
        }
        else
        {
            prefab = new Com_RankListPrefab();
            prefab.InitGeneralObjects(item.gameObject);
            m_rankListsPre.Add(key, prefab);
        }
        item.gameObject.SetActive(true);
        var img = item.GetComponent<Image>();
        if (i % 2 == 0)
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else
        {
            img.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        prefab.SetEffectByRanking(i);
        prefab.Name = battleTopList[rIndex].Name;
        prefab.CustonText1 = battleTopList[rIndex].Level.ToString();
        prefab.CustonText2 = battleTopList[rIndex].Family;
        return item;
    }



    /// <summary>
    /// 刷新左侧宠物排行榜
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshLeftPetNameList(Proto_SC_RankList rInfo)
    {
        // Builds one pet type button per entry in rInfo.List directly beneath the pet category,
        // then selects the first one, which requests its pet heads. Buttons are reused by
        // position. A new button goes to sibling index PetBtnIndex + index + 1, so with the pet
        // category at position 2 the buttons land at 3, 4 and so on. Its click listener is
        // attached only when the button is created.
        HideWin();
        HideAllLeftSecondBtn();

        for (int i = 0; i < rInfo.List.Count; i++)
        {
            Com_PageSecondBtn secondBtn;
            int index = i;
            if (i < leftSecondBtn.Count)
            {
                // 第二层排行宠物名字
                secondBtn = leftSecondBtn[i];
            }
            else
            {
                // 第二层排行宠物名字
                secondBtn = new Com_PageSecondBtn();
                ReferenceCollector m_Refer_SecondBtn = GameObject.Instantiate(m_Com_PageSecondBtn.collector, m_URollv_LeftScrollView.content);
                secondBtn.InitGeneralObjects(m_Refer_SecondBtn);
                leftSecondBtn.Add(secondBtn);
                secondBtn.collector.transform.SetSiblingIndex(PetBtnIndex + index + 1);
                secondBtn.collector.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Captures this message and index. The button passes itself so the highlight
                    // can be matched by name.
                    OnClickPageSecondBtnCallBack(rInfo,index,secondBtn);
                });
            }
            secondBtn.collector.gameObject.SetActive(true);
            secondBtn.m_Txt_Name.text = rInfo.List[index].Name;
        }

        // Selects the first type at once, which sends a request even if the sub-buttons are hidden
        // below.
        OnClickPageSecondBtnCallBack(rInfo, 0,leftSecondBtn[0]);

        // When the pet category is collapsed, the buttons are built but stay hidden.
        if (!isClickPetList)
        {
            HideAllLeftSecondBtn();
        }
    }

    /// <summary>
    /// 关闭所有宠物排行子菜单
    /// </summary>
    private void HideAllLeftSecondBtn()
    {
        // Accepts a null or empty list, so it can run before the list exists or after OnDestroy
        // drops it.
        if (leftSecondBtn != null && leftSecondBtn.Count > 0)
        {
            foreach (var item in leftSecondBtn)
            {
                item.collector.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击第二层排行宠物名字
    /// </summary>
    /// <param name="index"></param>
    private void OnClickPageSecondBtnCallBack(Proto_SC_RankList rInfo, int index,Com_PageSecondBtn item)
    {
        // Requests the pet heads (宠物排行头像列表) for the chosen type. OnEvent routes the reply to
        // RefreshPetLeftList.
        Proto_CS_GetRank proto = new Proto_CS_GetRank();
        proto.Type = "宠物排行头像列表";
        proto.Id = rInfo.List[index].Id;
        proto.RankId = rInfo.RankId;
        Manager<LeaderboardManager>.Instance.SendGetRankingData(proto);
        //第二层排行点击状态都是不可用，当前点击是可用显示
        for (int i = 0; i < leftSecondBtn.Count; i++)
        {
            // The highlight is matched by displayed name, not by position, so two buttons with the
            // same name would both be highlighted in the brighter colour.
            if (item.m_Txt_Name.text == leftSecondBtn[i].m_Txt_Name.text) 
            {
                leftSecondBtn[i].m_Img_highlight.gameObject.SetActive(true);
                leftSecondBtn[i].m_Txt_Name.color = new Color32(253, 229, 190, 255);

            }
            else
            {
                leftSecondBtn[i].m_Img_highlight.gameObject.SetActive(false);
                leftSecondBtn[i].m_Txt_Name.color = new Color32(199, 177, 141, 255);
            }
        }
    }

    private List<Com_PetHead> m_petHeadLists;
    private GameObject m_Select;
    /// <summary>
    /// 刷新宠物面板
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshPetLeftList(Proto_SC_RankList rInfo)
    {
        // Does not hide the pet sub-buttons, so the type list stays open while the heads are
        // shown.
        HideWin();
        m_Obj_PetWin.SetActive(true);
        // Hides every head first. Only the first List.Count heads are shown again.
        foreach (var item in m_petHeadLists)
        {
            item.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < rInfo.List.Count; i++)
        {
            Com_PetHead petHead;
            int index = i;
            // Level is clamped to the range 1 to 7 to choose the frame sprites. Level 0 uses
            // frame_petbox01 and frame_petbg1; level 9 uses frame_petbox07 and frame_petbg7.
            int level = rInfo.List[index].Level;
            if (level < 1)
            {
                level = 1;
            }
            else if (level > 7)
            {
                level = 7;
            }
            if (m_petHeadLists.Count > i)
            {
                petHead = m_petHeadLists[i];
            }
            else
            {
                petHead = new Com_PetHead();
                ReferenceCollector petHeadPre = GameObject.Instantiate(m_Com_PetHead.collector, m_URollv_PetScrollView.content);
                petHead.InitGeneralObjects(petHeadPre);
                m_petHeadLists.Add(petHead);
            }
            petHead.collector.gameObject.SetActive(true);
            petHead.m_Img_Box.LoadSpriteFromProject($"assets/res/art/ui/atlastex/petbook/frame_petbox0{level}.png");
            petHead.m_Img_Bg.LoadSpriteFromProject($"assets/res/art/ui/atlastex/petbook/frame_petbg{level}.png");
            petHead.m_Txt_Level.text = "";
            Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(petHead.m_Img_Head, (uint)rInfo.List[index].GraNo);
            CustomButton btn = petHead.Button;
            // Listeners are replaced on each refresh, so a reused head acts on its current entry.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                Proto_CS_GetRank proto = new Proto_CS_GetRank();
                proto.Type = "宠物排行排名列表";
                proto.Id = rInfo.List[index].Id;
                proto.RankId = rInfo.RankId;
                Manager<LeaderboardManager>.Instance.SendGetRankingData(proto);
                // Only one selection marker is visible at a time: the previous head's marker is
                // hidden before this one's is shown.
                if (m_Select != null)
                {
                    m_Select.SetActive(false);
                }
                m_Select = petHead.m_Img_Select.gameObject;
                m_Select.SetActive(true);
                // Remembered for RefreshPetPlayerNameList, which passes it to each row's fire
                // button.
                SelectPetId = rInfo.List[index].Id;
                
            });
            // The first head is clicked automatically, which requests its ranking list.
            if (index == 0)
            {
                btn.onClick.Invoke();
            }
        }
    }
    /// <summary>
    /// Id of the pet whose head was last clicked. It is 0 until a head is clicked.
    /// </summary>
    int SelectPetId;
    private List<Com_PetRankingTemplate> m_petRankingList;

    /// <summary>
    /// 刷新宠物排行名单
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshPetPlayerNameList(Proto_SC_RankList rInfo)
    {
        // Hides all existing rows. The rows for this message are shown again below.
        if (m_petRankingList.Count > 0)
        {
            foreach (var item in m_petRankingList)
            {
                item.collector.gameObject.SetActive(false);
            }
        }
        if (rInfo.List.Count > 0)
        {
            m_URollv_PetRankingScrollView.gameObject.SetActive(true);
            m_Obj_PetEmpty.gameObject.SetActive(false);

            for (int i = 0; i < rInfo.List.Count; i++)
            {
                int index = i;
                Com_PetRankingTemplate petRankingItem;
                if (m_petRankingList.Count > i)
                {
                    petRankingItem = m_petRankingList[i];
                }
                else
                {
                    ReferenceCollector petRankingItemPre = GameObject.Instantiate(m_Com_PetRankingTemplate.collector, m_URollv_PetRankingScrollView.content);
                    petRankingItem = new Com_PetRankingTemplate();
                    petRankingItem.InitGeneralObjects(petRankingItemPre);
                    m_petRankingList.Add(petRankingItem);
                }
                petRankingItem.m_Txt_Name.text = rInfo.List[i].Name;
                // SetEffectByIndex receives the 0-based position.
                petRankingItem.SetEffectByIndex(i);
                petRankingItem.collector.gameObject.SetActive(true);

                // Listeners are replaced so a reused row requests details for its current entry.
                petRankingItem.m_btn.onClick.RemoveAllListeners();
                petRankingItem.m_btn.onClick.AddListener(() =>
                {
                    Proto_CS_GetRank proto = new Proto_CS_GetRank();
                    proto.Type = "宠物排行宠物信息";
                    proto.Id = rInfo.List[index].Id;
                    proto.RankId = rInfo.RankId;
                    // Petid carries the message's own Id, alongside the row Id and RankId.
                    proto.Petid = rInfo.Id;
                    Manager<LeaderboardManager>.Instance.SendGetRankingData(proto);

                });
                // Each row gets the currently selected pet id and OnClickBtnFireCallback, which
                // later receives a pet id and an index.
                petRankingItem.SetBtnFireCallback(SelectPetId, OnClickBtnFireCallback);
            }
        }
        else
        {
            m_URollv_PetRankingScrollView.gameObject.SetActive(false);
            m_Obj_PetEmpty.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 点击宠物收藏
    /// </summary>
    /// <param name="petID"></param>
    /// <param name="index"></param>
    private void OnClickBtnFireCallback(int petID, int index)
    {
        // Looks up the pet's config, then finds the bonus entry by the pet's ETRARE value. The
        // 0-based index is shown as rank index + 1 and also selects the entry in Bonus.
        cfg.Pet.EnemyCommBaseConfig petConfig = Manager<PetManager>.Instance.EnemyData[petID];
        var bonus = Manager<cfg.ConfigManager>.Instance.GetTbPetAttributeBounsConfig().DataMap[petConfig.ETRARE];
        m_Txt_AttributeBounsTitle.text = "榜单加成";
        string petDetail = $"宠物：<color=#FAD940>{petConfig.ETNAME}</color>";
        string typeDetail = $"类型：{bonus.Detail}第<color=#FAD940>{index + 1}</color>名";
        // Bonus values are divided by 100 for display as a percentage, so 150 becomes 1.5%.
        string attributeDetail = $"属性加成：\n\r全队基础属性增加<color=#FAD940>{bonus.Bonus[index] / 100f}%</color>";
        m_Txt_AttributeBounsDetail.text = petDetail + "\n\r" + typeDetail + "\n\r" + attributeDetail;
        m_Obj_AttributeBounsWin.SetActive(true);
    }

    private void OnClickCloseAttributeBounsCallback()
    {
        m_Obj_AttributeBounsWin.SetActive(false);
    }

    /// <summary>
    /// 打开宠物信息
    /// </summary>
    /// <param name="rInfo"></param>
    private void ShowPeiInfo(Proto_SC_RankList rInfo)
    {
        //显示宠物信息
        Manager<PetManager>.Instance.ShowPetInfoWindow(rInfo.Pet);
    }

    /// <summary>
    /// 打开宠物面板回调
    /// </summary>
    /// <param name="index"></param>
    private void OnSelectPetCallback( int index)
    {
        // Submits the picked pet index under the 提交宠物 type with a fixed RankId of 2.
        Proto_CS_GetRank proto = new Proto_CS_GetRank();
        proto.Type = "提交宠物";
        proto.RankId = 2;
        proto.Index = index;
        Manager<LeaderboardManager>.Instance.SendGetRankingData(proto);
    }

    private LoopStaggeredGridView bairenLoopView;
    /// <summary>
    /// 刷新百人排行面板
    /// </summary>
    /// <param name="rInfo"></param>
    private void RefreshBaiRenList(Proto_SC_RankList rInfo)
    {
        // Like the family refresh, this leaves the pet sub-buttons alone. Rows are copied into
        // bairenList.
        HideWin();
        m_Obj_BairenWin.SetActive(true);
        bairenList.Clear();
        for (int i = 0; i < rInfo.List.Count; i++)
        {
            bairenList.Add(rInfo.List[i]);
        }
        if (bairenLoopView == null)
        {
            bairenLoopView = m_URollv_BairenScrollView.GetComponent<LoopStaggeredGridView>();
            bairenLoopView.InitListView(bairenList.Count, param, OnBaiRenItemByIndex);
        }
        else
        {
            bairenLoopView.SetListItemCount(bairenList.Count);
            bairenLoopView.RefreshAllShownItem();
        }
    }

    /// <summary>
    /// Same row setup as OnFamilyItemByIndex but from the listPrefab template: transparent
    /// background on even ranks and a badge on ranks 1 to 3.
    /// </summary>
    private LoopStaggeredGridViewItem OnBaiRenItemByIndex(LoopStaggeredGridView rView, int rIndex)
    {
        if (rIndex < 0 || rIndex > bairenList.Count)
        {
            return null;
        }
        var item = rView.NewListViewItem("listPrefab");
        var i = rIndex + 1;
        var trans = item.transform;
        trans.gameObject.SetActive(true);
        if (i % 2 == 0)
        {
            var bgImg = trans.GetComponent<Image>();
            var color = bgImg.color;
            bgImg.color = new Color(color.r, color.g, color.b, 0);
        }
        var rankingImage = item.GetComponent<ReferenceCollector>().GetComponent<Image>("Img_RankingImage");
        rankingImage.gameObject.SetActive(i <= 3);
        if (i <= 3)
        {
            rankingImage.LoadSpriteFromProject($"assets/res/art/ui/atlastex/leaderboard/{i + 2}.png");
        }
        return item;
    }

    /// <summary>
    /// Single entry point for every reply. The object is cast to Proto_SC_RankList and its Type
    /// selects the refresh method; an unrecognised Type does nothing.
    /// </summary>
    private void OnEvent(object _obj)
    {
        Proto_SC_RankList rInfo = (Proto_SC_RankList)_obj;
        if (rInfo.Type == "排行列表")
        {
            RefreshLeftList(rInfo);
        }
        else if (rInfo.Type == "声望排行")
        {
            RefreshFameList(rInfo);
        }
        else if (rInfo.Type == "家族排行")
        {
            RefreshFamilyList(rInfo);
        }
        else if (rInfo.Type == "等级排行")
        {
            RefreshLevelList(rInfo);
        }
        else if (rInfo.Type == "宠物排行类型列表")
        {
            RefreshLeftPetNameList(rInfo);
        }
        else if (rInfo.Type == "宠物排行头像列表")
        {
            RefreshPetLeftList(rInfo);
        }
        else if (rInfo.Type == "宠物排行排名列表")
        {
            RefreshPetPlayerNameList(rInfo);
        }
        else if (rInfo.Type == "宠物排行宠物信息")
        {
            // Pet details are shown by PetManager in its own window, not inside this panel.
            ShowPeiInfo(rInfo);
        }
        else if (rInfo.Type == "百人排行")
        {
            RefreshBaiRenList(rInfo);
        }
        else if (rInfo.Type == "魔石排行")
        {
            RefreshmagicDropList(rInfo);
        }
        else if (rInfo.Type == "封印数排行")
        {
            RefreshSealList(rInfo);
        }
        else if (rInfo.Type == "杀敌排行")
        {
            RefreshKillList(rInfo);
        }
    }
}
