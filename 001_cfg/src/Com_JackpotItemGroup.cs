/// <summary>
/// Wraps a row of item slots. The child exported at reference 0 becomes a template Com_Item, and
/// OnInitItemGroup clones that template's object under this group's root until the slot list
/// reaches the requested size. OnInit runs after the template exists and only creates the empty
/// list. ClearGeneralObjects clears every clone first, then the template.
/// </summary>
public class Com_JackpotItemGroup : IUIGeneral
{
    #region 模板方法

    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_jackpotitemgroup.prefab";

    /// <summary>
    /// 检查面板
    /// </summary>
    public ReferenceCollector collector;

    #region ExportFields

    public Com_Item m_Com_Item;
    #endregion

    /// <summary>
    /// Holds clones only; the template is kept separately in m_Com_Item and is not part of this
    /// list.
    /// </summary>
    public System.Collections.Generic.List<Com_Item> m_elemItemList;

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void OnInit()
    {
        m_elemItemList = new System.Collections.Generic.List<Com_Item>();
    }

    /// <summary>
    /// 数据清理
    /// </summary>
    private void OnClear()
    {
        if (m_elemItemList != null)
        {
            foreach (Com_Item scriptItem in m_elemItemList)
            {
                scriptItem.ClearGeneralObjects();
            }
            m_elemItemList.Clear();
            m_elemItemList = null;
        }
    }

    /// <summary>
    /// 路径
    /// </summary>
    /// <returns></returns>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 初始化自身对象
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objects = collector.ReferenceMap;

        {
            this.m_Com_Item = new Com_Item();
            m_Com_Item.InitGeneralObjects((objects[0] as global::ExportUI));
        }
        OnInit();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;

        {
            this.m_Com_Item.ClearGeneralObjects();
            this.m_Com_Item = null;
        }
    }

    #endregion

    public void OnInitItemGroup(int Count)
    {
        // Only grows the list. Existing slots are reused, and asking for fewer than exist removes
        // none. For example, with 2 slots and Count 4, slots 2 and 3 are created.
        for (int i = 0; i < Count; i++)
        {
            if (m_elemItemList.Count <= i)
            {
                Com_Item tmpItem = new Com_Item();
                // Clones the template's collector object as a child of this group's root and wraps
                // the copy in a new Com_Item.
                ReferenceCollector refComp = UnityEngine.Object.Instantiate(m_Com_Item.collector, collector.transform);
                tmpItem.InitGeneralObjects(refComp);
                m_elemItemList.Add(tmpItem);
            }
        }
    }
}
