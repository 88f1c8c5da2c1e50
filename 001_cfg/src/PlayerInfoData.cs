/*
 * Plain data for showing player info: the info, a callback, position and centring options, and a
 * UID.
 */
using System;
using UnityEngine;

public class PlayerInfoData
{
    public Proto_PlayerInfo info;
    public Action _callback;
    public bool fixedpos;//是否固定位置
    public Vector2 pos;//指定位置
    public Vector2 min;
    public Vector2 max;
    public bool ismid;//是否居中
    public string kuid;
}
