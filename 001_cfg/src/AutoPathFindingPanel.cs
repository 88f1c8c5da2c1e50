/*
 * Keeps a bottom-layer panel visible only while the walk system is running the path request the
 * caller asked for. Open records the wanted request id, and the walk system's begin and end events
 * track the id that is actually running. tryOpen un-hides the panel only when the two ids match
 * and are non-zero. Map loads and battles hide the panel. Map-load end, battle exit and OnShow
 * repeat the check, so the panel comes back after an interruption if the same request is still
 * running.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoPathFindingPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/autopathfindingpanel.prefab";
    public ReferenceCollector collector;
    /// <summary>
    /// Id of the walk request now running, taken from the begin event; set back to 0 when any
    /// request ends.
    /// </summary>
    private int curRequestId;
    /// <summary>
    /// Id passed to Open; 0 means nothing is wanted. Cleared only when that same request ends.
    /// </summary>
    private int wantToOpenRequestId;
    
    public string GetResPath() => RESPATH;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector component = collectorObj.GetComponent<ReferenceCollector>();
        if (component != null)
        {
            InitGeneralObjects(component);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        object[] referenceMap = collector.ReferenceMap;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
    }

    /// <summary>
    /// The walk-system handlers are added only if walkSystem exists when the panel is built. If it
    /// is null then, curRequestId stays 0 and tryOpen can never show the panel.
    /// </summary>
    public AutoPathFindingPanel() : base(EUILayer.Bottom, EUIRepelType.None, EUIRepelType.None, 0)
    {
        if (Manager<PlayerManager>.Instance.walkSystem != null)
        {
            base.TrustEventHandle(Manager<PlayerManager>.Instance.walkSystem.OnBeginRequest.Add(onRequestBegin));
            base.TrustEventHandle(Manager<PlayerManager>.Instance.walkSystem.OnEndRequest.Add(onReqestEnd));
        }
        base.TrustEventHandle(SingletonExt<EventCenter>.Instance.BeginLoadMap.Add(onMapBeginLoad));
        base.TrustEventHandle(SingletonExt<EventCenter>.Instance.EndLoadMap.Add(onMapEndLoad));
        base.TrustEventHandle(SingletonExt<EventCenter>.Instance.EnterBattle.Add(onEnterBattle));
        base.TrustEventHandle(SingletonExt<EventCenter>.Instance.ExitBattle.Add(onExitBattle));
    }

    /// <summary>
    /// The id is stored before either branch, so tryOpen and OnShow both see it. An already shown
    /// panel is checked right away; otherwise OnShow does the same check.
    /// </summary>
    public void Open(int requestId)
    {
        wantToOpenRequestId = requestId;
        if (base.eUIState == EUIState.Show)
        {
            tryOpen();
            return;
        }
        base.Open();
    }

    /// <summary>
    /// Returns the requested id, not the one running, so a caller sees its own request until it
    /// ends.
    /// </summary>
    public int GetCurRequestId()
    {
        return wantToOpenRequestId;
    }

    /// <summary>
    /// Only ever un-hides; callers do the hiding. Example: Open(5) while request 5 runs shows the
    /// panel; while request 4 runs it returns false and leaves the visibility as it was.
    /// </summary>
    private bool tryOpen()
    {
        if (wantToOpenRequestId != 0 && curRequestId == wantToOpenRequestId)
        {
            base.SetHide(false);
            return true;
        }
        return false;
    }

    private void onRequestBegin(int requestId)
    {
        curRequestId = requestId;
        tryOpen();
    }

    /// <summary>
    /// Every end hides the panel. The wanted id survives the end of a different request, so it
    /// still matches if its own request begins later.
    /// </summary>
    private void onReqestEnd(int requestId, bool isReached)
    {
        if (wantToOpenRequestId == requestId)
        {
            wantToOpenRequestId = 0;
        }
        curRequestId = 0;
        base.SetHide(true);
    }

    private void onMapBeginLoad(int mapId)
    {
        base.SetHide(true);
    }

    private void onMapEndLoad(int mapId)
    {
        tryOpen();
    }

    private void onEnterBattle()
    {
        base.SetHide(true);
    }

    private void onExitBattle()
    {
        tryOpen();
    }

    /// <summary>
    /// With no matching request running, the panel is hidden as soon as it shows.
    /// </summary>
    protected override void OnShow()
    {
        if (!tryOpen())
        {
            base.SetHide(true);
        }
    }

    protected override void OnDestroy()
    {
    }
}
