/*
 * Draws one third-level mission entry as a button showing its title and a state marker, and passes
 * the mission with its three tree indices to a caller callback when clicked. InitGeneralObjects
 * binds the prefab's images and texts and fetches the Button on the root, after which Init hooks
 * the click. SetItemData records the mission and the indices the click reports, and
 * SetItemSelected recolours the title and toggles the highlight.
 */
using System;
using DG.Tweening;
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Com_PageThirdBtn : IUIGeneral
{
    /// <summary>
    /// All three indices stay -1 until SetItemData runs.
    /// </summary>
    private int m_TreeDataIndex = -1;
    private int m_ChildDataIndex = -1;
    private int m_SecondChildDataIndex = -1;
    public Button m_button;
    private Action<MissionData, int, int, int> m_OnClickItemCallBack;
    private MissionData m_ItemData;
    
    /// <summary>
    /// Clearing old listeners keeps a single click handler across repeated Init calls; without a
    /// Button, only the callback is stored.
    /// </summary>
    public void Init(Action<MissionData, int, int, int> OnClickItemCallBack)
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
        m_OnClickItemCallBack?.Invoke(m_ItemData, m_TreeDataIndex, m_ChildDataIndex, m_SecondChildDataIndex);
    }

    public void SetItemData(MissionData itemData, int treeIndex, int childIndex, int secondChildIndex)
    {
        m_ItemData = itemData;
        m_TreeDataIndex = treeIndex;
        m_ChildDataIndex = childIndex;
        m_SecondChildDataIndex = secondChildIndex;
        m_Txt_Name.text = itemData.title;
        // The state image shows for a mission with isResetId set, and otherwise only once its
        // taskstatus is Ended.
        if (itemData.isResetId)
        {
            m_Img_State.gameObject.SetActive(true);
        }
        else
        {
            m_Img_State.gameObject.SetActive(itemData.taskstatus == MissionStatus.Ended);
        }
    }

    public void SetItemSelected(bool isSelected)
    {
        if (m_Img_highlight != null)
        {
            m_Img_highlight.gameObject.SetActive(isSelected);
        }

        // Selection changes only the highlight and the title colour, which uses a lighter tint
        // when selected.
        m_Txt_Name.color = isSelected ? new Color32(0xfd, 0xe5, 0xbe, 0xff) : new Color32(0xc7, 0xb1, 0x8d, 0xff);
    }

    private void OnInit()
    {
        // The Button comes from the collector's own GameObject rather than from ReferenceMap.
        this.m_button = this.collector.GetComponent<Button>();
    }
    public const string RESPATH = "assets/res/prefabs/ui/common/com_pagethirdbtn.prefab";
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
    /// ReferenceMap order: 0 highlight, 1 title, 2 second label, 3 state image.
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
    /// Clears only the ReferenceMap-bound fields; m_button and the callback stay set.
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
