using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// The map the player is on: its cells (currentMapData), loaded from the client's cache file and
/// filled region by region by the server, the diamond grid's cell-to-world mapping, path finding on
/// the map (A*) and across maps (the warp graph of PathFinder), its warps, the route drawn on it,
/// and taps and the joystick on the map, which walk the player. Drawing is left to the engine.
/// </summary>
public class MapManager : MonoSingleton<MapManager>
{
    /// <summary>
    /// Half the width and half the height of a cell in world units.
    /// </summary>
    public const float CELL_HALF_WIDTH = 0.32f;
    public const float CELL_HALF_HEIGHT = 0.24f;

    public static bool MapLoading;
    public static int LastMapID = -1;
    public static bool IsShowBattleMapEffect;

    public MapData currentMapData = new MapData();
    public int currentMapID;
    public int currentFloor;
    public string currentFloorName = string.Empty;
    public int currentWarpID;
    public bool isJoystickMoving;
    public bool IsNpcLookFlag;
    public GameObject clickFlagGameObject;
    public FastAStar AStar = new FastAStar();
    public Rect curCameraRect;

    /// <summary>
    /// The route shown on the map; null for none.
    /// </summary>
    public List<Vector2Int> pathNavigate { get; private set; }

    /// <summary>
    /// Marks a route search as no longer wanted.
    /// </summary>
    private sealed class Cancel : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    private PathFinder m_PathFinder;
    private Vector2Int m_JoystickCell;
    private int m_JoystickRequestId;
    private readonly HashSet<Vector2Int> m_WarpPoints = new HashSet<Vector2Int>();

    protected override void OnAwake()
    {
        clickFlagGameObject = new GameObject("ClickFlag");
        clickFlagGameObject.transform.SetParent(transform, false);
        clickFlagGameObject.SetActive(false);
        currentMapData.InitMazeMapData(0, 0);
        Manager<InputManager>.Instance.OnClickUp += OnClickUp;
        // Once a map is in, the views of the player's floor (the chat bar's place list) follow it.
        SingletonExt<EventCenter>.Instance.EndLoadMap.Add(floor => Manager<MiniMapManager>.Instance.OnEvent.Dispatch(MINI_MAP_TYPE_EVENT.MAP_PLAYER_FLOOR, floor));
    }

    public static Vector2 LocationToWorldPos(Vector2Int location)
    {
        return LocationToWorldPos(location.x, location.y);
    }

    public static Vector2 LocationToWorldPos(int x, int y)
    {
        return new Vector2((x - y) * CELL_HALF_WIDTH, -(x + y) * CELL_HALF_HEIGHT);
    }

    /// <summary>
    /// The world position of a point of the grid with its depth: cells lower on screen are nearer.
    /// </summary>
    public static Vector3 FloatLocationToWorldPosWithDepth(Vector2 location, float height)
    {
        return new Vector3((location.x - location.y) * CELL_HALF_WIDTH, -(location.x + location.y) * CELL_HALF_HEIGHT + height, -(location.x + location.y) * 0.001f);
    }

    /// <summary>
    /// The file of a map: a fixed map (id 0) ships with the package, beside the warp graph; a
    /// dungeon's is the cache its server's regions are saved to.
    /// </summary>
    public static string GetMapFileNameByFloor(int mapId, int serverNumber, int floor)
    {
        if (mapId == 0)
        {
            return string.Format("{0}map/0_{1}.dat", FileUtil.StreamingPath, floor);
        }
        return string.Format("{0}map/{1}/{2}_{3}.dat", FileUtil.DataPath, serverNumber, mapId, floor);
    }

    /// <summary>
    /// Loads the map: its cache file (a maze keeps the size the server gave it), its warps and its
    /// walkable cells; callBack gets the result on the next frame.
    /// </summary>
    public void LoadMapByFloor(int mapId, int floor, string fileName, long ver, Action<bool> callBack)
    {
        int width = currentMapData.width;
        int height = currentMapData.height;
        if (mapId == 0)
        {
            var config = Manager<cfg.ConfigManager>.Instance.GetTbNewMapSetConfig()?.GetOrDefault(floor);
            width = config != null ? config.MAPWIDTH : 0;
            height = config != null ? config.MAPHEIGHT : 0;
        }
        currentMapID = mapId;
        currentFloor = floor;
        currentMapData = new MapData();
        currentMapData.LoadFromFile(true, fileName, floor, width, height);
        AStar.InitializePathfinder(currentMapData.width, currentMapData.height, currentMapData.hitData);
        m_WarpPoints.Clear();
        var warps = Manager<cfg.ConfigManager>.Instance.GetTbCommonWarpConfig();
        if (warps != null)
        {
            foreach (var warp in warps.DataList)
            {
                if (warp.Floor == floor)
                {
                    m_WarpPoints.Add(new Vector2Int(warp.X, warp.Y));
                }
            }
        }
        pathNavigate = null;
        CommonUtils.DelayFrameDoAction(1, () => callBack?.Invoke(true));
    }

    /// <summary>
    /// Waits while a map loads.
    /// </summary>
    public IEnumerator WaitForMapLoading()
    {
        while (MapLoading)
        {
            yield return null;
        }
    }

    /// <summary>
    /// true when the region's sums of tiles, objects and events match the server's.
    /// </summary>
    public bool mapCheckSum(int mapId, int floor, int x1, int y1, int x2, int y2, int tileSum, int partsSum, int eventSum)
    {
        if (mapId != currentMapID || floor != currentFloor || x2 > currentMapData.width || y2 > currentMapData.height || x1 < 0 || y1 < 0)
        {
            return false;
        }
        int tiles = 0, parts = 0, events = 0;
        for (int x = x1; x < x2; x++)
        {
            for (int y = y1; y < y2; y++)
            {
                tiles += currentMapData.tileData[x, y];
                parts += (int)currentMapData.objectData[x, y];
                events += currentMapData.GetEvent(x, y);
            }
        }
        return tiles == tileSum && parts == partsSum && events == eventSum;
    }

    public bool IsWalkable(Vector2Int location)
    {
        return IsWalkable(location.x, location.y);
    }

    public bool IsWalkable(int x, int y)
    {
        return currentMapData.IsWalkable(x, y);
    }

    public bool IsWarpPoint(int x, int y)
    {
        return m_WarpPoints.Contains(new Vector2Int(x, y));
    }

    /// <summary>
    /// One number for a cell of the map.
    /// </summary>
    public int GetLocId(int x, int y)
    {
        return y * Math.Max(1, currentMapData.width) + x;
    }

    /// <summary>
    /// Lets a route end on a warp (which blocks walking through it) or blocks the warps again.
    /// </summary>
    public void SetCurrentWarpPointsWalkable(bool walkable)
    {
        foreach (Vector2Int warp in m_WarpPoints)
        {
            if (warp.x < currentMapData.width && warp.y < currentMapData.height)
            {
                currentMapData.hitData[warp.x, warp.y] = (byte)(walkable ? 0 : 1);
            }
        }
    }

    /// <summary>
    /// Finds a route on this map on the next frame; disposing the result cancels it.
    /// </summary>
    public IDisposable FindPath(Vector2Int begin, Vector2Int target, Action<List<Vector2Int>> callBack)
    {
        Cancel cancel = new Cancel();
        CommonUtils.DelayFrameDoAction(1, () =>
        {
            if (!cancel.IsDisposed)
            {
                callBack(AStar.FindPath(begin.x, begin.y, target.x, target.y).path);
            }
        });
        return cancel;
    }

    /// <summary>
    /// Finds the warp route from one map point to another (a list of points from begin to end).
    /// </summary>
    public IDisposable GeneralPath(MapPoint begin, MapPoint end, Action<List<MapPoint>> callBack)
    {
        if (m_PathFinder == null)
        {
            m_PathFinder = new PathFinder();
            m_PathFinder.graphDataPath = FileUtil.StreamingPath + "mapgraph.bytes";
        }
        Cancel cancel = new Cancel();
        m_PathFinder.GeneratePathAsync(begin, end, path =>
        {
            if (!cancel.IsDisposed)
            {
                callBack(path);
            }
        });
        return cancel;
    }

    public void SetPathNavigate(List<Vector2Int> pathNodes)
    {
        pathNavigate = pathNodes;
    }

    public void DrawMapAtLocation(Vector2Int location, bool drawPlayer = false)
    {
        MonoSingleton<CameraManager>.instance.SetCameraPos(LocationToWorldPos(location));
        if (drawPlayer && Manager<PlayerManager>.Instance.playerEntity != null)
        {
            Manager<PlayerManager>.Instance.playerEntity.CorrectLocation(location);
        }
    }

    public void ReDrawMap()
    {
    }

    public void PlayBGM(int bgmId)
    {
        Singleton<AudioUtil>.Instance.PlayBGM(bgmId);
    }

    /// <summary>
    /// The joystick points at a world position: the player walks toward its cell. A walk to the
    /// same cell still under way goes on (the joystick points there every frame).
    /// </summary>
    public void JoyStickUpdateMouse(Vector2 worldPosition)
    {
        CharacterEntity player = Manager<PlayerManager>.Instance.playerEntity;
        Vector2Int cell = EntityBase.WorldPosToLocation(worldPosition);
        if (player == null || cell == player.location || !IsWalkable(cell))
        {
            return;
        }
        if (cell != m_JoystickCell || player.walkSys.GetCurPathRequestId() != m_JoystickRequestId)
        {
            m_JoystickCell = cell;
            m_JoystickRequestId = player.MoveTo(cell);
        }
    }

    /// <summary>
    /// A tap on the map: the entities on the tapped cell are offered, the player walks there, and the
    /// tapped entities whose trigger is on get the tap (an NPC near enough stops the walk and talks).
    /// </summary>
    private void OnClickUp(Vector2 screenPosition)
    {
        CharacterEntity player = Manager<PlayerManager>.Instance.playerEntity;
        Camera camera = MonoSingleton<CameraManager>.instance.MainCamera;
        if (player == null || camera == null || MapLoading || isJoystickMoving || UIManager.IsClickUI())
        {
            return;
        }
        Vector2Int cell = EntityBase.WorldPosToLocation(camera.ScreenToWorldPoint(screenPosition));
        MessageBroker.Default.Publish(new EntityClickMessage() { body = cell });
        if (IsWalkable(cell))
        {
            clickFlagGameObject.transform.position = LocationToWorldPos(cell);
            clickFlagGameObject.SetActive(true);
            player.MoveTo(cell);
        }
        EntityContainer.ForEach(entity =>
        {
            if (entity.location == cell && entity.trigger != null && entity.trigger.enabled)
            {
                entity.OnDown();
            }
        });
    }
}
