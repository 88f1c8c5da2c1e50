/*
 * Keeps warp-point markers shown for visible map cells and pools them between refreshes. A refresh
 * is BeginUpdateWarp, then one UpdateWarp per visible cell, then EndUpdateWarp. The begin step
 * moves last pass's markers into dicTmp, and each update reclaims its cell's marker or takes a new
 * one when the map manager reports a warp point there. The end step recycles markers for cells no
 * longer visited. ClearAllWarp recycles everything, and Destroy despawns every instance back to
 * the spawn pool.
 */
using System.Collections.Generic;

public struct MapWarpInfo
{
    public MapPoint from;
    public MapPoint to;

    /// <summary>
    /// A warp pair counts only when both ends are valid points.
    /// </summary>
    public bool IsValid() { return from.IsValid() && to.IsValid(); }
}

public class MapWarps
{
    private static readonly UnityEngine.Vector3 invalidPosition = new UnityEngine.Vector3(-999999.0f, -999999.0f, -999999.0f);

    private PathologicalGames.SpawnPool warpPool;
    private UnityEngine.Transform warpDisplayParent;
    private MapManager mapMgr;

    private Queue<UnityEngine.Transform> idleWarpQueue;
    private Dictionary<int, UnityEngine.Transform> dicDisplay;
    private Dictionary<int, UnityEngine.Transform> dicTmp;

    public MapWarps( MapManager mapMgr, PathologicalGames.SpawnPool warpPool, UnityEngine.Transform warpDisplayParent)
    {
        this.mapMgr = mapMgr;
        this.warpPool = warpPool;
        this.warpDisplayParent = warpDisplayParent;

        idleWarpQueue = new Queue<UnityEngine.Transform>();
        dicDisplay = new Dictionary<int, UnityEngine.Transform>();
        dicTmp = new Dictionary<int, UnityEngine.Transform>();
    }

    public void BeginUpdateWarp()
    {
        // An unfinished pass is flushed first, so dicDisplay is empty after the swap and fills
        // again through UpdateWarp.
        if (dicTmp.Count > 0)
            EndUpdateWarp();

        var tmp = dicDisplay;
        dicDisplay = dicTmp;
        dicTmp = tmp;
    }

    /// <summary>
    /// Call once per cell within a pass, because a repeated locId throws on dicDisplay.Add.
    /// </summary>
    public void UpdateWarp(int locId, int col, int row)
    {
        UnityEngine.Transform warpPoint;
        if (dicTmp.TryGetValue(locId, out warpPoint))
        {
            dicDisplay.Add(locId, warpPoint);
            dicTmp.Remove(locId);
        }
        else
        {
            if (mapMgr.IsWarpPoint(col, row))
            {
                warpPoint = getWarp();
                var pos = MapManager.LocationToWorldPos(col, row);
                UnityEngine.Vector3 pos3d = new UnityEngine.Vector3(pos.x, pos.y, 0);

                // The zero z is replaced by the cell's depth-mapped z minus 0.0001, which gives
                // warp markers a small fixed offset from that depth.
                pos3d.z = MapManager.FloatLocationToWorldPosWithDepth(new UnityEngine.Vector2(col, row), 0).z - 0.0001f;
                warpPoint.localPosition = pos3d;
                dicDisplay.Add(locId, warpPoint);
            }
        }
    }

    public void EndUpdateWarp()
    {
        foreach (var item in dicTmp)
            recyleWarp(item.Value);
        dicTmp.Clear();
    }

    public void ClearAllWarp()
    {
        if (dicTmp.Count > 0)
            EndUpdateWarp();
        foreach (var item in dicDisplay)
            recyleWarp(item.Value);
        dicDisplay.Clear();
    }

    private UnityEngine.Transform getWarp()
    {
        // Idle markers are reused before a new "Warp" instance is spawned from the pool under
        // warpDisplayParent.
        if (idleWarpQueue.Count > 0)
            return idleWarpQueue.Dequeue();
        return warpPool.Spawn("Warp", warpDisplayParent);
    }

    private void recyleWarp(UnityEngine.Transform mapWarp)
    {
        mapWarp.localPosition = invalidPosition;
        idleWarpQueue.Enqueue(mapWarp);
    }

    /// <summary>
    /// Despawns displayed, pending and idle markers into the pool under the pool's own transform.
    /// It then nulls every collection, so the instance cannot be used afterwards.
    /// </summary>
    public void Destroy()
    {
        UnityEngine.Transform poolTrans = warpPool.transform;
        if (dicDisplay.Count > 0)
        {
            foreach (var entry in dicDisplay)
            {
                warpPool.Despawn(entry.Value, poolTrans);
            }
        }
        dicDisplay = null;

        if (dicTmp.Count > 0)
        {
            foreach (var entry in dicTmp)
            {
                warpPool.Despawn(entry.Value, poolTrans);
            }
        }
        dicTmp = null;

        if (idleWarpQueue.Count > 0)
        {
            while (idleWarpQueue.Count > 0)
            {
                warpPool.Despawn(idleWarpQueue.Dequeue(), poolTrans);
            }
        }

        idleWarpQueue = null;

        warpPool = null;
        warpDisplayParent = null;
        mapMgr = null;
    }
}
