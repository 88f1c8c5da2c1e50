/*
 * Presents a 60-slot item grid in two modes: mode 0 reads a player's bag through PlayerDataHolder
 * by uid, and mode 1 shows a list the caller supplies. InitGeneralObjects builds one Com_Item per
 * ReferenceMap entry. OnInit then gathers the slots into m_Com_Items, wires click and double-click
 * handlers, finds three page toggles and subscribes to PlayerDataHolder.OnItemDataChanged so that
 * a matching uid triggers Refresh. SetData picks the mode and stores callbacks, and clicks report
 * a slot index back through them while moving a single selection marker. ClearGeneralObjects
 * unsubscribes and releases every slot, so Init and Clear must be called in pairs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Com_Back : IUIGeneral
{
    /// <summary>
    /// Slots in display order, indexed 0..59. OnInit builds it from the numbered fields, and
    /// Refresh and the click handlers read it. It is null before OnInit and after OnClear.
    /// </summary>
    public Com_Item[] m_Com_Items;
    /// <summary>
    /// Uid whose item changes trigger Refresh. In both modes it also picks the player whose
    /// itemGridNum decides which slots are locked.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Single-click callback: it gets the slot position + 8 in mode 0 and the bare slot position in
    /// mode 1.
    /// </summary>
    private Action<int> m_Callback;
    /// <summary>
    /// Double-click callback with the same index mapping; ClearCallback leaves it in place.
    /// </summary>
    private Action<int> m_DoubleClickCallback;
    /// <summary>
    /// Optional filter used only in mode 0: it is called with the absolute bag index to decide each
    /// used slot's UseFlag. The mode 1 SetData resets it to null.
    /// </summary>
    private Func<int, bool> m_Condition;
    /// <summary>
    /// Select marker currently shown. At most one is active, because OnClickItem hides the previous
    /// marker before showing the next.
    /// </summary>
    public GameObject Obj_Select;
    /// <summary>
    /// Mode 1 item list; entries past index 59 are not shown.
    /// </summary>
    private List<ItemData> m_Items;
    private int m_Type; //0背包数据，1临时数据
    /// <summary>
    /// Three page toggles, one per 20-slot page; the preselect in SetData turns one of them on.
    /// </summary>
    private CustomToggle[] m_Toggles;
    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_back.prefab";
    public ReferenceCollector collector;
    /// <summary>
    /// Numbered slot fields filled from ReferenceMap entries 0..59 in order, so m_Com_Item1 is slot
    /// 0.
    /// </summary>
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
    public Com_Item m_Com_Item25;
    public Com_Item m_Com_Item26;
    public Com_Item m_Com_Item27;
    public Com_Item m_Com_Item28;
    public Com_Item m_Com_Item29;
    public Com_Item m_Com_Item30;
    public Com_Item m_Com_Item31;
    public Com_Item m_Com_Item32;
    public Com_Item m_Com_Item33;
    public Com_Item m_Com_Item34;
    public Com_Item m_Com_Item35;
    public Com_Item m_Com_Item36;
    public Com_Item m_Com_Item37;
    public Com_Item m_Com_Item38;
    public Com_Item m_Com_Item39;
    public Com_Item m_Com_Item40;
    public Com_Item m_Com_Item41;
    public Com_Item m_Com_Item42;
    public Com_Item m_Com_Item43;
    public Com_Item m_Com_Item44;
    public Com_Item m_Com_Item45;
    public Com_Item m_Com_Item46;
    public Com_Item m_Com_Item47;
    public Com_Item m_Com_Item48;
    public Com_Item m_Com_Item49;
    public Com_Item m_Com_Item50;
    public Com_Item m_Com_Item51;
    public Com_Item m_Com_Item52;
    public Com_Item m_Com_Item53;
    public Com_Item m_Com_Item54;
    public Com_Item m_Com_Item55;
    public Com_Item m_Com_Item56;
    public Com_Item m_Com_Item57;
    public Com_Item m_Com_Item58;
    public Com_Item m_Com_Item59;
    public Com_Item m_Com_Item60;
    /// <summary>
    /// Reports the clicked slot, then moves the selection. The callback runs before the marker
    /// changes, so a callback that reads Obj_Select still sees the previous slot. Mode 0 adds 8 so
    /// the index matches the one SetData's index parameter takes. For example, slot 27 reports 35
    /// in mode 0 and 27 in mode 1.
    /// </summary>
    void OnClickItem(PointerClickListener p)
    {
        int i = p.SignInt;
        if (m_Type == 0)
        {
            m_Callback?.Invoke(i + 8);
        }
        else
        {
            m_Callback?.Invoke(i);
        }

        if (Obj_Select != null)
        {
            Obj_Select.SetActive(false);
        }
        // A click on the slot that is already selected hides and then reshows the same marker,
        // leaving it on.
        Obj_Select = m_Com_Items[i].m_Obj_Select;
        Obj_Select.SetActive(true);
    }
    /// <summary>
    /// Uses the same index mapping as OnClickItem but leaves the selection marker unchanged.
    /// </summary>
    void OnDoubleClickItem(PointerClickListener p)
    {
        int i = p.SignInt;
        if (m_Type == 0)
        {
            m_DoubleClickCallback?.Invoke(i + 8);
        }
        else
        {
            m_DoubleClickCallback?.Invoke(i);
        }
    }
    /// <summary>
    /// Switches to mode 0 for the bag of uid, drops any mode 1 list and refreshes. An index above
    /// -1 preselects a slot. It must lie in 8..67 so that both the page and slot lookups stay
    /// inside the 3 toggles and 60 slots.
    /// </summary>
    public void SetData(string uid, Action<int> _callback, Func<int, bool> _conditioncallback = null, int index = -1 ,Action<int> doubleClickCallback = null)
    {
        m_Callback = _callback;
        m_Condition = _conditioncallback;
        m_DoubleClickCallback = doubleClickCallback;
        m_Uid = uid;
        m_Items = null;
        m_Type = 0;
        Refresh();
        if (index > -1)
        {
            // Undoes the +8 offset, then picks a 20-slot page. For example, index 35 becomes slot
            // 27, and 27 / 20 = 1, so the second toggle turns on. Slot 27's click handler then
            // runs, which calls the callback with 35 and shows the slot's marker.
            index -= 8;
            var i = (int)index / 20;
            m_Toggles[i].IsOn = true;
            m_Com_Items[index].Button.onClick(m_Com_Items[index].Button.gameObject);
        }
    }

    /// <summary>
    /// Switches to mode 1 and shows _items in order. The condition is cleared because mode 1 never
    /// calls it. The list is held by reference, so later changes to it appear on the next Refresh,
    /// including one fired by OnItemDataChanged for this uid.
    /// </summary>
    public void SetData(List<ItemData> _items, Action<int> _callback, string uid, Action<int> doubleClickCallback = null)
    {
        m_Uid = uid;
        m_Type = 1;
        m_Callback = _callback;
        m_DoubleClickCallback = doubleClickCallback;
        m_Condition = null;
        m_Items = _items;
        Refresh();
    }

    /// <summary>
    /// Hides and forgets the current marker, so the next click has nothing to hide.
    /// </summary>
    public void ClearSelect()
    {
        if (Obj_Select != null)
        {
            Obj_Select.gameObject.SetActive(false);
        }

        Obj_Select = null;
    }

    /// <summary>
    /// Clears only the single-click callback; the double-click callback and the condition stay set.
    /// </summary>
    public void ClearCallback()
    {
        m_Callback = null;
    }

    /// <summary>
    /// Handler for PlayerDataHolder.OnItemDataChanged, subscribed in OnInit and removed in OnClear.
    /// Changes for other uids are ignored, and in mode 1 a matching uid still re-reads the stored
    /// list.
    /// </summary>
    void OnItemDataChanged(string uid)
    {
        if (uid == m_Uid)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Rewrites the slots from the current mode's data. The player is fetched first because both
    /// modes read its itemGridNum.
    /// </summary>
    void Refresh()
    {
        var player = PlayerDataHolder.GetPlayerFromUid(m_Uid);
        if (m_Type == 0)
        {
            // With an empty uid, mode 0 updates nothing, so the slots keep whatever they showed
            // before.
            if (!string.IsNullOrEmpty(m_Uid))
            {
                var datas = PlayerDataHolder.GetItemDatasFromUid(m_Uid);
                // Walks bag indices from PACK_ITEM_START_INDEX up to MAX_ITEM_COUNT and writes
                // each into slot i - PACK_ITEM_START_INDEX, so slot 0 holds the first bag index.
                // datas must have at least MAX_ITEM_COUNT entries, and the range must fit in the
                // 60 slots.
                for (int i = CharacterDefine.PACK_ITEM_START_INDEX; i < CharacterDefine.MAX_ITEM_COUNT; i++)
                {
                    int index = i - CharacterDefine.PACK_ITEM_START_INDEX;
                    // Entries with useFlag 1 get UseFlag from m_Condition(i), passing the absolute
                    // index i, or true when there is no condition. Other entries get LockFlag set
                    // when i is at or past player.itemGridNum.
                    if (datas[i].useFlag == 1)
                    {
                        if (m_Condition != null)
                        {
                            m_Com_Items[index].UseFlag = m_Condition(i);
                        }
                        else
                        {
                            m_Com_Items[index].UseFlag = true;
                        }
                    }
                    else
                    {
                        m_Com_Items[index].LockFlag = i >= player.itemGridNum;
                    }

                    // SetData runs for every index, whatever the flags above are set to.
                    m_Com_Items[index].SetData(datas[i].data, true, false, true, true);
                }
            }
        }
        else
        {
            // 60 matches the slot count. The list fills slots from 0 and the rest are emptied.
            int count = 60;
            for (int i = 0; i < count; i++)
            {
                if (i < m_Items.Count)
                {
                    m_Com_Items[i].SetData(m_Items[i].data, true, false, true, true);
                }
                else
                {
                    m_Com_Items[i].SetEmpty();
                    // Empty slots lock using the same +8 offset the callbacks use. For example,
                    // with itemGridNum 30 and 5 items, slots 5..21 stay unlocked (21 + 8 = 29) and
                    // slots 22..59 lock (22 + 8 = 30).
                    m_Com_Items[i].LockFlag = i + 8 >= player.itemGridNum;
                }
            }
        }
    }
    /// <summary>
    /// Must run after InitGeneralObjects has created the numbered slots, since it copies them into
    /// the array. The toggles are looked up by path under the collector's transform, so the prefab
    /// needs Raw/toggleBag1, Raw/toggleBag2 and Raw/toggleBag3.
    /// </summary>
    private void OnInit()
    {
        m_Toggles = new CustomToggle[3];
        m_Toggles[0] = collector.transform.Find("Raw/toggleBag1").GetComponent<CustomToggle>();
        m_Toggles[1] = collector.transform.Find("Raw/toggleBag2").GetComponent<CustomToggle>();
        m_Toggles[2] = collector.transform.Find("Raw/toggleBag3").GetComponent<CustomToggle>();

        m_Com_Items = new Com_Item[60];
        m_Com_Items[0] = m_Com_Item1;
        m_Com_Items[1] = m_Com_Item2;
        m_Com_Items[2] = m_Com_Item3;
        m_Com_Items[3] = m_Com_Item4;
        m_Com_Items[4] = m_Com_Item5;
        m_Com_Items[5] = m_Com_Item6;
        m_Com_Items[6] = m_Com_Item7;
        m_Com_Items[7] = m_Com_Item8;
        m_Com_Items[8] = m_Com_Item9;
        m_Com_Items[9] = m_Com_Item10;
        m_Com_Items[10] = m_Com_Item11;
        m_Com_Items[11] = m_Com_Item12;
        m_Com_Items[12] = m_Com_Item13;
        m_Com_Items[13] = m_Com_Item14;
        m_Com_Items[14] = m_Com_Item15;
        m_Com_Items[15] = m_Com_Item16;
        m_Com_Items[16] = m_Com_Item17;
        m_Com_Items[17] = m_Com_Item18;
        m_Com_Items[18] = m_Com_Item19;
        m_Com_Items[19] = m_Com_Item20;
        m_Com_Items[20] = m_Com_Item21;
        m_Com_Items[21] = m_Com_Item22;
        m_Com_Items[22] = m_Com_Item23;
        m_Com_Items[23] = m_Com_Item24;
        m_Com_Items[24] = m_Com_Item25;
        m_Com_Items[25] = m_Com_Item26;
        m_Com_Items[26] = m_Com_Item27;
        m_Com_Items[27] = m_Com_Item28;
        m_Com_Items[28] = m_Com_Item29;
        m_Com_Items[29] = m_Com_Item30;
        m_Com_Items[30] = m_Com_Item31;
        m_Com_Items[31] = m_Com_Item32;
        m_Com_Items[32] = m_Com_Item33;
        m_Com_Items[33] = m_Com_Item34;
        m_Com_Items[34] = m_Com_Item35;
        m_Com_Items[35] = m_Com_Item36;
        m_Com_Items[36] = m_Com_Item37;
        m_Com_Items[37] = m_Com_Item38;
        m_Com_Items[38] = m_Com_Item39;
        m_Com_Items[39] = m_Com_Item40;
        m_Com_Items[40] = m_Com_Item41;
        m_Com_Items[41] = m_Com_Item42;
        m_Com_Items[42] = m_Com_Item43;
        m_Com_Items[43] = m_Com_Item44;
        m_Com_Items[44] = m_Com_Item45;
        m_Com_Items[45] = m_Com_Item46;
        m_Com_Items[46] = m_Com_Item47;
        m_Com_Items[47] = m_Com_Item48;
        m_Com_Items[48] = m_Com_Item49;
        m_Com_Items[49] = m_Com_Item50;
        m_Com_Items[50] = m_Com_Item51;
        m_Com_Items[51] = m_Com_Item52;
        m_Com_Items[52] = m_Com_Item53;
        m_Com_Items[53] = m_Com_Item54;
        m_Com_Items[54] = m_Com_Item55;
        m_Com_Items[55] = m_Com_Item56;
        m_Com_Items[56] = m_Com_Item57;
        m_Com_Items[57] = m_Com_Item58;
        m_Com_Items[58] = m_Com_Item59;
        m_Com_Items[59] = m_Com_Item60;



        // Each slot's Button gets its position in SignInt, plus click and double-click handlers.
        // index is copied on each iteration so every closure keeps its own slot. Slots start empty
        // until SetData calls Refresh.
        for (int i = 0; i < m_Com_Items.Length; i++)
        {
            var index = i;
            m_Com_Items[i].Button.SignInt = i;
            m_Com_Items[i].Button.onClick = (GameObject go) =>
            {
                // The handler ignores go and reads the PointerClickListener on the slot's
                // collector object. OnClickItem uses that listener's SignInt as the slot position.
                PointerClickListener pointerClickListener = m_Com_Items[index].collector.gameObject.GetComponent<PointerClickListener>();
                OnClickItem(pointerClickListener);
            };
            

            m_Com_Items[i].Button.onDoubleClick = (GameObject go) =>
             {
                 PointerClickListener pointerClickListener = m_Com_Items[index].collector.gameObject.GetComponent<PointerClickListener>();
                 OnDoubleClickItem(pointerClickListener);
             };
            m_Com_Items[i].SetEmpty();
        }

        // Subscribes once per OnInit. OnClear removes the subscription, so an Init without a
        // matching Clear leaves this instance receiving events.
        PlayerDataHolder.OnItemDataChanged += OnItemDataChanged;
    }

    /// <summary>
    /// Resets the mode, uid, callbacks, condition, list, toggles and slot array; m_Uid becomes
    /// empty rather than null. The shown marker is forgotten, not hidden.
    /// </summary>
    private void OnClear()
    {
        m_Com_Items = null;
        m_Uid = "";
        m_Callback = null;
        m_DoubleClickCallback = null;
        m_Condition = null;
        Obj_Select = null;
        // Unsubscribing here stops OnItemDataChanged from refreshing slots that
        // ClearGeneralObjects is about to release.
        PlayerDataHolder.OnItemDataChanged -= OnItemDataChanged;
        m_Items = null;
        m_Type = 0;
        m_Toggles = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing if collectorObj has no ReferenceCollector, leaving every slot unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            this.InitGeneralObjects(referenceCollector);
        }
    }

    /// <summary>
    /// Each ReferenceMap entry 0..59 must be an ExportUI for its slot. A Com_Item is created and
    /// initialised for each entry before OnInit runs.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Com_Item1 = new Com_Item();
        m_Com_Item1.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_Item2 = new Com_Item();
        m_Com_Item2.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_Item3 = new Com_Item();
        m_Com_Item3.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_Item4 = new Com_Item();
        m_Com_Item4.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_Item5 = new Com_Item();
        m_Com_Item5.InitGeneralObjects(objs[4] as ExportUI);
        m_Com_Item6 = new Com_Item();
        m_Com_Item6.InitGeneralObjects(objs[5] as ExportUI);
        m_Com_Item7 = new Com_Item();
        m_Com_Item7.InitGeneralObjects(objs[6] as ExportUI);
        m_Com_Item8 = new Com_Item();
        m_Com_Item8.InitGeneralObjects(objs[7] as ExportUI);
        m_Com_Item9 = new Com_Item();
        m_Com_Item9.InitGeneralObjects(objs[8] as ExportUI);
        m_Com_Item10 = new Com_Item();
        m_Com_Item10.InitGeneralObjects(objs[9] as ExportUI);
        m_Com_Item11 = new Com_Item();
        m_Com_Item11.InitGeneralObjects(objs[10] as ExportUI);
        m_Com_Item12 = new Com_Item();
        m_Com_Item12.InitGeneralObjects(objs[11] as ExportUI);
        m_Com_Item13 = new Com_Item();
        m_Com_Item13.InitGeneralObjects(objs[12] as ExportUI);
        m_Com_Item14 = new Com_Item();
        m_Com_Item14.InitGeneralObjects(objs[13] as ExportUI);
        m_Com_Item15 = new Com_Item();
        m_Com_Item15.InitGeneralObjects(objs[14] as ExportUI);
        m_Com_Item16 = new Com_Item();
        m_Com_Item16.InitGeneralObjects(objs[15] as ExportUI);
        m_Com_Item17 = new Com_Item();
        m_Com_Item17.InitGeneralObjects(objs[16] as ExportUI);
        m_Com_Item18 = new Com_Item();
        m_Com_Item18.InitGeneralObjects(objs[17] as ExportUI);
        m_Com_Item19 = new Com_Item();
        m_Com_Item19.InitGeneralObjects(objs[18] as ExportUI);
        m_Com_Item20 = new Com_Item();
        m_Com_Item20.InitGeneralObjects(objs[19] as ExportUI);
        m_Com_Item21 = new Com_Item();
        m_Com_Item21.InitGeneralObjects(objs[20] as ExportUI);
        m_Com_Item22 = new Com_Item();
        m_Com_Item22.InitGeneralObjects(objs[21] as ExportUI);
        m_Com_Item23 = new Com_Item();
        m_Com_Item23.InitGeneralObjects(objs[22] as ExportUI);
        m_Com_Item24 = new Com_Item();
        m_Com_Item24.InitGeneralObjects(objs[23] as ExportUI);
        m_Com_Item25 = new Com_Item();
        m_Com_Item25.InitGeneralObjects(objs[24] as ExportUI);
        m_Com_Item26 = new Com_Item();
        m_Com_Item26.InitGeneralObjects(objs[25] as ExportUI);
        m_Com_Item27 = new Com_Item();
        m_Com_Item27.InitGeneralObjects(objs[26] as ExportUI);
        m_Com_Item28 = new Com_Item();
        m_Com_Item28.InitGeneralObjects(objs[27] as ExportUI);
        m_Com_Item29 = new Com_Item();
        m_Com_Item29.InitGeneralObjects(objs[28] as ExportUI);
        m_Com_Item30 = new Com_Item();
        m_Com_Item30.InitGeneralObjects(objs[29] as ExportUI);
        m_Com_Item31 = new Com_Item();
        m_Com_Item31.InitGeneralObjects(objs[30] as ExportUI);
        m_Com_Item32 = new Com_Item();
        m_Com_Item32.InitGeneralObjects(objs[31] as ExportUI);
        m_Com_Item33 = new Com_Item();
        m_Com_Item33.InitGeneralObjects(objs[32] as ExportUI);
        m_Com_Item34 = new Com_Item();
        m_Com_Item34.InitGeneralObjects(objs[33] as ExportUI);
        m_Com_Item35 = new Com_Item();
        m_Com_Item35.InitGeneralObjects(objs[34] as ExportUI);
        m_Com_Item36 = new Com_Item();
        m_Com_Item36.InitGeneralObjects(objs[35] as ExportUI);
        m_Com_Item37 = new Com_Item();
        m_Com_Item37.InitGeneralObjects(objs[36] as ExportUI);
        m_Com_Item38 = new Com_Item();
        m_Com_Item38.InitGeneralObjects(objs[37] as ExportUI);
        m_Com_Item39 = new Com_Item();
        m_Com_Item39.InitGeneralObjects(objs[38] as ExportUI);
        m_Com_Item40 = new Com_Item();
        m_Com_Item40.InitGeneralObjects(objs[39] as ExportUI);
        m_Com_Item41 = new Com_Item();
        m_Com_Item41.InitGeneralObjects(objs[40] as ExportUI);
        m_Com_Item42 = new Com_Item();
        m_Com_Item42.InitGeneralObjects(objs[41] as ExportUI);
        m_Com_Item43 = new Com_Item();
        m_Com_Item43.InitGeneralObjects(objs[42] as ExportUI);
        m_Com_Item44 = new Com_Item();
        m_Com_Item44.InitGeneralObjects(objs[43] as ExportUI);
        m_Com_Item45 = new Com_Item();
        m_Com_Item45.InitGeneralObjects(objs[44] as ExportUI);
        m_Com_Item46 = new Com_Item();
        m_Com_Item46.InitGeneralObjects(objs[45] as ExportUI);
        m_Com_Item47 = new Com_Item();
        m_Com_Item47.InitGeneralObjects(objs[46] as ExportUI);
        m_Com_Item48 = new Com_Item();
        m_Com_Item48.InitGeneralObjects(objs[47] as ExportUI);
        m_Com_Item49 = new Com_Item();
        m_Com_Item49.InitGeneralObjects(objs[48] as ExportUI);
        m_Com_Item50 = new Com_Item();
        m_Com_Item50.InitGeneralObjects(objs[49] as ExportUI);
        m_Com_Item51 = new Com_Item();
        m_Com_Item51.InitGeneralObjects(objs[50] as ExportUI);
        m_Com_Item52 = new Com_Item();
        m_Com_Item52.InitGeneralObjects(objs[51] as ExportUI);
        m_Com_Item53 = new Com_Item();
        m_Com_Item53.InitGeneralObjects(objs[52] as ExportUI);
        m_Com_Item54 = new Com_Item();
        m_Com_Item54.InitGeneralObjects(objs[53] as ExportUI);
        m_Com_Item55 = new Com_Item();
        m_Com_Item55.InitGeneralObjects(objs[54] as ExportUI);
        m_Com_Item56 = new Com_Item();
        m_Com_Item56.InitGeneralObjects(objs[55] as ExportUI);
        m_Com_Item57 = new Com_Item();
        m_Com_Item57.InitGeneralObjects(objs[56] as ExportUI);
        m_Com_Item58 = new Com_Item();
        m_Com_Item58.InitGeneralObjects(objs[57] as ExportUI);
        m_Com_Item59 = new Com_Item();
        m_Com_Item59.InitGeneralObjects(objs[58] as ExportUI);
        m_Com_Item60 = new Com_Item();
        m_Com_Item60.InitGeneralObjects(objs[59] as ExportUI);
        OnInit();
    }
    /// <summary>
    /// Calls OnClear before touching the slots, so the array and the event subscription are gone
    /// first. Each numbered slot then clears its own bindings and is released.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        this.m_Com_Item1.ClearGeneralObjects();
        this.m_Com_Item1 = null;
        this.m_Com_Item2.ClearGeneralObjects();
        this.m_Com_Item2 = null;
        this.m_Com_Item3.ClearGeneralObjects();
        this.m_Com_Item3 = null;
        this.m_Com_Item4.ClearGeneralObjects();
        this.m_Com_Item4 = null;
        this.m_Com_Item5.ClearGeneralObjects();
        this.m_Com_Item5 = null;
        this.m_Com_Item6.ClearGeneralObjects();
        this.m_Com_Item6 = null;
        this.m_Com_Item7.ClearGeneralObjects();
        this.m_Com_Item7 = null;
        this.m_Com_Item8.ClearGeneralObjects();
        this.m_Com_Item8 = null;
        this.m_Com_Item9.ClearGeneralObjects();
        this.m_Com_Item9 = null;
        this.m_Com_Item10.ClearGeneralObjects();
        this.m_Com_Item10 = null;
        this.m_Com_Item11.ClearGeneralObjects();
        this.m_Com_Item11 = null;
        this.m_Com_Item12.ClearGeneralObjects();
        this.m_Com_Item12 = null;
        this.m_Com_Item13.ClearGeneralObjects();
        this.m_Com_Item13 = null;
        this.m_Com_Item14.ClearGeneralObjects();
        this.m_Com_Item14 = null;
        this.m_Com_Item15.ClearGeneralObjects();
        this.m_Com_Item15 = null;
        this.m_Com_Item16.ClearGeneralObjects();
        this.m_Com_Item16 = null;
        this.m_Com_Item17.ClearGeneralObjects();
        this.m_Com_Item17 = null;
        this.m_Com_Item18.ClearGeneralObjects();
        this.m_Com_Item18 = null;
        this.m_Com_Item19.ClearGeneralObjects();
        this.m_Com_Item19 = null;
        this.m_Com_Item20.ClearGeneralObjects();
        this.m_Com_Item20 = null;
        this.m_Com_Item21.ClearGeneralObjects();
        this.m_Com_Item21 = null;
        this.m_Com_Item22.ClearGeneralObjects();
        this.m_Com_Item22 = null;
        this.m_Com_Item23.ClearGeneralObjects();
        this.m_Com_Item23 = null;
        this.m_Com_Item24.ClearGeneralObjects();
        this.m_Com_Item24 = null;
        this.m_Com_Item25.ClearGeneralObjects();
        this.m_Com_Item25 = null;
        this.m_Com_Item26.ClearGeneralObjects();
        this.m_Com_Item26 = null;
        this.m_Com_Item27.ClearGeneralObjects();
        this.m_Com_Item27 = null;
        this.m_Com_Item28.ClearGeneralObjects();
        this.m_Com_Item28 = null;
        this.m_Com_Item29.ClearGeneralObjects();
        this.m_Com_Item29 = null;
        this.m_Com_Item30.ClearGeneralObjects();
        this.m_Com_Item30 = null;
        this.m_Com_Item31.ClearGeneralObjects();
        this.m_Com_Item31 = null;
        this.m_Com_Item32.ClearGeneralObjects();
        this.m_Com_Item32 = null;
        this.m_Com_Item33.ClearGeneralObjects();
        this.m_Com_Item33 = null;
        this.m_Com_Item34.ClearGeneralObjects();
        this.m_Com_Item34 = null;
        this.m_Com_Item35.ClearGeneralObjects();
        this.m_Com_Item35 = null;
        this.m_Com_Item36.ClearGeneralObjects();
        this.m_Com_Item36 = null;
        this.m_Com_Item37.ClearGeneralObjects();
        this.m_Com_Item37 = null;
        this.m_Com_Item38.ClearGeneralObjects();
        this.m_Com_Item38 = null;
        this.m_Com_Item39.ClearGeneralObjects();
        this.m_Com_Item39 = null;
        this.m_Com_Item40.ClearGeneralObjects();
        this.m_Com_Item40 = null;
        this.m_Com_Item41.ClearGeneralObjects();
        this.m_Com_Item41 = null;
        this.m_Com_Item42.ClearGeneralObjects();
        this.m_Com_Item42 = null;
        this.m_Com_Item43.ClearGeneralObjects();
        this.m_Com_Item43 = null;
        this.m_Com_Item44.ClearGeneralObjects();
        this.m_Com_Item44 = null;
        this.m_Com_Item45.ClearGeneralObjects();
        this.m_Com_Item45 = null;
        this.m_Com_Item46.ClearGeneralObjects();
        this.m_Com_Item46 = null;
        this.m_Com_Item47.ClearGeneralObjects();
        this.m_Com_Item47 = null;
        this.m_Com_Item48.ClearGeneralObjects();
        this.m_Com_Item48 = null;
        this.m_Com_Item49.ClearGeneralObjects();
        this.m_Com_Item49 = null;
        this.m_Com_Item50.ClearGeneralObjects();
        this.m_Com_Item50 = null;
        this.m_Com_Item51.ClearGeneralObjects();
        this.m_Com_Item51 = null;
        this.m_Com_Item52.ClearGeneralObjects();
        this.m_Com_Item52 = null;
        this.m_Com_Item53.ClearGeneralObjects();
        this.m_Com_Item53 = null;
        this.m_Com_Item54.ClearGeneralObjects();
        this.m_Com_Item54 = null;
        this.m_Com_Item55.ClearGeneralObjects();
        this.m_Com_Item55 = null;
        this.m_Com_Item56.ClearGeneralObjects();
        this.m_Com_Item56 = null;
        this.m_Com_Item57.ClearGeneralObjects();
        this.m_Com_Item57 = null;
        this.m_Com_Item58.ClearGeneralObjects();
        this.m_Com_Item58 = null;
        this.m_Com_Item59.ClearGeneralObjects();
        this.m_Com_Item59 = null;
        this.m_Com_Item60.ClearGeneralObjects();
        this.m_Com_Item60 = null;
    }
}
