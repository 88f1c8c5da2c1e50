/*
 * Drives one entry button in the left-hand list of the make panel. InitGeneralObjects binds the
 * collector's objects in a fixed order and then looks up the button. One of the three fill methods
 * sets the name, level and embedded Com_Item, and stores the item with either a flat index or a
 * tree/child index pair. Init adds a click listener that reads these stored fields when the click
 * happens, so it reports whatever the latest fill call stored. SetItemSelected switches the
 * highlight and recolours both texts, so a fill call must come first because the XiLian branch
 * reads the stored item's flag.
 */
using System;
using Proto;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 文件名: Com_MakeLeftItemListBtn.cs
/// 文件描述:打造左侧列表物品按钮
/// </summary>
public class Com_MakeLeftItemListBtn : IUIGeneral
{
    #region Constant
    public const string RESPATH = "assets/res/prefabs/ui/panels/makepanel/com_makeleftitemlistbtn.prefab";
    #endregion
    #region Field
    #endregion
    #region Property
    #endregion
    
    private int m_treeDataIndex=0;     //二级目录下标
    private int m_childDataIndex=0;    //3级目录下标
    private Button m_btn;
    private Proto_ItemData m_ItemData;
    /// <summary>
    /// Flat index reported by the two-argument Init callback. Set by the first SetData overload and
    /// by SetIntensifyData; the tree overload leaves it unchanged.
    /// </summary>
    private int m_itemIndex;
    /// <summary>
    /// Written only by the tree SetData overload, as the result of the level comparison.
    /// </summary>
    private bool m_isLevelEnough;

    private void OnInit()
    {
        // The Button is taken from the collector's own GameObject. If there is none, m_btn stays
        // null and both Init overloads add no listener.
        m_btn = collector.GetComponent<Button>();
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;
    #region UI
    public GameObject m_Obj_HighLight;
    public Com_Item m_Com_Item;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Level;
    public void InitGeneralObjects(GameObject collectorObj)
    {
        // A GameObject without a ReferenceCollector leaves every field unassigned instead of
        // throwing.
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // References are read by position: 0 highlight, 1 the Com_Item's ExportUI, 2 name text, 3
        // level text. Reordering the prefab's reference list breaks this mapping.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Obj_HighLight = objs[0] as UnityEngine.GameObject;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[1] as ExportUI);
        m_Txt_Name = objs[2] as TMPro.TextMeshProUGUI;
        m_Txt_Level = objs[3] as TMPro.TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Obj_HighLight = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_Name = null;
        m_Txt_Level = null;
    }
    #endregion

    /// <summary>
    /// Tree-mode listener. The lambda reads the fields at click time, so a reused button reports
    /// the indices from its most recent SetData. Each call adds one more listener.
    /// </summary>
    public void Init(Action<Proto_ItemData, int, int> rAction)
    {
        if (null != m_btn)
        {
            m_btn.onClick.AddListener(() =>
            {
                rAction?.Invoke(m_ItemData, m_treeDataIndex, m_childDataIndex);
            });
        }
    }
    /// <summary>
    /// Flat-mode listener. It reports the stored item and m_itemIndex as they stand when the click
    /// happens.
    /// </summary>
    public void Init(Action<Proto_ItemData, int> rAction)
    {
        if (null != m_btn)
        {
            m_btn.onClick.AddListener(() =>
            {
                rAction?.Invoke(m_ItemData, m_itemIndex);
            });
        }
    }

    public void SetData(Proto_ItemData rData,int rIndex,bool showNum = false,bool showQuality = false)
    {
        m_itemIndex = rIndex;
        m_ItemData = rData;
        // Names longer than six characters are cut to their first six, followed by "…". rData and
        // its Name must be non-null.
        string showName = rData.Name;
        if (showName.Length > 6)
        {
            showName = showName.Substring(0,6)+"…";
        }

        m_Txt_Name.text = showName;
        // Level shown with a suffix, e.g. level 30 is displayed as "30级".
        m_Txt_Level.text = $"{rData.Level}级";
        m_Com_Item.SetData(rData,showNum,false,false,showQuality);
    }
    public void SetIntensifyData(Proto_ItemData rData,int rIndex)
    {
        m_itemIndex = rIndex;
        m_ItemData = rData;
        string showName = rData.Name;
        if (showName.Length > 6)
        {
            showName = showName.Substring(0,6)+"…";
        }

        // The FroceNum bonus is appended after truncation. A long name becomes six characters,
        // "…", then for example " +5". Zero or negative values add nothing.
        if (rData.FroceNum > 0)
        {
            showName = $"{showName} +{rData.FroceNum}";
        }

        m_Txt_Name.text = showName;
        m_Txt_Level.text = $"{rData.Level}级";
        // Passes true as the last Com_Item flag, while the four-argument SetData defaults it to
        // false.
        m_Com_Item.SetData(rData,false,false,false,true);
    }
    /// <summary>
    /// Tree-mode fill. It records the tree and child positions for the three-argument Init callback
    /// and compares the item's level with the given level. m_itemIndex is not touched.
    /// </summary>
    public void SetData(Proto_ItemData rData,int rTreeDataIndex,int rChildDataIndex,int level)
    {
        m_ItemData = rData;
        string showName = rData.Name;
        if (showName.Length > 6)
        {
            showName = showName.Substring(0,6)+"…";
        }

        m_Txt_Name.text = showName;
        // True when the item's level does not exceed the given level. An item of level 20 passes
        // with level 20 and fails with level 19.
        m_isLevelEnough = rData.Level <= level;
        m_Txt_Level.text = $"{rData.Level}级";
        m_Com_Item.SetData(rData,false,false,false,false);

        m_treeDataIndex = rTreeDataIndex;
        m_childDataIndex = rChildDataIndex;
    }

    public void SetItemSelected(bool isSelect,MakeViewType type)
    {
        m_Obj_HighLight.SetActive(isSelect);
        // In the XiLian view, an item without the PROTO_ITEM_FLAG_ISMAIL flag always gets a fixed
        // red name, selected or not. A flagged item uses the normal selected/unselected pair.
        if (type == MakeViewType.XiLian)
        {
            m_Txt_Name.color = m_ItemData.Flg == PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_ISMAIL
                ? (isSelect == true
                    ? new Color32(0xFF, 0xF5, 0xEB,0xFF)
                    : new Color32(0xDF, 0xC8, 0xB1,0xFF))
                : new Color32(0xFF, 0x00, 0x00,0xFF);
        }
        else
        {
            m_Txt_Name.color = isSelect == true
                ? new Color32(0xFF, 0xF5, 0xEB,0xFF)
                : new Color32(0xDF, 0xC8, 0xB1,0xFF);   
        }

        
        // The level colour depends only on the selection state, whatever the view type.
        m_Txt_Level.color = isSelect == true
            ? new Color32(0xD6, 0xC0, 0x8A,0xFF)
            : new Color32(0xB9, 0x99, 0x7D,0xFF);
    }
}
