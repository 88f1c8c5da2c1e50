/*
 * Displays one entry in a player-head toggle list: name, level with a suffix, a status image and a
 * nested player head. InitGeneralObjects builds the nested Com_PlayerHead from the reference map
 * and takes the toggle from the root; SetData fills the entry, and SetOnClickToggle recolors the
 * texts for the selected or unselected state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 玩家头像ToggleHotfix
/// </summary>
public class Com_PlayerHeadToggle : IUIGeneral
{
    public CustomToggle Toggle;
    public string m_PublicString;

    public ReferenceCollector collector;
    public Image m_Img_HighLightImg;
    public Com_PlayerHead m_Com_PlayerHead;
    public TextMeshProUGUI m_Txt_PlayerName;
    public TextMeshProUGUI m_Txt_PlayerNameSelect;
    public TextMeshProUGUI m_Txt_level;
    public Image m_Img_Status;
    public Image m_Img_RedDot;

    /// <summary>
    /// Writes the nested head's level label directly and sets only its icon; the frame and
    /// background are not touched here.
    /// </summary>
    public void SetData(Proto_MercenaryHeadInfo info)
    {
        m_Txt_level.text = info.Level + "级";
        m_Txt_PlayerName.text = info.Name;
        // The status image shows only when Status is exactly 1.
        m_Img_Status.gameObject.SetActive(info.Status == 1);
        m_Com_PlayerHead.m_Txt_Level.text = info.Level.ToString();
        // Uses the same minus-2 offset as Com_PlayerHead's character data before the icon lookup.
        m_Com_PlayerHead.SetHead(info.Icon-2);
    }

    /// <summary>
    /// Only the name and level colors change; the separate selected-name text is not touched.
    /// </summary>
    public void SetOnClickToggle(bool ison)
    {
        m_Txt_PlayerName.color = ison ? new Color32(0xff,0xf5,0xeb,0xff) : new Color32(0xdf,0xc8,0xb1,0xff);
        m_Txt_level.color = ison ? new Color32(0xd6,0xc0,0x8a,0xff) : new Color32(0xb9,0x99,0x7d,0xff);
    }

    private void OnInit()
    {
        // The toggle is the component on the collector's own root, not an entry of the reference
        // map.
        Toggle = collector.gameObject.GetComponent<CustomToggle>();
    }

    private void OnClear()
    {
        Toggle = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_playerheadtoggle.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Img_HighLightImg = referenceMap[0] as Image;
        m_Com_PlayerHead = new Com_PlayerHead();
        // The nested head is built before OnInit so its widgets exist when SetData runs.
        m_Com_PlayerHead.InitGeneralObjects(referenceMap[1] as ExportUI);
        m_Txt_PlayerName = referenceMap[2] as TextMeshProUGUI;
        m_Txt_PlayerNameSelect = referenceMap[3] as TextMeshProUGUI;
        m_Txt_level = referenceMap[4] as TextMeshProUGUI;
        m_Img_Status = referenceMap[5] as Image;
        m_Img_RedDot = referenceMap[6] as Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_HighLightImg = null;
        // The nested head is cleared before the reference is dropped.
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_Txt_PlayerName = null;
        m_Txt_PlayerNameSelect = null;
        m_Txt_level = null;
        m_Img_Status = null;
        m_Img_RedDot = null;
    }
}
