/*
 * Shows the name of the map just entered and closes itself after a few seconds. Open stores the
 * name and opens the panel. OnShow then writes the name into the text found by InitGeneralObjects
 * and starts a timer that calls Close, so the references must be set before the panel shows.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The name of the map just entered, shown for a few seconds after the map loads.
/// </summary>
public class MapNamePanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/mapnamepanel.prefab";

    /// <summary>
    /// Seconds the name stays on screen.
    /// </summary>
    private const float SHOW_SECONDS = 3f;

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;

    private string m_MapName;
    private Timer m_CloseTimer;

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
        // The collector's first reference is taken as the name text; a reference of another type
        // leaves m_Txt_Name null.
        m_Txt_Name = refs[0] as TextMeshProUGUI;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Txt_Name = null;
    }

    public MapNamePanel() : base(EUILayer.Bottom, EUIRepelType.Ignore, EUIRepelType.Ignore)
    {
    }

    public void Open(string mapName)
    {
        // Stored before Open because OnShow reads it.
        m_MapName = mapName;
        Open();
    }

    protected override void OnShow()
    {
        m_Txt_Name.text = m_MapName;
        // Each show starts a new timer, so Close runs SHOW_SECONDS (3) seconds after this show.
        m_CloseTimer = Timer.Create(Close, SHOW_SECONDS);
        m_CloseTimer.Start();
    }

    protected override void OnDestroy()
    {
        m_CloseTimer?.Destroy();
        m_CloseTimer = null;
    }
}
