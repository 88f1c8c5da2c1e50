/// <summary>
/// Shows one clickable source entry for an item, where its title comes from the item resource
/// config looked up by source id. Show records the source and item ids, and OnClick later uses them
/// to navigate there and then dispatches the event that exits item info. The button listener is
/// attached in OnInit, which InitGeneralObjects calls after binding the title text.
/// </summary>
public class Com_ItemSource : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/iteminfopanel/com_itemsource.prefab";

    public ReferenceCollector collector;
    public TMPro.TextMeshProUGUI m_Txt_Title;

    /// <summary>
    /// A value of -1 means no source is set, and OnClick ignores clicks in that state.
    /// </summary>
    private int m_SourceId = -1;
    private int m_ItemId = -1;
    private UnityEngine.UI.Button m_Button;

    private void OnInit()
    {
        // The button is looked up on the collector's own GameObject. Without one, the entry shows
        // its title but cannot be clicked.
        this.m_Button = collector.GetComponent<UnityEngine.UI.Button>();
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(this.OnClick);
        }
    }

    private void OnClear()
    {
        this.m_Button = null;
        this.m_SourceId = -1;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        var go = collectorObj.GetComponent<ReferenceCollector>();
        if (go != null)
        {
            this.InitGeneralObjects(go);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var __ = collector.ReferenceMap;
        this.m_Txt_Title = __[0] as TMPro.TextMeshProUGUI;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;
        this.m_Txt_Title = null;
    }

    /// <summary>
    /// Both ids are stored even when the config lookup finds nothing. In that case visibility is
    /// left unchanged, yet a later click still navigates with these ids.
    /// </summary>
    public void Show(int sourceId, int itemId)
    {
        this.m_ItemId = itemId;
        this.m_SourceId = sourceId;
        var sourceConfig = Manager<cfg.ConfigManager>.Instance.GetTbItemResourceConfig().GetOrDefault(sourceId);
        if (sourceConfig != null)
        {
            collector.gameObject.SetActive(true);
            m_Txt_Title.text = sourceConfig.ShowName;
        }
    }

    public void Hide()
    {
        collector.gameObject.SetActive(false);
    }

    private void OnClick()
    {
        if (m_SourceId == -1)
        {
            return;
        }

        Manager<ItemManager>.Instance.GoToItemResource(m_SourceId, m_ItemId);
        // Sent after the navigation call, with no payload.
        Manager<ItemManager>.Instance.OnEvent.Dispatch(ITEM_TYPE_EVENT.EXIT_ITEMINFO, null);
    }
}
