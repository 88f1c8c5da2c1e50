using System;
using UnityEngine;

/// <summary>
/// Arguments of ItemInfoPanel.Open: a real item (INFO) or a config template (TEMPLATE), where the tips sit, and the callbacks.
/// </summary>
public class ItemInfoData
{
    public ITEM_INFO_SHOW_TYPE showType;
    public Proto_ItemData info;
    public int id;
    public ITEM_INFO_PANEL_TYPE type;
    public Action<ITEM_INFO_CLICK_TYPE, int> _callback;
    public Action _hidecallback;
    public Vector2 anchoredPosition;
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 Poinv;
    public bool isOpenMask;
}
