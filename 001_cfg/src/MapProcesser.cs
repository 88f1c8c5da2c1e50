/*
 * Handles server map traffic registered on NetManager and the map-load sequence built around it.
 * Dungeon messages for the main player run LoadMap as a coroutine, which sets
 * MapManager.MapLoading, loads the floor, runs screen transitions and restores UI, camera, music
 * and minimap; MapLoading, MapManager.LastMapID and m_LastFloor are the state shared with the
 * other handlers. Map-data messages patch a rectangle of tile, object and event cells once any
 * load has finished, and map-check messages compare region checksums, waiting for a running load
 * first, and ask RoleManager for the region when they differ. Map-event failures on the current
 * warp move the player back to the server location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// 地图处理器
/// </summary>
public class MapProcesser : ProcesserBase
{
    /// <summary>
    /// Floor of the last LoadMap; together with MapManager.LastMapID it decides whether a load
    /// repeats the same map.
    /// </summary>
    private int m_LastFloor = 0;

    /// <summary>
    /// Target cell taken at the start of LoadMap and used after loading to draw the map, place the
    /// camera and player, and set PlayerDataHolder.serverLocation.
    /// </summary>
    private Vector2Int mLastMapLoadLoc;

    /// <summary>
    /// False from early in LoadMap until the new map is drawn, the player can move and the UI is
    /// back; set true just before the return-to-battle request.
    /// </summary>
    public bool warpCompleted { get; private set; } = false;

    /// <summary>
    /// True until a LoadMap finishes with needLoadMap set. While true, LoadMap keeps
    /// EntityContainer, skips the opening transition, dispatches EnrerGame, sets the camera
    /// directly and uses the CenterScale closing transition.
    /// </summary>
    private bool m_FirstWarp = true;

    public MapProcesser(GameManagerHotfix gameManagerHotfix) : base(gameManagerHotfix)
    {

    }

    /// <summary>
    /// Registers six protocol handlers; OnDestroy unregisters the same six ids, so a handler added
    /// here needs a matching Unregister there.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MAP_CHECK_FUNC, OnMapCheckCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MAP_FUNC, OnMapCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MAP_NAME_FUNC, OnMapNameCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MAP_EVENT_FUNC, OnMapEventCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MAP_EFFECT_FUNC, OnMapEffectCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_DUNGEON_FUNC, OnDungeonCallback);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MAP_CHECK_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MAP_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MAP_NAME_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MAP_EVENT_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MAP_EFFECT_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_DUNGEON_FUNC);

    }

    private void OnDungeonCallback(byte[] data)
    {
        // Only dungeon messages whose KUid is the main player's start a load; others are ignored.
        Proto_SC_Dungeon msg = NetManager.ReadMsg<Proto_SC_Dungeon>(data);
        if (PlayerDataHolder.MainPlayerUid == msg.KUid)
        {
            Manager<TeamManager>.Instance.IsRefreshPos = false;
            // A non-zero map id sizes the current map data with Maxx and Maxy before loading; map
            // id 0 leaves the existing data untouched.
            if (msg.Mapid != 0)
            {
                MapManager.instance.currentMapData.InitMazeMapData(msg.Maxx, msg.Maxy);
            }
            // LoadMap runs as an observable; errors are logged through DoOnError and the
            // subscription is attached to MGameManagerHotfix with AddTo.
            LoadMap(msg.Mapid, msg.Floor, msg.X, msg.Y, msg.Bgm, msg.Ver).ToObservable().DoOnError(ex =>
            {
                Debug.LogException(ex);
            }).Subscribe().AddTo(MGameManagerHotfix);
        }
    }

    private void OnMapCallback(byte[] data)
    {
        Proto_SC_MapInfo msg = NetManager.ReadMsg<Proto_SC_MapInfo>(data);
        // The region patch runs as a coroutine because it may have to wait for a running map load;
        // errors are logged.
        lssproto_M_recv(msg.Id, msg.Floor, msg.X1, msg.Y1, msg.X2, msg.Y2, msg.Map).ToObservable().DoOnError(ex =>
        {
            Debug.LogException(ex);
        }).Subscribe().AddTo(MGameManagerHotfix);
    }

    private void OnMapNameCallback(byte[] data)
    {
        Proto_SC_MapName msg = NetManager.ReadMsg<Proto_SC_MapName>(data);
        // The decoded text is the floor name, optionally followed by a palette number after a bar:
        // "Forest|3" names the floor Forest and passes 3 to ChangeSceneEffect, while "Forest"
        // alone passes 0.
        string mapData = NetworkUtils.UStr(msg.Mapname);
        string[] mapName = mapData.SplitEx('|');
        MapManager.instance.currentFloorName = mapName[0];
        int palNo = 0;
        if (mapName.Length > 1)
        {
            palNo = Convert.ToInt32(mapName[1]);
        }

        // The scene effect is applied one frame later through DelayFrameDoAction.
        CommonUtils.DelayFrameDoAction(1, () =>
        {
            CameraManager.instance.ChangeSceneEffect(palNo);
        });
    }

    private void OnMapEventCallback(byte[] data)
    {
        Proto_SC_MapEvent msg = NetManager.ReadMsg<Proto_SC_MapEvent>(data);
        int seqno = msg.Seqno;
        int result = msg.Result;
        /*
         * 上一次执行传送且失败的时候，需要把人物位置修正为上一次的位置
         */
        if (seqno == MapManager.instance.currentWarpID && result == 0)
        {
            // Skipped when no player entity exists yet; only a zero result for the seqno equal to
            // currentWarpID reaches here, so replies for older warps change nothing.
            if (Manager<PlayerManager>.Instance.playerEntity != null)
            {
                Manager<PlayerManager>.Instance.playerEntity.CorrectLocation(PlayerDataHolder.serverLocation);
                Manager<PlayerManager>.Instance.SetMovable(true);
            }
        }
    }

    private void OnMapEffectCallback(byte[] data)
    {
        Proto_SC_MapEffect msg = NetManager.ReadMsg<Proto_SC_MapEffect>(data);
        MapEffectManager.ChangeEffect(msg.Effect, msg.Level, msg.Option);
    }

    private void OnMapCheckCallback(byte[] data)
    {
        Proto_SC_MapCheck msg = NetManager.ReadMsg<Proto_SC_MapCheck>(data);
        int id = msg.Id;
        int floor = msg.Floor;
        int x1 = msg.X1;
        int y1 = msg.Y1;
        int x2 = msg.X2;
        int y2 = msg.Y2;
        int tilesum = msg.Tilesum;
        int objsum = msg.Objsum;
        int eventsum = msg.Eventsum;
        // During a map load the checksum comparison is deferred until WaitForMapLoading completes,
        // so it runs only after the load has finished.
        if (MapManager.MapLoading == true)
        {
            Observable.FromCoroutine(() => MapManager.instance.WaitForMapLoading()).Subscribe(_ =>
            {
                lssproto_MC_recv(id, floor, x1, y1, x2, y2, tilesum, objsum, eventsum);
            });
        }
        else
        {
            lssproto_MC_recv(id, floor, x1, y1, x2, y2, tilesum, objsum, eventsum);
        }
    }

    /// <summary>
    /// Writes a server-sent rectangle x1..x2-1 by y1..y2-1 into the current map's grids, then
    /// rebuilds walkable data, redraws and, for a non-zero id, saves the map. Data for another map
    /// or floor is dropped, and a running load is waited out first.
    /// </summary>
    IEnumerator lssproto_M_recv(int id, int fl, int x1, int y1, int x2, int y2, Proto_MapData data)
    {
        MapData mapData = MapManager.instance.currentMapData;
        // For a positive id, a region reaching past the current grid's width or height counts as a
        // mismatch, the same as a different id or floor.
        bool mazeMapForChangeFl = (id > 0 && (x2 > mapData.width || y2 > mapData.height));        //处理炼功谷层间切换
        // With no load running, a mismatch drops the packet at once; with a load running, the
        // packet is kept only if id and floor match once the load ends, using the size check made
        // before waiting.
        if (id != MapManager.instance.currentMapID || fl != MapManager.instance.currentFloor || mazeMapForChangeFl || MapManager.MapLoading)
        {
            if (MapManager.MapLoading)
            {
                yield return new WaitWhile(() => { return MapManager.MapLoading; });
                if (id != MapManager.instance.currentMapID || fl != MapManager.instance.currentFloor || mazeMapForChangeFl)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        // Row stride of the payload: cell (tx, ty) is read at (tx - x1) + tilesperline * (ty -
        // y1). Example: x1=10, x2=14, y1=5, y2=8 gives stride 4 and 12 cells, and cell (12, 6)
        // reads index 2 + 4 = 6.
        int tilesperline = x2 - x1;
        if (x1 < 0 || y1 < 0)
        {
            yield break;
        }
        // Bounds and payload size are checked only for a non-empty rectangle; an empty one writes
        // nothing but still triggers the walkable reload, redraw and save.
        if (x2 > x1 && y2 > y1)
        {
            // BMAP_FLAG maps only need the event grid and event list; other types also need tile
            // and object grids and lists of at least cellCount entries.
            if (!IsRegionInside(mapData.eventData, x2, y2))
            {
                yield break;
            }
            if (mapData.type != EMapDatType.BMAP_FLAG && (!IsRegionInside(mapData.tileData, x2, y2) || !IsRegionInside(mapData.objectData, x2, y2)))
            {
                yield break;
            }
            // Computed in long so a large width times height cannot overflow int before it is
            // compared with the list counts.
            long cellCount = (long)tilesperline * (y2 - y1);
            if (data == null || data.Events == null || data.Events.Count < cellCount)
            {
                yield break;
            }
            if (mapData.type != EMapDatType.BMAP_FLAG && (data.Titles == null || data.Objs == null || data.Titles.Count < cellCount || data.Objs.Count < cellCount))
            {
                yield break;
            }
        }
        for (int ty = y1, cnt = 0; ty < y2; ty++, cnt++)
        {
            for (int tx = x1, cnt2 = 0; tx < x2; tx++, cnt2++)
            {
                if (mapData.type != EMapDatType.BMAP_FLAG)
                {
                    mapData.tileData[tx, ty] = (ushort)data.Titles[cnt2 + tilesperline * cnt];
                    mapData.objectData[tx, ty] = (ushort)data.Objs[cnt2 + tilesperline * cnt];
                }
                // Of the existing event value only bit 0x1000 is kept, the server value is ORed
                // in, and then bits 0xC000 are set on every written cell.
                mapData.eventData[tx, ty] &= 0x1000;
                mapData.eventData[tx, ty] |= (ushort)data.Events[cnt2 + tilesperline * cnt];
                mapData.eventData[tx, ty] |= 0xC000;
            }
        }
        // Walkable data is rebuilt for just the written rectangle before the redraw.
        mapData.LoadWalkableData(x1, y1, x2, y2);
        MapManager.instance.ReDrawMap();
        if (id != 0)
            mapData.SaveMap(id, fl, x1, y1, x2, y2);
    }


    /// <summary>
    /// True only for a non-null grid whose first two dimensions are at least x2 and y2; lower
    /// bounds are checked by the caller through x1 and y1.
    /// </summary>
    private static bool IsRegionInside(Array grid, int x2, int y2)
    {
        return grid != null && x2 <= grid.GetLength(0) && y2 <= grid.GetLength(1);
    }

    private void lssproto_MC_recv(int id, int fl, int x1, int y1, int x2, int y2, int tileSum, int partsSum, int eventSum)
    {
        // A failed checksum comparison requests the whole region from the server through
        // RoleManager.SendMap; a match sends nothing.
        if (!MapManager.instance.mapCheckSum(id, fl, x1, y1, x2, y2, tileSum, partsSum, eventSum))
        {
            Manager<RoleManager>.Instance.SendMap(id, fl, x1, y1, x2, y2);
        }

    }

    /// <summary>
    /// Moves the player to (x, y) on the given map and floor, covering the switch with screen
    /// transitions, or waiting for an ongoing battle instead of the closing transition. Callers run
    /// it as a coroutine.
    /// </summary>
    public IEnumerator LoadMap(int mapid, int floor, int x, int y, int bgm, long ver)
    {
        mLastMapLoadLoc = new Vector2Int(x, y);
        // True only when both the new and the last map id are 0 and the floor is unchanged; such a
        // repeat request is dropped while a load is running.
        bool isSameMap = (mapid == MapManager.LastMapID && floor == m_LastFloor && mapid == 0);
        if (isSameMap)
        {
            if (MapManager.MapLoading)
            {
                yield break;
            }
        }

        // For map id 0, auto-hook is turned off when map or floor changes; this must run before
        // LastMapID and m_LastFloor are overwritten below.
        if (mapid == 0)
        {
            if (mapid != MapManager.LastMapID || floor != m_LastFloor)
            {
                Manager<RoleManager>.Instance.OnHookStatus = false;
            }
        }

        // From here MapLoading makes lssproto_M_recv and map checks wait until the load callback
        // clears it.
        MapManager.MapLoading = true;
        MapManager.LastMapID = mapid;
        m_LastFloor = floor;
        Manager<MiniMapManager>.Instance.CanDrawMinimap = false;
        warpCompleted = false;
        // Entities are cleared only on later warps; the first warp keeps those already in
        // EntityContainer.
        if (m_FirstWarp != true)
        {
            EntityContainer.Clear();
        }

        SingletonExt<EventCenter>.Instance.BeginLoadMap.Dispatch(floor);

        ScreenTransitionPanel screen = UIManager.GetUIPanel<ScreenTransitionPanel>();
        SingletonExt<EventCenter>.Instance.ScreenEffect.Dispatch(SCREEN_EFFECT_TYPE.MAP_FRONT);
        // Waits for the transition panel to be idle before closing the map name and starting a new
        // transition.
        yield return new WaitWhile(() => screen.eUIState != EUIState.Idle);

        UIManager.GetUIPanel<MapNamePanel>().Close();

        // A reload counts when the floor changes or for any non-zero map id; it gates the minimap
        // refresh and the first-warp setup below.
        bool needLoadMap = (floor != MapManager.instance.currentFloor || mapid != 0);
        // The main UI group is hidden and the opening transition played only after the first warp
        // and outside battle.
        if (m_FirstWarp != true && BattleDataHolder.IsInBattle == false)
        {
            UIGroupLoader.HideGroup("Main");
            yield return screen.DoTransition<VerticalScale>(TransitionDirection.In);
        }

        string mapLoadName = MapManager.GetMapFileNameByFloor(mapid, PlayerDataHolder.serverNumber, floor);
        // The load callback clears MapLoading whatever its result, and the coroutine waits for
        // that; a same-map request clears the flag at once without loading.
        if (isSameMap == false)
        {
            MapManager.instance.LoadMapByFloor(mapid, floor, mapLoadName, ver, (bool result) =>
            {
                MapManager.MapLoading = false;
            });
            yield return new WaitWhile(() => MapManager.MapLoading);
        }
        else
        {
            MapManager.MapLoading = false;
        }

        Manager<MiniMapManager>.Instance.CanDrawMinimap = true;
        // The first warp places the camera straight at the target cell.
        if (m_FirstWarp == true)
        {
            SingletonExt<EventCenter>.Instance.EnrerGame.Dispatch(ENRER_GAME_TYPE.FRONT);

            CameraManager.instance.SetCameraPos(MapManager.LocationToWorldPos(mLastMapLoadLoc));

        }

        // Music configured for the floor takes precedence over the server's bgm; with no entry and
        // a bgm of 0 or less, PlayBGM is not called.
        var tb = Manager<cfg.ConfigManager>.Instance.GetTbMapBgmConfig().DataMap;
        if (tb.ContainsKey(floor))
        {
            MapManager.instance.PlayBGM(tb[floor].BgmId);
        }
        else if (bgm > 0)
        {
            MapManager.instance.PlayBGM(bgm);
        }
        MapManager.instance.DrawMapAtLocation(mLastMapLoadLoc);
        Manager<PlayerManager>.Instance.playerEntity.CorrectLocation(mLastMapLoadLoc);
        PlayerDataHolder.serverLocation = mLastMapLoadLoc;

        // Minimap data is refreshed here for later warps; the first warp does it in the completion
        // block further down.
        if (m_FirstWarp != true && needLoadMap)
        {
            MapData map = MapManager.instance.currentMapData;
            Manager<MiniMapManager>.Instance.MiniMapGenerator.SetMapData(map);
            Manager<MiniMapManager>.Instance.OnEvent.Dispatch(MINI_MAP_TYPE_EVENT.UPDATE, floor);
            Manager<MiniMapManager>.Instance.OnEvent.Dispatch(MINI_MAP_TYPE_EVENT.UPDATE_MIN);
        }

        // Vendor characters have their location set again to their current location after the map
        // loads.
        EntityContainer.ForEach(entity =>
        {
            var chara = entity as CharacterEntity;
            if (chara != null)
            {
                if (chara.data.IsVender())
                {
                    chara.SetLocation(entity.location);
                }
            }
        });

        // Outside battle the closing transition runs, and on the first warp so do holiday notices,
        // the limit sale, the GAME type and EnrerGame BACK; in battle the coroutine waits until
        // the battle ends and skips the transition.
        if (BattleDataHolder.IsInBattle == false)
        {
            if (m_FirstWarp == true)
            {
                yield return screen.DoTransition<CenterScale>(TransitionDirection.Out);

                Manager<LoginManager>.Instance.OpenHolidayNotices();
                Manager<ShopManager>.Instance.OpenLimitSale();
                PlayerDataHolder.GameType = GAME_TYPE.GAME;
                SingletonExt<EventCenter>.Instance.EnrerGame.Dispatch(ENRER_GAME_TYPE.BACK);
            }
            else
            {
                yield return screen.DoTransition<VerticalScale>(TransitionDirection.Out);
            }
        }
        else
        {
            yield return new WaitUntil(() => BattleDataHolder.IsInBattle == false);
        }

        SingletonExt<EventCenter>.Instance.ScreenEffect.Dispatch(SCREEN_EFFECT_TYPE.MAP_BACK);
        UIGroupLoader.ShowGroup("Main");

        // One-time entry setup, run only when the first warp needed a map load; otherwise
        // m_FirstWarp stays true and the next LoadMap is again handled as a first warp.
        if (needLoadMap && m_FirstWarp)
        {
            UIManager.GetUIPanel<MapSidebarPanel>().Open();
            m_FirstWarp = false;

            Manager<MiniMapManager>.Instance.OnEvent.Dispatch(MINI_MAP_TYPE_EVENT.UPDATE, floor);
            MapData map = MapManager.instance.currentMapData;
            Manager<MiniMapManager>.Instance.MiniMapGenerator.SetMapData(map);
            Manager<RoleManager>.Instance.OnEvent.Dispatch(ROLE_TYPE_EVENT.GAME_COMPLETED);
            Manager<SupportManager>.Instance.Init();
        }
        UIManager.GetUIPanel<MapNamePanel>().Open(MapManager.instance.currentFloorName);
        Manager<PlayerManager>.Instance.SetMovable(true);

        // warpCompleted is set before the return-to-battle request and the EndLoadMap dispatch.
        warpCompleted = true;
        Manager<BattleManager>.Instance.SendReturnBattle();
        MapManager.IsShowBattleMapEffect = true;

        SingletonExt<EventCenter>.Instance.EndLoadMap.Dispatch(floor);

        // After a line change the loading screen is closed here and the flag cleared, so later
        // loads skip this step.
        if (Manager<LoginManager>.Instance.changeLine == true)
        {
            Manager<LoginManager>.Instance.CloseLoading();
            Manager<LoginManager>.Instance.changeLine = false;
        }
    }
}
