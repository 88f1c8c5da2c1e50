/*
 * Runs the spectate popup. It shows the maps from a watch-battle message as toggles. When a map is
 * selected, it asks BattleWatchManager for that map's watch list and shows the entries as rows
 * that can start watching. Open stores the message before showing. OnShow creates the caches,
 * subscribes to manager events and draws the maps. OnEvent routes each reply by its Type string,
 * either redrawing the map list or replacing m_players and redrawing the rows. Toggles and rows
 * are cloned from template components, cached by index and reused by hiding and reshowing them.
 * OnDestroy clears the caches and unsubscribes.
 */
using Google.Protobuf.Collections;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 观战主面板
/// </summary>
public class SpectateMainPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/spectate/spectatemainpanel.prefab";

    #region ui

    public ReferenceCollector collector;

    public Button m_Btn_Background;

    public TextMeshProUGUI m_Txt_Title;

    public CustomButton m_Btn_Close;

    public GameObject m_Obj_TabList;

    public CustomToggle m_Tog_Tab_1;

    public CustomToggle m_Tog_Tab_2;

    public CustomToggle m_Tog_Tab_3;

    public CustomToggle m_Tog_Tab_4;

    public CustomToggle m_Tog_Tab_5;

    public Com_Mulit m_Com_Mulit;

    public GameObject m_Obj_Default;

    public ScrollRect m_URollv_ListMap;

    public Com_PageToggle m_Com_MapObj;

    public ScrollRect m_URollv_ListWatch;

    public Com_WatchBatttleObj m_Com_watchListObj;

    public GameObject m_Obj_Empty;

    public Button m_Btn_Filter;

    public CustomButton m_Btn_Refresh;

    public Com_Currency m_Currency;

    public string GetResPath() { return RESPATH; }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();

        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Fields are bound by their position in ReferenceMap. Slots 9, 12, 14 and 18 each get a
    /// freshly created wrapper bound from an ExportUI. The map-toggle and watch-row wrappers act
    /// only as templates, which RefreshUI and showBattle clone.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        UnityEngine.Object[] objs = collector.ReferenceMap;

        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        m_Btn_Close = objs[2] as CustomButton;
        m_Obj_TabList = objs[3] as GameObject;
        m_Tog_Tab_1 = objs[4] as CustomToggle;
        m_Tog_Tab_2 = objs[5] as CustomToggle;
        m_Tog_Tab_3 = objs[6] as CustomToggle;
        m_Tog_Tab_4 = objs[7] as CustomToggle;
        m_Tog_Tab_5 = objs[8] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[9] as ExportUI);
        m_Obj_Default = objs[10] as GameObject;
        m_URollv_ListMap = objs[11] as ScrollRect;
        m_Com_MapObj = new Com_PageToggle();
        m_Com_MapObj.InitGeneralObjects(objs[12] as ExportUI);
        m_URollv_ListWatch = objs[13] as ScrollRect;
        m_Com_watchListObj = new Com_WatchBatttleObj();
        m_Com_watchListObj.InitGeneralObjects(objs[14] as ExportUI);
        m_Obj_Empty = objs[15] as GameObject;
        m_Btn_Filter = objs[16] as Button;
        m_Btn_Refresh = objs[17] as CustomButton;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[18] as ExportUI);
    }

    /// <summary>
    /// The nested wrappers are cleared before they are nulled. This needs InitGeneralObjects to
    /// have run first, or those calls hit null.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;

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
        m_URollv_ListMap = null;
        m_Com_MapObj.ClearGeneralObjects();
        m_Com_MapObj = null;
        m_URollv_ListWatch = null;
        m_Com_watchListObj.ClearGeneralObjects();
        m_Com_watchListObj = null;
        m_Obj_Empty = null;
        m_Btn_Filter = null;
        m_Btn_Refresh = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }
    #endregion

    #region logic
    /// <summary>
    /// 当前选中的地图索引
    /// </summary>
    int mapindex = -1;

    public SpectateMainPanel() : base(EUILayer.Popup, EUIRepelType.Spectate, EUIRepelType.SpectateMask, 0)
    {
        base.customRepelGroupId = 511;
    }

    /// <summary>
    /// m_Info must be stored before base.Open, because OnShow passes it to RefreshUI.
    /// </summary>
    public void Open(Proto_SC_WatchBattle info)
    {
        this.m_Info = info;
        base.Open();
    }

    protected override void OnShow()
    {
        m_Txt_Title.text = "观 战";

        m_Btn_Background.onClick.AddListener(Close);

        m_Btn_Close.onClick.AddListener(Close);

        // The handle is kept so OnDestroy can remove this exact subscription.
        m_EventHandle = Manager<BattleWatchManager>.Instance.OnEvent.Add(OnEvent);

        // The caches are rebuilt on every show, and OnDestroy sets them to null.
        mapDict = new Dictionary<int, Com_PageToggle>();

        watchObjDict = new Dictionary<int, Com_WatchBatttleObj>();

        m_Btn_Refresh.onClick.AddListener(() =>
        {
            // mapindex only leaves -1 when a map toggle turns on, so a refresh needs a selection.
            if (mapindex == -1)
            {
                //请先选择地图
                Manager<NotifyManager>.Instance.Tip("请先选择要观战的地图", false);
                return;
            }

            SendGetPlayers(mapindex);
        });

        RefreshUI(m_Info);
    }

    protected override void OnDestroy()
    {
        foreach (var v in mapDict)
        {
            v.Value.ClearGeneralObjects();
        }
        mapDict.Clear();
        mapDict = null;

        foreach (var v in watchObjDict)
        {
            v.Value.ClearGeneralObjects();
        }
        watchObjDict.Clear();
        watchObjDict = null;

        Manager<BattleWatchManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
    }

    MEventHandle m_EventHandle = null;

    void OnEvent(BATTLE_WATCH_TYPE_EVENT type, object _obj)
    {
        switch (type)
        {
            case BATTLE_WATCH_TYPE_EVENT.ONUPDATE_WATCH_BATTLE:
                {
                    Proto_SC_WatchBattle info = (Proto_SC_WatchBattle)_obj;

                    // A "观战信息" reply replaces the watch list, and a "地图信息" reply redraws the maps.
                    // Any other Type is ignored.
                    switch (info.Type)
                    {
                        case "观战信息": //返回当前地图观战信息
                            {
                                m_players = info.Watchs;

                                showBattle();
                            }
                            break;
                        case "地图信息"://返回地图信息
                            {
                                RefreshUI((Proto_SC_WatchBattle)_obj);
                            }
                            break;
                    }
                }
                break;
        }
    }

    void SendWatchBattle(int index)
    {
        // Each row calls this with its own index. The call reads m_maps[mapindex], so a map must
        // be selected. The panel closes right after sending.
        Manager<BattleWatchManager>.Instance.SendWatch("观战",index, m_maps[mapindex].Index);
        Close();
    }

    void showBattle()
    {
        // Every cached row is hidden first, so surplus rows stay hidden: with 5 cached rows and 3
        // players, rows 3 and 4 remain off.
        foreach (var v in watchObjDict)
        {
            v.Value.collector.gameObject.SetActive(false);
        }

        if (m_players.Count > 0)
        {
            m_URollv_ListWatch.gameObject.SetActive(true);
            m_Obj_Empty.SetActive(false);
            for (int i = 0; i < m_players.Count; i++)
            {
                int index = i;
                // Rows are created lazily by cloning the template into the list content, then kept
                // for reuse.
                if (!watchObjDict.ContainsKey(index))
                {
                    var obj = GameObject.Instantiate(m_Com_watchListObj.collector.gameObject, m_URollv_ListWatch.content);
                    Com_WatchBatttleObj collector = new Com_WatchBatttleObj();
                    collector.InitGeneralObjects(obj);
                    watchObjDict.Add(index, collector);
                }

                watchObjDict[i].collector.gameObject.SetActive(true);

                // With no map selected, rows get an empty map name.
                var mapName = mapindex == -1 ? "" : m_maps[mapindex].Name;

                watchObjDict[i].SetData(m_players[i], mapName, SendWatchBattle);
            }
        }
        else
        {
            m_URollv_ListWatch.gameObject.SetActive(false);
            m_Obj_Empty.SetActive(true);
        }
    }

    void SendGetPlayers(int index)
    {
        // Sends the same request as the toggle handler, with index pointing into m_maps.
        Manager<BattleWatchManager>.Instance.SendWatch("观战信息", 0, m_maps[index].Index);
    }

    Google.Protobuf.Collections.RepeatedField<Proto_MapListData> m_maps;

    Proto_SC_WatchBattle m_Info;

    Google.Protobuf.Collections.RepeatedField<Proto_PlayerWatchData> m_players;

    Dictionary<int, Com_PageToggle> mapDict;

    Dictionary<int, Com_WatchBatttleObj> watchObjDict;

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="info"></param>
    void RefreshUI(Proto_SC_WatchBattle info)
    {
        foreach (var v in mapDict)
        {
            v.Value.collector.gameObject.SetActive(false);
        }

        // The selection is reset because the map list is replaced, and an old index could point at
        // a different map.
        mapindex = -1;
        m_maps = info.Maps;

        for (int i = 0; i < m_maps.Count; i++)
        {
            // The loop variable is copied so each toggle's lambda captures its own index, not the
            // final value of i.
            int index = i;

            if (!mapDict.ContainsKey(index))
            {
                var obj = GameObject.Instantiate(m_Com_MapObj.collector.gameObject, m_URollv_ListMap.content);
                Com_PageToggle collector = new Com_PageToggle();
                collector.InitGeneralObjects(obj);
                // All map toggles share the content's ToggleGroup, so turning one on turns the
                // others off.
                collector.Toggle.group = m_URollv_ListMap.content.GetComponent<ToggleGroup>();
                // A listener is added only when a toggle is first created. It reads m_maps when it
                // fires, so a reused toggle always uses the current list.
                collector.Toggle.onValueChanged.AddListener((ison) =>
                {
                    if (ison)
                    {
                        Manager<BattleWatchManager>.Instance.SendWatch("观战信息", 0, m_maps[index].Index);
                        mapindex = index;
                    }
                });
                mapDict.Add(index, collector);
            }

            mapDict[i].collector.gameObject.SetActive(true);
            mapDict[i].m_Txt_Name.text = m_maps[i].Name;
            mapDict[i].m_Txt_UnName.text = m_maps[i].Name;
        }

        // The first map is selected automatically. Setting isOn to a value it already has fires no
        // onValueChanged, so an already-on toggle is invoked by hand to re-request its watchers
        // and set mapindex to 0.
        if (m_maps.Count > 0 && mapDict.ContainsKey(0))
        {
            if (mapDict[0].Toggle.isOn)
            {
                mapDict[0].Toggle.onValueChanged.Invoke(true);
            }
            else
            {
                mapDict[0].Toggle.isOn = true;
            }
        }
    }

    #endregion
}
