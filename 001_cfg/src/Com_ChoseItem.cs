/*
 * Drives one row of the item chooser. SetData stores the item, a click callback and the list type,
 * shows the item icon and count, and greys out rows whose Pile is zero or below. Clicking the row
 * runs the stored callback, while clicking the item icon opens the item template at an offset
 * picked by the list type.
 */
using System;
using DG.Tweening;
using Net;
using UnityEngine;
using UnityEngine.UI;

public class Com_ChoseItem : IUIGeneral
{
    #region 界面组件
    public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/com_choseitem.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Selected;
    public Com_Item m_Com_Item;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public Button button;

    /// <summary>
    /// Runs at the end of InitGeneralObjects, after m_Com_Item exists, because it wires that icon's
    /// click. The row Button is taken from the collector's own GameObject, not from ReferenceMap.
    /// </summary>
    private void OnInit()
    {
        button = collector.gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClickBtn);
        // m_ItemInfo and m_Type are read at click time, so the popup follows the latest SetData.
        // Types 1, 2 and 3 use x offsets of -380, -108 and -297, with all anchors and the pivot at
        // 0.5, and any other type opens nothing.
        m_Com_Item.Button.onClick = (go) =>
        {
            if (m_Type == 1)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(m_ItemInfo.Id, new Vector2(-380, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
            else if (m_Type == 2)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(m_ItemInfo.Id, new Vector2(-108, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
            else if (m_Type == 3)
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(m_ItemInfo.Id, new Vector2(-297, 0), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
        };
    }
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var index = 0;
        var objs = collector.ReferenceMap;
        m_Img_Selected = objs[index] as Image; index++;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(objs[index] as ExportUI); index++;
        m_Txt_Name = objs[index] as TMPro.TextMeshProUGUI; index++;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Img_Selected = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Txt_Name = null;
    }

    #endregion
    private Action m_Action;
    private Proto_ItemData m_ItemInfo;
    private int m_Type;
    public void SetData(Proto_ItemData info, Action action, int type)
    {
        m_ItemInfo = info;
        m_Action = action;
        m_Type = type;
        m_Com_Item.SetDataWithColor(info.Id, info.Pile, 1);
        // A Pile of 0 or less makes the row's button non-interactable, so its callback cannot run,
        // and wraps the name in a red rich-text colour tag.
        if (info.Pile <= 0)
        {
            SetGray(true);
            m_Txt_Name.text = $"<color=#ff0000>{info.Name}</color>";
        }
        else
        {
            SetGray(false);
            m_Txt_Name.text = info.Name;
        }
    }

    private void SetGray(bool isGary)
    {
        button.interactable = !isGary;
    }

    private void OnClickBtn()
    {
        m_Action?.Invoke();
    }
}
