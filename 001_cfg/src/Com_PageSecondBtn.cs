/*
 * Draws one second-level entry of a mission tree as a button labelled with its name and progress,
 * and hands the clicked entry with its tree and child indices to a caller callback.
 * InitGeneralObjects binds the prefab's images and texts and then fetches the Toggle and Button on
 * the root; Init must follow it to hook the button. SetItemData stores the entry and the indices
 * the click later reports, and SetItemSelected swaps between the selected and unselected labels.
 */
using System;
using DG.Tweening;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Com_PageSecondBtn : IUIGeneral
{
    /// <summary>
    /// Both indices stay -1 until SetItemData runs.
    /// </summary>
    private int m_TreeDataIndex = -1;
    private int m_ChildDataIndex = -1;
    public Toggle m_toggle;
    public Button m_button;
    private Action<MissionSecondTypeData, int, int> m_OnClickItemCallBack;
    private MissionSecondTypeData m_ItemData;
    
    /// <summary>
    /// Removing earlier listeners first means repeated Init calls leave a single click handler; if
    /// the root has no Button, only the callback is stored.
    /// </summary>
    public void Init(Action<MissionSecondTypeData, int, int> OnClickItemCallBack)
    {
        if (m_button != null)
        {
            m_button.onClick.RemoveAllListeners();
            m_button.onClick.AddListener(OnButtonClicked);
        }
        m_OnClickItemCallBack = OnClickItemCallBack;
    }

    private void OnButtonClicked()
    {
        m_OnClickItemCallBack?.Invoke(m_ItemData, m_TreeDataIndex, m_ChildDataIndex);
    }

    public void SetItemData(MissionSecondTypeData itemData, int treeIndex, int childIndex)
    {
        m_ItemData = itemData;
        m_TreeDataIndex = treeIndex;
        m_ChildDataIndex = childIndex;
        // Both labels get the same text, for example Name(3/5), built from GetAllMissionState and
        // ChildCount; the state image is always hidden here.
        m_Txt_Name.text = m_Txt_UnName.text =
            string.Format("{0}({1}/{2})", itemData.TypeData.Name, itemData.GetAllMissionState(), itemData.ChildCount);
        m_Img_State.gameObject.SetActive(false);
    }

    /// <summary>
    /// Exactly one of the two labels is visible at a time; the highlight is null-checked before
    /// use.
    /// </summary>
    public void SetItemSelected(bool isSelected)
    {
        if (m_Img_highlight != null)
        {
            m_Img_highlight.gameObject.SetActive(isSelected);
        }
        m_Txt_Name.gameObject.SetActive(isSelected);
        m_Txt_UnName.gameObject.SetActive(!isSelected);
    }

    private void OnInit()
    {
        // Toggle and Button are read from the collector's own GameObject, not from ReferenceMap.
        this.m_toggle = this.collector.GetComponent<Toggle>();
        this.m_button = this.collector.GetComponent<Button>();
    }
    public const string RESPATH = "assets/res/prefabs/ui/common/com_pagesecondbtn.prefab";
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// ReferenceMap order: 0 highlight, 1 selected label, 2 unselected label, 3 state image.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        this.m_Img_highlight = referenceMap[0] as Image;
        this.m_Txt_Name = referenceMap[1] as TextMeshProUGUI;
        this.m_Txt_UnName = referenceMap[2] as TextMeshProUGUI;
        this.m_Img_State = referenceMap[3] as Image;
        this.OnInit();
    }

    /// <summary>
    /// Clears only the ReferenceMap-bound fields; the Toggle, the Button and the callback stay set.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Img_highlight = null;
        this.m_Txt_Name = null;
        this.m_Txt_UnName = null;
        this.m_Img_State = null;
    }

    public ReferenceCollector collector;
    public Image m_Img_highlight;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_UnName;
    public Image m_Img_State;
}
