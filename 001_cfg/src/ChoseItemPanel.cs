/*
 * Shows a pop-up list of items from which the player picks one and confirms an action with it.
 * Open stores the panel data, OnShow wires the buttons, subscribes to ItemManager events and
 * places the main frame, and then RefreshUI builds the rows. FormatItemData merges the entries by
 * Id and sorts them, and each row is a cloned Com_ChoseItem kept in m_ComDict by row index. The
 * selection is held as nowSelectIndex plus nowSelectCom and follows the item Id across refreshes.
 * OnClickSureBtn sends a request chosen by m_Info.ListType.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoseItemPanel : UIPanel, IUIGeneral
{
    #region 界面组件
    public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/choseitempanel.prefab";
    public ReferenceCollector collector;
    public Button m_Btn_Background;
    public GameObject m_Obj_Main;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public ScrollRect m_URollv_ItemScroll;
    public CustomButton m_Btn_Sure;
    public Com_ChoseItem m_Com_ChoseItem;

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

    /// <summary>
    /// Fields are read from ReferenceMap by position, so this order must match the order of
    /// references on the prefab's collector. The last entry is the ExportUI of the row template
    /// that RefreshUI clones for each item.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var index = 0;
        var objs = collector.ReferenceMap;
        m_Btn_Background = objs[index] as Button; index++;
        m_Obj_Main = objs[index] as GameObject; index++;
        m_Txt_Title = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_URollv_ItemScroll = objs[index] as ScrollRect; index++;
        m_Btn_Sure = objs[index] as CustomButton; index++;
        m_Com_ChoseItem = new Com_ChoseItem();
        m_Com_ChoseItem.InitGeneralObjects(objs[index] as ExportUI); index++;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Btn_Background = null;
        m_Obj_Main = null;
        m_Txt_Title = null;
        m_URollv_ItemScroll = null;
        m_Btn_Sure = null;
        m_Com_ChoseItem.ClearGeneralObjects();
        m_Com_ChoseItem = null;
    }

    #endregion

    /// <summary>
    /// Row index into m_ItemList of the selected item, or -1 when nothing is selected. nowSelectCom
    /// is the row component whose selection image is currently shown.
    /// </summary>
    private int nowSelectIndex = -1;
    /// <summary>
    /// The panel is created on the Top UI layer.
    /// </summary>
    public ChoseItemPanel() : base(localLayer: EUILayer.Top)
    {
    }
    /// <summary>
    /// Row components keyed by row index. They are reused across refreshes, and when the list
    /// shrinks the extra rows are only hidden.
    /// </summary>
    private Dictionary<int, Com_ChoseItem> m_ComDict;
    private Com_ChoseItem nowSelectCom;
    private Proto_SC_ItemList m_Info;
    private ChoseItemPanelData m_PanelData;
    private List<Proto_ItemData> m_ItemList;
    private Hotfix.Core.MEventHandle m_Event;
    /// <summary>
    /// OnShow and RefreshUI read m_PanelData and m_Info, so Open(data) must have run before the
    /// panel is shown.
    /// </summary>
    public void Open(ChoseItemPanelData data)
    {
        m_PanelData = data;
        m_Info = data.info;
        base.Open();
    }

    /// <summary>
    /// Releases every row component and removes the ItemManager handler that OnShow registered,
    /// using the handle kept in m_Event.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (var item in m_ComDict)
        {
            item.Value.ClearGeneralObjects();
        }
        m_ComDict.Clear();
        m_ComDict = null;
        m_ItemList.Clear();
        m_ItemList = null;
        m_Info = null;
        Manager<ItemManager>.Instance.OnEvent.Remove(m_Event);
    }

    /// <summary>
    /// The collections are created here, and the handle returned by OnEvent.Add is kept so
    /// OnDestroy can unsubscribe. The main frame's anchors, position and pivot are copied from the
    /// panel data before the rows are built.
    /// </summary>
    protected override void OnShow()
    {
        m_ComDict = new Dictionary<int, Com_ChoseItem>();
        m_ItemList = new List<Proto_ItemData>();
        m_Btn_Background.onClick.AddListener(OnClose);
        m_Btn_Sure.onClick.AddListener(OnClickSureBtn);
        m_Event = Manager<ItemManager>.Instance.OnEvent.Add(OnEvent);
        m_Txt_Title.text = m_PanelData.title;
        var rt = m_Obj_Main.transform.GetComponent<RectTransform>();
        rt.anchorMin = m_PanelData.anchorMin;
        rt.anchorMax = m_PanelData.anchorMax;
        rt.localPosition = m_PanelData.position;
        rt.pivot = m_PanelData.pivot;
        RefreshUI();
    }

    private void RefreshUI()
    {
        // The selected Id is read before FormatItemData rebuilds m_ItemList, because
        // nowSelectIndex points into the old order. When nothing is selected, 0 is used instead.
        var selectedId = nowSelectIndex != -1 ? m_ItemList[nowSelectIndex].Id : 0;
        FormatItemData(m_Info);
        // Every existing row is hidden first. The loop below shows only the first m_ItemList.Count
        // rows, so surplus rows from a longer earlier list stay hidden.
        foreach (var item in m_ComDict)
        {
            item.Value.collector.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // A copy is made on each pass so that each click callback captures its own row index
            // instead of the shared loop variable.
            int index = i;
            if (!m_ComDict.ContainsKey(index))
            {
                var com = new Com_ChoseItem();
                // A missing row is cloned from the template row's GameObject and placed under the
                // scroll content.
                var obj = GameObject.Instantiate(m_Com_ChoseItem.collector.gameObject, m_URollv_ItemScroll.content);
                com.InitGeneralObjects(obj);
                m_ComDict.Add(index, com);
            }
            // The click callback moves the highlight: it turns off the previous row's selection
            // image, then records this row's index and highlights it.
            m_ComDict[index].SetData(m_ItemList[index], () => {
                nowSelectIndex = index;
                if (nowSelectCom != null)
                {
                    nowSelectCom.m_Img_Selected.gameObject.SetActive(false);
                }
                nowSelectCom = m_ComDict[index];
                nowSelectCom.m_Img_Selected.gameObject.SetActive(true);
            }, m_Info.ListType);
            m_ComDict[index].collector.gameObject.SetActive(true);
        }
        // If the selected stack has dropped to zero after an update, the highlight is cleared so
        // that confirm cannot resend it. The selection follows the item id across re-sorts.
        if (nowSelectIndex != -1)
        {
            nowSelectCom.m_Img_Selected.gameObject.SetActive(false);
            nowSelectIndex = m_ItemList.FindIndex(x => x.Id == selectedId);
            if (nowSelectIndex != -1)
            {
                nowSelectCom = m_ComDict[nowSelectIndex];
                nowSelectCom.m_Img_Selected.gameObject.SetActive(true);
            }
        }
        if (nowSelectIndex != -1 && m_ItemList[nowSelectIndex].Pile < 1)
        {
            nowSelectCom.m_Img_Selected.gameObject.SetActive(false);
            nowSelectIndex = -1;
        }
        // The confirm button title depends on ListType: 3 gets one label and any other value gets
        // the other.
        if (m_Info.ListType == 3)
        {
            m_Btn_Sure.Title.text = "装 备";
        }
        else
        {
            m_Btn_Sure.Title.text = "使 用";
        }
    }

    /// <summary>
    /// Clears both the selection index and the highlighted row before calling Close.
    /// </summary>
    private void OnClose()
    {
        nowSelectIndex = -1;
        if (nowSelectCom != null)
        {
            nowSelectCom.m_Img_Selected.gameObject.SetActive(false);
            nowSelectCom = null;
        }
        Close();
    }

    /// <summary>
    /// With no selection it shows a tip and returns. ListType 1 sends the use request and leaves
    /// the panel open, so a later CHOSE_ITEM_USE event can refresh the counts in place. ListTypes 2
    /// and 3 send their request and then close, and any other ListType does nothing.
    /// </summary>
    private void OnClickSureBtn()
    {
        if (nowSelectIndex == -1)
        {
            Manager<NotifyManager>.Instance.Tip("请选择要使用的道具");
            return;
        }
        var iyem = m_ItemList[nowSelectIndex];
        switch (m_Info.ListType)
        {
            case 1:
                Manager<ItemManager>.Instance.SendChoseItemUse("使用道具", ITEM_OPERATION_TYPE.ITEM_USE, m_Info.KUid, m_Info.PetIndex, iyem.Index);
                break;
            case 2:
                Manager<CollectionManager>.Instance.SendArea("放入需要道具", m_Info.KUid, 0, 0, iyem.Index, 0);
                OnClose();
                break;
            case 3:
                Manager<PetManager>.Instance.SendPetEquip("穿戴装备", iyem.Index, m_Info.PetIndex, m_Info.KUid);
                OnClose();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only CHOSE_ITEM_USE is handled: its payload, cast to Proto_SC_ItemList, replaces m_Info, and
    /// RefreshUI rebuilds the rows while keeping the selection by Id.
    /// </summary>
    private void OnEvent(ITEM_TYPE_EVENT type, object info)
    {
        switch (type)
        {
            case ITEM_TYPE_EVENT.CHOSE_ITEM_USE:
                var m_Event = info as Proto_SC_ItemList;
                m_Info = m_Event;
                RefreshUI();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Entries that share an Id are merged: the first one seen stays in the dictionary and collects
    /// the Pile of later ones, and the result is sorted by Pile, largest first. Example: Id 5 Pile
    /// 2, Id 7 Pile 1 and Id 5 Pile 3 give Id 5 with Pile 5, then Id 7 with Pile 1.
    /// </summary>
    private void FormatItemData(Proto_SC_ItemList info)
    {
        m_ItemList.Clear();
        var dic = new Dictionary<int, Proto_ItemData>();
        for (int i = 0; i < info.List.Count; i++)
        {
            var itemInfo = info.List[i];
            if (!dic.ContainsKey(itemInfo.Id))
            {
                dic.Add(itemInfo.Id, itemInfo);
            }
            else
            {
                dic[itemInfo.Id].Pile += itemInfo.Pile;
            }
        }
        foreach (var item in dic)
        {
            m_ItemList.Add(item.Value);
        }
        m_ItemList.Sort((a, b) => { return a.Pile > b.Pile ? -1 : 1; });
    }
}
