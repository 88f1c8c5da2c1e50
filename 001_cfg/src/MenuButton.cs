/*
 * Defines a menu ScriptableObject that pairs a MenuButton prefab with a list of MenuButtonConfig
 * entries. Each entry holds a name, display text, behaviour flags, and normal and pressed icons;
 * MenuButton has no members here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary> 导航菜单 </summary>
[CreateAssetMenu(fileName = "MenuConfig", menuName = "Config/UI/MenuConfig")]
public class MenuConfig : ScriptableObject
{
    public MenuButton menuButtonPrefab;
    public List<MenuButtonConfig> menuButtons;

}
[System.Serializable]
public class MenuButtonConfig
{
    public string name;
    public string displayName;
    public bool iconUseNativeSize;
    public bool canToggle = true;
    public bool isRotate;
    public bool isClickMove;
    public bool isGroup = true;
    public Sprite normalIcon_CN;
    public Sprite pressedIcon_CN;
}

/// <summary> 导航菜单按钮 (the button prefab a MenuConfig instantiates) </summary>
public class MenuButton : MonoBehaviour
{
}
