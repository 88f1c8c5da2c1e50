/*
 * Shows direction markers along a navigation path and creates markers only for cells inside the
 * camera view. SetPathNatigate stores a position and rotation for each path cell in
 * dicNavigateDatas, keyed by location id, and places markers for cells inside the camera rect.
 * Each view refresh is a pass of BeginUpdateNavigate, then one UpdateNavigate per visible cell,
 * then EndUpdateNavigate. BeginUpdateNavigate swaps dicDisplay into dicTmp, UpdateNavigate moves
 * each still-visible marker back or creates a new one, and EndUpdateNavigate recycles what is
 * left. Markers are pooled in idleNavigateQueue and parked at invalidPosition instead of being
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapNavigates
{
    private static readonly Vector3 invalidPosition = new Vector3(-999999.0f, -999999.0f, -999999.0f);

    /// <summary>
    /// The key is dx * 100 + dy for the step between consecutive path cells, with dx and dy each in
    /// -1..1. A step of (1, 0) gives 100 and identity, (0, 1) gives 1 and 270 degrees about z, and
    /// (-1, 0) gives -100 and 180 degrees. Key 0 covers a zero step.
    /// </summary>
    private static readonly Dictionary<int, Quaternion> dicPathNodeQuaternion = new Dictionary<int, Quaternion>()
    {
        {0, Quaternion.identity },
        {100, Quaternion.identity },
        {99, Quaternion.Euler(0, 0, 45) },
        {-1, Quaternion.Euler(0,0,90) },
        {-101, Quaternion.Euler(0,0,135) },
        {-100, Quaternion.Euler(0,0,180) },
        {-99, Quaternion.Euler(0,0,225) },
        {1, Quaternion.Euler(0,0,270) },
        {101, Quaternion.Euler(0,0,315) }
    };

    private MapManager mapMgr;
    private GameObject pathNodeTemplate;
    private Transform pathNodeParent;

    private Dictionary<int, NavigateData> dicNavigateDatas;
    private Queue<Transform> idleNavigateQueue;
    /// <summary>
    /// Between passes every live marker is in dicDisplay. During a pass, markers not yet revisited
    /// wait in dicTmp.
    /// </summary>
    private Dictionary<int, Transform> dicDisplay;
    private Dictionary<int, Transform> dicTmp;

    public bool IsHaveNavigate { get; private set; }

    public MapNavigates(MapManager mapMgr, GameObject pathNodeTemplate, Transform pathNodeParent)
    {
        this.mapMgr = mapMgr;
        this.pathNodeTemplate = pathNodeTemplate;
        this.pathNodeParent = pathNodeParent;

        dicNavigateDatas = new Dictionary<int, NavigateData>();
        idleNavigateQueue = new Queue<Transform>();
        dicDisplay = new Dictionary<int, Transform>();
        dicTmp = new Dictionary<int, Transform>();
    }

    /// <summary>
    /// Replaces the whole path, and a null list clears it instead. Consecutive nodes must differ by
    /// at most one on each axis, because any other step has no rotation key.
    /// </summary>
    public void SetPathNatigate(List<Vector2Int> pathNodes)
    {
        Debug.Log(string.Format("SetPathNavigate：{0}", pathNodes == null ? "Null" : pathNodes.Count + ""));
        if (pathNodes != null)
        {
            dicNavigateDatas.Clear();
            clearAllNavigateDisplay();

            Vector2Int formatVector = Vector2Int.right;
            for (int i = 0, count = pathNodes.Count - 1; i <= count; i++)
            {
                // Every fourth node is skipped: with eight nodes, indices 3 and 7 get no marker.
                if ((i + 1) % 4 == 0)
                    continue;

                Vector2Int pathCur = pathNodes[i];
                // The last node keeps the previous step's direction. A one-node path keeps the
                // initial right vector, which is key 100 and identity rotation.
                if (i < count)
                    formatVector = pathNodes[i + 1] - pathCur;

                NavigateData naviData = new NavigateData();
                naviData.rotation = dicPathNodeQuaternion[formatVector.x * 100 + formatVector.y];

                Vector2 pos = MapManager.LocationToWorldPos(pathCur.x, pathCur.y);
                naviData.WorldPostion = new Vector3(pos.x, pos.y, -0.01f);

                // GetLocId takes row then col here, while LocationToWorldPos takes col then row.
                int locId = mapMgr.GetLocId(pathCur.y, pathCur.x);
                dicNavigateDatas[locId] = naviData;

                // Off-screen cells, and every cell during battle, are only recorded here. A later
                // UpdateNavigate pass creates their markers when it visits them.
                if (!BattleDataHolder.IsInBattle && mapMgr.curCameraRect.Contains(naviData.WorldPostion))
                {
                    Transform navigate;
                    if (!dicDisplay.TryGetValue(locId, out navigate))
                    {
                        navigate = getNavigate();
                        dicDisplay.Add(locId, navigate);
                    }
                    navigate.localPosition = naviData.WorldPostion;
                    navigate.rotation = naviData.rotation;
                }
            }

            IsHaveNavigate = dicNavigateDatas.Count > 0;
        }
        else
        {
            ClearAllPathNavigate();
        }
    }

    public void BeginUpdateNavigate()
    {
        // Returns early when no path is set.
        if (!IsHaveNavigate) { return; }

        // An unfinished previous pass is flushed first, so dicDisplay is empty after the swap.
        if (dicTmp.Count > 0)
            EndUpdateNavigate();

        var tmp = dicDisplay;
        dicDisplay = dicTmp;
        dicTmp = tmp;
    }

    /// <summary>
    /// Call once per visible cell within a pass, because a locId repeated in the same pass throws
    /// on dicDisplay.Add. Cells without path data are ignored.
    /// </summary>
    public void UpdateNavigate(int locId, int col, int row)
    {
        if (!IsHaveNavigate) return;

        Transform navigate;
        if (dicTmp.TryGetValue(locId, out navigate))
        {
            dicDisplay.Add(locId, navigate);
            dicTmp.Remove(locId);
        }
        else
        {
            NavigateData ndata;
            if (dicNavigateDatas.TryGetValue(locId, out ndata))
            {
                navigate = getNavigate();
                navigate.localPosition = ndata.WorldPostion;
                navigate.rotation = ndata.rotation;
                dicDisplay.Add(locId, navigate);
            }
        }
    }

    public void EndUpdateNavigate()
    {
        if (!IsHaveNavigate) return;

        // Markers still in dicTmp were not visited this pass, so they go back to the pool.
        foreach (var item in dicTmp)
            recyleNavigate(item.Value);
        dicTmp.Clear();
    }

    public void ClearAllPathNavigate()
    {
        if (!IsHaveNavigate) return;

        IsHaveNavigate = false;
        dicNavigateDatas.Clear();
        clearAllNavigateDisplay();
    }

    private void clearAllNavigateDisplay()
    {
        // Pending markers from an unfinished pass are recycled along with the displayed ones.
        if (dicTmp.Count > 0)
            EndUpdateNavigate();
        foreach (var item in dicDisplay)
            recyleNavigate(item.Value);
        dicDisplay.Clear();
    }

    private Transform getNavigate()
    {
        // Only a freshly cloned marker gets its occlusion render state set against the main
        // camera. A reused marker keeps the state it got when it was created.
        if (idleNavigateQueue.Count > 0)
            return idleNavigateQueue.Dequeue();
        GameObject naviIns = Util.Clone(pathNodeTemplate, pathNodeParent);

        naviIns.GetComponent<RenderOcclusionShowEffect>().SetRenderState(MonoSingleton<CameraManager>.instance.MainCamera, UnityEngine.Rendering.CameraEvent.AfterForwardAlpha, 1);

        return naviIns.transform;
    }

    private void recyleNavigate(Transform navigate)
    {
        navigate.localPosition = invalidPosition;
        idleNavigateQueue.Enqueue(navigate);
    }
}
