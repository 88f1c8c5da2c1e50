/*
 * Finds routes across maps by running Dijkstra over a graph of warp and record points read from a
 * binary file. Assigning graphDataPath loads the file. Loading fills the node index map, the edge
 * lists and the static warp pair list used by the static helpers. Each GeneratePath call rebuilds
 * the graph from those cached lists and adds the start and end as new nodes. It links them to
 * reachable warp points using A* distances on the live map and on a separately loaded copy of the
 * end map, then returns the Dijkstra node sequence.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class PathFinder
{
    private Dijkstra.NET.Graph.Graph<MapPoint, int> m_Graph;
    /// <summary>
    /// Subscription of the newest async request, disposed when another request starts.
    /// </summary>
    private IDisposable m_LastGenerateAction;
    private string m_GraphDataPath;
    public string graphDataPath {
        get {
            return m_GraphDataPath;
        }
        set {
            m_GraphDataPath = value;
            LoadGraph();
        }
    }

    /// <summary>
    /// Static, so all PathFinder instances share the warp pairs of the most recently loaded graph.
    /// </summary>
    private static List<MapWarpInfo> s_MapWarpInfos = new List<MapWarpInfo>();
    /// <summary>
    /// In cross-map searches these points are linked from every start at a flat cost of 10. They
    /// also count as arrival points on their own map.
    /// </summary>
    public static MapPoint[] recordPoints { get; } = new MapPoint[] {
        new MapPoint(1000, 141, 148),//温泉镇
        new MapPoint(1000, 63, 79),//诗岛水月楼
        new MapPoint(1000, 242, 100),//拘灵驿
        new MapPoint(1000, 72, 123),//火归洞
        new MapPoint(1000, 162, 130),//明枢宫
        new MapPoint(1000, 233, 78)//封息关
    };

    /// <summary>
    /// Maps each point read from the file to the index AddNode returned for it. GeneratePath looks
    /// warp points up here.
    /// </summary>
    private Dictionary<MapPoint, uint> m_NodeIndexDic = new Dictionary<MapPoint, uint>();
    
    private List<EdgeInfo> m_SingleEdges = new List<EdgeInfo>();
    private List<EdgeInfo> m_DoubleEdges = new List<EdgeInfo>();

    private List<uint> m_RecordPointIndexs = new List<uint>();

    private FastAStar m_EndPointMapAStar = new FastAStar();
    private MapData m_EndPointMapData = new MapData();

    /// <summary>
    /// Public and mutable, and isBigMap checks membership against its current contents.
    /// </summary>
    public static int[] bigMapIndex = new int[] { 100, 300, 400, 30001, 30002, 33298, 33000, 43000 };

    private struct EdgeInfo
    {
        public uint from;
        public uint to;
        public int distance;
    }

    #region

    /// <summary>
    /// File layout as read by BinaryReader: an int32 node count, then uint16 mapIndex, x and y for
    /// each node. Next comes an int32 single-edge count, then uint16 from and to for each edge,
    /// with weight 1. Last comes an int32 double-edge count, then uint16 from, to and distance for
    /// each edge. Edges name nodes by their position in the file. A missing file returns false and
    /// leaves m_Graph null.
    /// </summary>
    private bool LoadGraph()
    {
        m_Graph = null;
        m_NodeIndexDic.Clear();
        m_SingleEdges.Clear();
        m_DoubleEdges.Clear();
        m_RecordPointIndexs.Clear();

        if (!System.IO.File.Exists(graphDataPath)) { return false; }
        m_Graph = new Dijkstra.NET.Graph.Graph<MapPoint, int>();

        s_MapWarpInfos.Clear();

        using (var reader = new System.IO.BinaryReader(System.IO.File.OpenRead(m_GraphDataPath)))
        {
            var nodeCount = reader.ReadInt32();
            for (ushort i = 0; i < nodeCount; i++)
            {
                var point = new MapPoint
                {
                    mapIndex = reader.ReadUInt16(),
                    x = reader.ReadUInt16(),
                    y = reader.ReadUInt16()
                };
                var nodeIndex = m_Graph.AddNode(point);
                m_NodeIndexDic[point] = nodeIndex;
            }

            var singleEdgeCount = reader.ReadInt32();
            for (ushort i = 0; i < singleEdgeCount; i++)
            {
                var from = reader.ReadUInt16();
                var to = reader.ReadUInt16();
                
                m_SingleEdges.Add(new EdgeInfo {
                    from = from,
                    to = to,
                    distance = 1
                });

                // Each single edge is also recorded as a warp pair from its start point to its end
                // point. If either index fails, the two indices are logged and the pair is
                // skipped, but Connect still runs.
                try
                {
                    var fromPoint = m_Graph[from].Item;
                    var toPoint = m_Graph[to].Item;

                    s_MapWarpInfos.Add(new MapWarpInfo() { from = m_Graph[from].Item, to = m_Graph[to].Item });
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(string.Format("from {0}  to {1}", from, to));
                }
                

                m_Graph.Connect(from, to, 1, 0);
            }

            var doubleEdgeCount = reader.ReadInt32();
            for (ushort i = 0; i < doubleEdgeCount; i++)
            {
                var from = reader.ReadUInt16();
                var to = reader.ReadUInt16();
                var distance = reader.ReadUInt16();

                m_DoubleEdges.Add(new EdgeInfo
                {
                    from = from,
                    to = to,
                    distance = distance
                });

                // Double edges go only into the graph and m_DoubleEdges, not into the warp pairs,
                // so CanWarpFromAToB ignores them.
                m_Graph.Connect(from, to, distance, 0);
            }
        }

        uint index;
        // Only record points that exist as graph nodes get an index, so a missing one is left out
        // of cross-map linking.
        foreach (var point in recordPoints)
        {
            if (m_NodeIndexDic.TryGetValue(point, out index))
            {
                m_RecordPointIndexs.Add(index);
            }
        }

        return true;
    }

    /// <summary>
    /// 还原原始图状态
    /// </summary>
    private void RestoreGraph()
    {
        // A fresh graph for each search discards the start and end nodes and their edges added by
        // the previous GeneratePath.
        m_Graph = new Dijkstra.NET.Graph.Graph<MapPoint, int>();
        foreach (var point in m_NodeIndexDic.Keys)
        {
            m_Graph.AddNode(point);
        }
        foreach(var edge in m_SingleEdges)
        {
            m_Graph.Connect(edge.from, edge.to, edge.distance, 0);
        }
        foreach(var edge in m_DoubleEdges)
        {
            m_Graph.Connect(edge.from, edge.to, edge.distance, 0);
        }
    }

    #endregion

    #region path
    public System.Collections.Generic.List<MapPoint> GeneratePath(MapPoint sp, MapPoint ep)
    {
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();
        List<MapPoint> path = new List<MapPoint>(); 
        // Invalid endpoints return an empty list, and so does a search with no route.
        if (!sp.IsValid() || !ep.IsValid()) { return path; }

        RestoreGraph();
        if (m_Graph == null) { return path; }

        List<MapPoint> warpPointsFrom = GetWarpPointsByMapIndex_From(sp.mapIndex);

        // sp and ep get new nodes even when they equal a warp or record point already in the
        // graph. The weight-1 fallback edges below link such equal points.
        var spIndex = m_Graph.AddNode(sp); //加点影响性能
        var ePindex = m_Graph.AddNode(ep);

        bool isDirectConect = false;
        MonoSingleton<MapManager>.instance.SetCurrentWarpPointsWalkable(true);

        if (sp.mapIndex == ep.mapIndex)
        {
            // Uses the MapManager's own A*, so the distance is measured on whatever map it
            // currently holds.
            int distance = MonoSingleton<MapManager>.instance.AStar.FindPath(sp.x, sp.y, ep.x, ep.y).distance;
            // A positive distance means a walkable route, and only then are the transfer links
            // skipped. Equal points give distance 0 and get a weight-1 edge, but they still fall
            // through to the transfer links.
            if (distance > 0)
            {
                isDirectConect = true;
                m_Graph.Connect(spIndex, ePindex, distance, 0);
            }//路线存在
            else if (sp.Equals(ep))
            {
                m_Graph.Connect(spIndex, ePindex, 1/*可走的传送点并与终点重合*/, 0);
            }
        }
        if (!isDirectConect)//如果不在一张图上，需要中转
        {
            // In the cross-map case every record point is a flat 10 away from the start.
            foreach (var pointIndex in m_RecordPointIndexs)
            {
                m_Graph.Connect(spIndex, pointIndex, 10, 0);
            }

            // Only warp origins on the start map that A* can reach, or that coincide with the
            // start, are linked, weighted by walking distance.
            for (int i = 0, iacount = warpPointsFrom.Count; i < iacount; i++)
            {
                var warpPoint = warpPointsFrom[i];
                var distance = MonoSingleton<MapManager>.instance.AStar.FindPath(sp.x, sp.y, warpPoint.x, warpPoint.y).distance;
                if (distance > 0)
                {
                    var warpPointIndex = m_NodeIndexDic[warpPoint];
                    m_Graph.Connect(spIndex, warpPointIndex, distance, 0);
                }//路线存在
                else if (sp.Equals(warpPoint))
                {
                    var warpPointIndex = m_NodeIndexDic[warpPoint];
                    m_Graph.Connect(spIndex, warpPointIndex, 1/*可走的传送点并与终点重合*/, 0);
                }
            }

            // The end map is loaded into a separate MapData and FastAStar with full walkability,
            // so its distances do not disturb the live map's pathfinder.
            m_EndPointMapData.LoadFromFile(false, MapManager.GetMapFileNameByFloor(0, PlayerDataHolder.serverNumber, ep.mapIndex), 0, 0, 0);
            m_EndPointMapData.LoadFullWalkableData();//更换加载方法，由节点连接之间确定是否走的通，不用每次A寻都更换可走状态
            m_EndPointMapAStar.InitializePathfinder(m_EndPointMapData.width, m_EndPointMapData.height, m_EndPointMapData.hitData);//初始化临时对象

            // Arrival points are the warp destinations and record points on the end map. Each one
            // A* can reach, or that equals ep, gets an edge to ep.
            List<MapPoint> warpPointsTo = GetWarpPointsByMapIndex_To(ep.mapIndex);
            for (int i = 0, iacount = warpPointsTo.Count; i < iacount; i++)
            {
                var warpPoint = warpPointsTo[i];
                var distance = m_EndPointMapAStar.FindPath(warpPoint.x, warpPoint.y, ep.x, ep.y).distance;
                if (distance > 0) {
                    var warpPointIndex = m_NodeIndexDic[warpPoint];

                    m_Graph.Connect(warpPointIndex, ePindex, distance, 0);
                }//路线存在
                else if (ep.Equals(warpPoint))
                {
                    var warpPointIndex = m_NodeIndexDic[warpPoint];

                    m_Graph.Connect(warpPointIndex, ePindex, 1/*可走的传送点并与终点重合*/, 0);
                }
            }            
        }
        // Example: start s on map A, warp w1 on A leading to w2 on map B, and end e on B. The
        // edges s→w1 (A* distance), w1→w2 (1) and w2→e (A* distance) give the path [s, w1, w2, e].
        // A found path begins with sp and ends with ep.
        var result = Dijkstra.NET.ShortestPath.DijkstraExtensions.Dijkstra(m_Graph, spIndex, ePindex);
        if (result.IsFounded)
        {
            foreach (var index in result.GetPath())
            {
                path.Add(m_Graph[index].Item);
            }
            return path;
        }
        return path;
    }

    /// <summary>
    /// Only the latest request delivers a result. Starting a new one disposes the previous
    /// subscription. GeneratePath runs on the main thread, as it uses the live map's A*, and so
    /// does the callback. Errors are swallowed, so onGenerated is never called on failure.
    /// </summary>
    public void GeneratePathAsync(MapPoint x, MapPoint y, Action<List<MapPoint>> onGenerated)
    {
        m_LastGenerateAction?.Dispose();
        // x is the start and y the end, passed straight to GeneratePath.
        m_LastGenerateAction = UniRx.Observable.Start(() => { return GeneratePath(x, y); }, Scheduler.MainThread)
                .ObserveOnMainThread()
                .Subscribe(
                path =>
                {
                    onGenerated?.Invoke(path);
                }, (ex) => { });
    }

    /// <summary>
    /// 获取该地图所有发起点
    /// </summary>
    /// <param name="mapIndex"></param>
    /// <returns></returns>
    private List<MapPoint> GetWarpPointsByMapIndex_From(int mapIndex)
    {
        // Collects the start point of every warp pair on the given map. A point shared by several
        // pairs appears once per pair.
        List<MapPoint> list = new List<MapPoint>();
        foreach (var info in s_MapWarpInfos)
        {
            if (info.from.mapIndex == mapIndex)
            {
                list.Add(info.from);
            }
        }
        return list;
    }

    /// <summary>
    /// 获取该地图所有终点
    /// </summary>
    /// <param name="mapIndex"></param>
    /// <returns></returns>
    private List<MapPoint> GetWarpPointsByMapIndex_To(int mapIndex)
    {
        // Warp destinations on the map come first, then every record point on it.
        List<MapPoint> list = new List<MapPoint>();
        foreach (var info in s_MapWarpInfos)
        {
            if (info.to.mapIndex == mapIndex)
            {
                list.Add(info.to);
            }
        }

        foreach (var cpoint in recordPoints)
        {
            if (cpoint.mapIndex == mapIndex)
            {
                list.Add(cpoint);
            }
        }
        return list;
    }

    #endregion

    /// <summary>
    /// Returns the position in recordPoints of a point equal to mapPoint, or -1.
    /// </summary>
    public static int GetRecordPointIndex(MapPoint mapPoint)
    {
        for (int i = 0; i < recordPoints.Length; i++)
        {
            if (recordPoints[i].Equals(mapPoint))
                return i;
        }
        return -1;
    }

    public static bool CanWarpFromAToB(MapPoint A, MapPoint B)
    {
        // Needs an exact match on both ends among the static warp pairs. When none matches, Find
        // yields a default MapWarpInfo, and the answer rests on MapPoint.IsValid for default
        // points.
        return s_MapWarpInfos.Find(info => { return info.from.Equals(A) && info.to.Equals(B); }).IsValid();
    }


    public bool isBigMap(int mapIndex)
    {
        // Linear scan of bigMapIndex.
        for (int i = 0; i < bigMapIndex.Length; i++)
        {
            if (bigMapIndex[i] == mapIndex)
            {
                return true;
            }
        }
        return false;
    }
}
