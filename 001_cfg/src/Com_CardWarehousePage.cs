/*
 * Binds 25 Com_Item sub-views to a prefab's references and lets callers hide every item's
 * selection marker in one call. InitGeneralObjects reads ReferenceMap slots 0 to 24 in order and
 * builds one Com_Item per slot. It then calls OnInit, which gathers the 25 fields into com_Items
 * so other code can loop over them by index. CleanSelect walks that array, so it works only after
 * InitGeneralObjects has run. ClearGeneralObjects tears each item down and nulls its field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

    public class Com_CardWarehousePage : IUIGeneral
{
	/// <summary>
	/// Asset path of the page prefab, returned unchanged by GetResPath.
	/// </summary>
	public const string RESPATH = "assets/res/prefabs/ui/panels/com_cardwarehousepage.prefab";
	public ReferenceCollector collector;
	/// <summary>
	/// Item N is built from ReferenceMap slot N, so reordering the prefab's references changes
	/// which field each slot lands in.
	/// </summary>
	public Com_Item m_Com_Item0;
	public Com_Item m_Com_Item1;
	public Com_Item m_Com_Item2;
	public Com_Item m_Com_Item3;
	public Com_Item m_Com_Item4;
	public Com_Item m_Com_Item5;
	public Com_Item m_Com_Item6;
	public Com_Item m_Com_Item7;
	public Com_Item m_Com_Item8;
	public Com_Item m_Com_Item9;
	public Com_Item m_Com_Item10;
	public Com_Item m_Com_Item11;
	public Com_Item m_Com_Item12;
	public Com_Item m_Com_Item13;
	public Com_Item m_Com_Item14;
	public Com_Item m_Com_Item15;
	public Com_Item m_Com_Item16;
	public Com_Item m_Com_Item17;
	public Com_Item m_Com_Item18;
	public Com_Item m_Com_Item19;
	public Com_Item m_Com_Item20;
	public Com_Item m_Com_Item21;
	public Com_Item m_Com_Item22;
	public Com_Item m_Com_Item23;
	public Com_Item m_Com_Item24;

    /// <summary>
    /// Index view of the 25 fields in field order, so com_Items[N] is m_Com_ItemN; it stays null
    /// until InitGeneralObjects has run.
    /// </summary>
    public Com_Item[] com_Items;

    private void OnInit()
    {
        // The size of 25 matches the field count. Each element copies the field's current
        // reference, so this must run after the fields are assigned, which InitGeneralObjects
        // ensures by calling OnInit last.
        com_Items = new Com_Item[25] {
        m_Com_Item0
        , m_Com_Item1
        , m_Com_Item2
        , m_Com_Item3
        , m_Com_Item4
        , m_Com_Item5
        , m_Com_Item6
        , m_Com_Item7
        , m_Com_Item8
        , m_Com_Item9
        , m_Com_Item10
        , m_Com_Item11
        , m_Com_Item12
        , m_Com_Item13
        , m_Com_Item14
        , m_Com_Item15
        , m_Com_Item16
        , m_Com_Item17
        , m_Com_Item18
        , m_Com_Item19
        , m_Com_Item20
        , m_Com_Item21
        , m_Com_Item22
        , m_Com_Item23
        , m_Com_Item24};
    }

    /// <summary>
    /// Teardown hook that ClearGeneralObjects runs first, while the collector and items are still
    /// set.
    /// </summary>
    private void OnClear()
    {
    }
    public string GetResPath()
	{
		return RESPATH;
	}
    #region Auto Code

    /// <summary>
    /// If the GameObject carries no ReferenceCollector, nothing is initialised and every field
    /// keeps its previous value.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }

    /// <summary>
    /// ReferenceMap order is the contract: index 0 feeds m_Com_Item0 and index 24 feeds
    /// m_Com_Item24. An 'as ExportUI' cast yields null when a slot holds another type, and that
    /// null is what the item receives.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Com_Item0 = new Com_Item();
        m_Com_Item0.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_Item1 = new Com_Item();
        m_Com_Item1.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_Item2 = new Com_Item();
        m_Com_Item2.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_Item3 = new Com_Item();
        m_Com_Item3.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_Item4 = new Com_Item();
        m_Com_Item4.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Item5 = new Com_Item();
        m_Com_Item5.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Item6 = new Com_Item();
        m_Com_Item6.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Item7 = new Com_Item();
        m_Com_Item7.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Item8 = new Com_Item();
        m_Com_Item8.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Item9 = new Com_Item();
        m_Com_Item9.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Item10 = new Com_Item();
        m_Com_Item10.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_Item11 = new Com_Item();
        m_Com_Item11.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_Item12 = new Com_Item();
        m_Com_Item12.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_Item13 = new Com_Item();
        m_Com_Item13.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_Item14 = new Com_Item();
        m_Com_Item14.InitGeneralObjects(objs[14] as ExportUI);
        m_Com_Item15 = new Com_Item();
        m_Com_Item15.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_Item16 = new Com_Item();
        m_Com_Item16.InitGeneralObjects(objs[16] as ExportUI);
        m_Com_Item17 = new Com_Item();
        m_Com_Item17.InitGeneralObjects(objs[17] as ExportUI);
        m_Com_Item18 = new Com_Item();
        m_Com_Item18.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_Item19 = new Com_Item();
        m_Com_Item19.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_Item20 = new Com_Item();
        m_Com_Item20.InitGeneralObjects(objs[20] as ExportUI);
        m_Com_Item21 = new Com_Item();
        m_Com_Item21.InitGeneralObjects(objs[21] as ExportUI);
        m_Com_Item22 = new Com_Item();
        m_Com_Item22.InitGeneralObjects(objs[22] as ExportUI);
        m_Com_Item23 = new Com_Item();
        m_Com_Item23.InitGeneralObjects(objs[23] as ExportUI);
        m_Com_Item24 = new Com_Item();
        m_Com_Item24.InitGeneralObjects(objs[24] as ExportUI);

            // Called last so the array snapshot holds the 25 new items rather than the previous
            // set or nulls.
            OnInit();

            }
            /// <summary>
            /// Must follow InitGeneralObjects, because each item field is dereferenced; calling it
            /// on a page that was never initialised throws NullReferenceException. Each item clears
            /// its own objects before its field is nulled.
            /// </summary>
            public void ClearGeneralObjects()
            {
                OnClear();
                this.collector = null;
                m_Com_Item0.ClearGeneralObjects();
                m_Com_Item0 = null;
        m_Com_Item1.ClearGeneralObjects();
        m_Com_Item1 = null;
        m_Com_Item2.ClearGeneralObjects();
        m_Com_Item2 = null;
        m_Com_Item3.ClearGeneralObjects();
        m_Com_Item3 = null;
        m_Com_Item4.ClearGeneralObjects();
        m_Com_Item4 = null;
        m_Com_Item5.ClearGeneralObjects();
        m_Com_Item5 = null;
        m_Com_Item6.ClearGeneralObjects();
        m_Com_Item6 = null;
        m_Com_Item7.ClearGeneralObjects();
        m_Com_Item7 = null;
        m_Com_Item8.ClearGeneralObjects();
        m_Com_Item8 = null;
        m_Com_Item9.ClearGeneralObjects();
        m_Com_Item9 = null;
        m_Com_Item10.ClearGeneralObjects();
        m_Com_Item10 = null;
        m_Com_Item11.ClearGeneralObjects();
        m_Com_Item11 = null;
        m_Com_Item12.ClearGeneralObjects();
        m_Com_Item12 = null;
        m_Com_Item13.ClearGeneralObjects();
        m_Com_Item13 = null;
        m_Com_Item14.ClearGeneralObjects();
        m_Com_Item14 = null;
        m_Com_Item15.ClearGeneralObjects();
        m_Com_Item15 = null;
        m_Com_Item16.ClearGeneralObjects();
        m_Com_Item16 = null;
        m_Com_Item17.ClearGeneralObjects();
        m_Com_Item17 = null;
        m_Com_Item18.ClearGeneralObjects();
        m_Com_Item18 = null;
        m_Com_Item19.ClearGeneralObjects();
        m_Com_Item19 = null;
        m_Com_Item20.ClearGeneralObjects();
        m_Com_Item20 = null;
        m_Com_Item21.ClearGeneralObjects();
        m_Com_Item21 = null;
        m_Com_Item22.ClearGeneralObjects();
        m_Com_Item22 = null;
        m_Com_Item23.ClearGeneralObjects();
        m_Com_Item23 = null;
        m_Com_Item24.ClearGeneralObjects();
        m_Com_Item24 = null;
            }
    #endregion

    /// <summary>
    /// Visits all 25 items, so the caller need not know which one was selected.
    /// </summary>
    public void CleanSelect()
    {
        for (int i = 0; i < com_Items.Length; i++)
        {
            // Only active markers are switched off; a marker that is already hidden is left as it
            // is.
            if (com_Items[i].m_Obj_Select.activeSelf)
            {
                com_Items[i].m_Obj_Select.SetActive(false);
            }
        }
    }

   
}
