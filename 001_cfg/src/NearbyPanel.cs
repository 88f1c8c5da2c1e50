/*
 * Lists other players near the local player on five tabs: tab 0 shows everyone in a scrolling
 * grid, and tabs 1 to 4 show those flagged for team, trade, battle or watch, five to a page.
 * Picking a tab or pressing refresh rebuilds the player set from EntityDataHolder and asks
 * RoleManager for details. The NEARBY reply then fills the per-tab index lists and redraws.
 * Position events keep each listed player's x and y current, so a clicked entry walks to the
 * latest spot. OnShow builds all lists and handlers, and OnDestroy unsubscribes both events and
 * drops them.
 */
using Cysharp.Text;
using DG.Tweening;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ConfigDataManager;

public class NearbyPanel : UIPanel,IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/nearby/nearbypanel.prefab";

    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public TextMeshProUGUI m_Txt_Title;
    public GameObject m_Obj_Default;
    public CustomToggle m_Tog_Tab1;
    public CustomToggle m_Tog_Tab2;
    public CustomToggle m_Tog_Tab3;
    public CustomToggle m_Tog_Tab4;
    public CustomToggle m_Tog_Tab5;
    public GameObject m_Obj_All;
    public LoopGridScroll m_GRoll_All;
    public GameObject m_Obj_Other;
    public Com_NearbyOther m_Com_NearbyOther1;
    public Com_NearbyOther m_Com_NearbyOther2;
    public Com_NearbyOther m_Com_NearbyOther3;
    public Com_NearbyOther m_Com_NearbyOther4;
    public Com_NearbyOther m_Com_NearbyOther5;
    public TextMeshProUGUI m_Txt_ViewNum;
    public CustomButton m_Btn_Previous;
    public CustomButton m_Btn_Next;
    public TextMeshProUGUI m_Txt_Num;
    public CustomButton m_Btn_Refresh;
    public GameObject m_Obj_Hide;
    public CustomButton m_Btn_Close;
    public Com_Mulit m_Com_Mulit;
    public Com_Currency m_Currency;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;

    /// <summary>
    /// Holds m_Tog_Tab1 to m_Tog_Tab5 in order; the position of the toggle that turns on becomes
    /// pageindex.
    /// </summary>
    private CustomToggle[] m_PageToggle;
    /// <summary>
    /// nowPage is the 1-based page shown on tabs 1 to 4; endPage is the page count from the last
    /// refresh of those tabs and is at least 1 after such a refresh; pageindex is the selected tab,
    /// -1 until a toggle turns on.
    /// </summary>
    private int nowPage = -1;
    private int endPage = -1;
    private int pageindex = -1;

    /// <summary>
    /// One list of object indices per tab; entry 0 is cleared but not filled in this class, since
    /// tab 0 reads m_Characters instead.
    /// </summary>
    public List<List<int>> characterDataList;

    /// <summary>
    /// Players from the latest initCharacterData, keyed by object index and excluding the local
    /// player; replies and position events only update keys already here.
    /// </summary>
    private Dictionary<int, CharacterData> m_CharacterDatas;
    /// <summary>
    /// List of m_CharacterDatas values taken when the set is rebuilt; grid cells read from it by
    /// index.
    /// </summary>
    private List<CharacterData> m_Characters;

    private MEventHandle m_EventHandle;

    /// <summary>
    /// Item wrappers keyed by the cell GameObject's instance ID, so a recycled grid cell is wrapped
    /// once and then reused.
    /// </summary>
    private Dictionary<int, Com_NearbyItem> m_PlayersPool;

    private Com_NearbyOther[] m_Com_NearbyOthers;
    private MEventHandle m_RefreshObjXY;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector refCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (refCollector != null)
        {
            InitGeneralObjects(refCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        m_Btn_Background = refs[0] as Button;
        m_Txt_Title = refs[1] as TextMeshProUGUI;
        m_Obj_Default = refs[2] as GameObject;
        m_Tog_Tab1 = refs[3] as CustomToggle;
        m_Tog_Tab2 = refs[4] as CustomToggle;
        m_Tog_Tab3 = refs[5] as CustomToggle;
        m_Tog_Tab4 = refs[6] as CustomToggle;
        m_Tog_Tab5 = refs[7] as CustomToggle;
        m_Obj_All = refs[8] as GameObject;
        m_GRoll_All = refs[9] as LoopGridScroll;
        m_Obj_Other = refs[10] as GameObject;
        m_Com_NearbyOther1 = new Com_NearbyOther();
        // Each sub-component is built from its own ExportUI slot, and ClearGeneralObjects releases
        // it before dropping the reference.
        m_Com_NearbyOther1.InitGeneralObjects(refs[11] as ExportUI);
        m_Com_NearbyOther2 = new Com_NearbyOther();
        m_Com_NearbyOther2.InitGeneralObjects(refs[12] as ExportUI);
        m_Com_NearbyOther3 = new Com_NearbyOther();
        m_Com_NearbyOther3.InitGeneralObjects(refs[13] as ExportUI);
        m_Com_NearbyOther4 = new Com_NearbyOther();
        m_Com_NearbyOther4.InitGeneralObjects(refs[14] as ExportUI);
        m_Com_NearbyOther5 = new Com_NearbyOther();
        m_Com_NearbyOther5.InitGeneralObjects(refs[15] as ExportUI);
        m_Txt_ViewNum = refs[16] as TextMeshProUGUI;
        m_Btn_Previous = refs[17] as CustomButton;
        m_Btn_Next = refs[18] as CustomButton;
        m_Txt_Num = refs[19] as TextMeshProUGUI;
        m_Btn_Refresh = refs[20] as CustomButton;
        m_Obj_Hide = refs[21] as GameObject;
        m_Btn_Close = refs[22] as CustomButton;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(refs[23] as ExportUI);
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(refs[24] as ExportUI);
        m_Obj_TabList = refs[25] as GameObject;
        m_Tog_Tab_1 = refs[26] as CustomToggle;
        m_Tog_Tab_2 = refs[27] as CustomToggle;
        m_Tog_Tab_3 = refs[28] as CustomToggle;
        m_Tog_Tab_4 = refs[29] as CustomToggle;
        m_Tog_Tab_5 = refs[30] as CustomToggle;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Obj_Default = null;
        m_Tog_Tab1 = null;
        m_Tog_Tab2 = null;
        m_Tog_Tab3 = null;
        m_Tog_Tab4 = null;
        m_Tog_Tab5 = null;
        m_Obj_All = null;
        m_GRoll_All = null;
        m_Obj_Other = null;
        m_Com_NearbyOther1.ClearGeneralObjects();
        m_Com_NearbyOther1 = null;
        m_Com_NearbyOther2.ClearGeneralObjects();
        m_Com_NearbyOther2 = null;
        m_Com_NearbyOther3.ClearGeneralObjects();
        m_Com_NearbyOther3 = null;
        m_Com_NearbyOther4.ClearGeneralObjects();
        m_Com_NearbyOther4 = null;
        m_Com_NearbyOther5.ClearGeneralObjects();
        m_Com_NearbyOther5 = null;
        m_Txt_ViewNum = null;
        m_Btn_Previous = null;
        m_Btn_Next = null;
        m_Txt_Num = null;
        m_Btn_Refresh = null;
        m_Obj_Hide = null;
        m_Btn_Close = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
    }

    public NearbyPanel() : base(EUILayer.Popup, EUIRepelType.Ignore, EUIRepelType.Self)
    {
        customRepelGroupId = 511;
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "附 近";

        // The five detail slots and five page toggles are gathered into arrays so refreshInfo and
        // the toggle loop can address them by index.
        m_Com_NearbyOthers = new Com_NearbyOther[5];
        m_Com_NearbyOthers[0] = m_Com_NearbyOther1;
        m_Com_NearbyOthers[1] = m_Com_NearbyOther2;
        m_Com_NearbyOthers[2] = m_Com_NearbyOther3;
        m_Com_NearbyOthers[3] = m_Com_NearbyOther4;
        m_Com_NearbyOthers[4] = m_Com_NearbyOther5;

        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);

        characterDataList = new List<List<int>>();
        m_PageToggle = new CustomToggle[5];
        m_PageToggle[0] = m_Tog_Tab1;
        m_PageToggle[1] = m_Tog_Tab2;
        m_PageToggle[2] = m_Tog_Tab3;
        m_PageToggle[3] = m_Tog_Tab4;
        m_PageToggle[4] = m_Tog_Tab5;
        m_CharacterDatas = new Dictionary<int, CharacterData>();
        m_PlayersPool = new Dictionary<int, Com_NearbyItem>();

        m_GRoll_All.OnCellValid = OnCellPlayerCallback;

        m_EventHandle = Manager<RoleManager>.Instance.OnEvent.Add(OnEvent);
        m_RefreshObjXY = Manager<EntityManager>.Instance.OnEventRefreshObjXY.Add(OnRefreshObjXYEvent);

        // One list per tab, indices 0 to 4, matching the toggles; refreshInfo indexes these by the
        // selected tab.
        characterDataList.Add(new List<int>());
        characterDataList.Add(new List<int>());
        characterDataList.Add(new List<int>());
        characterDataList.Add(new List<int>());
        characterDataList.Add(new List<int>());
        m_Btn_Refresh.onClick.AddListener(() =>
        {
            initCharacterData();
        });
        for (int i = 0;i< m_PageToggle.Length; i++)
        {
            // Copies the loop variable so each listener reports its own tab; a toggle turning off
            // is ignored, so only the newly selected tab acts.
            int index = i;
            m_PageToggle[i].onValueChanged.AddListener((bool ison) =>
            {
                if (!ison) return;

                OnPageToggleClick(index);
            });
        }
        m_Btn_Previous.onClick.AddListener(() =>
        {
            // Clamps at page 1; for example, pressing Previous on page 1 stays on 1 and redraws
            // the same page.
            nowPage--;
            if (nowPage <= 0)
                nowPage = 1;

            refreshInfo(pageindex);
        });
        m_Btn_Next.onClick.AddListener(() =>
        {
            // Clamps at endPage, falling back to 1 when endPage is 0; for example, with 7 entries
            // endPage is 2, so Next on page 2 stays on 2.
            nowPage++;
            if (nowPage > endPage)
            {
                nowPage = endPage;
                if (nowPage == 0)
                    nowPage = 1;
            }

            refreshInfo(pageindex);
        });
        m_PageToggle[0].IsOn = true;
    }
    protected override void OnDestroy()
    {
        // Both subscriptions are removed here so the handlers stop firing once the panel is gone.
        Manager<RoleManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        Manager<EntityManager>.Instance.OnEventRefreshObjXY.Remove(m_RefreshObjXY);
        m_RefreshObjXY = null;
        foreach (var com in m_PlayersPool)
        {
            com.Value.ClearGeneralObjects();
        }
        m_PlayersPool.Clear();
        m_PlayersPool = null;
        m_Characters = null;
        m_CharacterDatas.Clear();
        m_CharacterDatas = null;
        m_PageToggle = null;
        characterDataList.Clear();
        characterDataList = null;

        m_Com_NearbyOthers = null;
    }
    /// <summary>
    /// Handles only NEARBY events of the object-data type. Each returned object still in
    /// m_CharacterDatas gets its job, team, trade, battle and watch fields copied in, and its index
    /// is appended to every tab list whose flag is positive; for example, teamnum 2 and trade 1
    /// place it in lists 1 and 2. Objects outside the current set are ignored, and the selected tab
    /// is redrawn afterwards.
    /// </summary>
    private void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case ROLE_TYPE_EVENT.NEARBY:
                Proto_SC_Nearby SC = (Proto_SC_Nearby)_obj;
                if (SC.Type == "对象数据")
                {
                    for (int i = 0; i < SC.Objs.Count; i++)
                    {
                        if (m_CharacterDatas.ContainsKey(SC.Objs[i].Objindex))
                        {
                            CharacterData info = m_CharacterDatas[SC.Objs[i].Objindex];
                            info.useFlag = true;
                            info.job = SC.Objs[i].Job;
                            info.teamnum = SC.Objs[i].Teamnum;
                            info.trade = SC.Objs[i].Trade;
                            info.battle = SC.Objs[i].Battle;
                            info.watch = SC.Objs[i].Watch;
                            // Written back so the dictionary entry carries the new fields.
                            m_CharacterDatas[SC.Objs[i].Objindex] = info;

                            if (info.teamnum > 0)
                            {
                                characterDataList[1].Add(info.objindex);
                            }
                            if (info.trade > 0)
                            {
                                characterDataList[2].Add(info.objindex);
                            }
                            if (info.battle > 0)
                            {
                                characterDataList[3].Add(info.objindex);
                            }
                            if (info.watch > 0)
                            {
                                characterDataList[4].Add(info.objindex);
                            }
                        }

                    }
                    refreshInfo(pageindex);
                }
                break;
        }
    }

    /// <summary>
    /// Wraps the cell on first use, then binds it with the full m_Characters list and the cell
    /// index.
    /// </summary>
    void OnCellPlayerCallback(int index, GameObject _obj)
    {
        int hashCode = _obj.GetInstanceID();

        Com_NearbyItem com;
        if (!m_PlayersPool.ContainsKey(hashCode))
        {
            com = new Com_NearbyItem();
            com.InitGeneralObjects(_obj);
            m_PlayersPool.Add(hashCode, com);
        }
        com = m_PlayersPool[hashCode];

        com.SetData(m_Characters, index);
    }

    /// <summary>
    /// Rebuilds the player set and sends a new request, then shows the grid for tab 0 or the
    /// five-slot view otherwise. Tabs 1 to 4 restart at page 1, while tab 0 leaves nowPage as it
    /// was. The immediate refresh sees the just-cleared tab lists, and the NEARBY reply redraws
    /// once the flags arrive.
    /// </summary>
    private void OnPageToggleClick(int index)
    {
        pageindex = index;
        initCharacterData();
        m_Obj_All.gameObject.SetActive(index == 0);
        m_Obj_Other.gameObject.SetActive(index != 0);
        switch (index)
        {
            case 1://组队
                nowPage = 1;
                break;
            case 2://交易
                nowPage = 1;
                break;
            case 3://切磋
                nowPage = 1;
                break;
            case 4://观战
                nowPage = 1;
                break;
            default:
                break;
        }
        refreshInfo(index);
    }

    /// <summary>
    /// Clears all tab lists and rebuilds the set from every player entity in EntityDataHolder
    /// except the local player. It then takes the values list and sends the collected object
    /// indices through RoleManager.SendNearby; the answers arrive in OnEvent.
    /// </summary>
    private void initCharacterData()
    {
        for (int i = 0;i< characterDataList.Count;i++)
        {
            characterDataList[i].Clear();
        }
        List<int> objindexs = new List<int>();
        m_CharacterDatas.Clear();
        foreach(var info in EntityDataHolder.characterDatas)
        {
            if (info.Key != PlayerDataHolder.playerData.objindex && info.Value.charEntityType == CharacterEntityType.Player)
            {
                m_CharacterDatas.Add(info.Key, info.Value);
                objindexs.Add(info.Value.objindex);
            }
        }
        m_Characters = m_CharacterDatas.Values.ToList();
        var common = Manager<RoleManager>.Instance;
        common.SendNearby("对象数据", objindexs);
    }

    /// <summary>
    /// Tab 0 loads the grid with a page count and shows the total. Other tabs compute endPage, hide
    /// all five slots, then fill slots from the current page.
    /// </summary>
    private void refreshInfo(int index)
    {
        if (index == 0)//全部
        {
            // Ceiling of count / 5: for example, 12 players give 3 and 0 give 0. This is a local,
            // so the endPage field is left unchanged.
            int endPage = (int)Math.Ceiling((double)m_Characters.Count / 5);
            m_GRoll_All.Load(endPage);
            m_Txt_Num.text = $"{m_Characters.Count}";
            m_Obj_Hide.SetActive(m_Characters.Count == 0);
        }
        else
        {
            m_Obj_Hide.SetActive(characterDataList[index].Count == 0);
            // Same ceiling by integer math: 7 entries give 1 + 1 = 2, 10 give 2, and 0 give 0,
            // which is raised to 1 so the label reads 1/1.
            endPage = characterDataList[index].Count / 5 + (characterDataList[index].Count % 5 > 0 ? 1 : 0);
            if (endPage == 0)
                endPage = 1;
            m_Txt_ViewNum.text = nowPage.ToString() + "/" + endPage.ToString();
            for (int i = 0; i < 5; i++)
            {
                m_Com_NearbyOthers[i].collector.gameObject.SetActive(false);
            }
            int counter = 0;
            m_Txt_Num.text = $"{characterDataList[index].Count}";
            // Starts at the first entry of nowPage; for example, page 2 of 7 entries begins at
            // index 5 and fills slots 0 and 1. The loop stops once five slots are shown.
            for (int i = (nowPage - 1) * 5; i < characterDataList[index].Count; i++)
            {
                bool show = false;
                // Checks the tab's flag in the stored data before an entry is shown.
                if (index == 1 && m_CharacterDatas[characterDataList[index][i]].teamnum > 0)
                {
                    show = true;
                }
                else if (index == 2 && m_CharacterDatas[characterDataList[index][i]].trade > 0)
                {
                    show = true;
                }
                else if (index == 3 && m_CharacterDatas[characterDataList[index][i]].battle > 0)
                {
                    show = true;
                }
                else if (index == 4 && m_CharacterDatas[characterDataList[index][i]].watch > 0)
                {
                    show = true;
                }
                if (show)
                {
                    m_Com_NearbyOthers[counter].collector.gameObject.SetActive(true);

                    // The click callback walks the local player to the target's x and y. When the
                    // move callback runs, without looking at its result, the panel closes and the
                    // tab's action uses the target's id: a TeamManager operation for tab 1,
                    // TradeManager.Open for 2, SendCreatePvp for 3 and SendLookBattle for 4.
                    m_Com_NearbyOthers[counter].SetData(m_CharacterDatas[characterDataList[index][i]], index, (_info) =>
                    {
                        var info = _info;
                        Manager<PlayerManager>.Instance.playerEntity.MoveTo(new Vector2Int(info.x, info.y), (bool a, EWalkError b) =>
                        {
                            Close();
                            switch (index)
                            {
                                case 1:
                                    Manager<TeamManager>.Instance.SendOperation("加入队伍", info.id);
                                    break;
                                case 2:
                                    Manager<TradeManager>.Instance.Open(info.id);
                                    break;
                                case 3:
                                    Manager<BattleManager>.Instance.SendCreatePvp(info.id);
                                    break;
                                case 4:
                                    Manager<BattleManager>.Instance.SendLookBattle(info.id);
                                    break;
                            }
                        });
                    });

                    counter++;
                    if (counter == 5)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Updates x and y for players already in the set so walk targets follow movement; unknown
    /// indices are ignored.
    /// </summary>
    private void OnRefreshObjXYEvent(int objIndex,int X, int Y)
    {
        CharacterData _info;
        if(m_CharacterDatas.TryGetValue(objIndex, out _info))
        {
            _info.x = X;
            _info.y = Y;
            m_CharacterDatas[objIndex] = _info;
        }
    }

}
