/*
 * Event ids for the backpack and item-info flows, numbered implicitly from zero.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using ArrayExtension;
using DNXT.SuperUI;

public enum ITEM_TYPE_EVENT
{
    BACKPACK_MESSAGE,
    SHOW_ITEMINFO,
    CHOSE_USE_ITEM_TARGET,
    EXIT_ITEMINFO,
    CHOSE_ITEM_USE,
}
